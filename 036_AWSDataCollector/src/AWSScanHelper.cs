/*
 * Runs one AWS discovery pass for a parsed AWSConfig. It first builds a GatherAllDataClient only
 * to call CheckAuth, blocking until that credential test finishes. Only if the test returns true
 * does it build a second client with the same arguments and run GenerateScanData on the thread
 * pool, waiting for it to end. Every outcome is written through Logger, and RunScan itself does
 * not let exceptions escape.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollector
{
    public static class AWSScanHelper
    {
        public static void RunScan(AWSConfig config)
        {
            try
            {
                Logger.Write("Performing AWS discovery...");
                Logger.Write("<see aws collection log for more details>");

                // check connection to AWS via the API endpoint before continuing
                bool result = false;
                // The same token source is shared by the credential test and the scan task.
                var cancellationToken = new CancellationTokenSource();
                var awsGatherAllDataClientCredsTest = new AWSDataCollectionLib.GatherAllDataClient(
                    config.awsAccessKeyId,
                    config.awsSecretAccessKey,
                    config.outbase,
                    config.workdir,
                    true
                    );
                try
                {
                    var task = Task.Run(async () => await awsGatherAllDataClientCredsTest.CheckAuth(cancellationToken.Token));

                    // Result blocks until CheckAuth finishes; a failure inside the task arrives
                    // here wrapped in an AggregateException, so only its top-level message is
                    // logged.
                    result = task.Result;
                }
                catch (Exception x)
                {
                    Logger.Write("AWS Credentials Connection Failed: " + x.Message);
                }
                // result stays false when the credential test threw, so both a failed and a thrown
                // check end in "Connection failed".
                if (result)
                {
                    try
                    {
                        // Set up a progress callback
                        var progress1 = new Progress<string>(P_ProgressChanged1);

                        var awsGatherAllDataClient = new AWSDataCollectionLib.GatherAllDataClient(
                            config.awsAccessKeyId,
                            config.awsSecretAccessKey,
                            config.outbase,
                            config.workdir,
                            true
                            );

                        var bg = Task.Run(() => awsGatherAllDataClient.GenerateScanData(cancellationToken.Token, progress1), cancellationToken.Token);

                        // Blocks until the scan ends; an exception inside the scan surfaces here
                        // and reaches the outer catch.
                        bg.Wait();

                        Logger.Write("Discovery completed.");
                    }
                    catch (Exception x)
                    {
                        throw x;
                    }
                }
                else
                {
                    Logger.Write("ERROR: Connection failed!");
                }
            }
            catch (Exception x)
            {
                // ToString logs the full exception, including inner exceptions and stack trace.
                Logger.Write("EXCEPTION - RunScan - AWS: " + x.ToString());
            }
        }

        private static void P_ProgressChanged1(string e)
        {
            try
            {
            }
            catch (Exception)
            {
                // do nothing
            }
        }
    }
}
