/*
 * Deletes old documents that carry records: parent documents of one action type that have at least
 * one child of another action type. The query is built either once per user contact or once for
 * all documents, depending on ByUser(), and is handed to DoCleanWhilePages together with the
 * private Clean. That Clean chooses the guids to remove, and Clean(ids) deletes them and logs the
 * count. The age limit defaults to 180 days and the keep count to 300, and both can be looked up
 * per user.
 */
using System;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Interfaces;
using TWS_Logger;
using TWS_Parameters;

namespace Telvirex.TWS.Server.TWS_GenericServices.Lib
{
    public class CClean_Record : CTask
    {
        /// <summary>
        /// These codes are compared with the int casts of Type and ActionType inside the queries.
        /// </summary>
        private const int GeneralContactType = 1;
        private const int ParentActionType = 3;
        private const int RecordActionType = 7;

        public override string GetTime()
        {
            return TWS_Context.CContext.Controllers.Parameters.GetValue(
                CParameters.Task_Clean_RecordTime_Name, CDataModel.GeneralContact.ToString(), null, null);
        }
        public int GetDays(string userGuid = "")
        {
            return TWS_Context.CContext.Controllers.Parameters.GetValue(
                CParameters.Task_Clean_RecordDay_Name, 180, userGuid, null);
        }
        public int GetToKeep(string userGuid = "")
        {
            return TWS_Context.CContext.Controllers.Parameters.GetValue(
                CParameters.Task_Clean_RecordKeep_Name, 300, userGuid, null);
        }

        /// <summary>
        /// This runs the query, skips the first k items and returns the guids of the rest that are
        /// older than d days. The callers order newest first, so the k newest items are kept
        /// whatever their age. For example, with d=180 and k=300, item 301 and later go only if
        /// they were created more than 180 days ago. With 250 items the result is empty.
        /// </summary>
        private string[] Clean(IQueryable<CDocument> c, string user)
        {
            var d = GetDays(user);
            var k = GetToKeep(user);
            // A day count of 0 or less turns cleaning off, and null is returned.
            if (d > 0)
            {
                var date = DateTime.Now.AddDays(-d);
                return c
                    .ToArray()
                    .Skip(k)
                    .ToArray()
                    .Where(u => u.CreateOn < date)
                    .Select(doc => doc.Guid)
                    .ToArray();
            }
            return null;
        }

        public override void Clean()
        {
            try
            {
                if (ByUser())
                {
                    //retrieve user
                    var users = CContext.Database.Queryable<CContact>()
                        .Where(u => u.IsUser && (int) u.Type == GeneralContactType)
                        .Select(d => d.Guid)
                        .ToArray();
                    // Each user gets a separate query, so that user's own day and keep settings
                    // apply.
                    for (var i = 0; i < users.Length; i++)
                    {
                        var u = users[i];
                        // The list is sorted by CreateOn descending so that Skip(k) in Clean keeps
                        // the newest documents.
                        var result = CContext.Database.Queryable<CDocument>()
                            .Where(d => d.OwnerGuid == u && (int) d.ActionType == ParentActionType &&
                                        d.ChildDocuments != null && d.ChildDocuments.Count > 0
                                        && d.ChildDocuments.Any(c => (int) c.ActionType ==
                                                                     RecordActionType))
                            .OrderByDescending(d => d.CreateOn);
                        DoCleanWhilePages(result, Clean, u);
                    }
                }
                else
                {
                    // The date filter is also applied in the database query. Clean then applies
                    // the days and keep count again, with an empty user guid.
                    var date = DateTime.Now.AddDays(-GetDays());
                    //every element
                    var result = CContext.Database.Queryable<CDocument>()
                        .Where(
                            d => (int) d.ActionType == ParentActionType && d.ChildDocuments != null &&
                                 d.ChildDocuments.Count > 0
                                 && d.ChildDocuments.Any(c => (int) c.ActionType == RecordActionType) &&
                                 d.CreateOn < date)
                        .OrderByDescending(d => d.CreateOn);
                    DoCleanWhilePages(result, Clean, "");
                }
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }
        }

        public override void Clean(string[] ids, string userGuid = "")
        {
            // A null array is treated as zero ids and only logs that there is nothing to clean.
            var nb = ids?.Length??0;
            if (nb > 0)
            {
                // The Delete result may be null, so the logged count falls back to 0.
                var r = CContext.Database.Delete<CDocument>(ids, 10000);
                CLogger.Info("Clean - Document Nb = " + (r?.AffectedDocuments ?? 0) + " of " + nb + "/9000 (limit) keeping younger " +
                             GetDays(userGuid) + " days -  " + userGuid);
            }
            else
                CLogger.Info("Clean - no document to clean");
        }

        /// <summary>
        /// The task does not repeat and is not launched at startup.
        /// </summary>
        public override bool IsRepeatable => false;
        public override bool LaunchOnStarted => false;
    }
}
