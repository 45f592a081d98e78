// Stand-in for the PowerShell host (System.Management.Automation): a runspace holds a session's state -- its
// variables and the Exchange organisation (and Microsoft Online tenant) it has connected to. An out-of-process
// runspace runs in this process here, so $PID is this process.
using System;
using System.Collections.Generic;

namespace System.Management.Automation.Runspaces
{
    public sealed class TypeTable
    {
        public TypeTable(IEnumerable<string> typeFiles) { }
    }

    public class Runspace
    {
        internal Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal Organisation Exchange;
        internal Organisation Msol;

        internal Runspace() { }

        public void Open() { }

        public void Close()
        {
            Variables.Clear();
            Exchange = null;
            Msol = null;
        }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateOutOfProcessRunspace(TypeTable typeTable) { return new Runspace(); }
    }
}
