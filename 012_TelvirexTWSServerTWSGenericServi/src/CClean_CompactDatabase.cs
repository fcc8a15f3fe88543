/*
 * On a configured day, calls Clean on a newly initialized Mongo database object for six entity
 * types in turn and appends each result's InfoMessage to a summary. The day setting is read fresh
 * on every run as a "day:kind" string. The summary goes to the debug log whether or not the day
 * matched. Any exception stops the remaining steps and is logged as an error instead. The task
 * does not repeat and does not run at startup, and the id-based Clean does nothing.
 */
using System;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Database.Orm;
using TWS_Logger;
using TWS_Parameters;

namespace Telvirex.TWS.Server.TWS_GenericServices.Lib
{
    public class CClean_CompactDatabase : CTask
    {
        public override string GetTime()
        {
            return TWS_Context.CContext.Controllers.Parameters.GetValue(
                CParameters.Task_Clean_CompactDatabaseTime_Name, CDataModel.GeneralContact.ToString(), null, null);
        }
        public string GetDays()
        {
            return TWS_Context.CContext.Controllers.Parameters.GetValue(
                CParameters.Task_Clean_CompactDatabaseDay_Name, "00:00:00", null, null);
        }
        public int GetToKeep(string userGuid = "")
        {
            return -1;
        }

        private string[] Clean(IQueryable<CDocument> c, string user)
        {
            return null;
        }
        

        public override void Clean()
        {
            try
            {
                var r = new CResult();
                var message = "";
                // The first field is the day number and the second the kind: 0 for day of week, 1
                // for day of month, 2 for day of year. For example, "3:0" runs on Wednesdays,
                // "7:0" runs on Sundays because 7 % 7 is 0, and "15:1" runs on the 15th. A value
                // with fewer than two fields, or with a non-numeric field, throws, and the catch
                // below logs it.
                var timeToStart = GetDays().Split(':');
                var d = int.Parse(timeToStart[0]);
                var t = int.Parse(timeToStart[1]);
                // Records the wanted values next to today's values, so the debug log shows why a
                // run did or did not match.
                message += $" wanted = '{d}','{t}' - value = '{(int)DateTime.Today.DayOfWeek}','{DateTime.Today.Day}','{DateTime.Today.DayOfYear}'";

                // A day of 0 or less turns the cleanup off, and only the message is logged.
                if (d > 0)
                {
                    //0-7 day of week (7 = Sunday), 1-31 day of month, 2-365 day of year
                    if ((t == 0 && d <= 7 && (int)DateTime.Today.DayOfWeek == d % 7) ||
                        (t == 1 && d <= 31 && DateTime.Today.Day == d) ||
                        (t == 2 && DateTime.Today.DayOfYear == d))
                    {
                        //we compact
                        var mongo = new CDatabaseMongo();
                        // Initialize is called before any of the Clean calls below.
                        mongo.Initialize();
                        // The result r is overwritten after each call, and only its InfoMessage is
                        // kept in the summary.
                        r = mongo.Clean<CDocument>();
                        message += "\nTable CDocument " + r.InfoMessage + " (Ok)";
                        r = mongo.Clean<CContact>();
                        message += "\nTable CContact " + r.InfoMessage + " (Ok)";
                        r = mongo.Clean<CCallHistory>();
                        message += "\nTable CCallHistory " + r.InfoMessage + " (Ok)";
                        r = mongo.Clean<CPresenceHistory>();
                        message += "\nTable CPresenceHistory " + r.InfoMessage + " (Ok)";
                        r = mongo.Clean<CPersonalContact>();
                        message += "\nTable CPersonalContact " + r.InfoMessage + " (Ok)";
                        r = mongo.Clean<CToken>();
                        message += "\nTable CToken " + r.InfoMessage;


                    }
                }
                CLogger.Debug(message);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }
        }

        /// <summary>
        /// Nothing is cleaned by id here; all the work happens in the parameterless Clean.
        /// </summary>
        public override void Clean(string[] ids, string userGuid = "")
        {
            //nothing to do
        }

        


        public override bool IsRepeatable => false;
        public override bool LaunchOnStarted => false;
    }    
}
