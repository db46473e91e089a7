using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VALTEMEX.Core
{
    /// <summary>
    /// Every public method uses the same password constant, so a value decrypts only with the
    /// constant that encrypted it.
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// EncryptBinary
        /// </summary>
        /// <param name="val">Input value</param>
        /// <returns>Encrypted value</returns>
        public static string EncryptBinary(byte[] val)
        {
            // Null gives an empty string, but DecryptBinary maps null to null, so null does not
            // round-trip as null.
            if (val == null) return string.Empty;
            // The bytes are Base64-encoded first and that text is then encrypted. DecryptBinary
            // undoes both steps in reverse.
            return EncryptString(System.Convert.ToBase64String(val), "ENCRYPTION_KEY_PLACEHOLDER");

        }
      
        /// <summary>
        /// Encrypt
        /// </summary>
        /// <param name="val">Input value</param>
        /// <returns>Encrypted value</returns>
        public static string Encrypt(string val)
        {
            string enc = "ENCRYPTION_KEY_PLACEHOLDER";
            return EncryptString(val, enc);
        }

        /// <summary>
        /// Decrypt
        /// </summary>
        /// <param name="val">Input value</param>
        /// <returns>Decrypted value</returns>
        public static string Decrypt(string val)
        {
            string enc = "ENCRYPTION_KEY_PLACEHOLDER";
            return DecryptString(val, enc);
        }

        /// <summary>
        /// DecryptBinary
        /// </summary>
        /// <param name="val">Input value</param>
        /// <returns>Decrypted value</returns>
        public static byte[] DecryptBinary(string val)
        {
            if (val == null) return null;
            string enc = "ENCRYPTION_KEY_PLACEHOLDER";
            return Convert.FromBase64String(DecryptString(val, enc));
        }

        /// <summary>
        /// EncryptString
        /// </summary>
        /// <param name="InputText">Input value</param>
        /// <param name="Password">Password value</param>
        /// <returns>Encrypted value</returns>
        private static string EncryptString(string InputText, string Password)
        {
            RijndaelManaged RijndaelCipher = new RijndaelManaged();
            RijndaelCipher.Padding = PaddingMode.PKCS7;

            // The plaintext is UTF-16 (Encoding.Unicode), and DecryptString must decode with the
            // same encoding.
            byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
            // The salt is the password length written as ASCII digits. For example, a 10-character
            // password gives the two bytes "10".
            byte[] Salt = System.Text.Encoding.ASCII.GetBytes(Password.Length.ToString());

            // The key and the IV come from one derivation: the first 32 bytes form the key and the
            // next 16 the IV. Both methods must call GetBytes in this order.
            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

            //Creates a symmetric encryptor object. 
            ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
            MemoryStream memoryStream = new MemoryStream();

            //Defines a stream that links data streams to cryptographic transformations
            CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);

            cryptoStream.Write(PlainText, 0, PlainText.Length);
            // This writes the final PKCS7-padded block. Reading the MemoryStream before this call
            // would miss the last block.
            cryptoStream.FlushFinalBlock();
            byte[] CipherBytes = memoryStream.ToArray();

            //Closes both the MemoryStream and CryptoStream objects.
            memoryStream.Close();
            cryptoStream.Close();


            // The ciphertext is a multiple of 16 bytes. For example, 10 characters are 20 UTF-16
            // bytes, padded to 32 bytes, giving 44 Base64 characters.
            return Convert.ToBase64String(CipherBytes);
        }

        /// <summary>
        /// DecryptString
        /// </summary>
        /// <param name="InputText">Input value</param>
        /// <param name="Password">Password value</param>
        /// <returns>Decrypted value</returns>
        private static string DecryptString(string InputText, string Password)
        {
            RijndaelManaged RijndaelCipher = new RijndaelManaged();
            RijndaelCipher.Padding = PaddingMode.PKCS7;

            // The input must be Base64 as produced by EncryptString. Any other text throws
            // FormatException.
            byte[] EncryptedData = Convert.FromBase64String(InputText);
            byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());

            PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

            //Creates a symmetric decryptor object.
            ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));
            MemoryStream memoryStream = new MemoryStream(EncryptedData);

            //Defines a stream that links data streams to cryptographic transformations
            CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

            // Decrypted data is never longer than the ciphertext, so a buffer of the ciphertext's
            // length is large enough.
            byte[] PlainText = new byte[EncryptedData.Length];
            int DecryptedCount = cryptoStream.Read(PlainText, 0, PlainText.Length);

            //Closes both the MemoryStream and CryptoStream objects.
            memoryStream.Close();
            cryptoStream.Close();


            // Only the bytes actually read are decoded, and the unused tail of the buffer is
            // ignored.
            return Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
        }
    }
}
