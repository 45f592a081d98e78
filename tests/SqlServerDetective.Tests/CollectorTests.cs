using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NetworkAssessment;
using Xunit;

namespace SqlServerDetective.Tests
{
    public class CollectorTests
    {
        [Fact]
        public void TestConnectionFailureMasksPassword()
        {
            ConnectionTestResult result = new SqlServerCollector().TestConnection("127.0.0.1", "sa", "Secr3t", SsdcTests.ClosedPort());
            Assert.False(result.Success);
            Assert.Contains("User ID=sa;Password=xxxxxxxx;", result.ConnectionException.Message);
            Assert.DoesNotContain("Secr3t", result.ConnectionException.Message);
        }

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
        public void ModelRoundTripsThroughFileAndBytes()
        {
            SqlServer s = new SqlServer { Server = "SQL1", Instance = "MSSQLSERVER", Version = "Microsoft SQL Server 2019" };
            Database d = new Database { Id = 5, Name = "Sales", RecoveryModel = "FULL" };
            d.Files.Add(new DatabaseFile { Id = 1, Name = "Sales", PhysicalName = @"D:\Data\Sales.mdf", Type = "ROWS", TotalSizeMb = 512 });
            s.Databases.Add(d);
            DatabaseJob job = new DatabaseJob { Id = "A1", Name = "Backup", LastRunOutcome = 0 };
            job.Steps.Add(new DatabaseJobStep { JobId = "A1", StepId = 1, StepName = "Full" });
            s.Jobs.Add(job);

            string file = Path.Combine(SsdcTests.NewDir(), "sql.xml");
            Util.SaveSerializableObject(file, s, typeof(SqlServer));
            byte[] bytes = null;
            Util.SaveSerializableObject(ref bytes, s, typeof(SqlServer));

            foreach (SqlServer back in new[] { (SqlServer)Util.LoadSerializableObject(file, typeof(SqlServer)), (SqlServer)Util.LoadSerializableObject(bytes, typeof(SqlServer)) })
            {
                Assert.Equal("SQL1", back.Server);
                Database db = back.GetDatabaseByName("Sales");
                Assert.Equal(@"D:\Data\Sales.mdf", db.GetDatabaseFileById(1).PhysicalName);
                Assert.Equal(512, db.Files[0].TotalSizeMb);
                Assert.Equal("Full", back.GetDatabaseJobById("A1").Steps[0].StepName);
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
