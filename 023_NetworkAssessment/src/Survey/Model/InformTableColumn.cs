/*
 * Defines one table column: header text and translations, a ColumnStyle, allowed choices with
 * per-culture lists, a default value, and flags for required, key and date handling. It also
 * carries a date format, width and validation rule. Rows hold their cells in a list addressed by
 * zero-based index, and InformTableRow.GetKey takes such indices to build a row key.
 */
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "InformTableColumn", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(SurveyHelper.ColumnStyle))]
    public class InformTableColumn
    {
        [DataMember]
        public String Header { get; set; }

        [DataMember]
        public Dictionary<string, string> HeaderLocalized { get; set; }

        [DataMember]
        public SurveyHelper.ColumnStyle ColumnStyle { get; set; }

        [DataMember]
        public List<String> Choices { get; set; }

        [DataMember]
        public Dictionary<string, List<string>> ChoicesLocalized{ get; set; }

        [DataMember]
        public object Defaultvalue { get; set; }

        [DataMember]
        public Boolean IsRequired { get; set; } //informs the UI if empty rows are okay

        [DataMember]
        public Boolean IsKey { get; set; } //informs if this column helps make up the key for result interpretation

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public string ValidationRule { get; set; }

        [DataMember]
        public Boolean IsDate { get; set; }

        [DataMember]
        public String DateFormat { get; set; }

        /// <summary>
        /// A new column is ReadOnly, required, not part of the key, auto width and has an empty
        /// validation rule. Defaultvalue and DateFormat stay null and IsDate stays false.
        /// </summary>
        public InformTableColumn()
        {
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly;
            Choices = new List<String>();
            IsRequired = true;
            IsKey = false;
            HeaderLocalized = new Dictionary<string, string>();
            ChoicesLocalized = new Dictionary<string, List<string>>();
            Width = 0; // zero is considered auto for this column
            ValidationRule = string.Empty;
        }
    }
}
