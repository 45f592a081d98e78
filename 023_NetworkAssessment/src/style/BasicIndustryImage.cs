/*
 * Industry image set through its constructor, pairing an industry name with its bitmap.
 */
using System.Drawing;

namespace NetworkAssessment.style
{
    public class BasicIndustryImage : IndustryImage
    {
        public BasicIndustryImage(string industryName, Bitmap image)
        {
            IndustryName = industryName;
            Image = image;
        }
    }
}
