// Stand-in for Independentsoft.Office.Word (not served): types the callers name only in using aliases.
namespace Independentsoft.Office.Word.Annotations { public class Annotation { } }
namespace Independentsoft.Office.Word.Drawings { public class Image { } }
namespace Independentsoft.Office.Word.Elements.Tables
{
    public class Table { }
    public class TableCell { }
    public class TableHeight { }
    public class TableRow { }
    public class TableWidth { }
}
namespace Independentsoft.Office.Word.Enums
{
    public class HorizontalAlignment { }
    public class VisualAlignment { }
}
namespace Independentsoft.Office.Word.Pictures { public class Pic { } }
namespace Independentsoft.Office.Word.Properties { public class MemberProperty { } }
