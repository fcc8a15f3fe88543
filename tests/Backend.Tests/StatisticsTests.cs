/*
 * Builds a fixed call history for three users of one domain and checks the call statistics
 * computed from it, both through the web API and by calling CStatsManager.getStats in-process.
 * xUnit runs the constructor for each test, so every test gets new accounts. The constructor
 * creates the admin, user1, user2 and a group holding user2, then grants the admin the statistics
 * application and authority over user1 and the group. It then saves five call rows through Call.
 * The Days range covers the Monday and Tuesday rows, so the Thursday row only shows where no date
 * range applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObbeLia;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The call statistics (api/ObbeLiaWebApi, 002_ObbeLia's CStatsManager) over a call history in the MongoDB
    /// stand-in: an admin authorized to the statistics, to user1 and to a group holding user2.
    /// </summary>
    [Collection("service")]
    public class StatisticsTests
    {
        const string Api = "api/ObbeLiaWebApi/";
        /// <summary>
        /// Both bounds are given as days, and the Tuesday rows are counted, so the end day is
        /// included in full.
        /// </summary>
        const string Days = "&timeStart=2024-03-04&timeEnd=2024-03-05";
        readonly ServiceFixture m_service;
        /// <summary>
        /// Fresh accounts for each test instance; user1 and user2 are placed in the admin's domain.
        /// </summary>
        readonly CContact m_admin, m_user1, m_user2;
        readonly CGroup m_group;

        public StatisticsTests(ServiceFixture service)
        {
            m_service = service;
            m_admin = ServiceFixture.NewUser();
            m_user1 = ServiceFixture.NewUser(domainGuid: m_admin.DomainGuid);
            m_user2 = ServiceFixture.NewUser(domainGuid: m_admin.DomainGuid);
            // The group holds only user2, so user2 reaches the admin's scope through the group
            // grant and user1 through a direct one.
            m_group = CContext.Database.Save(new CGroup { Name = "sales", DomainGuid = m_admin.DomainGuid, UsersGuids = new List<string> { m_user2.Guid } }).Result;
            // Reuses the statistics application when one already exists, so running the
            // constructor again does not save a second one.
            var application = CContext.Controllers.Admin.GetApplicationByShortName(CConstantValues.SHORT_NAME)
                ?? CContext.Database.Save(new CApplication { ShortName = CConstantValues.SHORT_NAME }).Result;
            CContext.Database.Save(new CAuthorization { GuidWho = m_admin.Guid, GuidWhoType = EGuidType.USER, GuidWhat = application.Guid });
            // These two grants point at the admin with type ADMIN, making user1 and the group's
            // members the users the admin may see statistics for.
            foreach (var (guid, type) in new[] { (m_user1.Guid, EGuidType.USER), (m_group.Guid, EGuidType.GROUP) })
                CContext.Database.Save(new CAuthorization { GuidWho = guid, GuidWhoType = type, GuidWhat = m_admin.Guid, GuidWhatType = EGuidType.ADMIN, DomainGuid = m_admin.DomainGuid });

            // user1: two answered calls on Monday 09:xx (one incoming), one unanswered incoming on Tuesday 14:00;
            // user2: one answered call on Tuesday 14:30. Pickup after 10/20/30/5 s, ending 70/140/30/65 s after the start.
            Call(m_user1, new DateTime(2024, 3, 4, 9, 10, 0), 10, 70, 1, 1, "c1");
            Call(m_user1, new DateTime(2024, 3, 4, 9, 40, 0), 20, 140, 1, 0, "c2");
            Call(m_user1, new DateTime(2024, 3, 5, 14, 0, 0), 30, 30, 0, 1, "c1");
            Call(m_user2, new DateTime(2024, 3, 5, 14, 30, 0), 5, 65, 1, 0, "c3");
            // Thursday row: outside Days, so it appears only in ContactsForUniqueStats, which
            // passes no date range.
            Call(m_user1, new DateTime(2024, 3, 7, 8, 0, 0), 1, 2, 1, 1, "c4");
        }

        /// <summary>
        /// Saves one history row; pickup and end are seconds after start, so speaking time is end
        /// minus pickup, e.g. 70 − 10 = 60 for the first row, while the Tuesday row with both at 30
        /// has none.
        /// </summary>
        internal static void Call(CContact user, DateTime start, int pickup, int end, int success, int incoming, string contact)
        {
            // The DateTime constructor gives Kind Unspecified; marking the value UTC makes the
            // hours UTC hours, matching the conversion in Hour.
            start = DateTime.SpecifyKind(start, DateTimeKind.Utc);
            CContext.Database.Save(new CCallHistory
            {
                UserGuid = user.Guid, TimeStart = start, TimeStart1 = start.AddSeconds(pickup), TimeEnd = start.AddSeconds(end), Success = success,
                IncomingCall = incoming, ContactGuid = contact, ContactLastName = "Name " + contact, ContactPhoneNumber = "0600" + contact
            });
        }

        /// <summary>
        /// Converts a UTC hour on the Monday to the local hour that keys hourly rows; in a UTC+1
        /// zone Hour(9) is 10.
        /// </summary>
        static int Hour(int utcHour) => new DateTime(2024, 3, 4, utcHour, 0, 0, DateTimeKind.Utc).ToLocalTime().Hour;

        /// <summary>
        /// Calls the manager as the admin for user1 and user2 plus the group, with userType 0 and
        /// no contact; only groupBy and callType vary between calls.
        /// </summary>
        CStatsData[] Stats(string groupBy, int callType = 0) => new CStatsManager(m_admin.Guid, "").getStats("2024-03-04", "2024-03-05",
            m_user1.Guid + "," + m_user2.Guid, m_group.Guid, callType, 0, "", groupBy, m_admin.DomainGuid, m_admin.Guid);

        [Fact]
        public async Task StatsByUser()
        {
            string token = await m_service.Login(m_admin);
            var stats = await m_service.PostJson<CStatsData[]>(Api + "TWS_GetStats?tokenGuid=" + token + Days + "&usersGuid=" + m_user1.Guid + "," + m_user2.Guid
                + "&groupGuid=&callType=0&userType=0&contactGuid=&groupBy=UserGuid&domainGuid=" + m_admin.DomainGuid + "&userGuid=" + m_admin.Guid);
            // Expected times: 60 = 10+20+30 s from start to pickup, 180 = 60+120+0 s from pickup
            // to end, and 240 = 70+140+30 s from start to end, in that order of fields; the
            // Thursday row is out of range, leaving 3 calls, 2 answered and 1 not.
            var user1 = stats.Single(s => s.UserGuid == m_user1.Guid);
            Assert.Equal(new[] { 3, 2, 1, 60, 180, 240 }, new[] { user1.TotalCalls, user1.Success, user1.UnSuccess, user1.TotalCallTime, user1.TotalPickupTime, user1.TotalSpeakingTime });
            Assert.Equal(1, stats.Single(s => s.UserGuid == m_user2.Guid).TotalCalls);
        }

        [Fact]
        public async Task UserStatsV4()
        {
            // No token is sent; callType 2 keeps user1's incoming rows, and CallHour returns one
            // row per hour 0–23 in order, so the array is indexed by hour.
            var byHour = await m_service.PostJson<CStatsData[]>(Api + "TWS_GetUsersStatsV4?userGuid=" + m_user1.Guid + Days + "&callType=2&userType=0&contactGuid=&groupBy=CallHour");
            Assert.Equal(Enumerable.Range(0, 24), byHour.Select(s => s.CallHour));
            // Hour 9 holds only the incoming Monday call; the outgoing one at 9:40 is filtered
            // out.
            Assert.Equal(1, byHour[Hour(9)].TotalCalls);
            // The incoming Tuesday call at 14:00 was never answered.
            Assert.Equal(0, byHour[Hour(14)].Success);
        }

        [Fact]
        public async Task ToolkitCallsAreCounted()
        {
            string[] tokens = new string[2];
            // Gives each user a CSTA device, 4101 and 4102, before logging in, so the toolkit
            // requests below act on those devices.
            foreach (var (user, i) in new[] { (m_user1, 0), (m_user2, 1) })
            {
                user.Devices = new List<CDevice> { new CDevice { Number = "410" + (i + 1), Protocole = EProtocol.CSTA_PROTOCOL, Guid = Guid.NewGuid().ToString() } };
                CContext.Database.Save(user);
                tokens[i] = "tokenGuid=" + await m_service.Login(user);
            }
            const string Toolkit = "api/TWS_ToolkitWebApi/";
            // user1 dials user2, user2 answers the queued call and user1 hangs up, leaving a
            // finished call dated today in the history.
            Assert.Equal("0", await m_service.Post(Toolkit + "EvriTia?" + tokens[0] + "&szDevice=4101&szTo=4102"));
            Assert.Equal("0", await m_service.Post(Toolkit + "TWS_AnswerCallQueued?" + tokens[1] + "&szDevice=4102"));
            Assert.Equal("0", await m_service.Post(Toolkit + "TWS_ClearConnectionActive?" + tokens[0] + "&szDevice=4101"));

            // Yesterday to tomorrow in local time, so today's call falls inside the range whatever
            // the time zone.
            string today = "&timeStart=" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "&timeEnd=" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            string token = await m_service.Login(m_admin);
            // callType 1: the outgoing calls (the caller's leg), 2: the incoming ones; calls and answered calls of user1, user2
            async Task<int[]> Calls(int callType)
            {
                var stats = await m_service.PostJson<CStatsData[]>(Api + "TWS_GetStats?tokenGuid=" + token + today + "&usersGuid=" + m_user1.Guid + "," + m_user2.Guid
                    + "&groupGuid=&callType=" + callType + "&userType=0&contactGuid=&groupBy=UserGuid&domainGuid=" + m_admin.DomainGuid + "&userGuid=" + m_admin.Guid);
                // Returns user1's calls and answered calls, then user2's, each summed over that
                // user's rows, e.g. {1, 1, 0, 0}.
                return new[] { m_user1, m_user2 }.SelectMany(user => new[] { stats.Where(s => s.UserGuid == user.Guid).Sum(s => s.TotalCalls), stats.Where(s => s.UserGuid == user.Guid).Sum(s => s.Success) }).ToArray();
            }
            // With callType 1 only user1's outgoing leg is counted; with callType 2 only user2's
            // incoming leg is counted, and each leg is answered.
            Assert.Equal(new[] { 1, 1, 0, 0 }, await Calls(1));
            Assert.Equal(new[] { 0, 0, 1, 1 }, await Calls(2));
            // each history row names the other user (users are found by their person)
            var names = CContext.Database.Queryable<CCallHistory>().Where(h => h.CallId != null && (h.UserGuid == m_user1.Guid || h.UserGuid == m_user2.Guid)).ToList();
            // The rows saved through Call set no CallId, so the filter keeps the rows written by
            // the toolkit.
            Assert.Equal(new[] { m_user2.Lastname, m_user1.Lastname }, new[] { m_user1, m_user2 }.Select(user => names.Single(h => h.UserGuid == user.Guid).ContactLastName));
        }

        [Fact]
        public async Task UsersByPhoneQueues()
        {
            // Gives user2's first device the queue's number 305, so the queue resolves to user2.
            m_user2.Devices[0].Number = "305";
            CContext.Database.Save(m_user2);
            var queue = CContext.Database.Save(new CPhoneQueue { Name = "support", Device = new CDevice { Number = "305" } }).Result;
            // The unknown Guid adds no entry, leaving one entry whose value is user2's Guid.
            var owners = await m_service.PostJson<Dictionary<string, string>>(Api + "TWS_GetUsersGuidByPhoneQueues?tokenGuid=&domainGuid=" + m_admin.DomainGuid, new[] { queue.Guid, "unknown" });
            Assert.Equal(m_user2.Guid, owners.Single().Value);
        }

        [Fact]
        public async Task StatsAdminAuthorizations()
        {
            // The admin sees user1 directly and user2 through the group, in that order, each
            // labelled by username.
            var authorized = await m_service.PostJson<CResult<CMiniData[]>>(Api + "TWS_GetStatsAdminAuthorizations?tokenGuid=" + await m_service.Login(m_admin));
            Assert.Equal(new[] { m_user1.Guid, m_user2.Guid }, authorized.Result.Select(d => d.Guid));
            Assert.Equal(m_user2.UserInfos.Username, authorized.Result[1].Label);
            // user1 holds no grant on the statistics application and gets an error message instead
            // of a list.
            var refused = await m_service.PostJson<CResult<CMiniData[]>>(Api + "TWS_GetStatsAdminAuthorizations?tokenGuid=" + await m_service.Login(m_user1));
            Assert.StartsWith("Operation not allowed", refused.ErrorMessage);
        }

        [Fact]
        public async Task ContactsForUniqueStats()
        {
            // Covers all of user1's rows: c1 appears twice but is listed once, and the Thursday
            // contact c4 is included because no date range is given.
            var contacts = await m_service.PostJson<CResult<CStatsContact[]>>(Api + "TWS_GetContactsForUniqueStats?tokenGuid=" + await m_service.Login(m_user1));
            Assert.Equal(new[] { "c1", "c2", "c4" }, contacts.Result.Select(c => c.ContactGuid).OrderBy(c => c));
            Assert.Equal("0600c1", contacts.Result.First(c => c.ContactGuid == "c1").ContactPhoneNumber);
        }

        [Fact]
        public void SumsAndAveragesPerGroupBy()
        {
            // The same column written bare, table-qualified or quoted must be accepted and must
            // give the same sums.
            foreach (string groupBy in new[] { "UserGuid", "RawTable.UserGuid", "cdi.\"UserGuid\"" })
            {
                // Picks the user1 row whose GroupGuid is null or empty.
                var user1 = Stats(groupBy).Single(s => s.UserGuid == m_user1.Guid && string.IsNullOrEmpty(s.GroupGuid));
                Assert.Equal(new[] { 3, 2, 1 }, new[] { user1.TotalCalls, user1.Success, user1.UnSuccess });
                // AvgCallTime divides 240 by the 2 answered calls, giving 120; AvgPickupTime
                // divides 180 by all 3 calls, giving 60; 120 s is 2 minutes.
                Assert.Equal(new[] { 240 / 2, 180 / 3 }, new[] { user1.AvgCallTime, user1.AvgPickupTime });
                Assert.Equal(2f, user1.AvgCallTimeInMinute);
            }

            // Grouped by GroupGuid, the four rows fall into one row: 4 calls, 3 answered, 240+65 =
            // 305, 305/3 = 101 in integer division, and (180+60)/4 = 60.
            var all = Stats("GroupGuid").Single();
            Assert.Equal(new[] { 4, 3, 305, 305 / 3, 240 / 4 }, new[] { all.TotalCalls, all.Success, all.TotalSpeakingTime, all.AvgCallTime, all.AvgPickupTime });

            var byUserAndDay = Stats("UserGuid,GroupGuid,CallDay");
            // Tuesday holds only user1's unanswered call, so the averages come out as 0 instead of
            // a division by zero answered calls.
            var user1Tuesday = byUserAndDay.Single(s => s.UserGuid == m_user1.Guid && s.GroupGuid == "" && s.CallDay == 5);
            Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { user1Tuesday.TotalCalls, user1Tuesday.Success, user1Tuesday.AvgCallTime, user1Tuesday.AvgPickupTime });
            // Both Monday calls, at 9:10 and 9:40 UTC, share day 4 and local hour Hour(9).
            Assert.Equal(2, Stats("CallDay,CallHour").Single(s => s.CallDay == 4 && s.CallHour == Hour(9)).TotalCalls);

            var byWeekDay = Stats("CallDayOfWeek");
            // One row per weekday, indexed as DayOfWeek with Sunday at 0.
            Assert.Equal(Enumerable.Range(0, 7), byWeekDay.Select(s => s.CallDayOfWeek));
            Assert.Equal(new[] { 2, 2 }, new[] { byWeekDay[(int)DayOfWeek.Monday].TotalCalls, byWeekDay[(int)DayOfWeek.Tuesday].TotalCalls });
            Assert.Equal(4, Stats("CallMonth").Single(s => s.CallMonth == 3).TotalCalls);
            Assert.Equal(4, Stats("CallYear").Single(s => s.CallYear == 2024).TotalCalls);
            // callType 1 keeps the outgoing rows, Monday 9:40 and Tuesday 14:30, giving one call
            // in each hour.
            Assert.Equal(new[] { 1, 1 }, Stats("CallHour", callType: 1).Where(s => s.CallHour == Hour(9) || s.CallHour == Hour(14)).Select(s => s.TotalCalls));
        }

        [Fact]
        public async Task UnknownGroupByOrNoAuthorizedUserGivesNoStats()
        {
            // The manager rejects a groupBy that is not a list of known columns with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Stats("UserGuid; drop table RawTable"));
            // Through the web API, a column that is not accepted comes back as JSON null.
            Assert.Equal("null", await m_service.Post(Api + "TWS_GetUsersStatsV4?userGuid=" + m_user1.Guid + Days + "&callType=0&userType=0&contactGuid=&groupBy=Password"));
            // user1 holds no grant over user2, so the manager returns a single row carrying the No
            // data message.
            var none = new CStatsManager(m_user1.Guid, "").getStats("2024-03-04", "2024-03-05", m_user2.Guid, "", 0, 0, "", "UserGuid", m_admin.DomainGuid, m_user1.Guid);
            Assert.Equal("No data", none.Single().Message);
        }
    }
}
