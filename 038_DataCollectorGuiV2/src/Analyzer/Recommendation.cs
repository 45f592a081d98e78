namespace DataCollectorGuiV2.Analyzer
{
    /// <summary>
    /// A single assessment finding, with a flag marking it as critical.
    /// </summary>
    public class Recommendation
    {
        public string msg = "";
        public bool isCritical = false;
    }//end Recommendation class
}//end namespace
