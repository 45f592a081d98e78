using System;
using System.Collections.Generic;
using ComplianceMonitor.Core;
using ComplianceMonitor.Core.Models;
using ComplianceMonitor.Core.Services;
using Xunit;

public class ComplianceMonitorCoreTests
{
    private static ApplianceServiceOSProductInfo Info(string type, string version, string config, string edition = null)
    {
        return new ApplianceServiceProductService(new OSInfoExtractorFactory()).GetOSInfo(type, version, config, edition);
    }

    [Fact]
    public void OsProductInfoComesFromTheBuildNumberAndRole()
    {
        var win10 = Info("Windows", "10.0.19045", "Member Workstation");
        Assert.Equal("Windows", win10.Name);
        Assert.Equal("Windows 10", win10.ExtendedName);
        Assert.Equal("Windows 10 Version 22H2", win10.DetailedName);
        Assert.Equal(ActiveDirectoryDomainRole.MemberWorkstation, win10.DomainRole);

        Assert.Equal("Windows 11", Info(" windows ", "Microsoft Windows 10.0.22631", "StandaloneWorkstation").ExtendedName);
        Assert.Equal("Windows Server 2019 Version 1809", Info("Windows", "10.0.17763", "MemberServer").DetailedName);
        Assert.Equal("Windows Server 2022", Info("Windows", "10.0.20349", "MemberServer").DetailedName);
    }

    [Fact]
    public void UnsupportedAndUnknownSystemsAreNamedSo()
    {
        Assert.Null(Info("Linux", "5.10", "MemberServer"));
        Assert.Null(Info("Windows", null, "MemberServer"));
        Assert.Equal("Unknown Windows", Info("Windows", "unknown", "MemberServer").Name);
        Assert.Equal("Unsupported Windows", Info("Windows", "6.3.9600", "MemberWorkstation").Name);
        Assert.Equal("Unsupported Windows", Info("Windows", "10.0.19045", "Kiosk").Name);
        Assert.Equal("Unsupported Windows", Info("Windows", "10.0.19045", "MemberWorkstation", "IoTCore").Name);
        Assert.Equal("Unsupported Windows Server", Info("Windows", "10.0.26100", "MemberServer").Name);
        Assert.Equal("Windows Server 2025 Version 24H2", Info("Windows", "10.0.26100", "PrimaryDomainController").DetailedName);
    }

    [Fact]
    public void OsNamesAndDeviceTypesAreFormatted()
    {
        var formatting = new CMoOsInfoFormattingService();
        Assert.Equal("Microsoft Windows 10", formatting.CorrectOsName("Windows 10"));
        Assert.Equal("Microsoft Windows 11", formatting.CorrectOsName("Microsoft Windows 11"));
        var dc = new ApplianceServiceOSProductInfo { DomainRole = ActiveDirectoryDomainRole.BackupDomainController };
        Assert.Equal("Domain Controller", formatting.ExtractDeviceType("Windows Server", dc));
        Assert.Equal("Unknown", formatting.ExtractDeviceType("Windows", new ApplianceServiceOSProductInfo { DomainRole = ActiveDirectoryDomainRole.Unknown }));
        Assert.Equal("", formatting.ExtractDeviceType("Ubuntu", dc));
    }

    [Fact]
    public void ReportPathsLiveUnderTheReportBase()
    {
        var paths = new CMoReportPathProvider();
        Assert.Equal("CMo_reports/DeviceAlignmentStatus", paths.GetReportSubPath(CMoReportType.DeviceAlignment));
        Assert.Equal(new List<string> { "CMo_reports/DeviceAlignmentStatus" }, paths.GetAllReportPaths());
        Assert.Throws<ArgumentException>(() => paths.GetReportSubPath(CMoReportType.All));
    }
}
