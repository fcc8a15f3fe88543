/*
 * Reports one synchronization: counts of created, updated, deleted and ignored entries, with a
 * status, a success flag and an error message, each set separately.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CSyncResult
    {
        public int Created { get; set; }
        public int Deleted { get; set; }
        public string ErrorMessage { get; set; }
        public int Ignored { get; set; }
        public EDirectoryUpdateStatus Status { get; set; }
        public bool Successful { get; set; }
        public int Updated { get; set; }
    }
}
