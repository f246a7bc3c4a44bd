// Stand-in for the resource build step that writes the updatable-mode version list of a CDN folder.
using System.Globalization;
using System.IO;
using System.Text;

namespace Servers
{
    /// <summary>
    /// Writes VersionList.txt in the format the ResourceComponent replacement reads: line 1 the internal
    /// resource version, then "name length hash" per resource (hash = CRC-32 of the file as a signed int).
    /// </summary>
    public static class VersionListFile
    {
        public const string FileName = "VersionList.txt";

        /// <summary>
        /// Writes folder/VersionList.txt listing the given resources (paths relative to folder, '/' separated)
        /// and returns the list's own length and CRC-32: the VersionListLength and VersionListHashCode of the cfg
        /// (the list is not compressed, so they are also its zip length and zip hash).
        /// </summary>
        public static (int Length, int HashCode) Write(string folder, int internalResourceVersion, params string[] resourceNames)
        {
            StringBuilder text = new StringBuilder();
            text.Append(internalResourceVersion.ToString(CultureInfo.InvariantCulture)).Append('\n');
            foreach (string name in resourceNames)
            {
                byte[] bytes = File.ReadAllBytes(Path.Combine(folder, name));
                text.Append(name).Append(' ').Append(bytes.Length.ToString(CultureInfo.InvariantCulture)).Append(' ')
                    .Append(Crc32(bytes).ToString(CultureInfo.InvariantCulture)).Append('\n');
            }

            byte[] list = new UTF8Encoding(false).GetBytes(text.ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, FileName), list);
            return (list.Length, Crc32(list));
        }

        /// <summary>CRC-32 (IEEE, as zlib) as a signed int.</summary>
        public static int Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
                }
            }

            return unchecked((int)(crc ^ 0xFFFFFFFFu));
        }
    }
}
