/*
 * Extension methods that convert text to and from Base64, using UTF-8 when no encoding is passed;
 * null input always gives null.
 */
using System;
using System.Text;

namespace Common
{
    public static class Base64Conversions
    {
        /// <summary>
        /// Encode base64 string
        /// </summary>
        /// <param name="text">text to encode</param>
        /// <param name="encoding">by default UTF8</param>
        /// <returns>encodedd string</returns>
        public static string EncodeBase64(this string text, Encoding encoding = null)
        {
            if (text == null)
            {
                return null;
            }

            encoding = encoding ?? Encoding.UTF8;

            // Text becomes bytes in the chosen encoding, then Base64: "Hi" in UTF-8 is the bytes
            // 48 69 hex, encoded as SGk=.
            return Convert.ToBase64String(encoding.GetBytes(text));
        }

        /// <summary>
        /// Returns the bytes, in the given encoding, of the text's Base64.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="encoding">by default UTF8</param>
        /// <returns></returns>
        public static byte[] EncodeBase64ToByteArray(this string text, Encoding encoding = null)
        {
            if (text == null)
            {
                return null;
            }
            encoding = encoding ?? Encoding.UTF8;
            return encoding.GetBytes(text.EncodeBase64(encoding));
        }
        
        public static string DecodeBase64(this string encodedText, Encoding encoding = null)
        {
            if (encodedText == null)
            {
                return null;
            }

            encoding = encoding ?? Encoding.UTF8;
            // Throws FormatException when the text is not valid Base64; the same encoding used
            // when encoding must be passed here to get the text back.
            byte[] data = Convert.FromBase64String(encodedText);
            return encoding.GetString(data);
        }

        public static string DecodeBase64FromByteArray(this byte[] bytesEncodedSet, Encoding encoding = null)
        {
            if (bytesEncodedSet == null)
            {
                return null;
            }
            encoding = encoding ?? Encoding.UTF8;
            // The same encoding is used twice, once to read the bytes as Base64 text and again to
            // turn the decoded bytes into the result, so the bytes of SGk= give Hi.
            var encodedText = encoding.GetString(bytesEncodedSet);

            byte[] data = Convert.FromBase64String(encodedText);
            return encoding.GetString(data);
        }
    }
}
