/*
 * Records when Mac diagnostics last ran and their result text.
 */
namespace NetworkAssessment
{
    public class MacDiagnostics:Diffable
    {
        public string lastRun = "";
        public string result = "";
    }
}
