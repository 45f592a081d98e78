/*
 * Writes an append-only encrypted log file whose records are linked by a hash chain. The
 * constructor makes a random AES key and wraps it under a caller-supplied RSA-2048 public key.
 * Init then renames any existing file, writes a header with the wrapped key, first IV and keys
 * hash, and starts the chain. Each LogString call builds an entry that carries a fresh IV,
 * encrypts it under the current IV, appends it through WriteToFile, and makes the fresh IV
 * current, so a reader must decrypt the entries in order.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;

namespace GalneLin.Logger
{
    public class EncryptedLogger : IDisposable
    {
        private static readonly Version _version = new Version(4, 0, 0, 0);
        /// <summary>
        /// Base64 text of the raw AES key; Encrypt decodes it back to key bytes on each call.
        /// </summary>
        private SecureString _key;
        /// <summary>
        /// IV for the next Encrypt: the header IV at first, then the IV carried inside the entry
        /// last written.
        /// </summary>
        private byte[] _iv;
        private string _logFileName;
        /// <summary>
        /// Chain head: the 32-byte aggregated hash most recently written to the file.
        /// </summary>
        private byte[] lastMessageHash;
        private readonly object fileLock = new object();

        public EncryptedLogger(
            RSAParameters rsaPublicParams,
            string fileName,
            string path = null)
        {
            // The session key is wrapped with a bare RSA public key. Accept RSA-2048 only.
            if (rsaPublicParams.Modulus == null || rsaPublicParams.Exponent == null)
                throw new ArgumentException(
                    "rsaPublicParams must have Modulus and Exponent set.",
                    nameof(rsaPublicParams));

            // 256 bytes is 2048 bits, which also yields the 256-byte wrapped key that LogHeader
            // requires.
            if (rsaPublicParams.Modulus.Length != 256)
                throw new ArgumentException(
                    $"Only RSA-2048 keys are supported. The supplied key has a {rsaPublicParams.Modulus.Length * 8}-bit modulus.",
                    nameof(rsaPublicParams));

            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));

            // Decryption key material
            byte[] key = GalneLin.SessionKeyCrypto.AesKeyGenerator.GenerateKey();
            // Only this wrapped form reaches the file; the raw key stays in memory as a
            // SecureString.
            byte[] wrappedKey = GalneLin.SessionKeyCrypto.SessionKeyProtector.Wrap(key, rsaPublicParams);

            Init(wrappedKey, key.ToSecureString(), fileName, path);
        }

        private void Init(byte[] securedKey, SecureString key, string fileName, string path = null)
        {
            _key = key;
            _iv = EncryptHelper.CreateAesIV();
            _logFileName = fileName;
            if (path != null) 
                _logFileName = Path.Combine(path, _logFileName);

            if (File.Exists(_logFileName))
            {
                string backupName = $"{_logFileName}.{DateTime.Now:yyyyMMddHHmmss}.bak";
                File.Move(_logFileName, backupName);
            }

            // The keys hash covers the packed version, the decoded key bytes and this IV.
            LogHeader logHeader = LogHeader.CreateDefault(
                LogHeader.LogType.Hybrid,
                _version,
                _iv,
                EncryptHelper.ComputeKeysHash(_version, _key, _iv),
                securedKey);

            byte[] data = LogHeader.GetBytes(logHeader);
            using (var sha = SHA256.Create())
            {
                // With a null previous hash, AggregatedHash hashes this value alone, so the first
                // chain value stored is SHA-256(SHA-256(header)).
                this.lastMessageHash = sha.ComputeHash(data);
            }
            this.lastMessageHash = WriteToFile(data, this.lastMessageHash, null);
        }

        /// <summary>
        /// Clears the key and the IV buffer; no file handle is held, since each write opens its own
        /// stream.
        /// </summary>
        public void Dispose()
        {
            _key?.Dispose();
            if (_iv != null)
            {
                Array.Clear(_iv, 0, _iv.Length);
                _iv = null;
            }
        }

        /// <summary>
        /// Returns the bytes appended: length prefix, ciphertext and chain hash. An empty message
        /// serializes to 26 bytes, pads to 32, giving 32 + 32 + 4 = 68.
        /// </summary>
        public long LogString(LogLevel level, string message, LogAccessModifier accessModifier = LogAccessModifier.Public)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // Rotate IV per entry.
            byte[] logIv = EncryptHelper.CreateAesIV();
            // The new IV travels inside the encrypted entry and becomes the IV of the next record.
            LogEntry entrySource = new LogEntry(DateTime.UtcNow, level, message, logIv, accessModifier);
            byte[] data = entrySource.ToBytes();

            // Encryption, chain update and IV swap share one lock, so concurrent callers cannot
            // reuse _iv or interleave chain links.
            lock (fileLock)
            {
                byte[] encrypted = Encrypt(data);

                // Compute hash of the encrypted message BEFORE WriteToFile, which aggregates
                // it with the previous hash and writes it to the file. We store the aggregated
                // hash as the new chain head (lastMessageHash) to preserve correct chain semantics.
                byte[] messageHash;
                using (var sha = SHA256.Create())
                {
                    // The per-entry hash covers the ciphertext, so the chain can be checked
                    // without the key.
                    messageHash = sha.ComputeHash(encrypted);
                }

                // If WriteToFile throws, lastMessageHash and _iv keep their old values.
                this.lastMessageHash = WriteToFile(encrypted, messageHash, this.lastMessageHash);

                // Rotate the file's IV only after a successful write.
                byte[] oldIv = this._iv;
                this._iv = logIv;
                Array.Clear(oldIv, 0, oldIv.Length);

                // 4 extra bytes for the length prefix, 32 for the aggregated hash.
                return encrypted.Length + 32 + 4;
            }
        }

        /// <summary>
        /// Appends [int32 length in machine byte order][data][AggregatedHash(prev, current)] and
        /// returns that aggregated hash as the new chain head.
        /// </summary>
        private byte[] WriteToFile(byte[] data, byte[] currentMessageHash, byte[] prevMessageHash)
        {
            if (currentMessageHash == null || currentMessageHash.Length != 32)
                throw new ArgumentException("Hash for the message was not calculated!", nameof(currentMessageHash));

            byte[] lengthBytes = BitConverter.GetBytes(data.Length);
            // Opened per write in append mode with FileShare.None, so no other handle can open the
            // file during the write.
            using (var fs = new FileStream(_logFileName, FileMode.Append, FileAccess.Write, FileShare.None))
            {
                fs.Write(lengthBytes, 0, lengthBytes.Length);
                fs.Write(data, 0, data.Length);
                byte[] aggregateHashBytes = EncryptHelper.AggregatedHash(prevMessageHash, currentMessageHash);
                fs.Write(aggregateHashBytes, 0, aggregateHashBytes.Length);
                fs.Flush();
                return aggregateHashBytes;
            }
        }

        /// <summary>
        /// Uses the default Aes mode and padding, CBC with PKCS7, so the output is the input
        /// rounded up to a multiple of 16, plus a full block when already aligned.
        /// </summary>
        private byte[] Encrypt(byte[] buff)
        {
            using (Aes aes = Aes.Create())
            {
                // AES version allows 128, 192 or 256 bit keys, get bytes in Base64 & restore encoding as byte[]
                aes.Key = _key.ToBase64Bytes();
                aes.IV = _iv;

                using (var encryptor = aes.CreateEncryptor(aes.Key, aes.IV))
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(buff, 0, buff.Length);
                            cryptoStream.FlushFinalBlock();
                            // Read only after FlushFinalBlock, so the padded last block is
                            // included.
                            return memoryStream.ToArray();
                        }
                    }
                }
            }
        }
    }
}
