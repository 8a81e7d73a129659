// Stands in for VishipelLbrary.Cryptography.Crypto: Encrypt/Decrypt of the stored password of the
// exchange account. AES-256 with a key derived from this stand-in's own passphrase; each value gets
// a random IV, written before the cipher text, all in base64. It reads only values that it wrote.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VishipelLbrary.Cryptography
{
    public class Crypto
    {
        private static readonly byte[] Key = new Rfc2898DeriveBytes("Office stand-in crypto key",
            Encoding.UTF8.GetBytes("VishipelLbrary"), 10000).GetBytes(32);

        public string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText);
                        cs.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public string Decrypt(string cipherText)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform dec = aes.CreateDecryptor())
                {
                    byte[] plain = dec.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
