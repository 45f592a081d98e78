namespace NetworkAssessment.Site.Data
{
    /// <summary>The kind of a checklist item (CheckListItem.ItemType).</summary>
    public enum ChecklistItemType
    {
    }
}
