/*
 * Encrypts and decrypts strings with Rijndael in CBC mode; the ciphertext is carried as Base64
 * text. Both directions derive a 32-byte key from the passphrase with PasswordDeriveBytes and no
 * salt, and both use the same fixed initialization vector. Decrypt therefore reverses Encrypt
 * output only when given the same passphrase. Failures are logged and returned as an empty string,
 * not thrown.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public class CryptoHelper
    {
        /// <summary>
        /// The default passphrase for both methods when the caller passes none.
        /// </summary>
        public const string CredentialEncryptPass = "<credential-encryption-passphrase>";

        /// <summary>
        /// Key length in bits. Divided by 8, it asks PasswordDeriveBytes for 32 key bytes.
        /// </summary>
        private const int Keysize = 256;

        /// <summary>
        /// The ASCII bytes of this string form the IV. Rijndael's default 128-bit block needs
        /// exactly 16 bytes here.
        /// </summary>
        private static readonly byte[] InitVectorBytes = Encoding.ASCII.GetBytes("<init-vector-16>");

        public static string Encrypt(string plainText, string passPhrase = CredentialEncryptPass)
        {
            string result;
            try
            {
                // A null plainText makes GetBytes throw, and the catch turns that into an empty
                // string.
                var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
                var password = new PasswordDeriveBytes(passPhrase, null);
                var keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, InitVectorBytes))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write)
                            )
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // FlushFinalBlock writes the padded last block. Reading
                                // memoryStream before this call would miss those bytes.
                                cryptoStream.FlushFinalBlock();
                                var cipherTextBytes = memoryStream.ToArray();
                                var cipherText = Convert.ToBase64String(cipherTextBytes);
                                result = cipherText;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                result = string.Empty;
            }
            return result;
        }

        public static string Decrypt(string cipherText, string passPhrase = CredentialEncryptPass)
        {
            string result;
            try
            {
                // A null input is returned as null. Malformed Base64 or bad padding ends in the
                // catch and returns an empty string.
                if (cipherText == null)
                {
                    result = null;
                }
                else
                {
                    var cipherTextBytes = Convert.FromBase64String(cipherText);
                    var password = new PasswordDeriveBytes(passPhrase, null);
                    var keyBytes = password.GetBytes(Keysize / 8);
                    using (var symmetricKey = new RijndaelManaged())
                    {
                        symmetricKey.Mode = CipherMode.CBC;
                        using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, InitVectorBytes))
                        {
                            using (var memoryStream = new MemoryStream(cipherTextBytes))
                            {
                                using (var cryptoStream = new CryptoStream(memoryStream, decryptor,
                                    CryptoStreamMode.Read))
                                {
                                    // Padded plaintext is never longer than its ciphertext, so
                                    // this buffer always fits it. decryptedByteCount marks where
                                    // the real text ends.
                                    var plainTextBytes = new byte[cipherTextBytes.Length];
                                    // With throwOnEndOfStream false, ReadAtLeast keeps reading
                                    // until the buffer is full or the stream ends. Short reads
                                    // from the CryptoStream therefore still collect every
                                    // decrypted byte.
                                    var decryptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes,
                                        plainTextBytes.Length, false);
                                    var plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                                    result = plainText;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                result = string.Empty;
            }
            return result;
        }
    }
}
