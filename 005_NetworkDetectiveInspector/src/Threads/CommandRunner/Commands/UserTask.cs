/*
 * Handles user account requests against Active Directory. The encrypted flags parameter is
 * decrypted and split into one argument line per request, in either JSON or pipe-separated form.
 * ProcessUserRequest handles each line: it validates credentials against a domain controller and
 * either just confirms them or sets a new password. Each outcome becomes one entry in a JSON data
 * array. That array is the command result and is also posted to a backend endpoint, and the
 * callback's success or failure is appended to the result text.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading.Tasks;

using NetworkDetectiveInspector.Flags;
using System.Xml;
using System.Net.NetworkInformation;
using NetworkDetectiveHelper;

using System.Timers;
using System.Runtime.CompilerServices;
using System.Security;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Utility;
using System.Management;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    public static class UserTask
    {
        public static void Run(Cmd cmd, Log log, int threadId)
        {
            try
            {



                string flags = "";
                if (cmd.parameters.ContainsKey("flags"))
                {
                    flags = cmd.parameters["flags"];
                }
                // A missing or empty flags parameter returns early with the message as result
                // text, not through errorList, so WorkerThread still reports the task as Done.
                if (flags == "")
                {
                    cmd.result = "ERROR: Missing Flags parameter.";
                    log.Write(cmd.result);
                    return;
                }

                // decrypt the flags
                flags = EncryptionUtil.Decrypt(flags);

                string[] flags1 = null;

                // Determine if we are parsing json or normal format
                if (flags.Trim().Contains("-json"))
                {
                    // The -json marker is looked for anywhere in the decrypted text. The parser's
                    // dictionaries are turned back into argument strings, so both formats end up
                    // as one string per request.
                    log.Write("Parsing flags with JSON format.");
                    IFlagParser flag_parser = new JsonParser();
                    List<Dictionary<string, string>> jdicts = flag_parser.ParseFlags(flags);
                    flags1 = flag_parser.DictsToString(jdicts).ToArray();
                }
                else
                {
                    // In the legacy form requests are separated by | with empty pieces dropped, so
                    // "-task getinfo ...|-task setpwd ..." gives two requests.
                    log.Write("Parsing flags with Legacy format.");
                    // handle as normal, legacy format
                    flags1 = flags.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                }

                List<string> parsedFlags = new List<string>();
                var errMsg = "";
                var adResponseStatus = "";
                var task = "";
                var uid = "";
                JObject json = new JObject();

                JArray callbacksArray = new JArray();
                json["data"] = callbacksArray;


                //append the uid to this object for each iteration

                JObject e1 = new JObject();
                foreach (string f in flags1)
                {
                    adResponseStatus = "Failed";
                    errMsg = "";
                    // Each request line is split on single spaces into the switch and value tokens
                    // that ProcessUserRequest reads.
                    List<string> args = f.Split(' ').ToList();
                    ProcessUserRequest(args, ref errMsg, ref adResponseStatus, ref task, ref uid, log);
                    // The ERROR: prefix is stripped for the callback entry, so "ERROR: Invalid
                    // credentials." is sent as "Invalid credentials.".
                    if (errMsg.StartsWith("ERROR:"))
                    {
                        errMsg = MyUtility.GetStringAfter(errMsg, "ERROR:").Trim();
                    }

                    // One entry per request, carrying the job id, the task and uid read from that
                    // request, and Successful or Failed.
                    e1 = new JObject();
                    e1["type"] = "usertask_callbacks";
                    e1["attributes"] = new JObject();
                    e1["attributes"]["job_id"] = cmd.id;
                    e1["attributes"]["action"] = task;
                    e1["attributes"]["uid"] = uid;
                    e1["attributes"]["ad_response_status"] = adResponseStatus;
                    e1["attributes"]["error_message"] = errMsg;
                    callbacksArray.Add(e1);
                }

                string json_results = json.ToString();
                cmd.result = json.ToString();
                log.Write("Calling WS Callback with results...");

                // A failed callback does not fail the command. The failure is only logged and
                // appended to the result text.
                try
                {
                    UserTaskCompletedCallback(cmd.id, cmd.result);
                    cmd.result = cmd.result + Environment.NewLine + "Callback successful";
                }
                catch (Exception ex1)
                {
                    log.Write("ERROR: " + ex1.ToString());
                    cmd.result = cmd.result + Environment.NewLine + "Callback failed - " + ex1.Message;
                }


            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
        }

        /// <summary>
        /// Asks the machine's current domain for its controllers and returns the first one's name
        /// in lower case. It returns an empty string when there are none or when the lookup throws,
        /// for example on a machine outside a domain.
        /// </summary>
        private static string GetDomainController(Log log)
        {
            try
            {
                var d = System.DirectoryServices.ActiveDirectory.Domain.GetCurrentDomain();
                if (d.DomainControllers.Count > 0)
                {
                    return d.DomainControllers[0].Name.ToLower();
                }
            }
            catch
            {

            }

            return "";
        }



        /// <summary>
        /// Posts a compact JSON summary for the job to the usertaskcomplete endpoint. The result
        /// passed from Run is JSON text starting with {, so error_message is sent empty on that
        /// path.
        /// </summary>
        private static void UserTaskCompletedCallback(int jobId, string result)
        {
            string errMsg = "";
            if (result.StartsWith("ERROR:"))
            {
                errMsg = MyUtility.GetStringAfter(result, "ERROR:").Trim();
            }
            using (WebClient wc = new WebClient())
            {
                SetHeaders(wc.Headers);
                string url = Work.GetBackendUrl("remotewcf/UserTaskService.svc/v1/usertaskcomplete?cipher=" + Work.wsCipher + "&domain=" + Work.wsDomain);
                JObject json = new JObject();
                json["account_id"] = Work.accountId;
                json["agent_id"] = Work.deviceId;
                json["job_id"] = jobId;
                json["result"] = result;
                json["ad_request_status_code"] = "";
                json["error_message"] = errMsg;
                // UploadString throws a WebException on a failed request, and Run catches it and
                // reports the failure.
                string data = wc.UploadString(new Uri(url), "POST", json.ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        private static void SetHeaders(System.Net.WebHeaderCollection headers)
        {
            headers[HttpRequestHeader.ContentType] = "application/json";
            headers["Accept"] = "application/json";
        }


        /// <summary>
        /// Reads the switches from one request and checks task, user, uid and domain controller in
        /// that order. It then binds with the admin credentials when both are given, otherwise with
        /// the user's own, validates them and looks the user up. For setpwd, an admin binding
        /// resets the password, while a user binding changes it using the old one. Results return
        /// through the ref parameters, with errors as strings starting ERROR:.
        /// </summary>
        public static void ProcessUserRequest(List<string> args, ref string errMsg, ref string adResponseStatus, ref string task, ref string uid, Log log)
        {
            PrincipalContext pcontext = null;
            UserPrincipal uprincipal = null;
            adResponseStatus = "Failed";
            errMsg = "";
            try
            {
                // Missing switches default to empty strings, which the checks below treat as not
                // given.
                string domcon = MyUtility.ArgGetString(args, "-dc", "");
                uid = MyUtility.ArgGetString(args, "-uid", "");
                string user = MyUtility.ArgGetString(args, "-user", "");
                string userpwd = MyUtility.ArgGetString(args, "-userpwd", "");
                string adminuser = MyUtility.ArgGetString(args, "-adminuser", "");
                string adminpwd = MyUtility.ArgGetString(args, "-adminpwd", "");
                task = MyUtility.ArgGetString(args, "-task", "");
                string newpwd = MyUtility.ArgGetString(args, "-newpwd", "");


                bool adminCreds = false;
                // Only getinfo and setpwd are accepted, compared case-sensitively.
                if (task != "getinfo" && task != "setpwd")
                {
                    errMsg = "ERROR: Invalid task for usertask command.";
                    return;
                }

                log.Write("Task: " + task);
                log.Write("User: " + user);
                log.Write("UID: " + uid);

                if (user == "")
                {
                    errMsg = "ERROR: USER parameter was not specified.";
                    return;
                }

                if (uid == "")
                {
                    //asset uid
                    errMsg = "ERROR: UID parameter was not specified.";
                    return;
                }


                if (domcon == "")
                {
                    //they didnt specify domain controller so lets see if we can determine one
                    log.Write("Domain Controller not specified, trying to determine...");
                    // Without -dc, the first controller of this machine's domain is used.
                    domcon = GetDomainController(log);
                    log.Write("Domain Controller: " + domcon);

                }
                // An empty value at this point means neither -dc nor detection gave a controller,
                // so the request stops here.
                if (domcon == "")
                {
                    errMsg = "ERROR: Domain controller not specified and could not be detected.";
                    return;
                }

                bool validated = false;

                if (adminuser != "" && adminpwd != "")
                {
                    //admin credentials specified, we will bind and validate with these credentials

                    if (domcon != "")
                    {
                        //he specified domain controller so we're going to bind to that

                        try
                        {
                            // The first attempt binds with Negotiate. If constructing that context
                            // throws, the second attempt uses the constructor's default options.
                            var options = ContextOptions.Negotiate;
                            pcontext = new PrincipalContext(ContextType.Domain, domcon, null, options, adminuser, adminpwd);
                        }
                        catch (Exception)
                        {
                            pcontext = new PrincipalContext(ContextType.Domain, domcon, adminuser, adminpwd);
                        }
                    }
                    else
                    {
                        //no domain controller specified
                        pcontext = new PrincipalContext(ContextType.Domain, adminuser, adminpwd);
                    }

                    // Validation uses the admin account, so on this path the target user's own
                    // password is not checked.
                    validated = pcontext.ValidateCredentials(adminuser, adminpwd, ContextOptions.Negotiate);
                    adminCreds = true;
                }
                else
                {
                    //no admin credentials, using the user's credentials
                    if (domcon != "")
                    {
                        pcontext = new PrincipalContext(ContextType.Domain, domcon, user, userpwd);
                    }
                    else
                    {
                        pcontext = new PrincipalContext(ContextType.Domain, user, userpwd);
                    }

                    // Without admin credentials, the user's own name and password must validate.
                    // That same password is later passed as the old password to ChangePassword.
                    validated = pcontext.ValidateCredentials(user, userpwd);
                }

                if (validated == false)
                {
                    errMsg = "ERROR: Invalid credentials.";
                    return;
                }

                // The user is looked up through the bound context, and null means no match.
                uprincipal = UserPrincipal.FindByIdentity(pcontext, user);
                if (uprincipal == null)
                {
                    errMsg = "ERROR: Failed to find user.";
                    return;
                }

                if (task == "setpwd")
                {
                    // SetPassword resets without the old password and is used only with admin
                    // binding. ChangePassword requires the current password.
                    if (adminCreds)
                    {
                        uprincipal.SetPassword(newpwd);
                    }
                    else
                    {
                        uprincipal.ChangePassword(userpwd, newpwd);
                    }

                    // Save commits the change, and the status becomes Successful only if it
                    // returns without throwing.
                    uprincipal.Save();
                    log.Write("Password changed successfully.");
                    adResponseStatus = "Successful";
                }
                else
                {
                    // getinfo reports success once the credentials validate and the user is found;
                    // nothing else is read.
                    log.Write("Credentials validated for getinfo.");
                    adResponseStatus = "Successful";
                }


            }

            catch (Exception ex)
            {
                // Any exception from binding, lookup or the password change becomes an ERROR:
                // message and leaves the status at Failed.
                errMsg = "ERROR: " + ex.Message;
            }
            finally
            {
                // Both objects are disposed however the method exits, including the early returns
                // above.
                if (pcontext != null)
                {
                    pcontext.Dispose();
                }
                if (uprincipal != null)
                {
                    uprincipal.Dispose();
                }
            }
        }


    }
}
