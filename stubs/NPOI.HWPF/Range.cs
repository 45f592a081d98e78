// Stand-in for NPOI.HWPF (not served): the text of a .doc as HWPFDocument.GetRange() hands it on.
namespace NPOI.HWPF.UserModel
{
    public class Range
    {
        internal Range(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
