/*
 * Tests the recorded-call clean-up and the database compaction in two ways: by starting the
 * generic services executable under mono with both tasks timed a few seconds ahead, then polling
 * the database and today's log file, and by calling CClean_Record.Clean and
 * CClean_CompactDatabase.Clean in process. Settings are written as CParameter rows through
 * SetDefault, per-user ones through the parameters controller, and call logs through RecordedCall.
 * A compaction is recognised by "Table CToken" appearing in the log after the length it had before
 * the run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Telvirex.TWS.Server.TWS_GenericServices.Lib;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Parameters;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The generic services' scheduled tasks (012): the clean-up of recorded calls and the database compaction.
    /// </summary>
    [Collection("service")]
    public class CleanTasksTests
    {
        [Fact]
        public void TheStartRunsBothTasksAtTheirTime()
        {
            var user = ServiceFixture.NewUser();
            // With RecordDay 30 and RecordKeep 0, only the 60-day-old recorded log is expected to
            // go: the 5-day-old one is younger than 30 days and the unrecorded one has no
            // recording child.
            string oldRecorded = RecordedCall(user, 60), young = RecordedCall(user, 5), unrecorded = RecordedCall(user, 60, recorded: false);
            SetDefault(CParameters.Task_Clean_ByUser_Name, "false");
            SetDefault(CParameters.Task_Clean_RecordDay_Name, "30");
            SetDefault(CParameters.Task_Clean_RecordKeep_Name, "0");
            // Mode 1 with today's day of the month schedules the compaction for today, as the case
            // table of CompactionRunsOnlyOnItsDay shows.
            SetDefault(CParameters.Task_Clean_CompactDatabaseDay_Name, DateTime.Today.Day + ":1");
            string at = DateTime.Now.AddSeconds(3).ToString("HH:mm:ss");
            SetDefault(CParameters.Task_Clean_RecordTime_Name, at);
            SetDefault(CParameters.Task_Clean_CompactDatabaseTime_Name, at);
            string bin = Path.Combine(ServiceFixture.RepoRoot, "012_TelvirexTWSServerTWSGenericServi", "bin", "Debug");
            string log = Path.Combine(bin, "data", "logs", "TWS_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            // Only text written after this offset counts, so a "Table CToken" line left by an
            // earlier run today cannot make the test pass.
            long logStart = File.Exists(log) ? new FileInfo(log).Length : 0;

            using (Process program = ServiceFixture.StartUntilReady("mono", Path.Combine(bin, "TWS_GenericServices.exe")))
            {
                try
                {
                    // The new log text is the failure message, so a timeout shows what the service
                    // did log.
                    Assert.True(Poll(() => !Exists(oldRecorded) && NewText(log, logStart).Contains("Table CToken")), NewText(log, logStart));
                }
                finally
                {
                    // Killed in finally so the service process does not outlive a failed
                    // assertion.
                    program.Kill();
                }
            }
            Assert.True(Exists(young) && Exists(unrecorded));
        }

        [Fact]
        public void RecordCleanByUser_KeepsEachUsersNewestAndYoungCalls()
        {
            // With ByUser true the clean reads each user's own keep and day parameters, set by
            // GeneralUser.
            SetDefault(CParameters.Task_Clean_ByUser_Name, "true");
            var keepTwo = GeneralUser("2", "30");
            var keepNone = GeneralUser("0", "100");
            var other = CContext.Database.Save(new CContact { Lastname = "not a user" }).Result;
            // Worked case for keepTwo (keep 2, 30 days): its recorded logs are 1, 40, 50 and 60
            // days old; the two newest, 1 and 40, stay. keepNone (keep 0, 100 days) keeps its
            // 40-day log. The 400-day log of a contact with no user parameters also stays.
            string[] kept = { RecordedCall(keepTwo, 1), RecordedCall(keepTwo, 40), RecordedCall(keepTwo, 60, recorded: false), RecordedCall(keepNone, 40), RecordedCall(other, 400) };
            // The 50- and 60-day logs of keepTwo are older than 30 days and not among its two
            // newest; the 150-day log of keepNone is past 100 days.
            string[] gone = { RecordedCall(keepTwo, 50), RecordedCall(keepTwo, 60), RecordedCall(keepNone, 150) };

            new CClean_Record().Clean();

            // Comparing kept with its existing subset shows in a failure which log was removed.
            Assert.Equal(kept, kept.Where(Exists));
            Assert.DoesNotContain(gone, Exists);
        }

        [Fact]
        public void CompactionRunsOnlyOnItsDay()
        {
            DateTime today = DateTime.Today;
            // DayOfWeek gives Sunday as 0; it is mapped to 7 so weekDay runs from 1 for Monday to
            // 7 for Sunday.
            int weekDay = today.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)today.DayOfWeek;
            // Mode 0 matches the week day, 1 the day of the month, 2 the day of the year. weekDay
            // % 7 + 1 is tomorrow's week day (Sunday 7 gives 1), "7:0" compacts only on a Sunday,
            // and "0:1" never matches since no month has a day 0.
            var cases = new[]
            {
                (weekDay + ":0", true), (weekDay % 7 + 1 + ":0", false), ("7:0", today.DayOfWeek == DayOfWeek.Sunday), (today.Day + ":1", true), (today.AddDays(1).Day + ":1", false),
                (today.DayOfYear + ":2", true), (today.AddDays(1).DayOfYear + ":2", false), ("0:1", false)
            };
            // Read in process, so the log is the one under this test run's CContext.DataPath.
            string log = Path.Combine(CContext.DataPath, "logs", "TWS_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            foreach (var (day, compacts) in cases)
            {
                SetDefault(CParameters.Task_Clean_CompactDatabaseDay_Name, day);
                long start = File.Exists(log) ? new FileInfo(log).Length : 0;
                new CClean_CompactDatabase().Clean();
                // The day string is the failure message, naming the case that went wrong.
                Assert.True(compacts == NewText(log, start).Contains("Table CToken"), day);
            }
        }

        static CContact GeneralUser(string keep, string days)
        {
            var user = ServiceFixture.NewUser();
            CContext.Controllers.Parameters.SetParameter(user.Guid, new CMiniParameter { Name = CParameters.Task_Clean_RecordKeep_Name, Value = keep });
            CContext.Controllers.Parameters.SetParameter(user.Guid, new CMiniParameter { Name = CParameters.Task_Clean_RecordDay_Name, Value = days });
            return user;
        }

        /// <summary>
        /// A call log of the user (as CGenericConnection.save writes it), days old, with a recording or not.
        /// </summary>
        static string RecordedCall(CContact user, int daysOld, bool recorded = true)
        {
            // A child document of action type recording is what makes the log count as recorded.
            var children = recorded ? new List<CDocument> { new CDocument { Guid = Guid.NewGuid().ToString(), ActionType = EActionType.recording } } : new List<CDocument>();
            return CContext.Database.Save(new CDocument { OwnerGuid = user.Guid, ActionType = EActionType.SCR, CreateOn = DateTime.Now.AddDays(-daysOld), ChildDocuments = children }).Result.Guid;
        }

        static bool Exists(string guid) => CContext.Database.Queryable<CDocument>().Any(d => d.Guid == guid);

        static void SetDefault(string name, string value)
        {
            // Edits the first CParameter row of that name, or adds one; the value stays in the
            // database for later tests of the collection.
            var parameter = CContext.Database.Queryable<CParameter>().FirstOrDefault(p => p.Name == name) ?? new CParameter { Name = name };
            parameter.Value = value;
            CContext.Database.Save(parameter);
        }

        static string NewText(string file, long from)
        {
            if (!File.Exists(file))
                return "";
            // FileShare.ReadWrite lets the file be read while the running service may still hold
            // it open for writing.
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(from, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        static bool Poll(Func<bool> done)
        {
            // Checks up to 60 times, 500 ms apart (about 30 seconds), then checks once more for
            // the result.
            for (int i = 0; i < 60 && !done(); i++)
                Thread.Sleep(500);
            return done();
        }
    }
}
