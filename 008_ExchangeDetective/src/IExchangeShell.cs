using System.Collections.Generic;

namespace ExchangeDetective
{
    /// <summary>
    /// The PowerShell session that DataCollection runs the Exchange cmdlets in. Each object a
    /// command returns comes back as one row: its property names and values as text, in order.
    /// </summary>
    public interface IExchangeShell
    {
        /// <summary>Opens the session to Exchange; returns "" or the reason it failed.</summary>
        string Connect(CollectionSettings settings);

        /// <summary>Runs the script; its error records are added to errors.</summary>
        List<List<KeyValuePair<string, string>>> Invoke(string script, List<string> errors);

        void Close();

        /// <summary>Stops the PowerShell process at once (Ctrl-C).</summary>
        void Kill();
    }
}
