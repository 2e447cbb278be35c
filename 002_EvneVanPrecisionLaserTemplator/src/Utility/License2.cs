/*
 * Encrypts and decrypts text with a password using Rijndael, with the key and IV both derived
 * through PBKDF2 (Rfc2898DeriveBytes) from the password and an 8-byte salt. Encrypt returns Base64
 * of the salt followed by the ciphertext of the UTF-16 text. Decrypt reads the salt back from the
 * first 8 bytes, so both methods must keep the same layout and the same derivation order.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;


namespace EvneVan.PrecisionLaserTemplator.Utility
{
    public static class License2
    {
        public static string Encrypt(string data, string password)
        {
            if (string.IsNullOrEmpty(data))
                throw new ArgumentException("No data given");
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("No password given");

            var key = new Rfc2898DeriveBytes(password, 8);
            var aes = System.Security.Cryptography.Rijndael.Create();
            // The IV is drawn before the key from one derivation stream, and Decrypt repeats this
            // order. With Rijndael's default 128-bit block and 256-bit key, this takes 16 bytes
            // and then 32.
            aes.IV = key.GetBytes(aes.BlockSize / 8);
            aes.Key = key.GetBytes(aes.KeySize / 8);
            var bytes = Encoding.Unicode.GetBytes(data);
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    // The salt goes straight into the memory stream ahead of any ciphertext, so it
                    // sits unencrypted at the front of the output.
                    ms.Write(key.Salt, 0, key.Salt.Length);
                    cs.Write(bytes, 0, bytes.Length);
                    cs.Close();
                    var buffer = ms.ToArray();
                    return Convert.ToBase64String(buffer);
                }
            }
        }

        public static string Decrypt(string data, string password)
        {
            if (string.IsNullOrEmpty(data))
                throw new ArgumentException("No data given");
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException("No password given");

            var bytes = System.Convert.FromBase64String(data);
            if (bytes.Length < 8)
                throw new ArgumentException("Invalid input data");

            var salt = new byte[8];
            for (var i = 0; i < salt.Length; i++)
                salt[i] = bytes[i];
            var key = new Rfc2898DeriveBytes(password, salt);
            
            var aes = System.Security.Cryptography.Rijndael.Create();
            aes.IV = key.GetBytes(aes.BlockSize / 8);
            aes.Key = key.GetBytes(aes.KeySize / 8); 

            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    // Only the bytes after the salt are decrypted, and closing the stream flushes
                    // the final padded block before the result is read.
                    cs.Write(bytes, salt.Length, bytes.Length - salt.Length);
                    cs.Close();
                    return Encoding.Unicode.GetString(ms.ToArray());
                }
            }
        }
    }
}
