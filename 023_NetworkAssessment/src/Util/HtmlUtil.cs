/*
 * Static string clean-up helpers for text that may carry HTML markup. They do not depend on one
 * another, and each returns either a changed copy or the input as it came.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace NetworkAssessment.Util
{
    public class HtmlUtil
    {
        public static string GetStringAfterReplacingHtmlBrWithEmpty(string text)
        {
            // The text must not be null, because Contains is called on it directly. The match is
            // exact, so "<BR>" and "<br/>" are left in place.
            var output = text;

            if (output.Contains("<br>"))
            {
                output = output.Replace("<br>", "");
            }

            return output;
        }

        public static string GetStringAfterReplacingHtmlBrSpaceSlashWithEmpty(string text)
        {
            var output = text;

            if (output.Contains("<br />"))
            {
                output = output.Replace("<br />", "");
            }

            return output;
        }

        public static string GetStringAfterFixingSpaceColon(string text)
        {
            var output = text;

            if (output.Contains(" :"))
            {
                // Moves the colon in front of the space: "Name :x" becomes "Name: x", while "Name
                // : x" becomes "Name:  x" with two spaces.
                output = output.Replace(" :", ": ");
            }

            return output;
        }

        public static string GetStringAfterRegexRemovingHtmlTags(string text)
        {
            var output = text;

            if (string.IsNullOrWhiteSpace(output))
            {
                return output;
            }

            //Count the number of occurences of the ">" and "<".  If there aren't the same then the text is not HTML
            var htmlTagCloseCount = output.Count(f => (f == '>'));
            var htmlTagOpenCount = output.Count(f => (f == '<'));

            // "3 < 5" has one '<' and no '>', so it comes back unchanged. "a<b>c</b>" becomes "ac"
            // because the lazy .*? ends each match at the nearest '>'.
            if (htmlTagCloseCount == htmlTagOpenCount)
            {
                output = Regex.Replace(text, @"<.*?>", string.Empty);
            }

            return output;
        }
        public static string GetStringAfterRemovingWhitespace(string text)
        {
            var output = text;

            if (!string.IsNullOrEmpty(output))
            {
                // Drops every char.IsWhiteSpace character, tabs and line breaks included, so "a
                // b\n c" becomes "abc".
                output = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
            }

            return output;
        }
    }
}
