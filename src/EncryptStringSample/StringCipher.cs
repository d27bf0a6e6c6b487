/*
 * The string overloads wrap the byte overloads with UTF-8 and Base64. Encrypt and Decrypt share
 * CreateAes. Decrypt reads the salt and IV back from the front of the input to derive the same key
 * again. ComputeHmac stands apart and uses the raw key bytes given.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EncryptStringSample
{
    /// <summary>
    /// AES-256-CBC with a key derived from the passphrase (PBKDF2-SHA256 over a random salt); the
    /// output is salt + IV + ciphertext, as Base64 for strings.
    /// </summary>
    public static class StringCipher
    {
        /// <summary>
        /// The layout is salt at bytes 0 to 15, IV at bytes 16 to 31 and ciphertext from byte 32
        /// on. KeySize is 32 bytes, which is 256 bits.
        /// </summary>
        private const int SaltSize = 16;
        private const int IvSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 1000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(plainText), passPhrase));
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            int count;
            byte[] plain = Decrypt(Convert.FromBase64String(cipherText), passPhrase, out count);
            return Encoding.UTF8.GetString(plain, 0, count);
        }

        public static byte[] Encrypt(byte[] plain, string passPhrase)
        {
            // A fresh salt on every call gives a new key and a new output, even for the same text
            // and passphrase.
            byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
            using (Aes aes = CreateAes(passPhrase, salt))
            {
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(salt, 0, SaltSize);
                    output.Write(aes.IV, 0, IvSize);
                    // Disposing the CryptoStream writes the final padded block. ToArray must come
                    // after this block, or the output would lose its last block.
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return output.ToArray();
                }
            }
        }

        /// <summary>
        /// The plain bytes are the first count bytes of the returned buffer.
        /// </summary>
        public static byte[] Decrypt(byte[] cipher, string passPhrase, out int count)
        {
            byte[] salt = new byte[SaltSize];
            byte[] iv = new byte[IvSize];
            // The input must hold at least the 32 header bytes, or BlockCopy throws.
            Buffer.BlockCopy(cipher, 0, salt, 0, SaltSize);
            Buffer.BlockCopy(cipher, SaltSize, iv, 0, IvSize);
            using (Aes aes = CreateAes(passPhrase, salt))
            using (var input = new MemoryStream(cipher, SaltSize + IvSize, cipher.Length - SaltSize - IvSize))
            using (var crypto = new CryptoStream(input, aes.CreateDecryptor(aes.Key, iv), CryptoStreamMode.Read))
            {
                // The buffer is as large as the whole input, so it always fits the plaintext. For
                // example, a 48-byte input holds one 16-byte block, which decrypts to at most 15
                // bytes.
                byte[] plain = new byte[cipher.Length];
                count = 0;
                int read;
                // Read may return fewer bytes than asked, so it loops until it returns 0.
                while ((read = crypto.Read(plain, count, plain.Length - count)) > 0)
                {
                    count += read;
                }
                return plain;
            }
        }

        /// <summary>
        /// HMAC-SHA256 of the data as lowercase hex.
        /// </summary>
        public static string ComputeHmac(byte[] data, byte[] key)
        {
            using (var hmac = new HMACSHA256(key))
            {
                // Convert.ToHexString returns uppercase, so the result is lowered.
                return Convert.ToHexString(hmac.ComputeHash(data)).ToLowerInvariant();
            }
        }

        private static Aes CreateAes(string passPhrase, byte[] salt)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(passPhrase), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
            return aes;
        }
    }
}
