/*
 * Writes log entries through an EncryptedLogger keyed with an RSA public key parsed from PKCS#1
 * DER bytes. Once the file grows past a size limit, it is rotated into an archive directory. Every
 * write goes through LogString, which holds one lock and adds the byte count reported by the
 * logger. On reaching MaxBytes, LogString disposes the logger, shifts the numbered archive copies
 * up, moves the live file to .1 and opens a new logger. Write and rotation failures are swallowed,
 * so callers never see logging exceptions.
 */
using System;
using System.Security.Cryptography;
using GalneLin.Logger;
using Utility;

namespace NetworkDetectiveInspector.Tools
{
    public class AgentLogger
    {
        private EncryptedLogger _encryptedLogger;
        private RSAParameters _publicKey;
        private string _fileName;
        private string _archiveDir;
        /// <summary>
        /// Bytes counted since this instance opened or last rotated the file; the count starts at 0
        /// whatever the file already holds.
        /// </summary>
        private long _bytesWritten;
        public int LogsToKeep { get; set; } = 3;
        public long MaxBytes { get => _maxBytes; set => _maxBytes = value; }
        private readonly object _lock = new object();
        /// <summary>
        /// The default limit is 10 MiB: 10 × 1024 × 1024 = 10,485,760 bytes.
        /// </summary>
        private long _maxBytes = 10 * 1024 * 1024;

        /// <param name="fileName">Log file name. Example: DirectoryHelper.log</param>
        /// <param name="archiveDir">Directory to rotate into. Example: log\previous</param>
        public AgentLogger(byte[] rawKey, string fileName, string archiveDir)
        {
            if (rawKey == null || rawKey.Length == 0)
                throw new ArgumentException("Raw key cannot be null or empty.", nameof(rawKey));
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("File name cannot be null or empty.", nameof(fileName));
            if (string.IsNullOrEmpty(archiveDir))
                throw new ArgumentException("Archive directory cannot be null or empty.", nameof(archiveDir));

            // A key that is not a PKCS#1 RSAPublicKey throws here, so construction fails instead
            // of a later write.
            _publicKey = ImportRsaPublicKeyPkcs1(rawKey);
            _fileName = fileName;
            _archiveDir = archiveDir;

            _encryptedLogger = new EncryptedLogger(_publicKey, fileName);
        }

        private void LogString(LogLevel level, string message, LogAccessModifier accessModifier)
        {
            lock (_lock)
            {
                try
                {
                    if (_encryptedLogger == null) return;

                    _bytesWritten += _encryptedLogger.LogString(level, message, accessModifier);

                    // When LogsToKeep is 0 or below, the file is never rotated and keeps growing.
                    if (_bytesWritten >= _maxBytes && LogsToKeep > 0)
                    {
                        // Release file handle, rotate, reopen.
                        var old = _encryptedLogger;
                        _encryptedLogger = null;
                        // The file handle must be released before RotateFile can move the live
                        // file.
                        old.Dispose();

                        RotateFile(_fileName, _archiveDir, LogsToKeep);

                        // If reopening throws, _encryptedLogger stays null and every later call
                        // returns at the null check.
                        _encryptedLogger = new EncryptedLogger(_publicKey, _fileName);
                        _bytesWritten = 0;
                    }
                }
                catch
                {
                    // Never let logging failures crash the agent.
                }
            }
        }

        public void LogInfo(string message, LogAccessModifier accessModifier = LogAccessModifier.Public)
            => LogString(LogLevel.Information, message, accessModifier);

        public void LogError(Exception exception, LogAccessModifier accessModifier = LogAccessModifier.Public)
            => LogString(LogLevel.Error, exception.ToString(), accessModifier);

        public void LogWarning(string message, LogAccessModifier accessModifier = LogAccessModifier.Public)
            => LogString(LogLevel.Warning, message, accessModifier);

        public void LogDebug(string message, LogAccessModifier accessModifier = LogAccessModifier.Public)
            => LogString(LogLevel.Debug, message, accessModifier);

        /// <summary>
        /// Has an event-handler signature, so it can be subscribed to other loggers' events. Each
        /// message is logged as Information with the source logger's name in brackets in front;
        /// empty messages are dropped.
        /// </summary>
        internal void Register(object sender, LogEventArgs e)
        {
            if (e == null || string.IsNullOrEmpty(e.Message)) return;

            LogString(LogLevel.Information, $"[{e.LoggerBaseName}] {e.Message}", LogAccessModifier.Public);
        }

        /// <summary>
        /// Expects SEQUENCE { INTEGER modulus, INTEGER exponent }; the outer length is read only to
        /// step past it.
        /// </summary>
        private static RSAParameters ImportRsaPublicKeyPkcs1(byte[] der)
        {
            int pos = 0;
            // SEQUENCE header
            if (ReadTag(der, ref pos) != 0x30)
                throw new CryptographicException("Invalid PKCS#1 public key: expected SEQUENCE.");
            ReadLength(der, ref pos);

            // Modulus n
            byte[] modulus = ReadInteger(der, ref pos);
            // Exponent e
            byte[] exponent = ReadInteger(der, ref pos);

            return new RSAParameters
            {
                Modulus  = TrimLeadingZero(modulus),
                Exponent = TrimLeadingZero(exponent)
            };
        }

        private static byte ReadTag(byte[] data, ref int pos) => data[pos++];

        /// <summary>
        /// In short form, a first byte below 0x80 is the length itself. In long form, its low 7
        /// bits give how many length bytes follow (1 to 4), read big-endian. For example, 0x82 0x01
        /// 0x01 means two bytes, giving length 0x0101 = 257.
        /// </summary>
        private static int ReadLength(byte[] data, ref int pos)
        {
            byte b = data[pos++];
            if ((b & 0x80) == 0) return b;          // short form
            int octets = b & 0x7F;
            if (octets == 0 || octets > 4) throw new CryptographicException("Unsupported DER length encoding.");
            int len = 0;
            for (int i = 0; i < octets; i++) len = (len << 8) | data[pos++];
            return len;
        }

        /// <summary>
        /// Checks for tag 0x02, then copies exactly the encoded number of content bytes and moves
        /// pos past them. If the data is shorter than len, Array.Copy throws.
        /// </summary>
        private static byte[] ReadInteger(byte[] data, ref int pos)
        {
            if (ReadTag(data, ref pos) != 0x02)
                throw new CryptographicException("Invalid PKCS#1 public key: expected INTEGER.");
            int len = ReadLength(data, ref pos);
            byte[] result = new byte[len];
            Array.Copy(data, pos, result, 0, len);
            pos += len;
            return result;
        }

        /// <summary>
        /// Strips a leading 0x00 that DER adds when the top bit of the first octet is set.
        /// .NET's RSAParameters expects the raw unsigned value without sign padding.
        /// </summary>
        private static byte[] TrimLeadingZero(byte[] value)
        {
            // Only one zero byte is removed, and a single-byte value is kept as is. For example, a
            // 257-byte modulus starting with 00 becomes 256 bytes.
            if (value.Length > 1 && value[0] == 0x00)
            {
                var trimmed = new byte[value.Length - 1];
                Array.Copy(value, 1, trimmed, 0, trimmed.Length);
                return trimmed;
            }
            return value;
        }

        /// <summary>
        /// Shift existing rotated copies up first, then move the live file to .1.
        ///   DirectoryHelper.2.log -> DirectoryHelper.3.log
        ///   DirectoryHelper.1.log -> DirectoryHelper.2.log
        ///   DirectoryHelper.log   -> DirectoryHelper.1.log
        /// This ensures .log is always the current (N=0) file.
        /// </summary>
        internal static void RotateFile(string filePath, string archiveDirectory, int logsToKeep)
        {
            // Nothing is rotated for an empty path, an empty directory or a count of 0 or below.
            if (string.IsNullOrEmpty(filePath) || string.IsNullOrEmpty(archiveDirectory) || logsToKeep <= 0)
                return;

            string baseName  = System.IO.Path.GetFileNameWithoutExtension(filePath);
            string extension = System.IO.Path.GetExtension(filePath).TrimStart('.');

            // Shift existing rotated copies up: .2 -> .3, .1 -> .2
            for (int i = logsToKeep - 1; i >= 1; --i)
            {
                try
                {
                    // With logsToKeep = 3, i runs 2 then 1: .2 moves to .3, replacing any old .3,
                    // and then .1 moves to .2. The copy at index logsToKeep is overwritten, so
                    // numbering stops there.
                    string oldName = System.IO.Path.Combine(archiveDirectory, $"{baseName}.{i}.{extension}");
                    string newName = System.IO.Path.Combine(archiveDirectory, $"{baseName}.{i + 1}.{extension}");

                    if (System.IO.File.Exists(oldName))
                    {
                        if (System.IO.File.Exists(newName))
                            System.IO.File.Delete(newName);
                        System.IO.File.Move(oldName, newName);
                    }
                }
                catch
                {
                    // Skip this file and continue with the next.
                }
            }

            // Move the current log to .1
            try
            {
                // If the live file is already gone, the shifted copies stay and no .1 is created.
                if (!System.IO.File.Exists(filePath)) return;

                // The archive name uses only the base name and extension, so the live file moves
                // from its own folder into archiveDirectory.
                string rotatedName = System.IO.Path.Combine(archiveDirectory, $"{baseName}.1.{extension}");
                if (System.IO.File.Exists(rotatedName))
                    System.IO.File.Delete(rotatedName);
                System.IO.File.Move(filePath, rotatedName);
            }
            catch
            {
                // Non-fatal — logging continues to the existing file.
            }
        }
    }
}
