/*
 * Identifies one standard in a snapshot by numeric id and display name.
 */
namespace ComplianceMonitor.Core.Dtos
{
    public class CMoStandardSnapshot
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
