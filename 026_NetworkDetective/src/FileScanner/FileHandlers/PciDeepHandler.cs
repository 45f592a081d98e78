/*
 * Finds payment card numbers in text streams and writes masked counts to SQLite. Initialize stores
 * the output database, loads the default stream extensions into the engine's master list and
 * reloads the shared exclude list. WantFileStream records the current path and accepts a file by
 * its extension. HandleFileLineFromStream matches digit runs in each line, filters them, strips
 * them to digits and passes them to ValidateAndAddCreditCardNumber. That method classifies a
 * number by length and prefix, checks it with Luhn and tallies it under the current path in
 * panFiles. Complete writes the file rows first and then every entry row, tagged with its file row
 * id.
 */
namespace NetworkDetective.FileScanner.FileHandlers
{
    public class PciDeepHandler : IFileScannerHandler
    {
        /// <summary>
        /// Static, so every handler instance shares one exclude list, and each Initialize call
        /// reloads it.
        /// </summary>
        public static System.Collections.Generic.List<string> panNumberExcludes = new System.Collections.Generic.List<string>();
        /*
        Notes
        INTERPAYMENTTM
        16-19 digits.
        Starts with 636
        
        INSTAPAYMENT
        16 digits
        Starts with 637-639

        */
        private System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@".[0-9][0-9\- ]+");
        public System.Collections.Generic.List<string> fileExts = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Keyed by file path; each PanFile holds its own panEntries, keyed by the masked card
        /// number.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, PanFile> panFiles = new System.Collections.Generic.Dictionary<string, PanFile>();
        public System.Collections.Generic.List<string> panExcludeFolders = new System.Collections.Generic.List<string>();

        // because we're passing current file back as part of the streams back,
        // it doesn't know the current file anymore.
        private string currentFilePath = "";

        private CollectionParameters cp;
        private SQLiteOutput db;

        /// <summary>
        /// Filled with the default stream extensions in Initialize. WantFileStream compares file
        /// extensions against it in lowercase with the dot removed.
        /// </summary>
        public System.Collections.Generic.List<string> streamExts = new System.Collections.Generic.List<string>();

        public void Initialize(SQLiteOutput outputDb, CollectionParameters collectionParameters,
            System.Collections.Generic.List<string> masterFileExts, System.Collections.Generic.List<string> masterStreamExts)
        {
            this.db = outputDb;
            this.cp = collectionParameters;
            FileScannerEngine.LoadDefaultStreamExtensions(this.streamExts);
            Utility.MyUtility.AddToUniqueList(masterStreamExts, this.streamExts);
            LoadPanNumberExcludes();
        }

        static System.Text.RegularExpressions.Regex onlyNumbers = new System.Text.RegularExpressions.Regex(@"[^\d]");
        /// <summary>
        /// Reads panNumberExcludes.txt from the working directory. If the file is missing, the list
        /// stays empty and nothing is excluded.
        /// </summary>
        public static void LoadPanNumberExcludes()
        {
            panNumberExcludes.Clear();
            if (!System.IO.File.Exists("panNumberExcludes.txt")) return;
            var lines = System.IO.File.ReadAllLines("panNumberExcludes.txt");
            foreach (var item in lines)
            {
                // Lines are lowercased and trimmed, blank lines are skipped and duplicates are
                // dropped. An entry only excludes a card when it equals the cleaned digit string
                // exactly.
                var line = item.ToLower().Trim();
                if (line == "") continue;
                if (!panNumberExcludes.Contains(line))
                {
                    panNumberExcludes.Add(line);
                }
            }
        }

        /// <summary>
        /// Parses the first numOfDigits characters as an integer and checks that low &lt;= value
        /// &lt;= high. For example, ("6225001234567890", 6, 622126, 622925) tests 622500, which is
        /// in range. A string shorter than numOfDigits makes Substring throw, which is caught and
        /// returns false. A prefix that fails to parse leaves 0, which fails any positive low.
        /// </summary>
        private bool WithinNumberRange(string ccn, int numOfDigits, int low, int high)
        {
            try
            {

                string subsub = ccn.Substring(0, numOfDigits);
                int testVal = 0;

                int.TryParse(subsub, out testVal);

                if (testVal >= low && testVal <= high)
                {
                    return true;
                }
            }
            catch
            {
                // silent
            }

            return false;
        }

        /// <summary>
        /// Looks at the character right after the match in the full line. A match that ends at the
        /// end of the line reads past the string; that throws, is caught and counts as no suffix.
        /// </summary>
        private bool hasCharSuffix(string ccn, string sourceStr, int ccnIndex)
        {
            bool returnValue = false;
            try
            {
                char charSuffix = sourceStr[ccnIndex + ccn.Length];
                if (System.Char.IsLetter(charSuffix))
                {
                    returnValue = true;
                }
            }
            catch (System.Exception)
            {
                // silent
            }

            return returnValue;
        }

        private string CleanCreditCardString(string ccn)
        {
            // Removes every non-digit, so "4111-1111 1111 1111" becomes "4111111111111111".
            return PciDeepHandler.onlyNumbers.Replace(ccn, "");
        }

        /// <summary>
        /// Moves the injected credit card number through rule testing and validations.
        /// 
        /// Returns true if the credit card number is considered valid.
        /// </summary>
        /// <param name="ccn"></param>
        public bool ValidateAndAddCreditCardNumber(string ccn, string filePath)
        {
            if (ccn.Contains(".")) return false;
            if (panNumberExcludes.Contains(ccn)) return false;

            string cardType = "";


            // American Express
            // 15 digits
            // Starts with 34 or 37
            bool doLuhnCheck = true;
            // The branches are tried top to bottom and the first match sets cardType, so
            // reordering them changes how a number is labelled. doLuhnCheck is never set false
            // here, so every classified number also goes through IsValidLuhn.
            if (ccn.Length == 15 && (ccn.StartsWith("34") || ccn.StartsWith("37")))
            {
                cardType = "American Express";
            }

            // Diners Club - Carte Blanche
            // 14 digits
            // 300-305, 309, 36, 38, 39
            else if (ccn.Length == 14 &&
                    (WithinNumberRange(ccn, 3, 300, 305) ||
                     ccn.StartsWith("309") ||
                     ccn.StartsWith("36") ||
                     ccn.StartsWith("38") ||
                     ccn.StartsWith("39")))
            {
                cardType = "MasterCard Diners Club Alliance";

            }

            // Diners Club - US & Canada
            // 16 digits
            // Starts with 54 or 55
            else if (ccn.Length == 16 && (ccn.StartsWith("54") || ccn.StartsWith("55")))
            {
                cardType = "Diners Club United States & Canada";
            }

            // Discover
            // 16 digits.
            // 6011, 622126-622925, 644-649, 65
            else if (ccn.Length == 16 &&
                    (ccn.StartsWith("6011") ||
                    WithinNumberRange(ccn, 6, 622126, 622925) ||
                    WithinNumberRange(ccn, 3, 644, 649) ||
                    ccn.StartsWith("65")))
            {
                cardType = "Discover Card";

            }

            // InterPaymentTM
            // 16-19 digits.
            // Starts with 636
            else if (ccn.Length >= 16 && ccn.Length <= 19 && ccn.StartsWith("636"))
            {
                cardType = "InterPaymentTM";

            }

            // InstaPayment
            // 16 digits
            // Starts with 637-639
            else if (ccn.Length == 16 && WithinNumberRange(ccn, 3, 637, 639))
            {
                cardType = "InstaPayment";

            }

            // JCB
            // 16 digits.
            // 3528 to 3589
            else if (ccn.Length == 16 && WithinNumberRange(ccn, 4, 3528, 3589))
            {
                cardType = "JCB";

            }

            // Laser - not doing
            //             16, 17, 18, or 19 digits.
            //             Starts with 6304, 6706, 6771, 6709.

            // Maestro - not doing
            //             12, 13, 14, 15, 16, 17, 18, or 19 digits.
            //             5018, 5020, 5038, 5893, 6304, 6759, 6761, 6762, 6763, 0604.

            // Dankort
            // 16 digits
            // Starts with 5019
            else if (ccn.Length == 16 && ccn.StartsWith("5019"))
            {
                cardType = "Dankor";
            }

            // MasterCard
            // 16 digits.
            // 51 to 55
            else if (ccn.Length == 16 && (WithinNumberRange(ccn, 2, 51, 55)))
            {
                cardType = "MasterCard";
            }

            // Visa
            // 16 digits.
            // Starts with 4
            else if (ccn.Length == 16 && ccn.StartsWith("4"))
            {
                cardType = "Visa";
            }

            // Visa Electron
            // 16 digits
            // Starts with 4026, 417500, 4405, 4508, 4844, 4913, or 4917
            else if (ccn.Length == 16 && (ccn.StartsWith("4026") ||
                    ccn.StartsWith("417500") ||
                    ccn.StartsWith("4405") ||
                    ccn.StartsWith("4508") ||
                    ccn.StartsWith("4844") ||
                    ccn.StartsWith("4913") ||
                    ccn.StartsWith("4917")))
            {
                cardType = "Visa Electron";
            }

            // CIBC
            // 16 digits
            // 4506
            else if (ccn.Length == 16 && (ccn.StartsWith("4506")))
            {
                cardType = "CIBC";
            }

            // Royal Bank of Canada
            // 16 digits
            // 4519
            else if (ccn.Length == 16 && (ccn.StartsWith("4519")))
            {
                cardType = "Royal Bank of Canada";
            }

            // TD Canada Trust
            // 16 digits
            // 589297
            else if (ccn.Length == 16 && (ccn.StartsWith("589297")))
            {
                cardType = "TD Canada Trust";
            }

            // Scotiabank
            // 16 digits
            // 4536
            else if (ccn.Length == 16 && (ccn.StartsWith("4536")))
            {
                cardType = "Scotiabank";
            }

            // BMO
            // 16 digits
            // 500
            else if (ccn.Length == 16 && (ccn.StartsWith("500")))
            {
                cardType = "BMO";
            }

            // HSBC Canada
            // 16 digits
            // 56
            else if (ccn.Length == 16 && (ccn.StartsWith("56")))
            {
                cardType = "HSBC Canada";
            }

            // A number that matches no branch returns false without a Luhn check.
            if (cardType != "")
            {
                bool isValid = true;
                if (doLuhnCheck)
                {
                    isValid = IsValidLuhn(ccn);
                }

                if (isValid)
                {
                    // don't need to store the whole ccn string.
                    string shortCCN = ccn.Substring(0, 4);

                    // For a 16-digit number the first four digits are padded with '*' to 12
                    // characters and the last four are appended. "4111111111111111" becomes
                    // "4111********1111", which keeps the original length.
                    shortCCN = shortCCN.PadRight(ccn.Length - 4, '*');
                    shortCCN = shortCCN + ccn.Substring(ccn.Length - 4);

                    PanFile panFile = null;

                    // File timestamps are read once, when the first card is found in that file,
                    // and stored as culture-formatted strings.
                    if (!this.panFiles.ContainsKey(filePath))
                    {
                        var fInfo = new System.IO.FileInfo(filePath);
                        panFile = new PanFile();
                        panFile.filename = filePath;
                        panFile.accessTime = fInfo.LastAccessTime.ToString();
                        panFile.createdTime = fInfo.CreationTime.ToString();
                        panFile.modifiedTime = fInfo.LastWriteTime.ToString();
                        this.panFiles.Add(filePath, panFile);
                    }
                    else
                    {
                        panFile = this.panFiles[filePath];
                    }

                    var key = shortCCN;
                    PanEntry panEntry = null;
                    // Because the key is masked, different numbers that share their first and last
                    // four digits and their length fall into one entry and raise the same count.
                    if (!panFile.panEntries.ContainsKey(key))
                    {
                        panEntry = new PanEntry();
                        panEntry.cardNumber = key;
                        panEntry.cardType = cardType;
                        panEntry.count = 0;
                        panFile.panEntries.Add(key, panEntry);
                    }
                    else
                    {
                        panEntry = panFile.panEntries[key];
                    }

                    // up the all important count.
                    panEntry.count++;
                    // Returns true for repeat sightings too; each one only raises the count.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Works from the rightmost digit and doubles every second digit, subtracting 9 when the
        /// double passes 9. The number is valid when the sum ends in 0. For "4111111111111111" the
        /// eight doubled digits give 8 + 7×2 = 22 and the eight others give 8, so the sum is 30 and
        /// the number passes. Any non-digit returns false. An empty string sums to 0 and passes.
        /// </summary>
        public static bool IsValidLuhn(string id)
        {
            var len = id.Length;

            var sum = 0;
            var alt = false;
            for (var i = len - 1; i >= 0; i--)
            {
                var numberstr = id.Substring(i, 1);
                if (!int.TryParse(numberstr, out var digit)) return false;
                if (alt)
                {
                    digit *= 2;
                    if (digit > 9) digit -= 9;
                }
                alt = !alt;
                sum += digit;
            }

            return (sum % 10) == 0;

        }

        public void HandleDirectory(string directoryPath)
        {
            
        }

        public void HandleFile(string filePath)
        {
            
        }

        public bool WantFile(string filePath)
        {
            // Always returns false, so this handler only sees content through the stream path. The
            // path is still recorded for later line callbacks.
            this.currentFilePath = filePath;
            return false;
        }

        public bool WantFileStream(string filePath)
        {
            bool returnValue = false;
            try
            {
                var fInfo = new System.IO.FileInfo(filePath);
                this.currentFilePath = filePath;
                // For example, "Report.TXT" gives "txt". A path that FileInfo rejects throws, and
                // the catch turns that into false.
                returnValue = this.streamExts.Contains(fInfo.Extension.ToLower().Replace(".", ""));
            }
            catch
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Only lowerLine is used. Every exception, including one from validation, is swallowed, so
        /// a bad line never stops the scan.
        /// </summary>
        public void HandleFileLineFromStream(string lowerLine, string[] lowerWords, int currentIndex)
        {
            try
            {
                var matches = this.regex.Matches(lowerLine);
                if (matches != null && matches.Count > 0)
                {
                    foreach (System.Text.RegularExpressions.Match match in matches)
                    {
                        var possibleCCN = match.Value ?? "";
                        // The regex body holds only digits, hyphens and spaces, so a '.' or '+'
                        // can only be the leading character. Those checks drop numbers that follow
                        // a dot or a plus sign.
                        if (possibleCCN.Contains(".")) continue;
                        if (possibleCCN.Contains("+")) continue;
                        // The length counts the leading character and separators, so a 9-digit run
                        // with its prefix character (10 characters) still passes this check.
                        // Length and prefix rules in validation reject it later.
                        if (possibleCCN.Length < 10)
                        {
                            continue;
                        }

                        if (possibleCCN.Length > 0)
                        {
                            // The line is lowercased, so a letter here means the digits are glued
                            // to a word, such as "a4111...".
                            if (char.IsLetter(possibleCCN[0])) continue;
                        }

                        // Runs ending in six zeros are skipped before cleaning. Separators still
                        // count here, so "400000 000000" is skipped but "4000000-00000" is not.
                        if (possibleCCN.EndsWith("000000"))
                        {
                            continue;
                        }

                        // Skips digit runs followed directly by a letter, such as
                        // "4111111111111111x".
                        if (hasCharSuffix(possibleCCN, lowerLine, match.Index))
                        {
                            continue;
                        }

                        // The stream callback receives no path, so the match is attributed to the
                        // path last stored by WantFile or WantFileStream.
                        ValidateAndAddCreditCardNumber(CleanCreditCardString(possibleCCN), this.currentFilePath);
                    }
                }
            }
            catch
            {
            }
        }

        public void FinishFileFromStream(string filePath)
        {
        }

        public void Complete()
        {
            // If no cards were found, a placeholder file named "<scan ran>" is added, so the
            // panFiles table still gets a row for the run.
            if (this.panFiles.Count < 1)
            {
                var panFile = new PanFile();
                panFile.filename = "<scan ran>";
                panFiles.Add("<scan ran>", panFile);
            }

            var fileIdLookup = new System.Collections.Generic.List<int>();
            // Write out this.panFiles to database
            foreach (var panFile in this.panFiles)
            {
                int dbKey = -1;
                // Each file row is written with computerId 1, and the new row id comes back
                // through dbKey. The ids are stored in the same order the dictionary is
                // enumerated.
                this.db.ObjectToDatabase("panFiles", panFile.Value, "computerId", 1, ref dbKey);
                fileIdLookup.Add(dbKey);
            }

            // Write out all this.panEntries to the database using sql statements
            var connection = db.GetSqlConnection();
            using (var cmd = new System.Data.SQLite.SQLiteCommand(connection))
            using (var trans = connection.BeginTransaction())
            {
                // fileOffset walks fileIdLookup in step with this second pass over panFiles. This
                // relies on the dictionary being enumerated in the same order both times, which
                // holds because panFiles is not changed between the two loops.
                int fileOffset = 0;

                foreach (var panFile in this.panFiles)
                {
                    try
                    {
                        var fileId = fileIdLookup[fileOffset++];
                        // Entries of a file whose row id was not set above a positive value are
                        // not written, since they would have no file to point to.
                        if (fileId <= 0) continue;

                        // Write out all panEntries and add id of matching panFiles.
                        foreach (var panEntry in panFile.Value.panEntries)
                        {
                            try
                            {
                                // Each entry becomes a field dictionary with computerId "1" and
                                // the owning panFileId added, and is then written to panEntries
                                // through the shared command. A failure on one entry is swallowed
                                // and the rest continue.
                                var dict = db.ObjectToDictionary(panEntry.Value);
                                dict.Add("computerId", "1");
                                dict.Add("panFileId", fileId.ToString());
                                SQLiteOutput.FieldsToCommand(cmd, "panEntries",
                                    dict, "", -1);
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // All entry rows are committed in a single transaction, after which the connection
                // is closed.
                SQLiteOutput.CommitTransaction(trans, 10);
                if (connection != null)
                {
                    connection.Close();
                }

            }
        }

        public void Reset()
        {
            
        }
    }
}
