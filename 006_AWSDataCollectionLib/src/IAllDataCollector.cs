/*
 * Top-level contract: check credentials, then gather all scan data with cancellation and progress
 * reporting.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib
{
    public interface IAllDataCollector
    {
        public Task<bool> CheckAuth(CancellationToken token);
        public Task GenerateScanData(CancellationToken token, IProgress<string> progress);
    }
}
