using System;
using System.Collections.Generic;

namespace NetworkDetective
{
    public class MyHipaaMedicalFile
    {
        public string Filename { get; set; }
        public string MatchingExtension { get; set; }
        public List<string> MatchingContents { get; set; }
        public List<string> MatchingTerms { get; set; }

        public MyHipaaMedicalFile()
        {
            MatchingContents = new List<string>();
            MatchingTerms = new List<string>();
        }
    }
}
