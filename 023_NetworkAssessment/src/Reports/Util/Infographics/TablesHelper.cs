namespace NetworkAssessment.Reports.Util.Infographics
{
    /// <summary>Placement of a layout table on the page (LayoutTableHelper.Build).</summary>
    public static class TablesHelper
    {
        public enum Align
        {
            Start,
            Center,
            End
        }
    }
}
