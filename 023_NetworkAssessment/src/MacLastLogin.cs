/*
 * Records a Mac's most recent login as text: when, from where and which user.
 */
using System.Linq;

namespace NetworkAssessment
{
    public class MacLastLogin:Diffable
    {
        public string date = "";
        public string from = "";
        public string user = "";
    }
}
