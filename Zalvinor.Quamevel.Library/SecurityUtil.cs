/*
 * Decrypts Base64 AES-CBC ciphertext with PKCS7 padding and a zero IV into UTF-8 text, using
 * either a key derived by hashing a caller string with SHA-256 or a fixed key for client-agent
 * arguments.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zalvinor.Quamevel.Library
{
    public static class SecurityUtil
    {
        /// <summary>
        /// 포털이 보낸 값 복호화: AES-256-CBC, PKCS7, key = SHA-256(UTF-8 key), IV = 0, Base64 입력
        /// </summary>
        public static string DecryptAes(string cipherText, string key)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 always yields 32 bytes, so any key string gives a valid AES-256 key.
                return Decrypt(cipherText, sha.ComputeHash(Encoding.UTF8.GetBytes(key)));
            }
        }

        /// <summary>
        /// 클라이언트 에이전트(웹 페이지)가 보낸 인자 복호화 (QuamevelStarter.AES_decrypt 와 같은 키)
        /// </summary>
        public static string DecryptAesForClientAgent(string cipherText)
        {
            return Decrypt(cipherText, Encoding.UTF8.GetBytes("REPLACE_WITH_32_CHAR_AES_KEY_000"));
        }

        private static string Decrypt(string cipherText, byte[] key)
        {
            using (var aes = new RijndaelManaged { KeySize = 256, BlockSize = 128, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, Key = key, IV = new byte[16] })
            using (var ms = new MemoryStream())
            {
                // Disposing the CryptoStream writes the final block and strips padding before ms
                // is read; a wrong key or damaged data throws CryptographicException here, and
                // invalid Base64 throws FormatException.
                using (var cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    byte[] input = Convert.FromBase64String(cipherText);
                    cs.Write(input, 0, input.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }
    }
}
