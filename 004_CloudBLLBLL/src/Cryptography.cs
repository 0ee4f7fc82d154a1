/*
 * Symmetric encryption of bytes or strings under a password, plus MD5 hex and byte digests.
 * Encrypt and InternalDecrypt must derive the key and IV in exactly the same way: a 16-byte key
 * from PasswordDeriveBytes with no salt, and a fresh 16-byte array for the IV. Otherwise
 * ciphertext from one side would not decrypt on the other. The string overloads wrap the byte form
 * with UTF-8 and Base64.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace CloudBLL.BLL
{
    public sealed class Cryptography
    {
        public static byte[] Encrypt(byte[] data, string password)
        {
            byte[] IV = new byte[16];
            // GetBytes(16) yields a 128-bit key. With no salt, the same password always gives the
            // same key, which is what lets Decrypt reproduce it.
            byte[] key = new PasswordDeriveBytes(password, null).GetBytes(16);

            // Create a Rijndael object
            // with the specified key and IV.
            using (Rijndael rijndaelAlg = Rijndael.Create())
            {
                // Rijndael.Create defaults to a 128-bit block with CBC and PKCS7 padding, so the
                // output is padded to a multiple of 16. For example, 20 input bytes encrypt to 32.
                ICryptoTransform encryptor = rijndaelAlg.CreateEncryptor(key, IV);

                // Create the streams used for encryption.
                MemoryStream msEncrypt = new MemoryStream();
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    csEncrypt.Write(data, 0, data.Length);

                    // Writes the final padded block. Without it, the last partial block would be
                    // missing from msEncrypt.
                    csEncrypt.FlushFinalBlock();
                }

                return msEncrypt.ToArray();
            }
        }

        /// <summary>
        /// UTF-8 bytes in, Base64 text out; Decrypt(string, string) reverses both steps in the
        /// opposite order.
        /// </summary>
        public static string Encrypt(string data, string password)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(data), password));
        }

        public static byte[] Decrypt(byte[] data, string password)
        {
            byte[] decryptedData;

            using (CryptoStream decryptStream = InternalDecrypt(data, password))
            {
                using (BinaryReader binReader = new BinaryReader(decryptStream))
                {
                    // The ciphertext length is an upper bound on the plaintext length because
                    // padding only adds bytes. ReadBytes stops at the end of the stream, so 32
                    // ciphertext bytes return, say, the original 20.
                    decryptedData = binReader.ReadBytes(data.Length);
                }
            }

            return decryptedData;
        }

        public static string Decrypt(string data, string password)
        {
            string unencryptedData;

            // The Base64 text is decoded first, and the StreamReader's default UTF-8 decoding
            // matches the encoding used in Encrypt(string, string).
            using (CryptoStream decryptStream = InternalDecrypt(Convert.FromBase64String(data), password))
            {
                using (StreamReader reader = new StreamReader(decryptStream))
                {
                    unencryptedData = reader.ReadToEnd();
                }
            }

            return unencryptedData;
        }

        /// <summary>
        /// Returns an open CryptoStream that reads through a MemoryStream over data; the caller
        /// owns it and must dispose it, as both Decrypt overloads do with using.
        /// </summary>
        private static CryptoStream InternalDecrypt(byte[] data, string password)
        {
            byte[] IV = new byte[16];
            byte[] key = new PasswordDeriveBytes(password, null).GetBytes(16);

            // Create a Rijndael object
            // with the specified key and IV.
            using (Rijndael rijndaelAlg = Rijndael.Create())
            {

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = rijndaelAlg.CreateDecryptor(key, IV);

                // Create the streams used for decryption.
                return new CryptoStream(new MemoryStream(data), decryptor, CryptoStreamMode.Read);
            }
        }

        public static string GetMd5Hash(string input)
        {
            // A null input makes GetBytes throw here, while an empty string is hashed like any
            // other input.
            byte[] data = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));

            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the 16-byte digest gives a
                // 32-character string.
                sBuilder.Append(data[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }

        public static byte[] GetMd5HashBytes(string input)
        {
            // Null or empty input returns an empty array instead of a digest, unlike GetMd5Hash,
            // which hashes an empty string.
            if (string.IsNullOrEmpty(input))
                return new byte[0];

            return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
        }
    }
}
