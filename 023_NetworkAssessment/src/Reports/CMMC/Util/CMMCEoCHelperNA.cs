/*
 * Declares string constants for a partial helper class: a category label, a token whose value
 * equals its own name, and four uppercase answer words.
 */
namespace NetworkAssessment.Reports.CMMC.Util {
    public partial class CMMCEoCHelperNA
    {
        // Category name for EoC controls 
        public const string category = "Evidence of CMMC Compliance";


        public const string RFTCOUNTTHENINDENT = "RFTCOUNTTHENINDENT";

        /// <summary>
        /// The last of these answer words has a space in it.
        /// </summary>
        public const string YESupper = "YES";
        public const string NOupper = "NO";
        public const string PLANNEDupper = "PLANNED";
        public const string NOTAPPLICABLEupper = "NOT APPLICABLE";
    }
}
