/*
 * Holds a section's number, name and bookmark ID, and prints numbers of up to three levels as
 * dotted text such as 2, 2.3 or 2.3.1.
 */
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.Util.GenericReportObjects
{
    public class SectionInfo
    {
        public SectionNumber SectionNumber { get; set; }
        public string SectionName { get; set; }
        public string BookmarkId { get; set; }
    }

    public class SectionNumber
    {
        public int Primary { get; set; }
        public int? Secondary { get; set; }
        public int? Tertiary { get; set; }

        public SectionNumber(int num)
        {
            Primary = num;
        }
        public SectionNumber(int primary, int secondary)
        {
            Primary = primary;
            Secondary = secondary;
        }

        public SectionNumber(int primary, int secondary, int tertiary)
        {
            Primary = primary;
            Secondary = secondary;
            Tertiary = tertiary;
        }

        /// <summary>
        /// Tertiary is checked first, so a number built from three parts prints all three. A number
        /// built from 4 and 2 prints "4.2", and one built from 4 alone prints "4".
        /// </summary>
        public override string ToString()
        {
            if (Tertiary.HasValue)
            {
                return $"{Primary}.{Secondary}.{Tertiary}";
            }
            else if (Secondary.HasValue)
            {
                return $"{Primary}.{Secondary}";
            }
            else
            {
                return Primary.ToString();
            }
        }
    }
}
