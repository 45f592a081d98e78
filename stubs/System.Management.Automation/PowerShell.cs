// Stand-in for the PowerShell host (System.Management.Automation): a PowerShell object runs its scripts (Script.cs)
// in its runspace; an error stops the script, as a terminating error does, only under -ErrorAction Stop, otherwise
// it goes to Streams.Error.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation.Runspaces;

namespace System.Management.Automation
{
    public class ErrorRecord
    {
        string message;

        internal ErrorRecord(string message) { this.message = message; }

        public override string ToString() { return message; }
    }

    /// <summary>A terminating error: the script stops and Invoke throws it.</summary>
    public class RuntimeException : SystemException
    {
        public RuntimeException(string message) : base(message) { }
    }

    public class PSDataCollection<T> : Collection<T> { }

    public sealed class PSDataStreams
    {
        PSDataCollection<ErrorRecord> error = new PSDataCollection<ErrorRecord>();

        public PSDataCollection<ErrorRecord> Error { get { return error; } }
    }

    /// <summary>The scripts to run, each with its arguments (bound to its param() block).</summary>
    public sealed class PSCommand
    {
        internal List<KeyValuePair<string, List<object>>> scripts = new List<KeyValuePair<string, List<object>>>();

        public void Clear() { scripts.Clear(); }
    }

    public sealed class PowerShell : IDisposable
    {
        PSCommand commands = new PSCommand();
        PSDataStreams streams = new PSDataStreams();

        PowerShell() { }

        public static PowerShell Create() { return new PowerShell(); }

        public Runspace Runspace { get; set; }
        public PSCommand Commands { get { return commands; } }
        public PSDataStreams Streams { get { return streams; } }

        public PowerShell AddScript(string script)
        {
            commands.scripts.Add(new KeyValuePair<string, List<object>>(script, new List<object>()));
            return this;
        }

        public PowerShell AddArgument(object value)
        {
            commands.scripts[commands.scripts.Count - 1].Value.Add(value);
            return this;
        }

        public Collection<PSObject> Invoke()
        {
            Collection<PSObject> results = new Collection<PSObject>();
            foreach (KeyValuePair<string, List<object>> s in commands.scripts)
                foreach (object o in new Script(s.Key, Runspace, streams.Error).Run(s.Value))
                    results.Add(o == null ? null : o as PSObject ?? new PSObject(o));
            return results;
        }

        public void Dispose() { }
    }
}
