/*
 * Holds one deep-scan match: the computer, the file, the matching extension and triggers, and two
 * word counts.
 */
namespace NetworkAssessment.SQLite.Data
{
    public class HipaaDeepDataItem
    {
        public int Id { get; set; }
        public int ComputerId { get; set; }
        public string Filename { get; set; }
        public string MatchingExtension { get; set; }
        public string MatchingTriggers { get; set; }
        public int ContentWordsCount { get; set; }
        public int TermWordsCount { get; set; }
    }
}
