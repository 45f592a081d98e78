/*
 * Describes one installed memory slot with text properties that default to empty. GetDescription
 * renders a one-line summary that depends on whether Available parses as true. The comparer orders
 * banks by Tag when the first bank has one, otherwise by Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace NetworkAssessment
{
    public class MemoryBank:Diffable
    {
        private string name = string.Empty;
        private string form = string.Empty;
        private string detail = string.Empty;
        private string size = string.Empty;

        private string speed = string.Empty;
        private string available = string.Empty;
        private string tag = string.Empty;
        private string serialNumber = string.Empty;

        public string Name { get { return name; } set { name=value; } }

        public string Form { get { return form; } set { form=value; } }

        public string Detail { get {return detail;} set {detail=value;} }

        public string Size { get { return size; } set { size = value; } }

        public string Speed { get { return speed; } set { speed = value; } }

        public string Available { get { return available; } set { available = value; } }

        public string Tag { get { return tag; } set { tag = value; } }

        public string SerialNumber { get { return serialNumber; } set { serialNumber = value; } }
    

        public string GetDescription()
        {

            StringBuilder builder = new StringBuilder();
            
            try
            {
                // Convert.ToBoolean accepts only "True" or "False", in any case and with
                // surrounding whitespace. Empty or other text throws FormatException, which the
                // catch swallows, so the default empty Available yields an empty description.
                bool availableFlag = Convert.ToBoolean(Available);
                if (availableFlag)
                {
                    builder.Append("<slot available>" + Environment.NewLine);
                }
                else
                {
                    // An occupied slot renders as Name : Form-Detail-Size-Speed MHz plus a
                    // newline, for example "Bank0 : DIMM-Synchronous-4096-1600 MHz".
                    builder.Append(Name + " : " + Form + "-" + Detail + "-" + Size + "-" + Speed + " MHz" + Environment.NewLine);
                }
            }
            catch (Exception e) { }

            return builder.ToString();
        }

        /// <summary>
        /// Name alone is the match key for a bank.
        /// </summary>
        public override string [] GetMatchProperties()
        {
            return new string[] { "Name" };
        }
    }

    public class MemoryBankComparer : IComparer<MemoryBank>
    {
        public int Compare(MemoryBank x, MemoryBank y)
        {
            try
            {
                // The key depends on x alone: if x has a Tag, both banks compare by Tag, otherwise
                // by Name, even when y has a Tag.
                if (x.Tag != "")
                {
                    if (x.Tag != y.Tag) return String.Compare(x.Tag, y.Tag);
                }
                else
                {
                    if (x.Name != y.Name) return String.Compare(x.Name, y.Name);
                }
            }
            catch {};

            // Equal keys, or a null bank caught above, compare as equal.
            return 0;
        }
    }
}
