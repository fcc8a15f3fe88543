using System;
using System.Linq;
using TWS_Context;
using TWS_Database;
using TWS_Parameters;

namespace Telvirex.TWS.Server.TWS_GenericServices.Lib
{
    /// <summary>
    /// A scheduled task of the generic services: its host runs Clean() at the time GetTime() gives.
    /// </summary>
    public abstract class CTask
    {
        /// <summary>
        /// Most documents one Clean(ids) call is handed.
        /// </summary>
        public const int PageSize = 10000;

        /// <summary>
        /// The time of day the task runs ("HH:mm[:ss]"); for a repeatable task, the time between two runs.
        /// </summary>
        public abstract string GetTime();

        public abstract void Clean();

        /// <summary>
        /// Cleans the documents of these ids (of the user, or of everybody for "").
        /// </summary>
        public abstract void Clean(string[] ids, string userGuid = "");

        /// <summary>
        /// Whether the task runs again each time GetTime() has passed since its last run, rather than once a day.
        /// </summary>
        public abstract bool IsRepeatable { get; }

        /// <summary>
        /// Whether the task also runs when its host starts.
        /// </summary>
        public abstract bool LaunchOnStarted { get; }

        /// <summary>
        /// Whether the clean-up goes user by user (parameter Task_Clean_ByUser), else over everybody's documents.
        /// </summary>
        protected bool ByUser()
        {
            return CContext.Controllers.Parameters.GetValue(CParameters.Task_Clean_ByUser_Name, false, null, null);
        }

        /// <summary>
        /// Selects the ids to clean from the query and hands them to Clean(ids, userGuid), a page of PageSize at
        /// a time while some are left.
        /// </summary>
        protected void DoCleanWhilePages(IQueryable<CDocument> query, Func<IQueryable<CDocument>, string, string[]> select, string userGuid)
        {
            string[] ids = select(query, userGuid) ?? new string[0];
            int page = 0;
            do
            {
                Clean(ids.Skip(page * PageSize).Take(PageSize).ToArray(), userGuid);
                page++;
            }
            while (page * PageSize < ids.Length);
        }
    }
}
