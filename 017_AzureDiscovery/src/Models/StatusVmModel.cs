/*
 * Holds one status entry; Time defaults to DateTime.MinValue when never set.
 */
using System;

namespace AzureDiscovery.Models;

public class StatusVmModel
{
    public string Code { get; set; }
    public string Level { get; set; }
    public string DisplayStatus { get; set; }
    public DateTime Time { get; set; }
}
