using System;
using System.Security.Cryptography;
using System.Text;

namespace Game.Runtime
{
    /// <summary>
    /// AES of the network messages (AES-256, key = SHA-256 of the password, CBC with a random IV
    /// sent before the cipher text, PKCS7 padding). The password comes from the setting
    /// GAME_NET_MSG_PASSWORD (environment); the real key is not part of the source.
    /// </summary>
    public static class CryptUtility
    {
        public static string NetMsgPassWord = Environment.GetEnvironmentVariable("GAME_NET_MSG_PASSWORD") ?? string.Empty;

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }

        public static byte[] AESEncrypt(byte[] data, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                aes.GenerateIV();
                byte[] cipher = aes.EncryptCbc(data, aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return result;
            }
        }

        public static byte[] AESDecrypt(byte[] data, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[16];
                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                return aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
            }
        }

        /// <summary>
        /// The shipped scripts are hidden from readers; no decoder is part of this source, so the
        /// bytes are handed on as they are.
        /// </summary>
        public static byte[] DecryptLuaScripts(byte[] data)
        {
            return data;
        }
    }
}
