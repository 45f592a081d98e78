/*
 * Runs one command-runner worker. DoWork loops asking TaskManager for the next cmd task under this
 * worker's name, and runs each task on a separate background thread while polling every 200 ms for
 * a stop request. PerformWork copies the task into the shared cmd object. RunCommand then
 * dispatches by opcode to a command class that fills cmd.result or cmd.errorList, and reports the
 * outcome to the backend web service. StopWork sets a flag that DoWork checks under a lock, after
 * which DoWork signals DoneEvent and returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Tasks = NetworkDetectiveInspector.Threads.Tasks;
using NetworkDetectiveInspector.Threads.CommandRunner.Commands;
using System.IO;
using System.Diagnostics;

using NetworkDetectiveInspector.Threads.CollectionRunner;
using NetworkDetectiveInspector.Flags;
using Newtonsoft.Json.Linq;
using Utility;
using NetworkDetectiveHelper;
using System.Security.Principal;
using NetworkDetectiveInspector.ScanTransferService;

namespace NetworkDetectiveInspector.Threads.CommandRunner
{
	public class WorkerThread
	{
		private int _threadId;
		/// <summary>
		/// DoWork signals this when its loop ends, so a parent can wait for the worker to finish.
		/// </summary>
		private ManualResetEvent _doneEvent;
		public ManualResetEvent DoneEvent
		{
			get { return _doneEvent; }
			set { _doneEvent = value; }
		}
		
		/// <summary>
		/// task and cmd are shared between DoWork and the thread running PerformWork. Only one task
		/// is in flight per worker, and cmd is reset after each.
		/// </summary>
		private Tasks.Task task = null;
		private Cmd cmd = new Cmd();
		private Log log = null;
		/// <summary>
		/// PerformWork checks this after a command finishes. When it is false, PerformWork returns
		/// before cmd.Reset.
		/// </summary>
		public bool running = true;
		public Thread myThread = null;
		/// <summary>
		/// Web service client obtained once in the constructor and used to report each command's
		/// result.
		/// </summary>
		private com.evlatro.go.fmit_na_ws ws = null;

		/// <summary>
		/// Written under lock(this) in StopWork.
		/// </summary>
		private bool _stopWork = false;
		

		/// <summary>
		/// Each worker gets its own log file named after its thread id, such as
		/// commandrunnerworker-3.dbg for id 3, under the application's log folder.
		/// </summary>
		public WorkerThread(int threadId)
		{
            _threadId = threadId;
            _doneEvent = new ManualResetEvent(false);
			ws = Work.GetFmitNaWs();

            log = new Utility.Log(Program.applicationPath + @"\log", "commandrunnerworker-" + _threadId.ToString() + ".dbg");
			log.PreviousDirectory = Program.applicationPath + @"\log\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
			log.Write("Version: " + Version.version);
		}

		/// <summary>
		/// Checks for new tasks and performs work on the task
		/// </summary>
		public void DoWork()
		{
			bool workerRunning = true;
			while (true)
			{
				
				try
				{
					task = Tasks.TaskManager.GetNextTask("cmd", "commandrunnerworker-" + _threadId.ToString());
					// A null task means none is waiting, and the loop sleeps 250 ms before asking
					// again.
					if (task != null)
					{
                        try
                        {
							log.Write("Got task: " + task.id.ToString());
							// The command runs on its own background thread so this loop can keep
							// watching _stopWork. A background thread does not keep the process
							// alive.
							Thread workThread = new Thread(PerformWork);
							workThread.IsBackground = true;
							workThread.Start();
							// Polls every 200 ms. A stop request leaves this loop even while the
							// command is still running.
							while (workThread.IsAlive)
							{
								
								if (_stopWork)
                                {
									break;
                                }

								Thread.Sleep(200);
                            }

							// A command thread that is still running is aborted. Any exception
							// from Abort, such as on runtimes that do not support it, is ignored.
							if (workThread.IsAlive)
                            {
                                try
                                {
									workThread.Abort();
								}
                                catch (Exception)
                                {
                                }
                            }


                        }
                        catch (Exception)
                        {
                        }

					}
					
				}
				catch (Exception ex)
				{
					log.Write(ex.Message);
				}


                // The flag is checked after each task, so a stop takes effect only between tasks,
                // once the running one has finished or been aborted.
                lock (this)
                {
					if (_stopWork)
                    {
						workerRunning = false;
                    }
                }

				if (!workerRunning) break;

				// The 250 ms pause keeps an empty queue from being polled in a tight loop.
				Thread.Sleep(250);
			}

            _doneEvent.Set(); //indidcate to the parent that we're done
		}

		/// <summary>
		/// Only sets the flag. The worker stops at its next check, and DoneEvent tells the caller
		/// when it has done so.
		/// </summary>
		public void StopWork()
        {
			lock (this)
			{
				_stopWork = true;
            }
        }

		
		/// <summary>
		/// Runs on the per-task thread. ValidateTask fills cmd from the task, RunCommand executes
		/// and reports it, and Audit.FinishTask is called only after a valid task has run.
		/// cmd.Reset clears the shared command for the next task, including after an exception or
		/// invalid parameters.
		/// </summary>
		private void PerformWork()
        {
            try
            {
				log.Write("New Command in task queue, validating params...");

                if (ValidateTask(task))
                {
					
					log.Write("Params valid.");
					log.Write("Running command " + cmd.opcode + " (" + cmd.id.ToString() + ")...");
					RunCommand();
					Audit.FinishTask(cmd.id.ToString());
					if (running == false) return;
				}
                else
                {
                    log.Write("PARAMS NOT VALID!");
                }
			}
			catch (Exception ex)
            {
				log.Write("TASK EXCEPTION: " +ex.Message);
            }
			cmd.Reset();
		}

		/// <summary>
		/// Returns true only when the task has an opcode, then copies the id and the lower-cased
		/// parameter names into cmd. The first value for a name wins, so SiteName followed by
		/// sitename keeps only the first. Parameters named opcode or scanid are left out of
		/// cmd.parameters. Any exception makes the task invalid.
		/// </summary>
		private bool ValidateTask(Tasks.Task task)
		{
			try
			{
				if (task.parameters.ContainsKey("opcode"))
				{
					cmd.opcode = task.parameters["opcode"];
					cmd.id = task.id;

					//site params that can be part of task
					if (task.siteParameters != null)
					{
						if (task.siteParameters.ContainsKey("Subdomain"))
						{
							foreach (KeyValuePair<string, string> item in task.siteParameters)
							{
								string itemKey = item.Key.ToLower();

								//ignore the site parameter if we already have one with the same name
								if (cmd.siteParameters.ContainsKey(itemKey) == false)
								{
									cmd.siteParameters.Add(itemKey, item.Value);
								}
							}
						}
					}

					foreach (KeyValuePair<string, string> item in task.parameters)
					{
						string itemKey = item.Key.ToLower();
						if (itemKey == "opcode" || itemKey == "scanid" || itemKey == "opcode")
						{
							//skip some since we do something special with them...
						}
						else
						{
							//ignore the cmdline parameter if we already have one with the same name
							if (cmd.parameters.ContainsKey(itemKey) == false)
							{
								cmd.parameters.Add(itemKey, item.Value);
							}
						}
					}

					//everything from the site
					if (task.siteParameters != null)
					{
						// Site parameters are merged the same way, lower-cased with the first
						// value winning.
						foreach (KeyValuePair<string, string> item in task.siteParameters)
						{
							string itemKey = item.Key.ToLower();

							//ignore the site parameter if we already have one with the same name
							if (cmd.siteParameters.ContainsKey(itemKey) == false)
							{
								cmd.siteParameters.Add(itemKey, item.Value);
							}
						}
					}

					return true;
				}
			}
			catch
			{

			}
			return false;
		}

        /// <summary>
        /// A command id of -1 is skipped entirely, with nothing logged or sent.
        /// </summary>
        private void RunCommand()
        {
            if (cmd.id == -1)
            {
                //ignore this task 

            }
            else
            {

                // Opcodes match case-insensitively. An unknown opcode becomes an error that is
                // still reported below.
                switch (cmd.opcode.ToLower())
                {
                    case "info":
                        Info.Run(cmd);
                        break;

                    case "ndcwizardsettings":
                        NdcWizardSettings.Run(cmd, log);
                        break;

                    case "sqlwizardsettings":
                        SqlWizardSettings.Run(cmd);
                        break;
                    case "exchangewizardsettings":
                        ExchangeWizardSettings.Run(cmd);
                        break;

                    case "getlogs":
                        GetLogs.Run(cmd, _threadId.ToString());
                        break;

                    case "healthcheck":
                        HealthCheck.Run(cmd);
                        break;

                    case "updateappliance":
                        UpdateAppliance.Run(cmd);
                        break;

                    case "listfinishedscans":
                        ListFinishedScans.Run(cmd, _threadId.ToString());
                        break;

                    case "getfinishedscan":
                        GetFinishedScan.Run(cmd, _threadId.ToString());
                        break;

                    // Work.forDiscoveryAgent and Work.forRemoteDataCollector restrict some
                    // opcodes. On those device types, an explanatory result text is returned
                    // instead of running the command.
                    case "filetoinspector":
                        //only applies to the internal agent
                        if (Work.forDiscoveryAgent)
                        {
                            cmd.result = "This device type does not support file to inspector.";
                        }
                        else
                        {
                            FileToInspector.Run(cmd, log, _threadId);
                        }

                        break;

                    case "retrieveexternalscan":
                        //only applies to the internal agent
                        if (Work.forDiscoveryAgent)
                        {
                            cmd.result = "This device type does not support retrieve external scan.";
                        }
                        else
                        {
                            RetrieveExternalScan.Run(cmd, log);
                        }

                        break;

                    case "getnotifications":
                        //only applies to the internal agent
                        if (Work.forRemoteDataCollector || Work.forDiscoveryAgent)
                        {
                            cmd.result = "This device type does not support get notifications.";
                        }
                        else
                        {
                            GetNotifications.Run(cmd, _threadId.ToString(), log);
                        }

                        break;

                    case "cancelscan":
                        // A missing or non-numeric cancelid leaves this at 0, which is still
                        // passed to Work.CancelScans.
                        int idToCancel = 0;
                        try
                        {
                            if (cmd.parameters.ContainsKey("cancelid"))
                            {
                                int.TryParse(cmd.parameters["cancelid"], out idToCancel);
                            }
                        }
                        catch
                        {

                        }

                        log.Write("ID to be canceled: " + idToCancel.ToString());
                        Work.CancelScans(idToCancel);
                        cmd.result = "Cancel scan received.";
                        // The collection runner's cancel flag is set whichever id was given.
                        CollectionRunnerThread.collectionCanceled = true;
                        break;

                    case "listreports":
                        ListReports.Run(cmd, _threadId.ToString(), log);
                        break;

                    case "getreports":
                        GetReports.Run(cmd, log, _threadId.ToString());
                        break;

                    case "getallscansandforms":
                        GetAllScansAndForms.Run(cmd, log, _threadId.ToString());
                        break;
                    case "setsiteconfig":
                        SetSiteConfig.Run(cmd, log, _threadId.ToString());
                        break;
                    case "maintenance":
                        Maintenance.Run(cmd, log, _threadId);
                        break;
                    case "setautoupdate":
                        SetAutoUpdate.Run(cmd, log, _threadId);
                        break;
                    case "usertask":
                        UserTask.Run(cmd, log, _threadId);
                        break;

                    default:
                        cmd.errorList.Add("Unknown opcode: " + cmd.opcode.ToLower());
                        break;
                }

                log.Write("Results: " + Environment.NewLine + cmd.result);
                if (cmd.errorList.Count > 0)
                {
                    log.Write("Error: " + Environment.NewLine + string.Join(Environment.NewLine, cmd.errorList.ToArray()));
                }

                try
                {

                    log.Write("Sending results to backend...");
                    // Any errors replace the result text entirely, so errors A and B become
                    // "Error: A", a newline, then "B".
                    if (cmd.errorList.Count > 0) cmd.result = "Error: " + string.Join(Environment.NewLine, cmd.errorList.ToArray());
                    com.evlatro.go.Scan scan = new com.evlatro.go.Scan();
                    scan.StartDate = DateTime.UtcNow;
                    scan.RequestDate = scan.StartDate;
                    scan.Id =cmd.id;
                    // With skipSendingResults set, BinaryResults stays unset and the backend gets
                    // only the id, the dates and the status.
                    if (cmd.skipSendingResults == false)
                    {
                        scan.BinaryResults = Encoding.UTF8.GetBytes(cmd.result.Trim());
                    }

                    // retrieveexternalscan without errors is reported as Requested. Everything
                    // else, failures included, is reported as Done.
                    if (cmd.opcode.ToLower() == "retrieveexternalscan" && cmd.errorList.Count == 0)
                    {
                        scan.Status = "Requested";
                    }
                    else
                    {
                        scan.Status = "Done";
                    }
                    ws.SetInternalScan(scan, Work.deviceId);
                    log.Write("Success.");

                    // Flags on Work are acted on only after the result has been sent. deprovision
                    // ends the process, reboot starts an immediate restart with ShutDown /r /t 0,
                    // and restartMainService writes the service name to a file in the sibling
                    // updater folder.
                    if (Work.deprovision)
                    {
                        log.Write("Asked to be deprovisioned, exiting.");
                        // Environment.Exit stops the whole process, not only this worker.
                        Environment.Exit(0);
                    }

                    if (Work.reboot)
                    {
                        log.Write("Asked to be reboot...");
                        Process.Start("ShutDown", "/r /t 0");
                    }

                    if (Work.restartMainService)
                    {
                        log.Write("Asking updater to restart us...");
                        File.WriteAllText(@"..\updater\restartnda.txt", Work.mainServiceName);
                    }

                    log.Write("Finished.");
                }
                catch (Exception ex)
                {
                    // A failed report is only logged, and the task is not retried here.
                    log.Write("EXCEPTION: " + Environment.NewLine + ex.Message);
                }
            }
        }
	}
}
