/*
 * Encrypts a string to Base64 DES ciphertext and decrypts it back, using a fixed key and IV taken
 * from two private properties. Both static methods follow the same steps. They take the UTF-8
 * bytes of the key and IV, write the input through a CryptoStream into a MemoryStream, and call
 * FlushFinalBlock. Then they convert the buffer to the result. An exception inside the stream work
 * is caught, and the method returns null instead of a string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Cryptography
{
    public class DES
    {
        public DES()
        {
        }

        private static string Key
        {
            get { return "YOUR_KEY"; }
        }

        private static string IV
        {
            get { return "YOUR_INITVECTOR_"; }
        }

        /// <summary>
        /// A null plainStr throws from GetBytes before the try is entered. A failure during the
        /// cipher work returns null.
        /// </summary>
        public static string DESEncrypt(string plainStr)
        {
            byte[] bKey = Encoding.UTF8.GetBytes(Key);
            byte[] bIV = Encoding.UTF8.GetBytes(IV);
            byte[] byteArray = Encoding.UTF8.GetBytes(plainStr);
            string encrypt = null;
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            try
            {
                using (var mStream =  new System.IO.MemoryStream())
                {
                    using (var cStream = new CryptoStream(mStream, provider.CreateEncryptor(bKey,bIV),CryptoStreamMode.Write))
                    {
                        cStream.Write(byteArray, 0, byteArray.Length);
                        // FlushFinalBlock must run before ToArray. Without it, the last padded
                        // block is not yet written into mStream and the ciphertext is short.
                        cStream.FlushFinalBlock();
                        encrypt = Convert.ToBase64String(mStream.ToArray());
                    }
                }
            }
            catch { }
            provider.Clear();
            return encrypt;
        }

        public static string DESDecrypt(string encryptStr)
        {
            byte[] bKey = Encoding.UTF8.GetBytes(Key);
            byte[] bIV = Encoding.UTF8.GetBytes(IV);
            // Base64 decoding runs before the try, so malformed input throws FormatException to
            // the caller instead of returning null.
            byte[] byteArray = Convert.FromBase64String(encryptStr);
            string decrypt = null;
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            try
            {
                using (var mStream = new System.IO.MemoryStream())
                {
                    using (var cStream = new CryptoStream(mStream,provider.CreateDecryptor(bKey,bIV),CryptoStreamMode.Write))
                    {
                        cStream.Write(byteArray, 0, byteArray.Length);
                        // Padding is checked and removed here. A padding mismatch from a wrong key
                        // or altered data throws, and the catch makes the method return null.
                        cStream.FlushFinalBlock();
                        decrypt = Encoding.UTF8.GetString(mStream.ToArray());
                    }
                }
            }
            catch { }
            provider.Clear();
            return decrypt;
        }
    }
}
