/*
 * Holds one record's string fields, with wanted defaulting to "no", and orders records by dn, then
 * by type.
 */
namespace DataCollectorGuiV2
{
    public class OuResult
    {
        public string wanted = "no";
        public string dn = "";
        public string delim = "";
        public string type = "";
        public string ou = "";
        public string match = "";
    }

    class MyOuResultComparer : System.Collections.Generic.IComparer<OuResult>
    {
        public int Compare(OuResult x, OuResult y)
        {
            try
            {
                // A null record throws here; the catch swallows it, so that pair compares as
                // equal.
                if (x.dn != y.dn)
                    return string.Compare(x.dn, y.dn);
                if (x.type != y.type)
                    return string.Compare(x.type, y.type);
            }
            catch
            {
            }

            return 0;
        }
    }
}
