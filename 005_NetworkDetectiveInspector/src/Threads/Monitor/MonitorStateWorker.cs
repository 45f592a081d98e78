/*
 * Stores the monitor flag state as AES-encrypted JSON in a relative .bin file, with the key
 * derived from the appliance id. GetMonitorState decrypts that file. When the .bin is missing, it
 * falls back to a legacy plain JSON file. Before a cutoff, that file is read, deleted and re-saved
 * in encrypted form. Any failure yields a default DTO rather than an exception. File access and
 * the clock go through virtual methods so they can be overridden.
 */
using Newtonsoft.Json;
using NetworkDetectiveInspector.Dtos;
using System;
using System.IO;
using System.Security.Cryptography;
using Utility;

namespace NetworkDetectiveInspector.Threads.Monitor
{
    public class MonitorStateWorker: IMonitorStateWorker
    {
        /// <summary>
        /// This is a relative path, so it resolves against the process's current directory.
        /// </summary>
        private const string parametersPath = @"MonitorFlagger/MonitorFlagger.bin";
        private const string parametersPathOld = @"MonitorFlagger/MonitorFlagger.json";
        /// <summary>
        /// Sets the salt length, and is also used as the IV length, which matches the AES block
        /// size of 16 bytes.
        /// </summary>
        private const int saltSize = 16; 
        /// <summary>
        /// After this moment, compared against UTC now, the legacy JSON file is ignored and no
        /// longer migrated.
        /// </summary>
        public readonly DateTime eol = new DateTime(2025, 11, 1);

        private readonly Log log;
        private readonly string applianceId = "";

        public MonitorStateWorker(Log log, string applianceId)
        {
            this.log = log;
            this.applianceId = applianceId;
        }

        public MonitorFlaggerDto GetMonitorState()
        {

            try
            {
                // A missing encrypted file is what triggers the legacy migration path.
                if (!CheckFileExistence(parametersPath))
                {
                    return GetFromOld();
                }

                var fileData = GetFileData(parametersPath);
                return GetTheState(fileData);
            }
            catch (Exception ex)
            {
                log.Write("GetMonitorState exception: " + ex.Message);

                return new MonitorFlaggerDto();
            }
        }

        public virtual void SetMonitorState(MonitorFlaggerDto monitorState)
        {
            // Yields "MonitorFlagger", which is created on first save.
            var path = Path.GetDirectoryName(parametersPath);
            if (!CheckDirectory(path))
            {
                CreateDirectory(path);
            }

            // Each save draws a fresh salt, so the same state produces different bytes every time.
            var data = Encrypt(JsonConvert.SerializeObject(monitorState));

            SaveData(parametersPath, data);
        }

        public virtual MonitorFlaggerDto GetTheState(byte[] fileData)
        {
            var text = Decrypt(fileData);
            var result = JsonConvert.DeserializeObject<MonitorFlaggerDto>(text);
            return result;
        }

        public virtual MonitorFlaggerDto GetFromOld()
        {
            try
            {
                MonitorFlaggerDto state;
                if (!CheckFileExistence(parametersPathOld))
                {
                    state = new MonitorFlaggerDto();
                }
                else
                {
                    DateTime current = GetCurrentUTC();
                    // After the cutoff, the legacy file is neither read nor deleted, and the
                    // caller gets defaults.
                    if (current > eol)
                    {
                        log.Write("Detecting attempt to retrieve parameters from MonitorFlagger.json after it eol.");
                        return new MonitorFlaggerDto();
                    }

                    var text = GetFileText(parametersPathOld);
                    // JSON text "null" deserializes to null, which falls through to the default
                    // return below.
                    state = JsonConvert.DeserializeObject<MonitorFlaggerDto>(text);
                }
                // When no legacy file exists, the new default DTO is saved here. The next call
                // then finds the .bin and skips this path. Deleting a missing file does not throw.
                if (state != null)
                {
                    DeleteFile(parametersPathOld);
                    SetMonitorState(state);

                    return state;
                }
                return new MonitorFlaggerDto();
            }
            catch(Exception)
            {
                return new MonitorFlaggerDto();
            }
        }

        public virtual string Decrypt(byte[] data)
        {
            string result = null;
            try
            {
                byte[] saltBytes = new byte[saltSize];
                // The first 16 bytes are the salt written by Encrypt. Input shorter than that
                // throws, is logged, and makes the method return null.
                Buffer.BlockCopy(data, 0, saltBytes, 0, saltBytes.Length);

                using (Aes aes = Aes.Create())
                {
                    SetAesProperties(aes, applianceId, saltBytes);

                    ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                    // The ciphertext is everything after the salt. For example, a 64-byte file
                    // yields 48 bytes of ciphertext.
                    using (MemoryStream ms = new MemoryStream(data, saltBytes.Length, data.Length - saltBytes.Length))
                    {
                        using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader sr = new StreamReader(cs))
                            {
                                result = sr.ReadToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write("Data transformation fail with exception: " + ex.Message);
            }
            return result;
        }

        public virtual byte[] Encrypt(string data)
        {
            byte[] result = null;
            byte[] saltBytes = GenerateSalt();

            using (Aes aes = Aes.Create())
            {
                SetAesProperties(aes, applianceId, saltBytes);

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                byte[] temp;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter sw = new StreamWriter(cs))
                        {
                            sw.Write(data);
                        }
                    }
                    // Read only after the CryptoStream is disposed, because disposal writes the
                    // final padded block. MemoryStream.ToArray still works after the stream is
                    // closed.
                    temp = ms.ToArray();

                    // The output layout is salt followed by ciphertext. For example, 16 salt bytes
                    // plus 48 cipher bytes gives 64 bytes, which Decrypt splits the same way.
                    result = new byte[temp.Length + saltBytes.Length];
                    Buffer.BlockCopy(saltBytes, 0, result, 0, saltBytes.Length);
                    Buffer.BlockCopy(temp, 0, result, saltBytes.Length, temp.Length);

                }
            }
            return result;
        }

        public virtual byte[] GenerateSalt()
        {
            byte[] salt = new byte[saltSize];

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            return salt;
        }

        // region: virtual

        public virtual void CreateDirectory(string pathPart) { Directory.CreateDirectory(pathPart); }
        public virtual bool CheckDirectory(string pathPart) { return Directory.Exists(pathPart); }
        public virtual void SaveData(string parametersPath, byte[] data) { File.WriteAllBytes(parametersPath, data); }
        public virtual byte[] GetFileData(string parametersPath) { return File.ReadAllBytes(parametersPath); }
        public virtual bool CheckFileExistence(string parametersPath) { return File.Exists(parametersPath); }
        public virtual void DeleteFile(string parametersPathOld) { File.Delete(parametersPathOld); }
        public virtual string GetFileText(string parametersPathOld) { return File.ReadAllText(parametersPathOld); }

        // endregion: virtual

        // region: private

        private void SetAesProperties(Aes aes, string pwd, byte[] salt)
        {
            // Successive GetBytes calls continue one derived stream. The key is therefore the
            // first 32 bytes and the IV the next 16, and reordering these calls would make
            // existing files undecryptable.
            using (var rfc2898 = new Rfc2898DeriveBytes(pwd, salt))
            {
                // A 32-byte key selects AES-256.
                aes.Key = rfc2898.GetBytes(32);
                aes.IV = rfc2898.GetBytes(saltSize);
            }
        }

        /// <summary>
        /// An overridable clock used only for the legacy cutoff check.
        /// </summary>
        public virtual DateTime GetCurrentUTC()
        {
            return DateTime.UtcNow;
        }

        // endregion: private
    }
}
