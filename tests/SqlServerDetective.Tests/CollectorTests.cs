using System;
using System.Collections.Generic;
using System.Threading;
using NetworkAssessment;
using Xunit;

namespace SqlServerDetective.Tests
{
    // DbUtil.ConnectionString is static: in-process collections run one at a time
    [Collection("in-process collector")]
    public class CollectorTests
    {
        [Fact]
        public void CollectionAgainstUnreachableServerEndsWithErrorAndNoResult()
        {
            SqlServerCollector collector = new SqlServerCollector();
            collector.CollectData("127.0.0.1", "sa", "x", SsdcTests.ClosedPort());
            for (int i = 0; i < 120 && !collector.IsComplete; i++) Thread.Sleep(500);

            Assert.True(collector.IsComplete);
            Assert.Equal(0, collector.ResultStream.Length);
            Assert.NotEmpty(collector.Status.ErrorEvents);
            Assert.Contains(collector.Status.StatusEvents, e => e.Message.StartsWith("An unrecoverable error"));
        }

        [Fact]
        public void SqlServer2005IsCollectedWithItsOwnQuerySet()
        {
            using (SqlTdsServer.SqlServerStandIn server = SsdcTests.StandIn("Microsoft SQL Server 2005 - 9.00.5000.00 (X64)", "9.0.5000.0"))
            {
                SqlServerCollector collector = new SqlServerCollector();
                collector.CollectData("127.0.0.1", "sa", "Secr3t pw", server.Port);
                for (int i = 0; i < 120 && !collector.IsComplete; i++) Thread.Sleep(500);

                Assert.Contains(collector.Status.StatusEvents, e => e.Message.StartsWith("Detected SQL Server 2005"));
                Assert.Empty(collector.Status.ErrorEvents);
                SqlServer s = (SqlServer)Util.LoadSerializableObject(collector.ResultStream.ToArray(), typeof(SqlServer));
                Database hr = s.GetDatabaseByName("HR");
                Assert.Equal(5, hr.Id);
                Assert.Equal("SIMPLE", hr.RecoveryModel);
                Assert.Equal(2, hr.Files.Count);
                Assert.Equal(new[] { 1600, 1580 }, hr.RecentFullBackups.ConvertAll(b => b.UncompressedSizeMb));
            }
        }

        [Fact]
        public void SubPlansAreReadFromMaintenancePlanPackage()
        {
            string xml = @"<DTS:Executable xmlns:DTS='www.microsoft.com/SqlServer/Dts' DTS:ExecutableType='MSDTS.Package.1'>
  <DTS:Executable DTS:ExecutableType='STOCK:SEQUENCE'>
    <DTS:Property DTS:Name='ObjectName'>Subplan_1</DTS:Property>
    <DTS:Property DTS:Name='DTSID'>{AAAA-1}</DTS:Property>
    <DTS:Executable DTS:ExecutableType='Microsoft.SqlServer.Management.DatabaseMaintenance.DbMaintenanceBackupTask'>
      <DTS:Property DTS:Name='ObjectName'>Back Up Database (Full)</DTS:Property>
      <DTS:Property DTS:Name='DTSID'>{BBBB-2}</DTS:Property>
    </DTS:Executable>
    <DTS:Executable DTS:ExecutableType='Microsoft.SqlServer.Management.DatabaseMaintenance.DbMaintenanceCheckIntegrityTask'>
      <DTS:Property DTS:Name='ObjectName'>Check Database Integrity</DTS:Property>
    </DTS:Executable>
  </DTS:Executable>
</DTS:Executable>";
            List<DatabaseMaintenanceSubPlan> plans = new SqlServerCollector().GetSubPlans(xml);

            DatabaseMaintenanceSubPlan plan = Assert.Single(plans);
            Assert.Equal("Subplan_1", plan.Name);
            Assert.Equal("{AAAA-1}", plan.Id);
            Assert.Equal(new[] { "Back Up Database (Full)", "Check Database Integrity" }, plan.Tasks.ConvertAll(t => t.Name));
            Assert.Equal("{BBBB-2}", plan.Tasks[0].Id);
            Assert.Equal("", plan.Tasks[1].Id);
        }
    }
}
