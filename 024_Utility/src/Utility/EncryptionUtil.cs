/*
 * Two encrypt/decrypt families share one pipeline: a password and salt feed PasswordDeriveBytes,
 * and the bytes pass through a write-mode CryptoStream into a MemoryStream. String overloads
 * encode text as UTF-16 and carry ciphertext as Base64, while byte overloads take and return raw
 * bytes. The NonFIPS family uses Rijndael and the FIPS family uses the AES provider, each with its
 * own built-in password and salt. Encrypt/Decrypt wrap the NonFIPS family, and GetResponse turns
 * NonFIPS ciphertext into a short alphanumeric code.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Utility
{
    /// <summary>
    /// Every method derives a 32-byte key and a 16-byte IV from a password and a fixed salt, so
    /// the same text and password always give the same ciphertext. Changing a key or salt makes
    /// existing ciphertext undecryptable, including a proxy password already written to file.
    /// Two formats: Encrypt/Decrypt are the NonFIPS (Rijndael) form under the key and salt that
    /// NetworkAssessment.EncryptionUtil reads back (.ddf results); EncryptFIPS/DecryptFIPS are the
    /// AES form under their own key and salt. The values are redacted placeholders.
    /// </summary>
    public static class EncryptionUtil
    {
        /// <summary>
        /// Built-in password for the FIPS overloads that take no password; it is always paired with
        /// Salt.
        /// </summary>
        static readonly string _key = "<ENCRYPTION_KEY>";

        /// <summary>
        /// Salt is the ASCII bytes of this string, so changing the string changes every FIPS key
        /// and IV derived from it.
        /// </summary>
        static readonly byte[] Salt = System.Text.Encoding.ASCII.GetBytes("<ENCRYPTION_SALT>");

        /// <summary>
        /// Built-in password behind Encrypt, Decrypt and GetResponse. Anything already encrypted
        /// with it depends on it staying the same.
        /// </summary>
        static readonly string _keyNonFIPS = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Every NonFIPS overload passes this same array instance. Because only the reference is
        /// readonly, writing into the array would change all derived NonFIPS keys.
        /// </summary>
        static readonly byte[] SaltNonFIPS = new byte[13];

        // encrypts as byte array
        public static byte[] EncryptNonFIPS(byte[] clearData,
                          byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();

            // Rijndael.Create defaults to a 128-bit block, CBC mode and PKCS7 padding. The IV must
            // therefore be 16 bytes, and the 32-byte key gives a 256-bit key.
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;

            CryptoStream cs = new CryptoStream(ms,
                alg.CreateEncryptor(), CryptoStreamMode.Write);

            cs.Write(clearData, 0, clearData.Length);

            // Close flushes the final padded block into ms, so reading ms before this would lose
            // the last block. Output is padded up to the next multiple of 16 bytes; for example,
            // 10 input bytes give 16 and 16 give 32. ToArray still works after the stream is
            // closed.
            cs.Close();

            byte[] encryptedData = ms.ToArray();

            return encryptedData;
        }

        // encrypt as convenient string
        // Does not need to be decrypted on the same machine.
        public static string EncryptNonFIPS(string clearText)
        {
            return EncryptNonFIPS(clearText, _keyNonFIPS);
        }

        // convenient string variant
        public static string EncryptNonFIPS(string clearText, string Password)
        {
            // UTF-16 takes 2 bytes per char. For example, "abc" becomes 6 bytes, encrypts to 16
            // and becomes 24 Base64 chars.
            byte[] clearBytes =
                System.Text.Encoding.Unicode.GetBytes(clearText);

            byte[] salt = SaltNonFIPS;

            // A fresh PasswordDeriveBytes is made per call because successive GetBytes calls
            // continue the stream. Asking for the key first and the IV second is part of the
            // format: swapping them or reusing an instance would produce different key and IV
            // bytes.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);

            byte[] encryptedData = EncryptNonFIPS(clearBytes,
                 pdb.GetBytes(32), pdb.GetBytes(16));

            return Convert.ToBase64String(encryptedData);
        }

        public static byte[] EncryptNonFIPS(byte[] clearData, string Password)
        {
            byte[] salt = SaltNonFIPS;

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);

            return EncryptNonFIPS(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        public static byte[] DecryptNonFIPS(byte[] cipherData,
                                byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();

            Rijndael alg = Rijndael.Create();

            alg.Key = Key;
            alg.IV = IV;

            CryptoStream cs = new CryptoStream(ms,
                alg.CreateDecryptor(), CryptoStreamMode.Write);

            cs.Write(cipherData, 0, cipherData.Length);

            // Close on the decrypt stream processes the final block and removes its padding. A
            // wrong password or altered data usually fails here with a CryptographicException.
            cs.Close();

            byte[] decryptedData = ms.ToArray();

            return decryptedData;
        }

        public static string DecryptNonFIPS(string cipherText)
        {
            return DecryptNonFIPS(cipherText, _keyNonFIPS);
        }


        public static string DecryptNonFIPS(string cipherText, string Password)
        {
            // Input that is not valid Base64 throws FormatException before any decryption is
            // attempted.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            byte[] salt = SaltNonFIPS;

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);

            byte[] decryptedData = DecryptNonFIPS(cipherBytes,
                 pdb.GetBytes(32), pdb.GetBytes(16));

            // The bytes must be decoded as UTF-16 to match how the string overloads encoded the
            // text.
            return System.Text.Encoding.Unicode.GetString(decryptedData);
        }

        public static byte[] DecryptNonFIPS(byte[] cipherData, string Password)
        {
            byte[] salt = SaltNonFIPS;

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);

            return DecryptNonFIPS(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        /// <summary>
        /// Because the output is deterministic, anyone holding the same NonFIPS password computes
        /// the same response for a given challenge. A fixed suffix is appended to the challenge
        /// before encryption.
        /// </summary>
        public static string GetResponse(string challenge)
        {
            string encryptedText = EncryptNonFIPS(challenge + "IAgreeThisIsKindaOfAQuickHack");
            
            // return the first 8 alphanumeric chars of the encrypted string
            StringBuilder sb = new StringBuilder();
            // Keeps only letters and digits from the Base64 text, dropping '+', '/' and '='. For
            // example, "Ab+c/12Xy9Q..." gives "Abc12Xy9".
            for (int i = 0; i < encryptedText.Length && sb.Length < 8; i++)
            {
                if ((encryptedText[i] >= 'a' && encryptedText[i] <= 'z') ||
                    (encryptedText[i] >= 'A' && encryptedText[i] <= 'Z') ||
                    (encryptedText[i] >= '0' && encryptedText[i] <= '9'))
                {
                    sb.Append(encryptedText[i]);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gives the same bytes as Encrypt(byte[]), since both use the built-in NonFIPS password
        /// and SaltNonFIPS.
        /// </summary>
        public static byte[] EncryptNonFIPS(byte[] clearData)
        {
            byte[] salt = SaltNonFIPS;

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(_keyNonFIPS, salt);

            return EncryptNonFIPS(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        public static string EncryptFIPS(string clearText)
        {
            return EncryptFIPS(clearText, _key);
        }

        public static string EncryptFIPS(string clearText, string Password)
        {
            byte[] clearBytes =
                   System.Text.Encoding.Unicode.GetBytes(clearText);

            byte[] salt = Salt;

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
            byte[] encryptedData = EncryptFIPS(clearBytes,
                 pdb.GetBytes(32), pdb.GetBytes(16));
            return Convert.ToBase64String(encryptedData);
        }

        public static byte[] EncryptFIPS(byte[] clearData,
                          byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();

            // Uses the same CBC/PKCS7 defaults and the same 16-byte block as the Rijndael path.
            // Output differs from NonFIPS only because the key and IV come from a different
            // password and salt.
            AesCryptoServiceProvider alg = new AesCryptoServiceProvider();
            alg.Key = Key;
            alg.IV = IV;

            CryptoStream cs = new CryptoStream(ms,
                alg.CreateEncryptor(), CryptoStreamMode.Write);

            cs.Write(clearData, 0, clearData.Length);

            cs.Close();

            byte[] encryptedData = ms.ToArray();

            return encryptedData;
        }

        /// <summary>
        /// Returns raw ciphertext with no Base64 step; DecryptFIPS(byte[], byte[], byte[]) needs
        /// the same derived key and IV to reverse it.
        /// </summary>
        public static byte[] EncryptFIPS(byte[] clearData)
        {
            byte[] salt = Salt;

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(_key, salt);

            return EncryptFIPS(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        public static string DecryptFIPS(string cipherText)
        {
            return DecryptFIPS(cipherText, _key);
        }

        public static string DecryptFIPS(string cipherText, string Password)
        {
            // Non-Base64 input throws FormatException here.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);

            byte[] salt = Salt;

            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);

            byte[] decryptedData = DecryptFIPS(cipherBytes,
                 pdb.GetBytes(32), pdb.GetBytes(16));

            return System.Text.Encoding.Unicode.GetString(decryptedData);
        }

        public static byte[] DecryptFIPS(byte[] cipherData,
                                byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();

            AesCryptoServiceProvider alg = new AesCryptoServiceProvider();

            alg.Key = Key;
            alg.IV = IV;

            CryptoStream cs = new CryptoStream(ms,
                alg.CreateDecryptor(), CryptoStreamMode.Write);

            cs.Write(cipherData, 0, cipherData.Length);

            // As in the NonFIPS path, padding is checked on Close, and a mismatched password or
            // salt usually throws at this point.
            cs.Close();

            byte[] decryptedData = ms.ToArray();

            return decryptedData;
        }

        /// <summary>
        /// Encrypt and Decrypt are the NonFIPS form with its built-in key, the "-encrypt" values
        /// and the files that other parts decrypt that way. WriteProxyFile stores the proxy
        /// password through Encrypt.
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            return DecryptNonFIPS(cipherText, _keyNonFIPS);
        }

        public static byte[] Decrypt(byte[] cipherData)
        {
            // Returns raw plaintext bytes, reversing Encrypt(byte[]).
            return DecryptNonFIPS(cipherData, _keyNonFIPS);
        }

        public static string Encrypt(string clearText)
        {
            return EncryptNonFIPS(clearText, _keyNonFIPS);
        }

        public static byte[] Encrypt(byte[] clearData)
        {
            return EncryptNonFIPS(clearData, _keyNonFIPS);
        }

        public static byte[] Encrypt(MemoryStream clearData)
        {
            // ToArray copies the stream's whole contents regardless of its current Position.
            return Encrypt(clearData.ToArray());
        }

    }
}
