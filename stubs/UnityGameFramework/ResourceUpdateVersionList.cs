// Stand-in for GameFramework's version list of updatable resources (replacement for UnityGameFramework).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The version list of updatable mode, a UTF-8 text file:
    ///   line 1: the internal resource version (decimal int);
    ///   then one line per resource: "name length hash" — name = asset name relative to the update prefix
    ///   URI and to the read-write path (may contain spaces; length and hash are the last two fields),
    ///   length = file size in bytes, hash = CRC-32 (IEEE, as zlib) of the file as a signed decimal int.
    /// Files are not compressed: a resource's zip length is its length. The version list itself is checked
    /// against ResourceVersionInfo.VersionListLength and VersionListHashCode (CRC-32 of the whole file).
    /// </summary>
    internal sealed class ResourceUpdateVersionList
    {
        public const string FileName = "VersionList.txt";

        public struct Entry
        {
            public string Name;
            public int Length;
            public int HashCode;
        }

        private static readonly uint[] s_CrcTable = CreateCrcTable();

        public int InternalResourceVersion;

        public readonly List<Entry> Entries = new List<Entry>();

        public static ResourceUpdateVersionList Parse(byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
            string[] lines = text.Replace("\r", string.Empty).Split('\n');
            ResourceUpdateVersionList versionList = new ResourceUpdateVersionList();
            if (!int.TryParse(lines[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out versionList.InternalResourceVersion))
            {
                throw new FormatException("Version list has no internal resource version on its first line.");
            }

            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0)
                {
                    continue;
                }

                int hashStart = line.LastIndexOf(' ');
                int lengthStart = hashStart > 0 ? line.LastIndexOf(' ', hashStart - 1) : -1;
                Entry entry;
                if (lengthStart <= 0
                    || !int.TryParse(line.Substring(hashStart + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out entry.HashCode)
                    || !int.TryParse(line.Substring(lengthStart + 1, hashStart - lengthStart - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out entry.Length))
                {
                    throw new FormatException("Version list line " + (i + 1) + " is not 'name length hash': " + line);
                }

                entry.Name = line.Substring(0, lengthStart).Trim();
                versionList.Entries.Add(entry);
            }

            return versionList;
        }

        /// <summary>The list in the read-write path, or null when there is none or it cannot be read.</summary>
        public static ResourceUpdateVersionList Load(string readWritePath)
        {
            string path = Path.Combine(readWritePath, FileName);
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                return Parse(File.ReadAllBytes(path));
            }
            catch (Exception exception) when (exception is FormatException || exception is IOException)
            {
                return null;
            }
        }

        public static int Crc32(byte[] bytes, int count)
        {
            uint crc = 0xFFFFFFFFu;
            for (int i = 0; i < count; i++)
            {
                crc = s_CrcTable[(crc ^ bytes[i]) & 0xFF] ^ (crc >> 8);
            }

            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }

        /// <summary>CRC-32 and length of a file, or false when it does not exist.</summary>
        public static bool TryHashFile(string path, out int length, out int hashCode)
        {
            length = 0;
            hashCode = 0;
            if (!File.Exists(path))
            {
                return false;
            }

            byte[] bytes = File.ReadAllBytes(path);
            length = bytes.Length;
            hashCode = Crc32(bytes, bytes.Length);
            return true;
        }

        private static uint[] CreateCrcTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint value = i;
                for (int bit = 0; bit < 8; bit++)
                {
                    value = (value & 1) != 0 ? 0xEDB88320u ^ (value >> 1) : value >> 1;
                }

                table[i] = value;
            }

            return table;
        }
    }
}
