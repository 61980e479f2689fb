/*
 * Encrypt derives an AES key and an HMAC key from the pass phrase and a fresh random salt. It then
 * writes salt, IV, cipher text and a SHA-256 MAC over all of those. Decrypt reads the same layout,
 * verifies the MAC first, and only then decrypts. Salt and IV are random, so encrypting the same
 * text twice gives different output.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VMCommon
{
    /// <summary>
    /// AES encryption of text with a key derived from a pass phrase; the result is Base64 text of
    /// salt, IV, cipher text and an HMAC, so that a wrong pass phrase is refused.
    /// </summary>
    public static class VMStringCipher
    {
        /// <summary>
        /// Decrypt takes exactly this many leading bytes as the salt.
        /// </summary>
        const int SaltSize = 16;
        /// <summary>
        /// HMAC-SHA256 output length; Decrypt takes this many trailing bytes as the MAC.
        /// </summary>
        const int MacSize = 32;

        public static string Encrypt(string plainText, string passPhrase)
        {
            byte[] salt = new byte[SaltSize];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            using (Aes aes = CreateAes(passPhrase, salt, out byte[] macKey))
            using (MemoryStream output = new MemoryStream())
            {
                // The IV goes into the output, so Decrypt reads it back instead of deriving it.
                aes.GenerateIV();
                output.Write(salt, 0, salt.Length);
                output.Write(aes.IV, 0, aes.IV.Length);
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    output.Write(cipher, 0, cipher.Length);
                }
                // The MAC covers salt, IV and cipher text. For example, 10 bytes of text with
                // AES's 16-byte block and default PKCS7 padding give 16 + 16 + 16 + 32 = 80 bytes,
                // which is 108 Base64 characters.
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                    output.Write(hmac.ComputeHash(output.ToArray()), 0, MacSize);
                return Convert.ToBase64String(output.ToArray());
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = data.Take(SaltSize).ToArray();
            using (Aes aes = CreateAes(passPhrase, salt, out byte[] macKey))
            {
                int blockSize = aes.BlockSize / 8;
                // For the 80-byte example: 80 - 16 - 16 - 32 leaves 16 bytes of cipher text.
                int cipherLength = data.Length - SaltSize - blockSize - MacSize;
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                {
                    // Checked before decrypting, so a wrong pass phrase or altered data raises
                    // CryptographicException instead of yielding garbage text.
                    byte[] mac = hmac.ComputeHash(data, 0, data.Length - MacSize);
                    if (!mac.SequenceEqual(data.Skip(data.Length - MacSize)))
                        throw new CryptographicException("The pass phrase does not match.");
                }
                aes.IV = data.Skip(SaltSize).Take(blockSize).ToArray();
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, SaltSize + blockSize, cipherLength);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        static Aes CreateAes(string passPhrase, byte[] salt, out byte[] macKey)
        {
            // The keys must be taken in this order, first 32 bytes for AES and next 32 for the
            // MAC, because Encrypt and Decrypt both rely on it.
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(passPhrase, salt, 10000))
            {
                Aes aes = Aes.Create();
                aes.Key = derive.GetBytes(32);
                macKey = derive.GetBytes(32);
                return aes;
            }
        }
    }
}
