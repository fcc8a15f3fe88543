/*
 * Drives CGenericConnection.save twice on one outgoing connection: first while it is connected,
 * then after an end time and the Remaining state are set. Between the two saves it checks the
 * call-log document found through m_callLogId and the call-history rows of a fresh user. The party
 * set as speaker 0 supplies the number and last name the history row is expected to carry.
 */
using System;
using System.Linq;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The call-log save of CGenericConnection: an open log for a call going on, closed with one call-history row.
    /// </summary>
    [Collection("service")]
    public class CallLogTests
    {
        [Fact]
        public void SaveOpensTheLog_ClosingItWritesOneHistoryRow()
        {
            var user = ServiceFixture.NewUser();
            var connection = new CGenericConnection(user.DomainGuid, user.Guid, "c1")
            {
                m_connectionId = "c1", m_deviceNumber = "201", m_connectionDirection = EConnectionDirection.OUT, m_timeStart = DateTime.Now.AddMinutes(-2)
            };
            // setSpeaker returns the party object it stores; PersonGuid and Lastname are set on it
            // afterwards, and the row later reads "Doe", so the connection is expected to keep
            // this same instance.
            CGenericUser party = connection.setSpeaker(0, user.DomainGuid, EConnectionDirection.OUT, "0612345678");
            party.PersonGuid = "person-" + user.Guid;
            party.Lastname = "Doe";
            connection.m_currentState = EConnectionState.ECONNECTION_STATE_CONNECTED;

            // The first save, in the connected state, must fill m_callLogId, since the next line
            // looks the log up by it; an empty m_callLogId would make First throw.
            CGenericConnection.save(connection, false);
            CDocument log = CContext.Database.Queryable<CDocument>().First(d => d.Guid == connection.m_callLogId);
            Assert.True(log.IsOpen);
            Assert.Equal(user.Guid, log.Call.UserGuid);
            // Filtering by the new user's Guid keeps rows written by other tests of the shared
            // "service" collection out of the count.
            Assert.Empty(CContext.Database.Queryable<CCallHistory>().Where(h => h.UserGuid == user.Guid).ToList());

            connection.m_timeEnd = DateTime.Now;
            // Same connection and same m_callLogId, so the second save closes the log the first
            // one opened instead of making another.
            connection.m_currentState = EConnectionState.Remaining;
            CGenericConnection.save(connection, false);
            Assert.False(CContext.Database.Queryable<CDocument>().First(d => d.Guid == connection.m_callLogId).IsOpen);
            // Assert.Single fails on zero rows and on two, so the two saves together must write
            // exactly one history row.
            var row = Assert.Single(CContext.Database.Queryable<CCallHistory>().Where(h => h.UserGuid == user.Guid).ToList());
            // a long (external) number is no internal call
            Assert.Equal(("0612345678", "Doe", 1, 0), (row.ContactPhoneNumber, row.ContactLastName, row.N, row.InternalCall));
        }
    }
}
