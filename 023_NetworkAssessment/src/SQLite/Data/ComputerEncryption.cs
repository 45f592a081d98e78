/*
 * Models per-computer encryption inventory. ComputerEncryption groups detected encryption names
 * with lists of physical drives, volumes, encrypted folders and encrypted files, all created empty
 * by its constructor. Its GetDetectedEncryptionStrings swaps the shared cannot-be-determined
 * marker from AssessmentData for caller text. Volume compares by value over its four strings
 * through Equals, GetHashCode and the equality operators, so equal volumes collapse as dictionary
 * or set keys. EncryptedDrive holds a Computer it creates itself.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data
{
   /// <summary>
   /// This class represents encryption data for a computer in the environment
   /// </summary>
    public class ComputerEncryption
    {
        public int ComputerId
        {
            get;
            set;
        }

        public string ComputerName
        {
            get;
            set;
        }

        public List<string> DetectedEncryption
        {
            get;
            set;
        }

        public List<PhysicalDrive> PhysicalDrives
        {
            get;
            set;
        }

        public List<EncryptedFolder> EncryptedFolders
        {
            get;
            set;
        }

        public List<Volume> Volumes
        {
            get;
            set;
        }

        public List<EncryptedFile> EncryptedFiles
        {
            get;
            set;
        }

        /// <summary>
        /// Initialized to false both here and again in the constructor.
        /// </summary>
        public bool LocalRun = false;
        public ComputerEncryption()
        {
            // All lists start empty, so callers can add to them directly. The setters can still
            // replace a list with null, a case GetDetectedEncryptionStrings allows for.
            DetectedEncryption = new List<string>();
            PhysicalDrives = new List<PhysicalDrive>();
            Volumes = new List<Volume>();
            EncryptedFolders = new List<EncryptedFolder>();
            EncryptedFiles = new List<EncryptedFile>();
            LocalRun = false;
        }

        /// <summary>
        /// Lazy iterator, so nothing runs until the result is enumerated, and a null
        /// DetectedEncryption yields nothing. Entries exactly equal to
        /// AssessmentData.GetEncryptionCannotBeDeterminedString() are replaced by
        /// cantDetermineText, and the rest pass through in order. Example: a list of X followed by
        /// the marker, with cantDetermineText "Unknown", yields X then Unknown.
        /// </summary>
        public IEnumerable<string> GetDetectedEncryptionStrings(string cantDetermineText) {
            if( DetectedEncryption == null )
                yield break;
            string defaultCantDetermineText = AssessmentData.GetEncryptionCannotBeDeterminedString();
            foreach( string item in DetectedEncryption ) {
                if( item == defaultCantDetermineText ) {
                    yield return cantDetermineText;
                }
                else {
                    yield return item;
                }
            }
        }
    }

    /// <summary>
    /// This class represents a Physical Drive in a computer
    /// </summary>
    public class PhysicalDrive
    {
        public int DiskId
        {
            get;
            set;
        }

        public string Model
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }

        public List<string> VolumeDrives
        {
            get;
            set;
        }

        public PhysicalDrive()
        {
            // VolumeDrives starts empty.
            VolumeDrives = new List<string>();
        }
    }

    /// <summary>
    /// This class represents a volume in a physical drive
    /// </summary>
    public class Volume : IEquatable<Volume>
    {
        public string Drive
        {
            get;
            set;
        }

        public string Label
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }

        public string Encryption
        {
            get;
            set;
        }

        public Volume()
        { }

        public override bool Equals(object obj) => Equals(obj as Volume);
        /// <summary>
        /// Two volumes are equal when Drive, Label, Type and Encryption all match under
        /// case-sensitive ordinal string equality. This instance's four properties must be
        /// non-null, or a NullReferenceException is thrown. A null property on the other volume
        /// just makes the result false.
        /// </summary>
        public bool Equals(Volume volumeToCheck)
        {
            if (Object.ReferenceEquals(volumeToCheck, null))
            {
                return false;
            }
            if (this.Drive.Equals(volumeToCheck.Drive) &&
                this.Label.Equals(volumeToCheck.Label) &&
                this.Type.Equals(volumeToCheck.Type) &&
                this.Encryption.Equals(volumeToCheck.Encryption))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the four string hashes, wrapping on overflow in the default unchecked context.
        /// Equal volumes give equal sums, and this instance's properties must again be non-null.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Drive.GetHashCode() +
                    this.Label.GetHashCode() +
                    this.Type.GetHashCode() +
                    this.Encryption.GetHashCode();
        }

        /// <summary>
        /// Handles null on either side without throwing. Two nulls are equal, and a null left side
        /// with a non-null right side is not.
        /// </summary>
        public static bool operator ==(Volume lhs, Volume rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }

                // Only the left side is null.
                return false;
            }
            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Defined through == so both operators always agree.
        /// </summary>
        public static bool operator !=(Volume lhs, Volume rhs) => !(lhs == rhs);
    }

    /// <summary>
    /// This class represents an encrypted folder on a computer
    /// </summary>
    public class EncryptedFolder
    {
        public string FolderPath
        {
            get;
            set;
        }

        public string Encrypted
        {
            get;
            set;
        }

        public string Encryption
        {
            get;
            set;
        }

        public EncryptedFolder()
        { }
    }

    /// <summary>
    /// This class represents an encrypted file on a computer
    /// </summary>
    public class EncryptedFile
    {
        public string FilePath
        {
            get;
            set;
        }

        public string Encrypted
        {
            get;
            set;
        }

        public string Encryption
        {
            get;
            set;
        }

        public EncryptedFile()
        { }
    }

    /// <summary>
    /// This class represents a drive in a computer
    /// </summary>
    public class EncryptedDrive
    {

        public int ComputerId
        {
            get;
            set;
        }

        public string Drive
        {
            get;
            set;
        }

        public string DriveType
        {
            get;
            set;
        }

        public string VolumeName
        {
            get;
            set;
        }

        public string EncryptionMethod
        {
            get;
            set;
        }

        public string ProtectionStatus
        {
            get;
            set;
        }

        public string EncryptionType
        {
            get;
            set;
        }

        /// <summary>
        /// Each EncryptedDrive starts with its own new Computer rather than null.
        /// </summary>
        public Computer Computer = new Computer();

        public EncryptedDrive()
        { }
    }
}
