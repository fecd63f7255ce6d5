using System;
using System.Security.Cryptography;
using System.Text;

namespace talbelio {
    /// <summary>
    /// AES with a fixed key and IV: the text is encrypted from its UTF-8 bytes and carried as
    /// Base64, so DecryptString gives back exactly what EncryptString was given.
    /// </summary>
    public static class EncryptCode {
        // 32 bytes for AES-256 and a 16-byte IV.
        private static readonly byte[] key = Encoding.UTF8.GetBytes("r7Kq2Lw9Xe4Tz1Vb8Nm3Pc6Hs0Ja5Gd2");
        private static readonly byte[] iv = Encoding.UTF8.GetBytes("F3u8Wk1Qy6Rn0Zt4");

        public static string EncryptString(string plainText) {
            using(Aes aes = CreateAes()) {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(cipher);
            }
        }

        public static string DecryptString(string cipherText) {
            using(Aes aes = CreateAes()) {
                byte[] cipher = Convert.FromBase64String(cipherText);
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }

        private static Aes CreateAes() {
            Aes aes = Aes.Create();
            aes.Key = key;
            aes.IV = iv;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
