// Stand-in for Independentsoft.Office.Odf (not served): the callers name these only in using aliases (the page
// header they use is Independentsoft.Office.Word.Header).
namespace Independentsoft.Office.Odf
{
    public class Header { }
}

namespace Independentsoft.Office.Odf.Enums
{
    public class HorizontalAlignment { }
}
