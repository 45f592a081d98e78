/*
 * A table row: an ordered list of cells plus row-level tag objects. The cell helpers address cells
 * by zero-based index. GetKey joins chosen cells into one string, which InformTable.GetRowWithKey
 * compares with a caller's key to find a row.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NetworkAssessment.Survey.Model
{
    [Serializable]
    [DataContract(Name = "InformTableRow", Namespace = "http://www.evlatro.com")]
    [KnownType(typeof(InformTableCell))]
    public class InformTableRow
    {
        [DataMember]
        public List<InformTableCell> Cells { get; set; }

        [DataMember]
        public List<Object> Tags { get; set; }

        //Default Constructor
        public InformTableRow()
        {
            Cells = new List<InformTableCell>();
            Tags = new List<object>();
        }

        //Deep Copy Constructor
        public InformTableRow(InformTableRow oldRow)
        {
            Cells = new List<InformTableCell>();
            Tags = new List<object>();
            if (oldRow.Tags != null)
            {
                Tags.AddRange(oldRow.Tags);
            }
            foreach (InformTableCell inCell in oldRow.Cells)
            {
                InformTableCell newCell = new InformTableCell
                {
                    Value = inCell.Value
                };
                foreach (object tag in inCell.Tags)
                {
                    newCell.Tags.Add(tag);
                }
                Cells.Add(newCell);
            }
        }

        /// <summary>
        /// Appends each listed cell's text followed by "|", with a null Value adding nothing before
        /// its separator. Example: keyColumns [0, 2] over cells "A", "x", "B" gives "A|B|", and an
        /// empty list gives "". An index past the end of Cells throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetKey(List<int> keyColumns)
        {
            string result = "";
            foreach (int column in keyColumns)
            {
                result += Cells[column].Value?.ToString();
                result += "|";
            }
            return result;
        }

        public string GetInformRowCellString(int index)
        {
            string result = "";

            result = Cells[index].Value == null ? "" : Cells[index].Value.ToString();

            return result;
        }

        /// <summary>
        /// filled reports whether the returned text is non-empty, so a value whose ToString gives
        /// "" counts as unfilled, the same as null.
        /// </summary>
        public string GetInformRowCellStringAndIsItFilled(int index, ref bool filled)
        {
            string result = "";

            result = Cells[index].Value == null ? "" : Cells[index].Value.ToString();
            if (!string.IsNullOrEmpty(result))
            {
                filled = true;
            }
            else
            {
                filled = false;
            }

            return result;
        }
    }
}
