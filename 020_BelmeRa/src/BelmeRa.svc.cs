using System;
using System.ServiceModel;
using TWS_Context;
using TWS_Database;
using TWS_Factory;
using TWS_Logger;

namespace BelmeRa
{
    /// <summary>
    /// The user service: the user's own data, found from the token, as the Web API user controller
    /// (011 TWS_UserWebApiController) gives it.
    /// </summary>
    [ServiceBehavior(Namespace = "www.telvirex.fr", InstanceContextMode = InstanceContextMode.PerCall)]
    public class BelmeRa : IUserService
    {
        public BelmeRa()
        {
            CFactory.Init();
        }

        /// <summary>
        /// The profile of the token's user; null for an invalid token.
        /// </summary>
        public CUserProfile TWS_GetMyProfile(string guidToken)
        {
            try { return CContext.Controllers.User.GetProfile(guidToken); }
            catch (Exception e) { CLogger.Error(e); }
            return null;
        }
    }
}
