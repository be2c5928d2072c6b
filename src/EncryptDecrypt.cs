/*
 * Encrypts with AES under one fixed key and a new random IV for each call, with the IV stored in
 * front of the cipher text; Decrypt takes that IV back off the front before decrypting the rest.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace MelneVia
{
    /// <summary>
    /// AES encryption of settings and node fields. The result is Base64 (IV followed by the
    /// cipher text), so it holds no whitespace and fits the whitespace-split MSP_Nodes.cfg.
    /// </summary>
    class EncryptDecrypt
    {
        /// <summary>
        /// These are 32 ASCII bytes, so the cipher is AES-256; the Key setter throws for any length
        /// other than 16, 24 or 32 bytes.
        /// </summary>
        private static readonly byte[] cryptKey = Encoding.ASCII.GetBytes("PelreRenPro_MSP-Server-AES256Key");

        public string Encrypt(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = cryptKey;
                // A fresh IV makes equal texts encrypt differently, so the IV has to travel with
                // the result.
                aes.GenerateIV();
                byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                byte[] cipherBytes = aes.CreateEncryptor().TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                byte[] allBytes = new byte[aes.IV.Length + cipherBytes.Length];
                aes.IV.CopyTo(allBytes, 0);
                cipherBytes.CopyTo(allBytes, aes.IV.Length);
                return Convert.ToBase64String(allBytes);
            }
        }

        public string Decrypt(string cipherText)
        {
            byte[] allBytes = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = cryptKey;
                // BlockSize is 128 bits, so the first 16 bytes are the IV; input shorter than that
                // makes Array.Copy throw.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(allBytes, iv, iv.Length);
                aes.IV = iv;
                byte[] plainBytes = aes.CreateDecryptor().TransformFinalBlock(allBytes, iv.Length, allBytes.Length - iv.Length);
                return Encoding.UTF8.GetString(plainBytes);
            }
        }
    }
}
