/*
 * Maps an error object's errorType and errorMessage fields onto ErrorType and Message, and
 * ObveniaBackup builds one from each entry of its localVerification errors array.
 */
using Newtonsoft.Json.Linq;
using System.Text;
using NetworkAssessment.Util;

namespace NetworkAssessment.Obvenia
{
    public class ObveniaError
    {
        public string ErrorType { get; set; }
        public string Message { get; set; }

        public ObveniaError() { }
        public ObveniaError(JToken jt)
        {
            ErrorType = JsonHelper.GetString(jt, "errorType");
            Message = JsonHelper.GetString(jt, "errorMessage");
        }
    }
}
