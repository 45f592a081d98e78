/*
 * Holds one network throughput test: server, location and region, upload and download figures,
 * slowest link, and raw output and error text.
 */
namespace NetworkAssessment
{
    public class Ndt:Diffable
    {
        public string server = "";
        public string location = "";
        public string output = "";
        public string error = "";
        public string upload = "";
        public string download = "";
        public string slowestLink = "";
        public string region = "";
        public string downloadOutput = "";
        public string uploadOutput = "";
    }
}
