/*
 * Plays the example VTI call for a new user and checks that the device handler left one closed
 * call log for the dialled number and counted the call as missed.
 */
using System;
using System.Linq;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The VTI device handler (022 VTI.Device.onDeviceTelCom) on the TelComs of the example.
    /// </summary>
    [Collection("service")]
    public class VtiDeviceTests
    {
        [Fact]
        public void ACallGivenUpWhileRinging_LeavesAClosedUnansweredCallLog()
        {
            var user = ServiceFixture.NewUser();
            DateTime start = DateTime.Now;

            VtiCallExample.Program.PlayCall(user, "0612345678");

            // Single asserts that exactly one document exists for this fresh user.
            CDocument log = Assert.Single(CContext.Database.Queryable<CDocument>().Where(d => d.OwnerGuid == user.Guid).ToList());
            Assert.False(log.IsOpen);
            // Success 0 marks the call as unanswered on device 201.
            Assert.Equal(("201", 0), (log.Call.Device, log.Call.Success));
            Assert.Equal("0612345678", Assert.Single(log.Call.Speakers).Phone);
            // The start time is allowed one second before the test's clock reading.
            Assert.True(log.Call.TimeStart >= start.AddSeconds(-1) && log.Call.TimeEnd >= log.Call.TimeStart);
            // the incoming call not answered is counted as missed
            Assert.Equal("1", CContext.Controllers.Notifications.GetNotifications(user.Guid).Single(n => n.ActionType == TWS_Constants.EActionType.SCR).Parameter);
        }
    }
}
