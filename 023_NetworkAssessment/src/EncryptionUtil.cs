using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace NetworkAssessment
{
    /// <summary>
    /// Provides utility functions for encrypting data.
    ///  Currently uses Rijndael encryption.
    /// </summary>
    public static class EncryptionUtil
    {
        private static readonly string _key = "ENCRYPTION_KEY_PLACEHOLDER";
        /// <summary>
        /// Encrypts a byte array with the specified encryption key and
        ///  initialization vector.
        /// </summary>
        /// <param name="clearData">The data to encrypt.</param>
        /// <param name="Key">The encryption key.</param>
        /// <param name="IV">The initialization vector.</param>
        /// <returns></returns>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            cs.Close();
            byte[] encryptedData = ms.ToArray();
            return encryptedData;
        }

        
        /// <summary>
        /// Encrypts a string using the default key
        /// </summary>
        /// <param name="clearText">The string to encrypt.</param>
        /// <returns>An encrypted string.</returns>
        /// 
        public static string Encrypt(string clearText)
        {
            return Encrypt(clearText, _key);
        }

        public static string Encrypt(string clearText, string Password)
        {
            byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                                                               new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 
                                                                            0x00, 0x00, 0x00, 0x00, 0x00, 
                                                                            0x00, 0x00, 0x00 });
            byte[] encryptedData = Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Encrypts an array of bytes using a password instead of a key
        /// </summary>
        /// <param name="clearData"></param>
        /// <param name="Password"></param>
        /// <returns></returns>
        public static byte[] Encrypt(byte[] clearData, string Password)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                                                               new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 
                                                                            0x00, 0x00, 0x00, 0x00, 0x00, 
                                                                            0x00, 0x00, 0x00 });

            return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        /// <summary>
        /// Decrypts a byte array with the specified key and initialization vector.
        /// </summary>
        /// <param name="cipherData">The encrypted data.</param>
        /// <param name="Key">The encryption key.</param>
        /// <param name="IV">The initialization vector.</param>
        /// <returns>A byte array with the unencrypted data.</returns>
        public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();
            byte[] decryptedData = ms.ToArray();
            return decryptedData;
        }

        /// <summary>
        /// Decrypts a string using the default key.
        /// </summary>
        /// <param name="cipherText">The encrypted string.</param>
        /// <returns>A decrypted string.</returns>
        public static string Decrypt(string cipherText)
        {
            return Decrypt(cipherText, _key);
        }

        public static string Decrypt(string cipherText, string Password)
        {
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            

           
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, 
                new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return System.Text.Encoding.Unicode.GetString(decryptedData);
        }

        /// <summary>
        /// Decrypts an array of bytes using the default key
        /// </summary>
        /// <param name="cipherData">The array of bytes to decrypt</param>
        /// <returns></returns>
        public static byte[] Decrypt(byte[] cipherData)
        {
            return Decrypt(cipherData, _key);
        }

        public static byte[] Decrypt(byte[] cipherData, string Password)
        {
            // Password, Salt
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password,
                                                               new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 
                                                                            0x00, 0x00, 0x00, 0x00, 0x00, 
                                                                            0x00, 0x00, 0x00 });

            return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        public static string GetResponse(string challenge) {
            string encrypted = EncryptionUtil.Encrypt(challenge + "CHALLENGE_SUFFIX_PLACEHOLDER");
            StringBuilder response = new StringBuilder();
            for (int i = 0; i < encrypted.Length && response.Length < 8; i++) {
                if ((encrypted[i] >= 'a' && encrypted[i] <= 'z') ||
                        (encrypted[i] >= 'A' && encrypted[i] <= 'Z') ||
                        (encrypted[i] >= '0' && encrypted[i] <= '9')) {
                    response.Append(encrypted[i]);
                }
            }
            return response.ToString();
        }

        public static byte[] Encrypt(byte[] clearData) {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(_key,
                                                                new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00,
                                                                            0x00, 0x00, 0x00, 0x00, 0x00,
                                                                            0x00, 0x00, 0x00 });

            return EncryptionUtil.Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }
    }
}
