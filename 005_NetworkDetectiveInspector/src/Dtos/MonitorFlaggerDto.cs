/*
 * Pairs a command id with the CMoFlag and CMoBenchmarkType values.
 */
namespace NetworkDetectiveInspector.Dtos
{
    public class MonitorFlaggerDto
    {
        public int CommandId { get; set; }
        public bool CMoFlag { get; set; }
        public string CMoBenchmarkType { get; set; }
    }
}
