/*
 * Holds the switches for one data collection run: which compliance scans run and at what depth,
 * which folders and file kinds are skipped, and the temporary output paths. The constructor sets
 * the defaults. IsDeepScan reads five of the flags, and SetSkipDeepScan clears those same five, so
 * after that call IsDeepScan returns false. SettingToStdout prints the current choices, reporting
 * HIPAA, PCI and GDPR each as deep, quick or false.
 */
using System;

namespace NetworkDetective
{
    public class CollectionParameters
    {
        public bool oldFileScanner { get; set; }

        public bool ChksumRun { get; set; }
        public bool HipaaRun { get; set; }
        public bool HipaaRunDeep { get; set; }
        public bool PciRun { get; set; }
        public bool PciRunDeep { get; set; }

        public bool CdfRun { get; set; }

        public bool BdfRun { get; set; }
        public bool PiiRun { get; set; }
        public bool EncryptedFileRun { get; set; }

        public bool ItGlueRunBook { get; set; }

        public bool SkipWindowsFolder { get; set; }
        public bool SkipProgramFilesFolder { get; set; }
        public bool SkipAppDataLocalPackages { get; set; }
        public bool SkipRecycleBinFolder { get; set; }
        public bool SkipCloudStorageFolder { get; set; }

        public bool OnlyUsersFolder { get; set; }

        public bool GdprRun { get; set; }
        public bool GdprRunDeep { get; set; }

        public bool SkipZips { get; set; }
        public bool SkipPdfs { get; set; }
        public bool SkipDoNotScan { get; set; }
        public bool skipDeepScan { get; set; }
        public bool LimitedDeepScan { get; set; }

        /// <summary>
        /// True when any one of GdprRunDeep, HipaaRunDeep, PciRunDeep, PiiRun or EncryptedFileRun
        /// is set. The quick flags do not count: HipaaRun true with HipaaRunDeep false gives false,
        /// while PiiRun true on its own gives true.
        /// </summary>
        public bool IsDeepScan {
            get {
                if (GdprRunDeep == true || HipaaRunDeep == true || PciRunDeep == true || PiiRun == true || EncryptedFileRun == true) {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Clears exactly the five flags IsDeepScan reads. The quick flags HipaaRun, PciRun and
        /// GdprRun are left as they are, so a run that was deep HIPAA prints as quick HIPAA
        /// afterwards. LimitedDeepScan is also left untouched.
        /// </summary>
        public void SetSkipDeepScan() {
            skipDeepScan = true;
            PciRunDeep = false;
            GdprRunDeep = false;
            HipaaRunDeep = false;

            PiiRun = false;
            EncryptedFileRun = false;
        }

        public bool EndUserInitiatedScan { get; set; }
        /// <summary>
        /// These three are public fields rather than properties, and each starts as an empty string
        /// until a caller assigns it.
        /// </summary>
        public string tmpFolder = "";
        public string tmpZipFile = "";
        public string tmpTxtFile = "";

        /// <summary>
        /// Every scan starts off, and the Windows, Program Files, AppData packages, recycle bin and
        /// cloud storage folders start skipped. ChksumRun and EncryptedFileRun are not assigned
        /// here, so they keep the bool default of false.
        /// </summary>
        public CollectionParameters() {
            oldFileScanner = false;
            HipaaRun = false;
            HipaaRunDeep = false;
            PciRunDeep = false;
            PciRun = false;
            BdfRun = false;
            CdfRun = false;
            SkipProgramFilesFolder = true;
            SkipAppDataLocalPackages = true;
            SkipWindowsFolder = true;

            SkipCloudStorageFolder = true;
            OnlyUsersFolder = false;
            SkipRecycleBinFolder = true;

            GdprRun = false;
            GdprRunDeep = false;

            PiiRun = false;

            ItGlueRunBook = false;

            SkipPdfs = false;

            SkipZips = false;
            SkipDoNotScan = false;
            skipDeepScan = false;
            LimitedDeepScan = false;
            EndUserInitiatedScan = false;
        }

        public void SettingToStdout() {
            Console.WriteLine("Collection Parameters:");
            // Prints the inverse of oldFileScanner, so the default of false shows as True.
            Console.WriteLine("  Version 2: " + (!oldFileScanner).ToString());
            Console.WriteLine("  OnlyUsersFolder: " + OnlyUsersFolder.ToString());
            Console.WriteLine("  SkipProgramFilesFolder: " + SkipProgramFilesFolder.ToString());
            Console.WriteLine("  SkipAppDataLocalPackages: " + SkipAppDataLocalPackages.ToString());
            Console.WriteLine("  SkipRecycleBinFolder: " + SkipRecycleBinFolder.ToString());
            Console.WriteLine("  SkipWindowsFolder: " + SkipWindowsFolder.ToString());
            Console.WriteLine("  SkipCloudStorageFolder: " + SkipCloudStorageFolder.ToString());
            Console.WriteLine("  LimitedDeepScan: " + LimitedDeepScan.ToString());
            Console.WriteLine("  SkipPdfs: " + SkipPdfs.ToString());
            Console.WriteLine("  SkipZips: " + SkipZips.ToString());
            Console.WriteLine("  SkipDoNotScan: " + SkipDoNotScan.ToString());

            Console.WriteLine("  BdrRun: " + BdfRun.ToString());
            Console.WriteLine("  PiiRun: " + PiiRun.ToString());
            Console.WriteLine("  ItGlueRunBookRun: " + ItGlueRunBook.ToString());
            // The deep flag takes precedence over the quick one. HipaaRunDeep true prints deep
            // whatever HipaaRun holds, and only when both are false does it print false. The PCI
            // and GDPR blocks below follow the same order.
            if (HipaaRunDeep == true) {
                Console.WriteLine("  HIPAA: deep");
            } else {
                if (HipaaRun == true) {
                    Console.WriteLine("  HIPAA: quick");
                } else {
                    Console.WriteLine("  HIPAA: false");
                }
            }
            if (PciRunDeep == true) {
                Console.WriteLine("  PCI: deep");
            } else {
                if (PciRun == true) {
                    Console.WriteLine("  PCI: quick");
                } else {
                    Console.WriteLine("  PCI: false");
                }
            }
            if (GdprRunDeep == true) {
                Console.WriteLine("  GDPR: deep");
            } else {
                if (GdprRun == true) {
                    Console.WriteLine("  GDPR: quick");
                } else {
                    Console.WriteLine("  GDPR: false");
                }
            }
        }
    }
}
