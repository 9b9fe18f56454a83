using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// Helper d'encryptage SHA 1.
    /// </summary>
    public class Sha1Helper
    {
        /// <summary>
        /// Crypte un texte en texte sha1.
        /// </summary>
        /// <param name="text"> Le texte à crypter. </param>
        /// <returns> Le texte crypté sha1. </returns>
        public static string ComputeSHA1FromASCII(string text)
        {
            if (text == null)
                return null;
            // Each char must be at most 255: Convert.ToByte throws OverflowException otherwise, so
            // one byte is used per char.
            SHA1 sha1 = new SHA1Managed();

            byte[] bytemdp = new byte[text.Length];

            for (int i = 0; i < text.Length; i++)
                bytemdp[i] = Convert.ToByte(text[i]);

            byte[] ret = sha1.ComputeHash(bytemdp);

            string hashed = string.Empty;
            // Each byte becomes two lowercase hex digits, e.g. 0x0A gives "0a", so the 20-byte
            // digest gives 40 chars.
            foreach (byte hex in ret)
            {
                hashed += string.Format("{0:x2}", hex);
            }

            return hashed;
        }

        /// <summary>
        /// Crypte un texte en texte sha1.
        /// </summary>
        /// <param name="text"> Le texte à crypter. </param>
        /// <returns> Le texte crypté sha1. </returns>
        public static string ComputeSHA1FromUTF8(string text)
        {
            // Null in gives null out; an empty string still gets hashed.
            if (text == null)
                return null;
            SHA1 sha1 = new SHA1Managed();

            byte[] bytemdp = Encoding.UTF8.GetBytes(text);

            byte[] ret = sha1.ComputeHash(bytemdp);

            string hashed = string.Empty;
            foreach (byte hex in ret)
            {
                hashed += string.Format("{0:x2}", hex);
            }

            return hashed;
        }

        /// <summary>
        /// Calcule le hash sha1 d'un tableau de byte.
        /// </summary>
        /// <param name="datatobyte"> Le tableau à crypter. </param>
        /// <returns> Le texte crypté sha1. </returns>
        public static string ComputeSHA1(byte[] datatobyte)
        {
            SHA1 sha1 = new SHA1Managed();
            // ComputeHash reads the whole array; the output format matches the text overloads.
            byte[] ret = sha1.ComputeHash(datatobyte);

            string hashed = string.Empty;
            foreach (byte hex in ret)
            {
                hashed += string.Format("{0:x2}", hex);
            }

            return hashed;
        }

        /// <summary>
        /// Calcule le hash sha1 d'un flux.
        /// </summary>
        /// <param name="datatobyte"> Le flux à crypter. </param>
        /// <returns> Le texte crypté sha1. </returns>
        public static string ComputeSHA1(Stream datatobyte)
        {
            SHA1 sha1 = new SHA1Managed();
            // Hashing starts at the stream's current position and reads to its end.
            byte[] ret = sha1.ComputeHash(datatobyte);

            string hashed = string.Empty;
            foreach (byte hex in ret)
            {
                hashed += string.Format("{0:x2}", hex);
            }

            return hashed;
        }
    }
}
