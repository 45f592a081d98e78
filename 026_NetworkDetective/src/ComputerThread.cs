/*
 * Runs a worker loop that keeps taking computers from Domains.GetNextComputer until none remain,
 * StopWork is called, or the collection is cancelled. For each computer, DoWork runs
 * ProcessComputer on a separate background thread. It then polls the worker's _localDoneEvent
 * until the work finishes or computerTimeout minutes pass, and aborts the thread if it is still
 * alive. Finally it writes the result through ndfSql.ComputerToDatabase. When the loop ends,
 * DoneEvent is signalled so that a caller can wait for this thread.
 */
using System;
using System.Threading;

namespace NetworkDetective
{
    public class ComputerThread
    {
        private int _threadId;
        private ComputerWorker _computerWorker;
        /// <summary>
        /// Set by StopWork from another thread under lock(this). The loop only checks it after
        /// DoWork returns, so the computer already in progress still finishes.
        /// </summary>
        private bool _stopWork = false;
        private ManualResetEvent _doneEvent;

        public ManualResetEvent DoneEvent {
            get { return _doneEvent; }
            set { _doneEvent = value; }
        }

        public ComputerThread(int threadId) {
            _threadId = threadId;
            _doneEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Each pass checks for cancellation, takes the next computer, and processes it. It then
        /// checks for a stop request and cancellation again before pausing 250 ms. GetNextComputer
        /// fills _computerWorker by ref, and a null result means there is nothing left, which ends
        /// the loop.
        /// </summary>
        public void StartThread() {
            bool keepGoing = true;
            while (keepGoing == true) {
                if (DataCollection.cancelCollection == true) {
                    break;
                }

                Domains.GetNextComputer(ref _computerWorker);
                if (_computerWorker != null) {
                    DoWork();
                } else {
                    keepGoing = false;
                }

                lock (this) {
                    if (_stopWork == true) {
                        keepGoing = false;
                    }
                }

                if (keepGoing == false) {
                    break;
                }

                if (DataCollection.cancelCollection == true) {
                    break;
                }


                System.Threading.Thread.Sleep(250);
            }
            // Reached on every exit from the loop, whether by break or by running out of
            // computers, so anyone waiting on DoneEvent is released.
            DataCollection.SafeSet(_doneEvent);
        }

        public void StopWork() {
            lock (this) {
                _stopWork = true;
            }
        }

        public void DoWork() {
            try {
                // When ouTest is set, no processing thread runs, and the computer goes straight to
                // the database write below.
                if (DataCollection.ouTest == false) {
                    try {
                        if (_stopWork == true)
                            return;

                        // The local machine is matched either by its lowercased name or by an
                        // entry in localIpList, for computers listed by IP. The early return skips
                        // both the database write and the closing of the event at the end of the
                        // method, which is why the event is closed here.
                        if (DataCollection.applianceRun == true) {
                            // look for local machine
                            if (_computerWorker.Name.ToLower() == DataCollection.localComputerName || DataCollection.localIpList.Contains(_computerWorker.Name))
                            {
                                DataCollection.WriteToMainLog("COMPUTER (" + _computerWorker.Name + ") Part of NDA, skipping.", 0, true, true) ;
                                Domains.UpdateAdStatusBar();
                                _computerWorker._localDoneEvent.Close();
                                GC.Collect();
                                return;
                            }
                        }

                        if (DataCollection.skipScanHost == true)
                        {
                            // look for local machine
                            if (_computerWorker.Name.ToLower() == DataCollection.localComputerName || DataCollection.localIpList.Contains(_computerWorker.Name))
                            {
                                DataCollection.WriteToMainLog("COMPUTER (" + _computerWorker.Name + "): Ignore Scan Host is enabled, skipping.", 0, true, true);
                                Domains.UpdateAdStatusBar();
                                _computerWorker._localDoneEvent.Close();
                                GC.Collect();
                                return;
                            }
                        }

                        int timeoutMinutes = DataCollection.computerTimeout;
                        DataCollection.WriteToMainLog("COMPUTER (" + _computerWorker.Name + "): Start of Computer Thread",0, true,true);
                        Thread thread = new Thread(new ThreadStart(ProcessComputer));
                        // With skipAdComputers set, the thread is created but never started. It is
                        // never alive, so it is not aborted, and the computer is still written to
                        // the database with no data gathered.
                        if (DataCollection.skipAdComputers == false)
                        {
                            thread.IsBackground = true;
                            thread.Start();

                            bool done = false;
                            DateTime t1 = DateTime.UtcNow;
                            // Waits in 250 ms slices until the event is set, the collection is
                            // cancelled, or more than timeoutMinutes have passed. With a timeout
                            // of 10, that is up to about 2400 waits.
                            while (done == false && DataCollection.cancelCollection == false) {
                                done = _computerWorker._localDoneEvent.WaitOne(250, false);
                                TimeSpan diff = DateTime.UtcNow.Subtract(t1);
                                if (diff.TotalMinutes > timeoutMinutes) {
                                    DataCollection.WriteToMainLog("COMPUTER (" + _computerWorker.Name + "): <timed out>", 0, true, true);
                                    break;
                                }
                            }
                        }
                        DataCollection.WriteToMainLog("COMPUTER (" + _computerWorker.Name + "): Done with work.",0, true,true);
                        System.Threading.Thread.Sleep(250);
                        // The thread gets a 250 ms grace period before Abort, and then a further
                        // one-second pause. Any exception from Abort is swallowed.
                        if (thread.IsAlive == true) {
                            try {
                                thread.Abort();
                                System.Threading.Thread.Sleep(1000);
                            } catch { }
                        }

                        DataCollection.WriteToMainLog("COMPUTER (" + _computerWorker.Name + "): End of Computer Thread",0, true,true);
                    } catch (Exception e1) {
                        DataCollection.WriteToMainLog("COMPUTER (" + _computerWorker.Name + "): " + e1.ToString(),0, true,true);
                    }
                }


                // Runs after a timeout or a cancellation as well, so whatever GetData collected so
                // far is stored.
                if (_computerWorker != null) {
                    DataCollection.ndfSql.ComputerToDatabase(_computerWorker);
                }
            } catch { }
            try {
                Domains.UpdateAdStatusBar();
                GC.Collect();
                System.Threading.Thread.Sleep(250);
            } catch { }
            // The worker's event is closed last, after the database write and the status bar
            // update.
            _computerWorker._localDoneEvent.Close();
        }

        /// <summary>
        /// This is the entry point of the separate thread. Any exception from GetData is logged
        /// with the computer name. DoWork learns that the work is finished only through
        /// _localDoneEvent, not from this method returning.
        /// </summary>
        public void ProcessComputer()
        {
            try
            {
                _computerWorker.GetData();
            }
            catch (Exception e)
            {
                if (_computerWorker != null)
                    DataCollection.WriteToMainLog("ProcessComputer Exception (" + _computerWorker.Name + "): " + e.ToString(),0, true, true);
            }
        }
    }
}
