namespace NetworkAssessment.Reports.Util
{
    /// <summary>Column widths in percent of the table width.</summary>
    public static class TableSizes
    {
        public const int SIXTEEN = 16;
        public const int SEVENTEEN = 17;
        public const int FIFTY = 50;
    }
}
