/*
 * Checks that the global settings are present and filters a list of Azure tenant configs,
 * recording a timestamped message for each problem. A missing global setting stops validation and
 * returns a new empty list. Otherwise, configs lacking TenantId, ClientSecret or ClientId are
 * removed from the caller's own list, which is then returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pridavex.DiscoveryAzureUtil.Models;

namespace Pridavex.DiscoveryAzureUtil.Helpers
{
    public class ValidationHelper
    {
        public List<AzureConfig> ValidateConfig(List<AzureConfig> azureConfigs, string s3dbFullPath,
            string logDir,
            string logName,
            out List<string> message)
        {
            message = new List<string>();
            // The placeholders are the time, the missing field, the shortened TenantId, and the
            // field name again.
            const string template = "{0}: {1} should not be empty. Skipped config for TenantId:{2} with empty {3}";
            // The global checks run in this order and stop at the first failure, so at most one
            // message is added before the empty list returns.
            if (azureConfigs == null || azureConfigs.Count == 0)
            {
                message.Add($"{DateTime.Now}: Azure Configs should not be empty.");
                return new List<AzureConfig>();
            }

            if (string.IsNullOrEmpty(s3dbFullPath))
            {
                message.Add($"{DateTime.Now}: S3dbFullPath should not be empty.");
                return new List<AzureConfig>();
            }

            if (string.IsNullOrEmpty(logDir))
            {
                message.Add($"{DateTime.Now}: LogDir should not be empty.");
                return new List<AzureConfig>();
            }

            if (string.IsNullOrEmpty(logName))
            {
                message.Add($"{DateTime.Now}: LogName should not be empty.");
                return new List<AzureConfig>();
            }

            // Iterates over a copy, so removing from azureConfigs inside the loop does not break
            // enumeration; the removals still change the caller's list.
            foreach (var config in azureConfigs.ToList())
            {
                if (string.IsNullOrEmpty(config.TenantId))
                {
                    message.Add($"{DateTime.Now}: TenantId should not be empty. Skipped config with empty TenantId.");
                    azureConfigs.Remove(config);
                    continue;
                }

                if (string.IsNullOrEmpty(config.ClientSecret))
                {
                    // Only the first nine characters of TenantId go into the message, and an id
                    // shorter than nine is used whole, so a three-character id stays three
                    // characters.
                    message.Add(string.Format(template, DateTime.Now, "ClientSecret", config?.TenantId.Substring(0, Math.Min(9, config.TenantId.Length)), 
                        "ClientSecret"));
                    azureConfigs.Remove(config);
                    continue;
                }

                // Each config yields at most one message, because the earlier checks continue past
                // the later ones.
                if (string.IsNullOrEmpty(config.ClientId))
                {
                    message.Add(string.Format(template, DateTime.Now, "ClientId",config?.TenantId.Substring(0, Math.Min(9, config.TenantId.Length)), 
                        "ClientId"));
                    azureConfigs.Remove(config);
                }
            }

            return azureConfigs;
        }
    }
}
