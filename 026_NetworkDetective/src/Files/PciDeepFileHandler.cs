using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Ionic.Zip;
using Utility;
using UglyToad.PdfPig;
using SQLiteHelper;
using System.Linq;

namespace NetworkDetective.Files {
    public class PciDeepFileHandler : IFileHandler {
        private CollectionParameters cp;
        private Regex regex = new Regex(@".[0-9][0-9\- ]+");
        public List<string> fileExts = new List<string>();
        public Dictionary<string, PanFile> panFiles = new Dictionary<string, PanFile>();
        public List<string> panExcludeFolders = new List<string>();
        private List<string> wantedExts = new List<string>() { "txt", "xml", "docx", "xlsx", "pdf", "zip" };

        public void Initialize(SQLiteOutput db, CollectionParameters collectionParameters) {
            cp = collectionParameters;
            LoadPanNumberExcludes();
        } // Initialize
        
        public void HandleDirectory(string directoryPath, SQLiteOutput db) {
        }

        public void HandleFile(string filePath, SQLiteOutput db) {
            try {
                HandleFile(filePath, "");
            } catch (Exception e) {
            }
        }


        public void HandleFile(string filePath, string realFileName) {
            try {
                FileInfo fi = new FileInfo(filePath);
                if (fi.Length > DataCollection.fileContentSideExcludeOverBytes) {
                    return;
                }

                string fileExt = "";

                if (string.IsNullOrEmpty(realFileName)) {
                    fileExt = fi.Extension.ToLower().Replace(".", "");
                } else {
                    int dot = realFileName.LastIndexOf(".");
                    fileExt = realFileName.Substring(dot + 1).ToLower();
                }

                if (fileExt == "txt" || fileExt == "xml") {
                    CheckForPanInPlainTextFile(filePath, realFileName);

                } else if (fileExt == "docx" || fileExt == "doc") {
                    CheckForPanInWordFile(filePath, realFileName);

                } else if (fileExt == "xlsx" || fileExt == "xls") {
                    CheckForPanInExcelFile(filePath, realFileName);

                } else if (fileExt == "zip" && !cp.SkipZips) {
                    if (realFileName == "") {
                        CheckForPanInZipFile(filePath);
                    }
                } else if (fileExt == "pdf" && !cp.SkipPdfs) {
                    CheckForPanInPdfFile(filePath, realFileName);
                }

            } catch (Exception e) {
            }
        } // HandleFile

        public void Complete(int computerId, SQLiteOutput db) {
            // If we didn't find any PAN data, we add a dummy record to prevent this collection module to
            // kick in next time.
            if (panFiles.Count < 1) {
                PanFile pf = new PanFile();
                pf.filename = "<scan ran>";
                panFiles.Add("<scan ran>", pf);
            }

            List<int> panFileIds = new List<int>();
            foreach (KeyValuePair<string, PanFile> kvp1 in panFiles) {
                int id = -1;
                db.ObjectToDatabase("panFiles", kvp1.Value, "computerId", computerId, ref id);
                panFileIds.Add(id);
            }

            SQLiteConnection con = db.GetSqlConnection();
            using (SQLiteCommand command = new SQLiteCommand(con))
            using (SQLiteTransaction trans = con.BeginTransaction()) {
                int indexed = 0;

                foreach (KeyValuePair<string, PanFile> kvp1 in panFiles) {
                    try {
                        int panFileId = panFileIds[indexed++];
                        if (panFileId <= 0) continue;

                        foreach (KeyValuePair<string, PanEntry> kvp2 in kvp1.Value.panEntries) {
                            try {
                                Dictionary<string, string> dict = db.ObjectToDictionary(kvp2.Value);
                                dict.Add("computerId", computerId.ToString() ?? "");
                                dict.Add("panFileId", panFileId.ToString() ?? "");

                                SQLiteOutput.FieldsToCommand(command, "panEntries", dict, "", -1);
                            } catch {
                            }
                        }
                    } catch {
                    }
                }

                SQLiteOutput.CommitTransaction(trans, 10);

                if (con != null) {
                    con.Close();
                }
            }

        } // Complete

        private bool WithinNumberRange(string ccn, int numOfDigits, int low, int high) {
            try {
                string leadingDigits = ccn.Substring(0, numOfDigits);
                int num = 0;
                int.TryParse(leadingDigits, out num);
                if (num >= low && num <= high) {
                    return true;
                }
            } catch {
            }

            return false;
        } // WithinNumberRange

        public static void GetFileContentsFromZip(string ziparchive, string filename, ref string buf) {
            buf = "";
            try {
                if (!File.Exists(ziparchive)) return;

                using (ZipFile zip1 = ZipFile.Read(ziparchive)) {
                    foreach (ZipEntry entry in zip1) {
                        if (entry.FileName.ToLower() != filename.ToLower()) continue;

                        StreamReader sr = new StreamReader(entry.OpenReader());
                        buf = sr.ReadToEnd().Trim();
                        sr.Close();
                        break;
                    }
                }
            } catch {
            }
        }

        private void CheckForPanInWordFile(string filePath, string realFileName) {
            try {
                MyUtility.FileDelete(cp.tmpTxtFile);

                // convert word to text
                OfficeHelper.WordToText(filePath, cp.tmpTxtFile);

                if (!string.IsNullOrEmpty(realFileName)) {
                    filePath = realFileName;
                }

                // look for cc numbers in text file
                CheckForPanInPlainTextFile(cp.tmpTxtFile, filePath);

            } catch {
            }

            MyUtility.FileDelete(cp.tmpTxtFile);
        }

        private void CheckForPanInExcelFile(string filePath, string realFileName) {
            try {
                MyUtility.FileDelete(cp.tmpTxtFile);

                // convert xl to text
                OfficeHelper.ExcelToText(filePath, cp.tmpTxtFile);

                if (!string.IsNullOrEmpty(realFileName)) {
                    filePath = realFileName;
                }

                // look for cc numbers in text file
                CheckForPanInPlainTextFile(cp.tmpTxtFile, filePath);

            } catch {
            }

            MyUtility.FileDelete(cp.tmpTxtFile);
        }

        private void CheckForPanInSteam(StreamReader sr, string filePath, string realFileName) {
            try {
                if (!string.IsNullOrEmpty(realFileName)) {
                    filePath = realFileName;
                }

                string st = "";
                while ((st = sr.ReadLine()) != null) {
                    MatchCollection matches = regex.Matches(st);
                    if (matches == null || matches.Count <= 0) continue;

                    foreach (Match match in matches) {
                        string s = match.Value ?? "";

                        if (s.Contains(".")) continue;
                        if (s.Contains("+")) continue;
                        if (s.Length < 10) continue;
                        if (s.Length > 0 && Char.IsLetter(s[0])) continue;
                        if (s.EndsWith("000000")) continue;  // special script counter in malware found... 
                        if (hasCharSuffix(s, st, match.Index)) continue;

                        ValidateAndAddCreditCardNumber(CleanCreditCardString(s), filePath);
                    }
                } // while ((st = sr.ReadLine()) != null) {
            } catch {
            }
        } // CheckForPanInSteam

        private bool hasCharSuffix(string ccn, string sourceStr, int ccnIndex)
        {
            bool charSuffix = false;
            try
            {
                char letter = sourceStr[ccnIndex + ccn.Length];
                if (Char.IsLetter(letter))
                {
                    charSuffix = true;
                }
            } catch (Exception e) { }

            return charSuffix;
        }

        private static Regex onlyNumbers = new Regex("[^\\d]");
        private string CleanCreditCardString(string ccn)
        {
            return onlyNumbers.Replace(ccn, "");
        }

        private void CheckForPanInPlainTextFile(string filePath, string realFileName) {
            try {
                using (StreamReader sr = File.OpenText(filePath)) {
                    CheckForPanInSteam(sr, filePath, realFileName);
                }
            } catch {
            }
        } // CheckForPanInPlainTextFile

        // see http://www.regular-expressions.info/creditcard.html
        // visa:        Starts with 4, has 13 or 16 digits
        // mastercard:  Starts with 51-55, has 16 digits
        // amex         Starts with 34 or 37, has 15 digits
        // Discover     Starts with 6, has 16 digits   
        public static List<string> panNumberExcludes = new List<string>();
        public bool ValidateAndAddCreditCardNumber(string ccn, string filePath) {
            // Early ignores:
            if (ccn.Contains(".")) return false;
            if (panNumberExcludes.Contains(ccn)) {
                return false;
            }

            string ccType = "";
            bool useLuhnFilter = true;

            if (ccn.Length == 15 && (ccn.StartsWith("34") || ccn.StartsWith("37"))) {
                ccType = "American Express";
            } else if (ccn.Length == 14 && (WithinNumberRange(ccn, 3, 300, 305) || ccn.StartsWith("309") || ccn.StartsWith("36") || ccn.StartsWith("38") || ccn.StartsWith("39"))) {
                ccType = "MasterCard Diners Club Alliance";
            } else if (ccn.Length == 16 && (ccn.StartsWith("54") || ccn.StartsWith("55"))) {
                ccType = "Diners Club United States & Canada";
            } else if (ccn.Length == 16 && (ccn.StartsWith("6011") || WithinNumberRange(ccn, 6, 622126, 622925) || WithinNumberRange(ccn, 3, 644, 649) || ccn.StartsWith("65"))) {
                ccType = "Discover Card";
            } else if (ccn.Length >= 16 && ccn.Length <= 19 && ccn.StartsWith("636")) {
                ccType = "InterPaymentTM";
            } else if (ccn.Length == 16 && WithinNumberRange(ccn, 3, 637, 639)) {
                ccType = "InstaPayment";
            } else if (ccn.Length == 16 && WithinNumberRange(ccn, 4, 3528, 3589)) {
                ccType = "JCB";
            } else if (ccn.Length == 16 && ccn.StartsWith("5019")) {
                ccType = "Dankor";
            } else if (ccn.Length == 16 && WithinNumberRange(ccn, 2, 51, 55)) {
                ccType = "MasterCard";
            } else if ((ccn.Length == 16 || ccn.Length == 13) && ccn.StartsWith("4")) {
                ccType = "Visa";
            } else if (ccn.Length == 16 && (ccn.StartsWith("4026") || ccn.StartsWith("417500") || ccn.StartsWith("4405") || ccn.StartsWith("4508")
                        || ccn.StartsWith("4844") || ccn.StartsWith("4913") || ccn.StartsWith("4917"))) {
                ccType = "Visa Electron";
            } else if (ccn.Length == 16 && ccn.StartsWith("4506")) {
                ccType = "CIBC";
            } else if (ccn.Length == 16 && ccn.StartsWith("4519")) {
                ccType = "Royal Bank of Canada";
            } else if (ccn.Length == 16 && ccn.StartsWith("589297")) {
                ccType = "TD Canada Trust";
            } else if (ccn.Length == 16 && ccn.StartsWith("4536")) {
                ccType = "Scotiabank";
            } else if (ccn.Length == 16 && ccn.StartsWith("500")) {
                ccType = "BMO";
            } else if (ccn.Length == 16 && ccn.StartsWith("56")) {
                ccType = "HSBC Canada";
            }

            if (ccType != "") {
                    bool luhnResult = true;
                    if (useLuhnFilter) {
                        luhnResult = IsValidLuhn(ccn);
                    }
                    if (luhnResult) {
                        // Report only the first and last 4 digits, mask the rest:
                        string newCcn = ccn.Substring(0, 4);
                        newCcn = newCcn.PadRight(ccn.Length - 4, '*');
                        newCcn += ccn.Substring(ccn.Length - 4);

                        // Add the cc number to out "File list", and file data.
                        PanFile panFile = null;
                        if (!panFiles.ContainsKey(filePath)) {
                            FileInfo fileInfo = new FileInfo(filePath);
                            panFile = new PanFile();
                            panFile.filename = filePath;
                            panFile.accessTime = fileInfo.LastAccessTime.ToString() ?? "";
                            panFile.createdTime = fileInfo.CreationTime.ToString() ?? "";
                            panFile.modifiedTime = fileInfo.LastWriteTime.ToString() ?? "";
                            panFiles.Add(filePath, panFile);
                        } else {
                            panFile = panFiles[filePath];
                        }

                        // count number found in this file
                        string panKey = newCcn;
                        PanEntry panEntry = null;
                        if (!panFile.panEntries.ContainsKey(panKey)) {
                            panEntry = new PanEntry();
                            panEntry.cardNumber = panKey;
                            panEntry.cardType = ccType;
                            panEntry.count = 0;
                            panFile.panEntries.Add(panKey, panEntry);
                        } else {
                            panEntry = panFile.panEntries[panKey];
                        }
                        panEntry.count++;

                        return true;
                    } // Luhn
            }
            return false;
        } // ValidateCreditCardNumber


        public static bool IsValidLuhn(string id) {
            int l = id.Length;
            int num;
            int oddSum = 0, evenSum = 0;
            bool isOdd = true;
            for (int i = l - 1; i >= 0; i--) {
                string s = id.Substring(i, 1);
                if (!int.TryParse(s, out num)) return false;
                if (!isOdd) {
                    if ((num = num*2) > 9) num -= 9;
                }
                isOdd = !isOdd;
                evenSum += num;
            }
            return (evenSum % 10 == 0);
        }

        public static void LoadPanNumberExcludes() {
            panNumberExcludes.Clear();
            if (!File.Exists("panNumberExcludes.txt")) return;

            string[] fileContents = File.ReadAllLines("panNumberExcludes.txt");
            foreach (string lineStr1 in fileContents) {
                string lineStr = lineStr1.ToLower().Trim();
                if (lineStr == "") continue;
                if (!panNumberExcludes.Contains(lineStr)) {
                    panNumberExcludes.Add(lineStr);
                }
            }
        } // LoadPanNumberExcludes

        private void CheckForPanInZipFile(string filePath) {
            try {
                using (ZipFile zipFile = new ZipFile(filePath)) {
                    zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;

                    int fileNum = 0;
                    foreach (ZipEntry entry in zipFile) {
                        try {

                            // Skip files inside the zip file that are too big.
                            if (entry.UncompressedSize > DataCollection.fileContentSideExcludeOverBytes) {
                                continue;
                            }

                            // limit the file extenstions
                            int dot = entry.FileName.LastIndexOf(".");
                            string fileExt = entry.FileName.Substring(dot + 1).ToLower();
                            if (!wantedExts.Contains(fileExt)) continue;

                            // each time we extract a file, we delete the tmp file first.  If not, then open the zippedFile
                            // it is possible that an overwrite warning message would happen in EXTRACTION process
                            MyUtility.FileDelete(cp.tmpZipFile);

                            // only extract entries whose names resolve to a location within the temp folder
                            if (!IsWithinFolder(cp.tmpFolder, entry.FileName)) continue;

                            // extract the file to the temp folder
                            entry.Extract(cp.tmpFolder);

                            string extractedFileName = cp.tmpFolder + "\\" + entry.FileName;

                            // move extracted file to working (temp) dir, storing original file name
                            FileInfo fi = new FileInfo(extractedFileName);
                            fi.MoveTo(cp.tmpZipFile);

                            string realFileName = filePath + "@" + entry.FileName;
                            HandleFile(cp.tmpZipFile, realFileName);

                            MyUtility.FileDelete(cp.tmpZipFile);

                        } catch (Exception e) {
                        }
                    } // foreach
                } // using
            } catch {
            }
        }

        private static bool IsWithinFolder(string baseFolder, string relativeName) {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
                basePath += Path.DirectorySeparatorChar;
            }
            string targetPath = Path.GetFullPath(Path.Combine(basePath, relativeName));
            return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        private void CheckForPanInPdfFile(string filePath, string realFileName) {
            try {
                MyUtility.FileDelete(cp.tmpTxtFile);

                PdfHelper.PdfToText(filePath, cp.tmpTxtFile);

                if (!string.IsNullOrEmpty(realFileName)) {
                    filePath = realFileName;
                }

                CheckForPanInPlainTextFile(cp.tmpTxtFile, filePath);
            } catch {
            }
            MyUtility.FileDelete(cp.tmpTxtFile);
        }

    } // class
} // namespace
