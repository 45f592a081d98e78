using NetworkAssessment.Reports.Util.Infographics.Blocks;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Util.Infographics
{
    public class InfographicContent
    {
        public string HeaderTitle;
        public string HeaderSubtitle;
        public string MainTextTitle;
        public List<string> MainText = new List<string>();
        public List<IInfographicBlock> Blocks = new List<IInfographicBlock>();
        public int RiskScore;
        public string RiskCaption;
        public InfographicReferenceSection ReferenceSection;
        public string AssessmentResultCaption;
    }

    public class InfographicReferenceSection
    {
        public string Title;
        public List<RefSectionText> Contents = new List<RefSectionText>();
        public string ReferenceLinkText;
        public List<string> Links = new List<string>(); 
        public Image Image;

        /// <summary>
        /// Add text to the reference section
        /// </summary>
        /// <param name="text"></param>
        /// <param name="endOfPara"></param>
        /// <param name="em"></param>
        /// <param name="reverseOrder">Put the text before what was added so far.</param>
        /// <param name="createBulletedList">Show the text as a bullet point.</param>
        public void AddText(string text, bool endOfPara = true, bool em = false, bool reverseOrder = false, bool createBulletedList = false)
        {
            Contents.Insert(reverseOrder ? 0 : Contents.Count, new RefSectionText()
            {
                Citation = null,
                Text = createBulletedList ? "\u2022 " + text : text,
                EndOfParagraph = endOfPara,
                Emphasis = em
            });
        }

        /// <summary>
        /// Add text with a citation link
        /// </summary>
        /// <param name="text"></param>
        /// <param name="citationLink"></param>
        /// <param name="endOfPara"></param>
        /// <param name="em"></param>
        public void AddText(string text, string citationLink, bool endOfPara = false, bool em = false)
        {
            Links.Add(citationLink);
            Contents.Add(new RefSectionText()
            {
                Citation = Links.Count.ToString(),
                Text = text,
                EndOfParagraph = endOfPara,
                Emphasis = em
            });
        }

        public class RefSectionText
        {
            public string Text;
            public string Citation;
            public bool EndOfParagraph;
            public bool Emphasis;
        }
    }
}
