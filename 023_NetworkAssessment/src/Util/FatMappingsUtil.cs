/*
 * Declares bracketed marker strings and FatMappingSelection, a plain property bag that pairs a
 * source data type and field with a target flexible asset type and field. The bag also holds both
 * ids, a field type, a name key and a selection type.
 */
using NetworkAssessment.Properties;
using System.Windows.Forms.VisualStyles;

namespace NetworkAssessment.Util
{
    public class FatMappingsUtilNA
    {
        public const string IGNORE_FIELD = "[--IGNORE THIS FIELD--]";
        public const string SELECT_A_FIELD = "[--SELECT A FIELD--]";
        public const string TYPE_CHANGED = "[--TYPE CHANGED PLEASE SELECT--]";
        public const string SELECT_A_FAT = "[--SELECT A FLEXIBLE ASSET TYPE--]";
        public const string CREATE_NEW_FIELD = "[--CREATE NEW FIELD--]";
        public const string OPTIONS_CHANGED = "[--OPTIONS CHANGED PLEASE SELECT--]";
    }

    public class FatMappingSelection
    {
        public string DataType { get; set; }
        public string DataField { get; set; }
        public string ITGlueFlexibleAssetFieldType { get; set; }
        public string ITGlueFlexibleAssetType { get; set; }
        public long ITGlueFlexibleAssetTypeId { get; set; }
        public string ITGlueFlexibleAssetField { get; set; }
        public long ITGlueFlexibleAssetFieldId { get; set; }
        public string ITGlueFlexibleAssetFieldNameKey { get; set; }
        public string ITGlueFlexibleAssetFieldSelectionType { get; set; }

        /// <summary>
        /// Strings start empty and both ids start at -1, so an unset id is not mistaken for 0. The
        /// name key and selection type properties are not set here and stay null, so callers must
        /// check them for null, unlike the other strings.
        /// </summary>
        public FatMappingSelection()
        {
            DataType = "";
            DataField = "";
            ITGlueFlexibleAssetFieldType = "";
            ITGlueFlexibleAssetType = "";
            ITGlueFlexibleAssetTypeId = -1;
            ITGlueFlexibleAssetField = "";
            ITGlueFlexibleAssetFieldId = -1;
        }
    }
}
