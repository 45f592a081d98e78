// Stand-in for the WUApiLib COM interop assembly (Windows Update Agent, wuapi.dll; not served): the interfaces,
// co-classes and enums that NetworkDetective.WindowsUpdateAgent calls, written from those calls. The agent is a
// Windows service reached through COM; without it Activator.CreateInstance fails and the caller logs that.
using System;
using System.Collections;

namespace WUApiLib
{
    public enum ServerSelection { ssDefault = 0, ssManagedServer = 1, ssWindowsUpdate = 2, ssOthers = 3 }

    public enum UpdateType { utSoftware = 1, utDriver = 2 }

    public enum UpdateOperation { uoInstallation = 1, uoUninstallation = 2 }

    public enum OperationResultCode { orcNotStarted = 0, orcInProgress = 1, orcSucceeded = 2, orcSucceededWithErrors = 3, orcFailed = 4, orcAborted = 5 }

    public enum InstallationRebootBehavior { irbNeverReboots = 0, irbAlwaysRequiresReboot = 1, irbCanRequestReboot = 2 }

    public interface IUpdateIdentity
    {
        string UpdateID { get; }
    }

    public interface ICategory
    {
        string Name { get; }
    }

    public interface ICategoryCollection : IEnumerable
    {
        int Count { get; }
        ICategory this[int index] { get; }
    }

    public interface IInstallationBehavior
    {
        InstallationRebootBehavior RebootBehavior { get; }
    }

    public interface IUpdate
    {
        string Title { get; }
        UpdateType Type { get; }
        IUpdateIdentity Identity { get; }
        ICategoryCollection Categories { get; }
        bool IsHidden { get; set; }
        bool IsMandatory { get; }
        IInstallationBehavior InstallationBehavior { get; }
        DateTime LastDeploymentChangeTime { get; }
        string MsrcSeverity { get; }
    }

    public interface IUpdateCollection : IEnumerable
    {
        int Count { get; }
        IUpdate this[int index] { get; }
    }

    public interface ISearchResult
    {
        IUpdateCollection Updates { get; }
    }

    public interface IUpdateHistoryEntry
    {
        DateTime Date { get; }
        UpdateOperation Operation { get; }
        OperationResultCode ResultCode { get; }
        string Title { get; }
        IUpdateIdentity UpdateIdentity { get; }
    }

    public interface IUpdateHistoryEntryCollection : IEnumerable
    {
        int Count { get; }
        IUpdateHistoryEntry this[int index] { get; }
    }

    public interface IUpdateSearcher
    {
        bool Online { get; set; }
        ServerSelection ServerSelection { get; set; }
        string ServiceID { get; set; }
        ISearchResult Search(string criteria);
        int GetTotalHistoryCount();
        IUpdateHistoryEntryCollection QueryHistory(int startIndex, int count);
    }

    public interface IUpdateSession
    {
        IUpdateSearcher CreateUpdateSearcher();
    }

    /// <summary>The Microsoft.Update.Session co-class as the interop assembly names it.</summary>
    public interface UpdateSession : IUpdateSession
    {
    }

    public interface IUpdateService
    {
        string ServiceID { get; }
    }

    public interface IUpdateServiceManager
    {
    }

    public interface IUpdateServiceManager2 : IUpdateServiceManager
    {
        IUpdateService AddScanPackageService(string serviceName, string scanFileLocation, int flags);
    }

    /// <summary>The Microsoft.Update.ServiceManager co-class as the interop assembly names it.</summary>
    public interface UpdateServiceManager : IUpdateServiceManager2
    {
    }
}
