/*
 * Validates the Azure configurations and paths, logs any validation messages, and hands the
 * remaining configurations to the discovery controller. If none remain, it returns a one-entry
 * BadRequest result that points to the log file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridavex.DiscoveryAzureUtil.Models;
using Pridavex.DiscoveryAzureUtil.Helpers;
using System.Threading.Tasks;
using System.Net;

namespace Pridavex.DiscoveryAzureUtil
{
    public class AzureUtilCollector
    {
        private readonly AzureUtilController _azureUtilController;
        private readonly ValidationHelper _validationHelper;

        /// <summary>
        /// Each collector builds its own controller and validation helper.
        /// </summary>
        public AzureUtilCollector()
        {
            _azureUtilController = new AzureUtilController();
            _validationHelper = new ValidationHelper();
        }

        public async Task<Dictionary<HttpStatusCode, string>> RunCollection(List<AzureConfig> azureConfigs, string s3dbFullPath, string pathToLogDir, string logName)
        {
            var config = _validationHelper.ValidateConfig(azureConfigs, s3dbFullPath, pathToLogDir, logName, out List<string> listMessages);
            var logHelper = new LogHelper(pathToLogDir, logName);

            // Validation messages are logged even when some configurations are still valid and
            // discovery goes ahead.
            if (listMessages.Count > 0)
            {
                logHelper.Log(listMessages);
            }
            // Only the collection returned by ValidateConfig reaches the controller.
            if (config.Count > 0)
            {
                return await _azureUtilController.RunAzureDiscovery(config.ToList(), s3dbFullPath, pathToLogDir, logName);
            }

            // For example, pathToLogDir "C:\logs" and logName "run" give "See logs
            // C:\logs\run.txt".
            return new Dictionary<HttpStatusCode, string>
            {
                { HttpStatusCode.BadRequest, $"Azure Discovery failed. See logs {pathToLogDir}\\{logName}.txt" }
            };
        }
    }
}
