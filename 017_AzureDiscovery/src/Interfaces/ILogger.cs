/*
 * Logging abstraction with five severity levels from Debug to Fatal, each with an overload that
 * takes an exception; AzureRestClient calls it null-conditionally, so a logger is optional there.
 */
using System;

namespace AzureDiscovery.Interfaces
{
    public interface ILogger
    {
        void Debug(string message);
        void Debug(string message, Exception exception);

        void Info(string message);
        void Info(string message, Exception exception);

        void Warn(string message);
        void Warn(string message, Exception exception);

        void Error(string message);
        void Error(string message, Exception exception);

        void Fatal(string message);
        void Fatal(string message, Exception exception);
    }
}
