/*
 * Pairs a distinguished name and a maximum password age, both kept as text, with a list of names
 * it applies to that starts empty.
 */
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data
{
    public class SqlPasswordSetting
    {
        public string distinguishedname = "";
        public string maximumpasswordage = "";
        public List<string> appliesTo = new List<string>();

    }
}
