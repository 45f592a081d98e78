/*
 * Carries the outcome of a collection run: its status, error messages, the SQLite connection MemDB
 * and whether the token expired mid-scan. ErrorMessages stays null until assigned.
 */
using System.Collections.Generic;
using System.Data.SQLite;

namespace AzureGraphUtil
{
    public class CollectionResult
    {
        public enum CollectionResultStatus
        {
            CONNECTION_FAILED,
            CANCELLED,
            SUCCESS_WITHERRORS,
            SUCCESS
        }
        public List<string> ErrorMessages { get; set; }

        public CollectionResultStatus Status { get; set; }

        public SQLiteConnection MemDB { get; set; }

        public bool IsTokenExpiredDuringScan { get; set; }
    }
}
