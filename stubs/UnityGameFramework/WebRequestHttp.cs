// Stand-in for the HTTP transport under UnityGameFramework's web requests and downloads (replacement for UnityGameFramework).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// One HttpClient for web requests, downloads and resource updates. The proxy is read from the
    /// http_proxy / https_proxy environment variables at every request, so a test may point it at a
    /// new stand-in server at any time.
    /// </summary>
    internal static class WebRequestHttp
    {
        private const int ChunkSize = 64 * 1024;

        private sealed class EnvironmentProxy : IWebProxy
        {
            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination)
            {
                string value = ProxyFor(destination);
                if (string.IsNullOrEmpty(value))
                {
                    return destination;
                }

                return new Uri(value.Contains("://") ? value : "http://" + value);
            }

            public bool IsBypassed(Uri host)
            {
                return string.IsNullOrEmpty(ProxyFor(host));
            }

            private static string ProxyFor(Uri destination)
            {
                string name = destination.Scheme == Uri.UriSchemeHttps ? "https_proxy" : "http_proxy";
                string value = Environment.GetEnvironmentVariable(name);
                if (string.IsNullOrEmpty(value))
                {
                    value = Environment.GetEnvironmentVariable(name.ToUpperInvariant());
                }

                return value;
            }
        }

        internal static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler
        {
            Proxy = new EnvironmentProxy(),
            UseProxy = true,
            PooledConnectionLifetime = TimeSpan.FromSeconds(30)
        })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        /// <summary>GET (postData null) or POST; the response body, or an exception with the reason.</summary>
        internal static async Task<byte[]> RequestAsync(string uri, byte[] postData, string contentType, float timeoutSeconds)
        {
            using (CancellationTokenSource cancellation = CreateTimeout(timeoutSeconds))
            using (HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri))
            {
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType ?? "application/octet-stream");
                }

                try
                {
                    using (HttpResponseMessage response = await Client.SendAsync(request, cancellation.Token).ConfigureAwait(false))
                    {
                        EnsureSuccess(response);
                        return await response.Content.ReadAsByteArrayAsync(cancellation.Token).ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
                {
                    throw new TimeoutException("Request timeout.");
                }
            }
        }

        /// <summary>
        /// Streams the body of uri (optionally a byte range; toPosition &lt; 0 = to the end) to onChunk
        /// (bytes, count, total so far); returns the total length received.
        /// </summary>
        internal static async Task<long> DownloadAsync(string uri, long fromPosition, long toPosition, Action<byte[], int, long> onChunk, CancellationToken cancellationToken)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri))
            {
                if (fromPosition > 0 || toPosition >= 0)
                {
                    request.Headers.Range = new RangeHeaderValue(fromPosition, toPosition >= 0 ? toPosition : (long?)null);
                }

                using (HttpResponseMessage response = await Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    EnsureSuccess(response);
                    using (Stream stream = await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false))
                    {
                        byte[] buffer = new byte[ChunkSize];
                        long total = 0L;
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false)) > 0)
                        {
                            total += read;
                            onChunk(buffer, read, total);
                        }

                        return total;
                    }
                }
            }
        }

        /// <summary>Downloads uri to a file (written as path + ".download", then moved); returns its length.</summary>
        internal static async Task<long> DownloadFileAsync(string uri, string path, Action<long> onProgress, CancellationToken cancellationToken)
        {
            string directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            string temporaryPath = path + ".download";
            long length;
            try
            {
                // A leftover .download file is overwritten from byte 0, whereas the framework's
                // download agent appends to it and requests only the rest, starting at its length.
                using (FileStream file = new FileStream(temporaryPath, FileMode.Create, FileAccess.Write))
                {
                    length = await DownloadAsync(uri, 0L, -1L, (bytes, count, total) =>
                    {
                        file.Write(bytes, 0, count);
                        onProgress?.Invoke(total);
                    }, cancellationToken).ConfigureAwait(false);
                }
            }
            catch
            {
                File.Delete(temporaryPath);
                throw;
            }

            File.Move(temporaryPath, path, true);
            return length;
        }

        private static CancellationTokenSource CreateTimeout(float timeoutSeconds)
        {
            CancellationTokenSource cancellation = new CancellationTokenSource();
            if (timeoutSeconds > 0f)
            {
                cancellation.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            }

            return cancellation;
        }

        private static void EnsureSuccess(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException("HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase, null, response.StatusCode);
            }
        }

        internal static string Describe(Exception exception)
        {
            if (exception is AggregateException aggregate && aggregate.InnerException != null)
            {
                exception = aggregate.InnerException;
            }

            return exception.Message;
        }
    }
}
