// Stand-in for the interop assembly of the MMC 2.0 automation model (Microsoft Management Console is a Windows host
// program these machines lack): the types and members 028_SecurityDetective calls, declared as plain interfaces so its
// code compiles and runs. Nothing here implements them; without MMC the code ends on its own "secpol.msc does not
// exist" / COM errors.
using System.Collections;

namespace Interop.MMC30
{
    public enum DocumentMode
    {
        DocumentMode_Author = 0,
        DocumentMode_User = 1,
        DocumentMode_User_MDI = 2,
        DocumentMode_User_SDI = 3
    }

    public enum ExportListOptions
    {
        ExportListOptions_Default = 0,
        ExportListOptions_Unicode = 1,
        ExportListOptions_TabDelimited = 2,
        ExportListOptions_SelectedItemsOnly = 4
    }

    public interface Application
    {
        Document Document { get; }
        void Load(string filename);
        void Quit();
    }

    public interface Document
    {
        DocumentMode Mode { get; set; }
        ScopeNamespace ScopeNamespace { get; }
        Views Views { get; }
    }

    public interface Views : IEnumerable
    {
    }

    public interface Nodes : IEnumerable
    {
    }

    public interface Node
    {
        string Name { get; }
    }

    public interface ScopeNamespace
    {
        Node GetParent(Node node);
        void Expand(Node node);
    }

    public interface View
    {
        Node ActiveScopeNode { get; set; }
        Nodes ListItems { get; }
        ContextMenu SelectionContextMenu { get; }
        string Memento { get; }
        void Select(Node node);
        void ExportList(string file, ExportListOptions exportoptions);
    }

    public interface ContextMenu : IEnumerable
    {
    }

    public interface MenuItem
    {
        string Path { get; }
        void Execute();
    }
}
