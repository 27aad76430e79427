using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CryptographySystem
{
    /// <summary>
    /// Rijndael (AES-256, CBC) encryption with a key of its own; the result is Base64. Used for the
    /// update-service credentials and the news query string.
    /// </summary>
    public class RijndaelCrypt
    {
        static readonly byte[] key = Encoding.ASCII.GetBytes("JallaLin-Designer-Update-Key-256");
        static readonly byte[] iv = Encoding.ASCII.GetBytes("JallaLin-IV-0128");

        readonly Rijndael rijndael;

        public RijndaelCrypt()
        {
            rijndael = Rijndael.Create();
            rijndael.Key = key;
            rijndael.IV = iv;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of the text and returns them as Base64.
        /// </summary>
        public string Encrypt(string text)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(output, rijndael.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    crypto.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }
    }
}
