namespace NetworkAssessment.Site.Data
{
    /// <summary>The action behind a checklist item (CheckListItem.Command).</summary>
    public interface IChecklistItemCommand
    {
    }
}
