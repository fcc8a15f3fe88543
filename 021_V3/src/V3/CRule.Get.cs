using System;
using System.Linq;
using TWS_Constants;
using TWS_Context;

namespace V3
{
    /// <summary>
    /// The other half of CRule: reading a rule from the datastore and the test of a rule against a call.
    /// </summary>
    public partial class CRule
    {
        /// <summary>
        /// Reads the rule with that guid (a V4 rule) into this one; nothing changes when there is none.
        /// </summary>
        private void Get(string guid)
        {
            TWS_Database.CRule rule = CContext.Database.Queryable<TWS_Database.CRule>().Where(r => r.Guid == guid).FirstOrDefault();
            if (rule == null)
                return;
            _dbRule.Guid = rule.Guid;
            _dbRule.ApplicationGuid = rule.ApplicationGuid;
            _dbRule.DomainGuid = rule.DomainGuid;
            _dbRule.UserGuid = rule.UserGuid;
            _dbRule.Name = rule.Name;
            _dbRule.ActivationState = rule.ActivationState;
            _dbRule.Priority = rule.Priority;
            _dbRule.ForwardNumber = rule.ForwardNumber;
        }

        /// <summary>
        /// A rule applies to a call when it is active, for that user (when one is given), at that date,
        /// day and hour, for that number of the user and that call direction.
        /// </summary>
        public Boolean IsApplicable(string userGuid, DateTime dt, string numberOfUser, string numberOfUser2, ENumMapNumberType userNumberType, EDirectoryPhoneType contactPhoneType, ECallDirectionType callDirection, bool resolveConflict)
        {
            if (ActivationState == ERuleActivationState.Deactivated)
                return false;
            if (!String.IsNullOrEmpty(userGuid) && !String.IsNullOrEmpty(UserGuid) && UserGuid != userGuid)
                return false;
            if (RangeDate != null && !(RangeDate.IsInsideDate(dt) && RangeDate.IsInsideDay(dt) && RangeDate.IsInsideHour(dt)))
                return false;
            if (ForwardAction != null && !ForwardAction.IsApplicable(userNumberType))
                return false;
            return CallDirection == ECallDirectionType.Everybody || callDirection == ECallDirectionType.Everybody || CallDirection == callDirection;
        }
    }
}
