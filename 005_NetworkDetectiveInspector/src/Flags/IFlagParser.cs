using System.Collections.Generic;

namespace NetworkDetectiveInspector.Flags
{
    /// <summary>Turns a task's flags into per-entry dictionaries and back into argument strings (JsonParser).</summary>
    public interface IFlagParser
    {
        List<Dictionary<string, string>> ParseFlags(string flags);
        List<string> DictsToString(List<Dictionary<string, string>> cmdFlags);
    }
}
