using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util.TableBuilders
{
    /// <summary>A table that a report adds only when it has rows (OfficeWordAPIUtil.AddTable).</summary>
    public interface ITableBuilder
    {
        bool HasRows();
        Table Build();
    }
}
