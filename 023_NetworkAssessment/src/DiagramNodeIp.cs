/*
 * Pairs an IP string with the DiagramNodeInfo of the node it belongs to.
 */
namespace NetworkAssessment
{
    public class DiagramNodeIp
    {
        public DiagramNodeIp()
        {
        }
        public string ipStr = "";
        public DiagramNodeInfo diagramNodeInfo = null;
    }
}
