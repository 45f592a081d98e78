// Stand-in for Independentsoft.Office (not served): spreadsheet, presentation, drawing and chart namespaces the
// callers import (using) but take no type from. Each holds one internal marker type, so that the using compiles.
namespace Independentsoft.Office.Charts.Model { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Charts.Series { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Charts.Series.Fills { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Charts.Series.Lines { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Drawing.Charts { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Drawing.Enums { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Drawing.Fonts { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Drawing.PathShapes { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Drawing.Shapes { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.DrawingML { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Excel { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Excel.Charts { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Powerpoint { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Presentation.Handler { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Spreadsheet.Attributes { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Spreadsheet.Charts { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Spreadsheet.Drawing.Charts { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Spreadsheet.Drawings { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Spreadsheet.Formulas { internal sealed class NamespaceMarker { } }
namespace Independentsoft.Office.Spreadsheet.VisualBasic { internal sealed class NamespaceMarker { } }
