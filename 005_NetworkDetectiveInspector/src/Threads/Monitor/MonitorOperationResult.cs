/*
 * Holds the exit code and message from a monitor executable run. Code zero means success, and the
 * defaults describe a failure until they are overwritten.
 */
namespace NetworkDetectiveInspector.Threads.Monitor
{
    public class MonitorOperationResult
    {
        public int ResultCode { get; set; } = -1;
        public string ErrorMessage { get; set; } = "Error by Default";

        public bool IsSuccess => this.ResultCode == 0;

        public override string ToString()
        {
            return $@"code: {ResultCode}; message: {(IsSuccess ? "success" : ErrorMessage ?? "")}";
        }
    }
}
