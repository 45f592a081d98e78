using System;
using System.IO;
using DomainController;
using NetworkDetectiveInspector.Threads.CommandRunner;
using NetworkDetectiveInspector.Threads.CommandRunner.Commands;
using Newtonsoft.Json.Linq;
using Utility;
using Xunit;

namespace NetworkDetectiveInspector.Tests
{
    // J005.39: the usertask command (getinfo, setpwd) against the domain controller stand-in (sample-domain.ldif).
    public class UserTaskTests
    {
        [Fact]
        public void UserTask_ChecksSignIns_AndSetsPasswords()
        {
            using (var dc = new LdapStandIn(new DirectoryData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-domain.ldif"))))
            {
                string d = " -dc " + dc.Address;
                Cmd cmd = new Cmd { id = 41, opcode = "usertask" };
                cmd.parameters["flags"] = EncryptionUtil.Encrypt(string.Join("|",
                    "-task getinfo -uid u1 -user CORP\\bob -userpwd B0b!secret" + d,
                    "-task getinfo -uid u2 -user CORP\\bob -userpwd wrong" + d,
                    "-task setpwd -uid u3 -user bob -adminuser CORP\\Administrator -adminpwd Adm1n!pass -newpwd Res3t!pwd" + d,
                    "-task setpwd -uid u4 -user CORP\\bob -userpwd Res3t!pwd -newpwd Own!pwd9" + d,
                    "-task getinfo -uid u5 -user bob@corp.example.com -userpwd Own!pwd9" + d,
                    "-task getinfo -uid u6 -user CORP\\nobody -adminuser CORP\\Administrator -adminpwd Adm1n!pass" + d,
                    "-task unlock -uid u7 -user bob" + d));
                UserTask.Run(cmd, new Log(Path.GetTempPath(), "usertask-test", "log"), 1);

                JArray data = (JArray)JObject.Parse(cmd.result.Substring(0, cmd.result.LastIndexOf('}') + 1))["data"];
                string[] status = new string[7], error = new string[7];
                for (int i = 0; i < 7; i++)
                {
                    status[i] = (string)data[i]["attributes"]["ad_response_status"];
                    error[i] = (string)data[i]["attributes"]["error_message"];
                }
                Assert.Equal(new[] { "Successful", "Failed", "Successful", "Successful", "Successful", "Failed", "Failed" }, status);
                Assert.Equal("Invalid credentials.", error[1]);
                Assert.Equal("Failed to find user.", error[5]);
                Assert.Equal("Invalid task for usertask command.", error[6]);
                Assert.Equal("u4", (string)data[3]["attributes"]["uid"]);
            }
        }
    }
}
