/*
 * Symmetric string encryption plus an MD5 hex digest. Both encrypt/decrypt pairs derive a key with
 * PBKDF2 from the password hash and the ASCII bytes of the salt, and use the ASCII bytes of viKey
 * as the CBC initialization vector. Ciphertext is exchanged as Base64. Text round-trips only when
 * the same three secrets reach both sides and the matching pair is used: Encrypt with Decrypt,
 * EncryptOld with DecryptOld.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FensaLor.Common
{
    public class CDEncoder
    {
        /// <summary>
        /// Encrypt a string.
        /// </summary>
        /// <param name="plainText">The text to encrypt.</param>
        /// <param name="passwordHash">A password hash that will be combined with the salt to form the secret</param>
        /// <param name="saltKey">The salt to combine with the password hash</param>
        /// <param name="viKey">The chosen encryption Key to create initialization vector (iv)</param>
        /// <returns>An encrypted string</returns>
        public static string Encrypt(string plainText, string passwordHash, string saltKey, string viKey)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // Rfc2898DeriveBytes requires a salt of at least eight bytes, so saltKey needs at
            // least eight ASCII characters. The same inputs always derive the same 32-byte key,
            // which is what lets Decrypt rebuild it.
            Rfc2898DeriveBytes derivedPassword = new Rfc2898DeriveBytes(passwordHash, Encoding.ASCII.GetBytes(saltKey));
            byte[] keyBytes = derivedPassword.GetBytes(32);

            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            // Zero padding fills the last block with zero bytes: 20 plaintext bytes become 32
            // ciphertext bytes, which is 44 Base64 characters.
            symmetricKey.Padding = PaddingMode.Zeros;
            // RijndaelManaged defaults to a 128-bit block, so the IV must be 16 bytes, meaning
            // viKey must be 16 ASCII characters.
            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(viKey));

            byte[] encryptedBytes;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    // The last block is written only at FlushFinalBlock, so the buffer is copied
                    // after it; copying earlier would lose that block.
                    cryptoStream.FlushFinalBlock();
                    encryptedBytes = memoryStream.ToArray();

                    cryptoStream.Close();
                }
                memoryStream.Close();
            }

            return Convert.ToBase64String(encryptedBytes);
        }

        /// <summary>
        /// Decrypt a string.
        /// </summary>
        /// <param name="encryptedText">String to be decrypted</param>
        /// <param name="passwordHash">Password hash Used to calculate the correct key</param>
        /// <param name="saltKey">Salt Key used to calculate the correct key</param>
        /// <param name="viKey">The initialization vector</param>
        /// <returns>The decrypted string</returns>
        public static string Decrypt(string encryptedText, string passwordHash, string saltKey, string viKey)
        {
            // Input that is not valid Base64 throws FormatException here, before any key
            // derivation.
            byte[] encryptedTextBytes = Convert.FromBase64String(encryptedText);

            Rfc2898DeriveBytes derivedPassword = new Rfc2898DeriveBytes(passwordHash, Encoding.ASCII.GetBytes(saltKey));
            byte[] keyBytes = derivedPassword.GetBytes(32);

            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            // No padding is removed here. The ciphertext is already a whole number of blocks, and
            // the zero bytes Encrypt added come out as trailing null characters, which the final
            // TrimEnd strips. A plaintext that itself ends in null characters loses them.
            symmetricKey.Padding = PaddingMode.None;

            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(viKey));

            MemoryStream memoryStream = new MemoryStream(encryptedTextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Plaintext is never longer than the ciphertext, so a buffer of ciphertext length
            // holds it; only the count actually read is decoded.
            byte[] fromEncryptTextBytes = new byte[encryptedTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(fromEncryptTextBytes, 0, fromEncryptTextBytes.Length);

            memoryStream.Close();
            cryptoStream.Close();

            return Encoding.UTF8.GetString(fromEncryptTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }

        /// <summary>
        /// Null or empty input returns an empty string instead of ciphertext. This takes 8 bytes
        /// from the key derivation where Encrypt takes 32, so ciphertext from one pair cannot be
        /// read by the other.
        /// </summary>
        public static string EncryptOld(string plainText, string passwordHash, string saltKey, string viKey)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }

            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            Rfc2898DeriveBytes derivedPassword = new Rfc2898DeriveBytes(passwordHash, Encoding.ASCII.GetBytes(saltKey));
            byte[] keyBytes = derivedPassword.GetBytes(8);

            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            symmetricKey.Padding = PaddingMode.Zeros;
            byte[] viBytes = Encoding.ASCII.GetBytes(viKey);

            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, viBytes);

            byte[] encryptedBytes;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    cryptoStream.FlushFinalBlock();
                    encryptedBytes = memoryStream.ToArray();

                    cryptoStream.Close();
                }
                memoryStream.Close();
            }

            return Convert.ToBase64String(encryptedBytes);
        }

        public static string DecryptOld(string encryptedText, string passwordHash, string saltKey, string viKey)
        {
            if (string.IsNullOrEmpty(encryptedText))
            {
                return string.Empty;
            }

            byte[] encryptedTextBytes = Convert.FromBase64String(encryptedText);

            Rfc2898DeriveBytes derivedPassword = new Rfc2898DeriveBytes(passwordHash, Encoding.ASCII.GetBytes(saltKey));
            byte[] keyBytes = derivedPassword.GetBytes(8);

            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            // Zero padding on decryption does not remove the zero bytes; the TrimEnd at the end
            // does that.
            symmetricKey.Padding = PaddingMode.Zeros;

            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(viKey));

            MemoryStream memoryStream = new MemoryStream(encryptedTextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            byte[] fromEncryptTextBytes = new byte[encryptedTextBytes.Length];
            int decryptedByteCount = cryptoStream.Read(fromEncryptTextBytes, 0, fromEncryptTextBytes.Length);

            memoryStream.Close();
            cryptoStream.Close();

            return Encoding.UTF8.GetString(fromEncryptTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }

        public static string MD5Hash(string text)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // The text is converted with ASCII encoding, so any non-ASCII character is hashed as
            // '?'. The 16-byte digest becomes 32 lowercase hex characters, two per byte through
            // "x2", so byte 10 becomes "0a".
            md5.ComputeHash(Encoding.ASCII.GetBytes(text));
            byte[] hash = md5.Hash;
            var hexText = new StringBuilder();
            foreach (byte b in hash)
            {
                hexText.Append(b.ToString("x2"));
            }

            return hexText.ToString();
        }
    }
}
