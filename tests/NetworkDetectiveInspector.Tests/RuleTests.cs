using System.Collections.Generic;
using System.Linq;
using NetworkDetectiveInspector.Flags;
using NetworkDetectiveInspector.Threads.Tasks;
using Xunit;

namespace NetworkDetectiveInspector.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TaskManager_QueuesOnce_AndHandsOutByName()
        {
            TaskManager.WriteLog();
            Assert.False(TaskManager.AddTask(new Task { id = -1, name = "cmd" }));
            Assert.False(TaskManager.AddTask(new Task { id = 7001, name = "" }));
            Task pci = new Task { id = 7003, name = "pciscan" };
            Assert.True(TaskManager.AddTask(pci));
            pci.name = "changed";
            Assert.False(TaskManager.AddTask(new Task { id = 7003, name = "ndcscan" }));
            Assert.True(TaskManager.AddTask(new Task { id = 7002, name = "sqlscan" }));
            Assert.True(TaskManager.AddTask(new Task { id = 7004, name = "CMD", parameters = { ["opcode"] = "info" } }));

            Assert.Equal(7002, TaskManager.GetNextTask("collection", "t").id);
            Assert.Equal("pciscan", TaskManager.GetNextTask("collection", "t").name);
            Assert.Null(TaskManager.GetNextTask("collection", "t"));
            Assert.Equal(7004, TaskManager.GetNextTask("cmd", "t").id);
            Assert.True(TaskManager.NeedToProcessId(7003));
        }

        [Fact]
        public void TaskManager_KeepsTheFirstAndNewestRequestedIds()
        {
            lock (TaskManager.tasks)
            {
                TaskManager.requestedTaskIds.Clear();
                TaskManager.requestedTaskIds.AddRange(Enumerable.Range(0, 500));
            }
            Assert.False(TaskManager.NeedToProcessId(450));
            Assert.True(TaskManager.NeedToProcessId(398));
            Assert.True(TaskManager.NeedToProcessId(499));
            Assert.Equal(400, TaskManager.requestedTaskIds.Count);
        }

        [Fact]
        public void JsonFlags_AreDecryptedAndFlattened()
        {
            var parser = new JsonParser();
            Assert.Single(parser.ParseFlags("-site x"));
            Assert.Empty(parser.ParseFlags("-site x")[0]);

            string json = Utility.EncryptionUtil.Encrypt("[{\"-task\":\"getinfo\",\"-users\":[\"a\",\"b\"],\"-opt\":{\"-k\":\"v\"}},{\"-task\":\"setpwd\"}]");
            List<string> args = parser.DictsToString(parser.ParseFlags("-site x -json " + json));
            Assert.Equal(new[] { "-task getinfo -users [\"a\",\"b\"] -opt -k v", "-task setpwd" }, args);
        }
    }
}
