using System;
using System.Security.Cryptography;

namespace MelneVia
{
    /// <summary>
    /// Random passwords, used for the PDF password stored (encrypted) as MSP_PDF.
    /// </summary>
    class RandomPassword
    {
        private const string passwordChars = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789!@#$%*";

        /// <summary>
        /// Returns a password whose length lies between minLength and maxLength, both included.
        /// </summary>
        public static string Generate(int minLength, int maxLength)
        {
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] randomBytes = new byte[maxLength + 1];
                rng.GetBytes(randomBytes);
                int length = minLength + randomBytes[maxLength] % (maxLength - minLength + 1);
                char[] password = new char[length];
                for (int i = 0; i < length; i++)
                {
                    password[i] = passwordChars[randomBytes[i] % passwordChars.Length];
                }
                return new string(password);
            }
        }
    }
}
