/*
 * One match record: country, trigger term, matched value and integer offset.
 */
namespace NetworkDetective
{
    public class GdprEntry
    {
        public string country = "";
        public string triggerTerm = "";
        public string matchValue = "";
        public int offset = 0;
    }
}
