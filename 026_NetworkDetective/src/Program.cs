/*
 * Scans text for personal data, with one GdprScanCheck per scan setting. Initialize compiles the
 * setting's pattern case-insensitively and lower-cases its keywords. ProcessLine is then called
 * for each line with that line's starting offset, filling keywordIndexes and regexIndexes keyed by
 * absolute character position. AnalyzeData turns regex matches into GdprEntry records in the
 * per-file map when they pass the configured validators and, if keywords exist, lie near one.
 * Reset clears both position maps between files, since offsets from different files would
 * otherwise mix and collide.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace NetworkDetective
{
    public class GdprScanCheck
    {
        public GdprScanCheck()
        {
        }

        public void Reset()
        {
            keywordIndexes.Clear();
            regexIndexes.Clear();
        }
        /// <summary>
        /// Keyed by absolute offset, which is line start plus position in the line, so one offset
        /// holds one keyword; a second Add at the same offset throws.
        /// </summary>
        public Dictionary<int, string> keywordIndexes = new Dictionary<int, string>();
        public System.Text.RegularExpressions.Regex regex = null;
        /// <summary>
        /// Maps the absolute offset of each regex match to the matched text taken from lineLower.
        /// </summary>
        public Dictionary<int, string> regexIndexes = new Dictionary<int, string>();
        public int proximityChars = 1000; // treat matches within X characters of keyword as within the section
        // policy refers to redacted text
        public bool redactedText = true;

        /// <summary>
        /// Supplies the keywords, pattern, validation codes and country used by the methods below.
        /// </summary>
        public NetworkDetectiveHelper.FileScanner.FileScanSetting fileScanSetting = new NetworkDetectiveHelper.FileScanner.FileScanSetting();

        /// <summary>
        /// Every code in validationCodes must pass, compared case-insensitively; unknown codes are
        /// ignored and an empty list passes. Any exception from a validator or from the list ends
        /// the loop, and the method returns true, so the match is kept.
        /// </summary>
        private bool PassesValidationChecks(string pattern)
        {
            try
            {
                foreach (string validationCode in fileScanSetting.validationCodes)
                {
                    string lower = validationCode.ToLower();
                    if ("italianfiscalcode" == lower)
                    {
                        if (NetworkDetective.Files.Validators.ItalianFiscalCode.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    // Spanish DNI
                    else
                    if ("spanishdni" == lower)
                    {
                        if (NetworkDetective.Files.Validators.SpanishDni.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("ean8" == lower)
                    {
                        if (NetworkDetective.Files.Validators.EAN.IsValidEan8(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("ean13" == lower)
                    {
                        if (NetworkDetective.Files.Validators.EAN.IsValidEan13(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("norwegiannin" == lower)
                    {
                        if (NetworkDetective.Files.Validators.NorwegianNin.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("finlandianhetu" == lower)
                    {
                        if (NetworkDetective.Files.Validators.FinlandianHetu.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("luhn" == lower)
                    {
                        if (NetworkDetective.Files.Validators.Luhn.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("estonianik" == lower)
                    {
                        if (NetworkDetective.Files.Validators.EstonianIk.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("belgium" == lower)
                    {
                        if (NetworkDetective.Files.Validators.Belgium.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("czech" == lower)
                    {
                        if (NetworkDetective.Files.Validators.Czech.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("polandpesel" == lower)
                    {
                        if (NetworkDetective.Files.Validators.PolandPesel.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("romaniancnp" == lower)
                    {
                        if (NetworkDetective.Files.Validators.RomanianCnp.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("netherlandsweighted11test" == lower)
                    {
                        if (NetworkDetective.Files.Validators.NetherlandsWeighted11Test.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("turkishmernis" == lower)
                    {
                        if (NetworkDetective.Files.Validators.TurkishMernis.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("icelandkennitala" == lower)
                    {
                        if (NetworkDetective.Files.Validators.IcelandKennitala.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("irelandpps" == lower)
                    {
                        if (NetworkDetective.Files.Validators.IrelandPps.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("latvianpersonaskods" == lower)
                    {
                        if (NetworkDetective.Files.Validators.LatvianPersonasKods.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("lithuanianasmenskodas" == lower)
                    {
                        if (NetworkDetective.Files.Validators.LithuanianAsmensKodas.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("uniquemastercitizennumber" == lower)
                    {
                        if (NetworkDetective.Files.Validators.UniqueMasterCitizenNumber.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("austriassn" == lower)
                    {
                        if (NetworkDetective.Files.Validators.AustriaSsn.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    else
                    if ("bulgarianegn" == lower)
                    {
                        if (NetworkDetective.Files.Validators.BulgarianEgn.IsValid(pattern) == false)
                        {
                            return false;
                        }
                    }
                    
                }
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Entries are keyed by offset in the file's gdprEntries map, so a match is recorded once
        /// even when several keywords qualify. The first keyword reached in enumeration becomes its
        /// triggerTerm. The GdprFile is created from FileInfo timestamps only when a match passes
        /// validation, so files with no accepted match never enter gdprFiles.
        /// </summary>
        public void AnalyzeData(Dictionary<string, GdprFile> gdprFiles, String filePath, int maxMatches, ref bool maxHit)
        {
            // With no keywords, every validated regex match is recorded with an empty trigger
            // term.
            if (fileScanSetting.keywords.Count < 1)
            {
                foreach (var entry1 in regexIndexes)
                {
                    if (PassesValidationChecks(entry1.Value) == false)
                    {
                        continue;
                    }

                    GdprFile file = null;
                    if (!gdprFiles.ContainsKey(filePath))
                    {
                        FileInfo fi = new FileInfo(filePath);
                        file = new GdprFile();
                        file.filename = filePath;
                        file.accessTime = fi.LastAccessTime.ToString();
                        file.createdTime = fi.CreationTime.ToString();
                        file.modifiedTime = fi.LastWriteTime.ToString();
                        gdprFiles.Add(filePath, file);
                    }
                    else
                    {
                        file = gdprFiles[filePath];
                    }

                    if (file.gdprEntries.ContainsKey(entry1.Key))
                    {
                        continue; // already matched
                    }
                    GdprEntry gdprEntry = new GdprEntry();
                    gdprEntry.country = fileScanSetting.country;
                    gdprEntry.triggerTerm = "";
                    gdprEntry.matchValue = RedactText(entry1.Value);
                    gdprEntry.offset = entry1.Key;

                    file.gdprEntries.Add(gdprEntry.offset, gdprEntry);
                    // The check runs after each Add, so a qualifying match is added before the
                    // count is compared. The call then stops once the count reaches maxMatches.
                    if (file.gdprEntries.Count >= maxMatches) 
                    {
                        return;
                    }
                }
            }
            else
            {
                // When SkipProximityCheck returns true for this path, every keyword pairs with
                // every regex match regardless of distance.
                bool isLog = NetworkDetectiveHelper.FileScanner.FileScannerHelper.SkipProximityCheck(filePath);
                // compare regex index with keyword indexes
                foreach (var entry1 in keywordIndexes)
                {
                    foreach (var entry2 in regexIndexes)
                    {
                        // The distance must be strictly less than proximityChars. With the default
                        // 1000, a keyword at offset 120 and a match at 1050 differ by 930 and
                        // pair. A match at 1120 differs by exactly 1000 and does not.
                        if ((isLog) || (Math.Abs(entry1.Key - entry2.Key) < proximityChars))
                        {
                            if (PassesValidationChecks(entry2.Value) == false)
                            {
                                continue;
                            }

                            GdprFile file = null;
                            if (!gdprFiles.ContainsKey(filePath))
                            {
                                FileInfo fi = new FileInfo(filePath);
                                file = new GdprFile();
                                file.filename = filePath;
                                file.accessTime = fi.LastAccessTime.ToString();
                                file.createdTime = fi.CreationTime.ToString();
                                file.modifiedTime = fi.LastWriteTime.ToString();
                                gdprFiles.Add(filePath, file);
                            }
                            else
                            {
                                file = gdprFiles[filePath];
                            }

                            if (file.gdprEntries.ContainsKey(entry2.Key))
                            {
                                continue; // already matched
                            }
                            GdprEntry gdprEntry = new GdprEntry();
                            gdprEntry.country = fileScanSetting.country;
                            gdprEntry.triggerTerm = entry1.Value;
                            gdprEntry.matchValue = RedactText(entry2.Value);
                            gdprEntry.offset = entry2.Key;

                            file.gdprEntries.Add(gdprEntry.offset, gdprEntry);
                            if (file.gdprEntries.Count >= maxMatches)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the first and last four characters, fills the space between with asterisks, then
        /// upper-cases. Traced: ab12345678 (10 characters) becomes AB12**5678. For 8 or more
        /// characters the length is preserved. Text shorter than four characters makes Substring
        /// throw, and the catch returns it only upper-cased.
        /// </summary>
        string RedactText(string text)
        {
            try
            {
                if (redactedText)
                {
                    string redacted = text.Substring(0, 4);
                    redacted = redacted.PadRight(text.Length - 4, '*');
                    redacted += text.Substring(text.Length - 4);
                    return redacted.ToUpper();
                }
            }
            catch
            {
            }
            return text.ToUpper();
        }

        /// <summary>
        /// currentIndex is the offset of the line's first character in the whole text, so stored
        /// positions are absolute. The regex runs only when the line contains a digit, so matches
        /// on digit-free lines are never recorded. Any exception, such as a duplicate offset or a
        /// null regex before Initialize, abandons the rest of that line silently.
        /// </summary>
        public void ProcessLine(String[] words, String lineLower, int currentIndex)
        {
            try
            {
                GetKeywordIndexes(words, lineLower, currentIndex);

                if (lineLower.Any(char.IsDigit))
                {
                    GetRegexIndexes(lineLower, currentIndex);
                }
            }
            catch
            {
            }
        }

        private void GetRegexIndexes(String lineLower, int currentIndex)
        {
            var matches = regex.Matches(lineLower);
            if (matches != null && matches.Count > 0)
            {
                foreach (System.Text.RegularExpressions.Match match in matches)
                {
                    string result = match.Value ?? "";
                    // match.Index is relative to the line, so adding currentIndex makes the key
                    // absolute; e.g. a match at index 7 of a line starting at offset 400 is stored
                    // under 407.
                    regexIndexes.Add(currentIndex + match.Index, result);
                }
            }
        }

        /// <summary>
        /// Only the last occurrence of each keyword in the line is recorded, via LastIndexOf. A
        /// keyword with a space after its first character is found by substring search alone. Any
        /// other keyword must also equal one element of words exactly, yet its stored position is
        /// still that of its last substring occurrence in lineLower.
        /// </summary>
        private void GetKeywordIndexes(String[] words, String lineLower, int currentIndex)
        {
            foreach (var word in fileScanSetting.keywords)
            {
                var index = lineLower.LastIndexOf(word);
                if (word.IndexOf(' ')>0)
                {
                    // no need to check words array
                    if (index >= 0) 
                    {
                        keywordIndexes.Add(currentIndex + index, word);
                    }
                }
                else if (words.Contains(word))
                {
                    if (index >= 0)
                    {
                        keywordIndexes.Add(currentIndex + index, word);
                    }
                }
            }
        }

        /// <summary>
        /// Must run after fileScanSetting is filled and before ProcessLine. An invalid pattern
        /// leaves regex null and the exception is swallowed. In that case keywords are not
        /// lower-cased either, because the conversion follows the regex in the same try.
        /// </summary>
        public void Initialize()
        {
            try
            {
                this.regex = new Regex(fileScanSetting.regexPattern, RegexOptions.IgnoreCase);
                fileScanSetting.keywords = fileScanSetting.keywords.ConvertAll(d => d.ToLower());
            }
            catch
            {
                // ignore failure
            }
        }
    }
}
