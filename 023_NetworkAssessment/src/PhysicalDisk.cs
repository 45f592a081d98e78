/*
 * Describes one physical disk of a computer. It is either created empty or filled from a SQLite
 * row, with AssessmentData mapping the media type to a display type and looking up the volumes on
 * the disk.
 */
using System.Collections.Generic;
using System.Data;
using NetworkAssessment.SQLite.Data;
using ProtoBuf;

namespace NetworkAssessment
{
    public class PhysicalDisk
    {
        public int ComputerId { get; set; }
        public string id = "";
        public string model = "";
        public string serialNumber = "";
        public List<string> volumes { get; set; }
        public string type = "";
        public string size = "";

        public PhysicalDisk()
        {
            this.volumes = new List<string>();
        }

        /// <summary>
        /// ComputerId and id are set before the volume lookup because that lookup is keyed on both,
        /// and its result replaces the empty list created first. Size is read as a byte count and
        /// kept only as the readable string from Utility.BytesReadableString.
        /// </summary>
        public PhysicalDisk(DataRow row, AssessmentData data)
        {
            this.volumes = new List<string>();
            this.ComputerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
            this.id = SQLiteDatabase.GetStringFromDataRow(row, "diskIndex");
            this.model = SQLiteDatabase.GetStringFromDataRow(row, "caption");
            this.serialNumber = SQLiteDatabase.GetStringFromDataRow(row, "serialNumber");
            this.type = data.GetPhysicalDiskType(SQLiteDatabase.GetStringFromDataRow(row, "mediaType"));
            this.volumes = data.GetVolumesFromPhysicalDisk(this.ComputerId, this.id);
            var size = SQLiteDatabase.GetLongFromDataRow(row, "size");
            this.size = Utility.BytesReadableString(size);
        }
    }
}
