// Stand-in for the CDN and web servers the game names: static files from a folder over HTTP on 127.0.0.1, proxy-form requests included.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// A tiny HTTP/1.1 server meant to be the http_proxy of the game: "GET http://any.host/bq/a.cfg?x" and
    /// "GET /bq/a.cfg" both answer RootFolder/bq/a.cfg (query dropped), 404 when missing, 206 for a Range.
    /// POST is answered like GET, or 200 with an empty body when there is no file (a log server accepting the
    /// post); its body is recorded in Requests. Hosts made unreachable with SetUnreachable get
    /// 502, as a proxy answers for a server it cannot reach. One request per connection (Connection: close).
    /// </summary>
    public sealed class CdnServer : IDisposable
    {
        private readonly object m_Lock = new object();
        private readonly HashSet<string> m_UnreachableHosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> m_Requests = new List<string>();
        private TcpListener m_Listener;
        private Thread m_AcceptThread;

        public CdnServer(string rootFolder)
        {
            RootFolder = Path.GetFullPath(rootFolder);
        }

        public string RootFolder { get; }

        /// <summary>The port listened on (chosen by the system when Start got 0).</summary>
        public int Port { get; private set; }

        /// <summary>The value for the http_proxy environment variable.</summary>
        public string ProxyUri => "http://127.0.0.1:" + Port;

        /// <summary>Requests so far, each "METHOD host/path" (path without query), plus " body=&lt;text&gt;" for a POST.</summary>
        public string[] Requests
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Requests.ToArray();
                }
            }
        }

        /// <summary>Makes requests to a host answer 502 Bad Gateway (true) or be served again (false).</summary>
        public void SetUnreachable(string host, bool unreachable)
        {
            lock (m_Lock)
            {
                if (unreachable)
                {
                    m_UnreachableHosts.Add(host);
                }
                else
                {
                    m_UnreachableHosts.Remove(host);
                }
            }
        }

        public void Start(int port = 0)
        {
            if (m_Listener != null)
            {
                return;
            }

            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            TcpListener listener = m_Listener;
            m_AcceptThread = new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "CdnServer" };
            m_AcceptThread.Start();
        }

        public void Stop()
        {
            TcpListener listener = m_Listener;
            m_Listener = null;
            listener?.Stop();
        }

        public void Dispose()
        {
            Stop();
        }

        private void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    string head = ReadHead(stream);
                    if (head == null)
                    {
                        return;
                    }

                    string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                    string[] requestLine = lines[0].Split(' ');
                    if (requestLine.Length < 2)
                    {
                        Respond(stream, 400, "Bad Request", null, 0, 0, false);
                        return;
                    }

                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 1; i < lines.Length; i++)
                    {
                        int colon = lines[i].IndexOf(':');
                        if (colon > 0)
                        {
                            headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                        }
                    }

                    string method = requestLine[0].ToUpperInvariant();
                    byte[] body = ReadBody(stream, headers);
                    string target = requestLine[1];
                    string host;
                    string path;
                    if (Uri.TryCreate(target, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        host = uri.Host;
                        path = uri.AbsolutePath;
                    }
                    else
                    {
                        headers.TryGetValue("Host", out host);
                        host = (host ?? string.Empty).Split(':')[0];
                        int query = target.IndexOf('?');
                        path = query >= 0 ? target.Substring(0, query) : target;
                    }

                    bool unreachable;
                    lock (m_Lock)
                    {
                        m_Requests.Add(method + " " + host + path + (method == "POST" ? " body=" + Encoding.UTF8.GetString(body) : string.Empty));
                        unreachable = m_UnreachableHosts.Contains(host);
                    }

                    if (unreachable)
                    {
                        Respond(stream, 502, "Bad Gateway", null, 0, 0, false);
                        return;
                    }

                    // Requests are recorded, and hosts set unreachable answered 502, before this
                    // check, so a PUT to such a host gets 502 rather than 405.
                    if (method != "GET" && method != "HEAD" && method != "POST")
                    {
                        Respond(stream, 405, "Method Not Allowed", null, 0, 0, false);
                        return;
                    }

                    // Unlike a real proxy, nothing is forwarded: every host, reachable or not by
                    // name, is answered from the same RootFolder.
                    string filePath = MapPath(path);
                    if (method == "POST" && filePath != null && !File.Exists(filePath))
                    {
                        Respond(stream, 200, "OK", null, 0, 0, false);
                        return;
                    }

                    if (filePath == null || !File.Exists(filePath))
                    {
                        Respond(stream, 404, "Not Found", null, 0, 0, false);
                        return;
                    }

                    byte[] content = File.ReadAllBytes(filePath);
                    bool headOnly = method == "HEAD";
                    if (headers.TryGetValue("Range", out string range) && TryParseRange(range, content.Length, out int from, out int to))
                    {
                        Respond(stream, 206, "Partial Content", content, from, to - from + 1, headOnly, "Content-Range: bytes " + from + "-" + to + "/" + content.Length);
                    }
                    else
                    {
                        Respond(stream, 200, "OK", content, 0, content.Length, headOnly);
                    }
                }
                catch (Exception)
                {
                    // A broken connection or a request the folder cannot answer (e.g. a path with NUL): the
                    // connection just closes; an exception must not end the process from a pool thread.
                }
            }
        }

        private string MapPath(string path)
        {
            // A request for "/" or for any folder maps to a directory or to null and ends in 404,
            // because the stub serves no index page or listing.
            string relative = Uri.UnescapeDataString(path).TrimStart('/');
            string full = Path.GetFullPath(Path.Combine(RootFolder, relative));
            string root = RootFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? RootFolder : RootFolder + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.Ordinal) ? full : null;
        }

        /// <summary>
        /// The stub honours one range only: a list with a comma, an empty start (the suffix form
        /// bytes=-500) or a start past the end makes this false and the whole file goes out as 200,
        /// which HTTP permits. It never answers 416 or multipart ranges.
        /// </summary>
        private static bool TryParseRange(string range, int length, out int from, out int to)
        {
            from = 0;
            to = length - 1;
            if (!range.StartsWith("bytes=", StringComparison.OrdinalIgnoreCase) || range.Contains(","))
            {
                return false;
            }

            string[] parts = range.Substring(6).Split('-');
            if (parts.Length != 2 || !int.TryParse(parts[0], out from))
            {
                return false;
            }

            // An end past the file is clamped, so bytes=0-999 on a 100-byte file gives 206 with
            // "bytes 0-99/100"; an empty or unparsable end keeps the default, the last byte.
            if (parts[1].Length > 0 && int.TryParse(parts[1], out int end))
            {
                to = Math.Min(end, length - 1);
            }

            return from <= to;
        }

        private static string ReadHead(NetworkStream stream)
        {
            List<byte> bytes = new List<byte>();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }

                bytes.Add((byte)b);
                int n = bytes.Count;
                if (n >= 4 && bytes[n - 4] == '\r' && bytes[n - 3] == '\n' && bytes[n - 2] == '\r' && bytes[n - 1] == '\n')
                {
                    return Encoding.ASCII.GetString(bytes.ToArray(), 0, n - 4);
                }
            }
        }

        private static byte[] ReadBody(NetworkStream stream, Dictionary<string, string> headers)
        {
            // Only Content-Length bodies are read: a chunked POST body, which a full HTTP server
            // would decode, stays unread and is recorded as an empty body.
            if (!headers.TryGetValue("Content-Length", out string value) || !int.TryParse(value, out int length) || length <= 0)
            {
                return Array.Empty<byte>();
            }

            byte[] body = new byte[length];
            int offset = 0;
            while (offset < length)
            {
                int read = stream.Read(body, offset, length - offset);
                if (read <= 0)
                {
                    break;
                }

                offset += read;
            }

            return body;
        }

        private static void Respond(NetworkStream stream, int status, string reason, byte[] content, int offset, int count, bool headOnly, string extraHeader = null)
        {
            StringBuilder head = new StringBuilder();
            head.Append("HTTP/1.1 ").Append(status).Append(' ').Append(reason).Append("\r\n");
            // Every answer is labelled application/octet-stream whatever the file's extension, and
            // error answers carry an empty body.
            head.Append("Content-Type: application/octet-stream\r\n");
            head.Append("Content-Length: ").Append(count).Append("\r\n");
            if (extraHeader != null)
            {
                head.Append(extraHeader).Append("\r\n");
            }

            head.Append("Connection: close\r\n\r\n");
            byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
            stream.Write(headBytes, 0, headBytes.Length);
            if (content != null && !headOnly && count > 0)
            {
                stream.Write(content, offset, count);
            }

            stream.Flush();
        }
    }
}
