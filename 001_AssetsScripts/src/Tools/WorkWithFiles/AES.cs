/*
 * Encrypts and decrypts strings with AES, using the SHA-256 hash of the key text as the 32-byte
 * key and keeping the cipher's default mode and padding. Encrypt puts the random IV from
 * Aes.Create in front of the cipher bytes and Base64-encodes the whole. Decrypt splits that IV off
 * again, so both sides must use the same key text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Tools.WorkWithFiles
{
    /// <summary>
    /// AES-256 with a key hashed from the given text. The random IV travels in front of the cipher
    /// bytes, all as Base64.
    /// </summary>
    public static class AES
    {
        public static string Encrypt(string plainText, string key)
        {
            using (Aes aes = Create(key))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                // A 5-byte text pads to one 16-byte block, so the result holds 16 IV bytes plus 16
                // cipher bytes and encodes as 44 Base64 characters.
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            using (Aes aes = Create(key))
            {
                // AES has a 128-bit block, so the first 16 bytes are taken as the IV.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes Create(string key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            return aes;
        }
    }
}
