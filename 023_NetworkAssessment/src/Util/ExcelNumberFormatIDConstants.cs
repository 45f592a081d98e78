/*
 * Named integer IDs that match the built-in number format IDs of Excel spreadsheets. The values
 * come from the file format, so renumbering a constant makes it pick a different built-in format.
 */
namespace NetworkAssessment.Util
{
    public class ExcelNumberFormatIDConstants
    {
        //General
        public const int General = 0;

        //Numbers
        public const int Integer = 1;
        public const int Decimal2Places = 2;
        public const int IntegerCommaForThousands = 3;
        public const int Decimal2PlacesCommaForThousands = 4;
        public const int IntegerPercent = 9;
        public const int Decimal2PlacesPercent = 10;
        public const int DecimalE2DigitNotation = 11;
        public const int PoundQuestionSlashQuestion = 12;
        public const int PoundQuestionQuestionSlashQuestionQuestion = 13;

        //Date/Time
        public const int dmyyyy = 14;
        public const int dmmmyy = 15;
        public const int dmmm = 16;
        public const int mmmyy = 17;
        public const int hmmtt = 18;
        public const int hmmsstt = 19;
        public const int Hmm = 20;
        public const int Hmmss = 21;
        public const int mdyyyyHmm = 22;

        //Accounting
        public const int IntegerCommaForThousandsParenthesisWhenNegative = 37;
        public const int IntegerCommaForThousandsRedParenthesisWhenNegative = 38;
        public const int Decimal2PlacesCommaForThousandsParenthesisWhenNegative = 39;
        public const int Decimal2PlacesCommaForThousandsRedParenthesisWhenNegative = 40;

        /// <summary>
        /// IDs 45 to 49 follow a second gap after 40 and have no group heading of their own.
        /// </summary>
        public const int mmss = 45;
        public const int hmmss = 46;
        public const int mmssDecimal = 47;

        public const int DecimalE1DigitNotation = 48;
        public const int AT = 49;
    }
}
