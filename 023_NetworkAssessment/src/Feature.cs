/*
 * Holds an installed feature's name and caption, plus the IDs linking it to a parent, read by
 * column name from a DataRow.
 */
using System;
using System.Data;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment {
    public class Feature {
        public string Name { get; set; }
        public string Caption { get; set; }

        public string FeatureId { get; set; }
        public string ParentId { get; set; }

        public Feature() { }

        public Feature (DataRow row) {
            Name = SQLiteDatabase.GetStringFromDataRow(row, "name");
            try {
                // A failed caption read leaves Caption null, and the next check then falls back to
                // Name.
                Caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
            } catch (Exception) {
                // Don't care.
            }
            if (string.IsNullOrEmpty(Caption)) {
                Caption = Name;
            }
            // Both IDs are read in one try, so if featureId fails, ParentId is not read and both
            // stay null.
            try {
                FeatureId = SQLiteDatabase.GetStringFromDataRow(row, "featureId");
                ParentId = SQLiteDatabase.GetStringFromDataRow(row, "parentId");
            } catch (Exception) {
                // Don't care.
            }
        }
    }
}
