/*
 * Stand-in for CAPICOM's EncryptedData COM class (capicom.dll), which Linux lacks. It encrypts
 * Content with the secret through .NET's own AES: key = SHA-256 of the secret (UTF-16LE, as CAPICOM
 * hashes it), a random 16-byte IV, CBC with PKCS7 padding over the UTF-16LE Content. Encrypt returns
 * Base64 of IV followed by the cipher text, broken into CRLF-separated lines as CAPICOM's output is.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CAPICOM
{
    public enum CAPICOM_ENCRYPTION_ALGORITHM
    {
        CAPICOM_ENCRYPTION_ALGORITHM_RC2 = 0,
        CAPICOM_ENCRYPTION_ALGORITHM_AES = 4,
    }

    public enum CAPICOM_SECRET_TYPE
    {
        CAPICOM_SECRET_PASSWORD = 0,
    }

    public enum CAPICOM_ENCODING_TYPE
    {
        CAPICOM_ENCODE_BASE64 = 0,
    }

    public class Algorithm
    {
        public CAPICOM_ENCRYPTION_ALGORITHM Name { get; set; }
    }

    public class EncryptedDataClass
    {
        private string secret;

        public Algorithm Algorithm { get; } = new Algorithm();

        public string Content { get; set; }

        public void SetSecret(string newVal, CAPICOM_SECRET_TYPE secretType)
        {
            secret = newVal;
        }

        public string Encrypt(CAPICOM_ENCODING_TYPE encodingType)
        {
            if (Algorithm.Name != CAPICOM_ENCRYPTION_ALGORITHM.CAPICOM_ENCRYPTION_ALGORITHM_AES)
            {
                throw new NotSupportedException(Algorithm.Name.ToString());
            }

            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.Unicode.GetBytes(secret));
                aes.GenerateIV();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;

                byte[] plain = Encoding.Unicode.GetBytes(Content ?? string.Empty);
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }

                byte[] output = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, output, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, output, aes.IV.Length, cipher.Length);

                return Convert.ToBase64String(output, Base64FormattingOptions.InsertLineBreaks);
            }
        }
    }
}
