/*
 * Service methods for user presence, API keys and small video-room invites. TWS_GetUserPresence
 * finds a contact by email or username and turns each stored presence, and each non-idle call on
 * the contact's first device, into a CMiniPresence. It then folds them into one busy/away summary.
 * The API key methods wrap controller or database calls, log any exception, and return either the
 * error message in the result or null. TWS_GetTinyRoom builds an invite URL for a new room guid,
 * pushes it to the user's token as a data-channel event, and returns the same message.
 */
using Telvirex.TWS.GenericClass;
using Alchemy;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Threading;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_GenericClass;
using TWS_Logger;
using TWS_Sockets;

namespace TWS_ToolkitWebSvc
{
    public partial class TWS_ToolkitWebSvc : IToolkitWebSvc
    {
        /// <summary>
        /// Get the user presence
        /// </summary>
        /// <param name="username_or_email"></param>
        /// <returns></returns>
        public CMiniPresence TWS_GetUserPresence(string username_or_email)
        {
            try
            {
                CContact user = null;
                if (!string.IsNullOrEmpty(username_or_email))
                {
                    if (Regex.IsMatch(username_or_email, "\\b[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,}\\b", RegexOptions.IgnoreCase))
                    {
                        user = CContext.Controllers.Contacts.GetUserByEmail(username_or_email.ToLower());
                    }
                    else
                    {
                        user = CContext.Controllers.Contacts.GetUserByUsername(username_or_email.ToLower());
                    }
                }

                List<CMiniPresence> miniPresences = new List<CMiniPresence>();
                // With no matching contact, no presence is built and the caller gets null.
                if (user != null && user is CContact)
                {
                    List<CPresenceInfo> presencesInfos = new List<CPresenceInfo>(user.Presences);

                    if (presencesInfos != null)
                    {
                        foreach (CPresenceInfo presenceInfo in presencesInfos)
                        {
                            CMiniPresence miniPresence = new CMiniPresence();
                            miniPresence.Username = username_or_email;

                            // Social-network entries count as busy only when StatusBusy is exactly
                            // "busy". User entries count as busy unless it is exactly "away".
                            // Entries of any other type are still added, with only Username set.
                            if (presenceInfo.Type == EPresenceType.SOCIAL_NETWORK)
                            {
                                miniPresence.PresenceType = EPresenceType.SOCIAL_NETWORK;
                                if (presenceInfo.StatusBusy == "busy")
                                {
                                    miniPresence.PresenceValue = 1;
                                }
                                else
                                {
                                    miniPresence.PresenceValue = 0;
                                }
                                miniPresence.PresenceLabel = presenceInfo.StatusBusy;
                            }
                            else if (presenceInfo.Type == EPresenceType.USER)
                            {
                                miniPresence.PresenceType = EPresenceType.USER;
                                if (presenceInfo.StatusBusy == "away")
                                {
                                    miniPresence.PresenceValue = 0;
                                }
                                else
                                {
                                    miniPresence.PresenceValue = 1;
                                }
                                // For user presences the label comes from Summary rather than from
                                // the status string.
                                miniPresence.PresenceLabel = presenceInfo.Summary;
                            }
                            miniPresences.Add(miniPresence);
                        }
                    }

                    // The user's token is needed because the call query below is keyed by token
                    // guid.
                    CToken token = CContext.Controllers.Tokens.GetTokenByUser(user.Guid);

                    if (user.Devices.Count > 0)
                    {
                        try
                        {
                            // Only the first device is queried, and each call on it that is not
                            // idle adds a busy PHONE entry. A failure here is logged and
                            // swallowed, so the summary still uses the other presences.
                            CGenericCCo[] ccoList = TWS_QueryCCosByDevice(token.Guid, user.Devices[0].Number);
                            if (ccoList != null)
                            {
                                foreach (CGenericCCo cco in ccoList)
                                {
                                    if (cco.m_ccoState != ECCoState.ECCoStateIdle)
                                    {
                                        CMiniPresence miniPresence = new CMiniPresence
                                        {
                                            Username = username_or_email,
                                            PresenceValue = 1,
                                            PresenceLabel = "busy",
                                            PresenceType = EPresenceType.PHONE
                                        };

                                        miniPresences.Add(miniPresence);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CLogger.ErrorLog("[DLKJKW1PQ] Exception", ex);
                        }
                    }

                    CMiniPresence pre = new CMiniPresence { Username = username_or_email };
                    pre.AllPresences = miniPresences.ToArray();

                    // Any single busy entry makes the whole user busy. For example, social "free"
                    // (0), user "away" (0) and one active call (1) give "busy". An empty list
                    // gives "away".
                    if (miniPresences.Count(u => u.PresenceValue == 1) > 0)
                    {
                        pre.PresenceValue = 1;
                        pre.PresenceLabel = "busy";
                    }
                    else
                    {
                        pre.PresenceValue = 0;
                        pre.PresenceLabel = "away";
                    }

                    return pre;
                }
                else
                    return null;
            }
            catch (Exception exception)
            {
                CLogger.ErrorLog("[DLKJKW1PQ] Exception", exception);
                return null;
            }
        }

        /// <summary>
        /// Remote method dedicated to the list of Api key linked to a defined company.
        /// </summary>
        /// <param name="guidCompany">The guid of the company we would like to have the list of available api key.</param>
        /// <returns></returns>
        public CResult<CApiKey[]> TWS_GetApiKeys(string guidCompany)
        {
            // The result is created up front so the catch block can attach the exception message
            // and still return an object.
            var res = new CResult<CApiKey[]>();

            try
            {
                res = CContext.Controllers.ApiKeys.Get(guidCompany);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                res.ErrorMessage = e.Message;
            }

            return res;
        }

        /// <summary>
        /// Create a new ApiKey frome remote API
        /// </summary>
        /// <param name="servername"></param>
        /// <param name="guidCompany"></param>
        /// <param name="ownerguid"></param>
        /// <returns></returns>
        public CApiKey TWS_CreateApiKey(string servername, string guidCompany, string ownerguid)
        {
            CApiKey key = null;

            try
            {
                // Keys made here are always PRIVATE with CALL scope and no final argument. On an
                // exception the method logs it and returns null.
                key = CContext.Controllers.ApiKeys.Create(EApiKeyType.PRIVATE, EApiKeyScope.CALL, guidCompany, servername, ownerguid, null);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }

            return key;
        }
        /// <summary>
        /// Delete user's apikey 
        /// </summary>
        /// <param name="apiKeyGuid"></param>
        /// <returns></returns>
        public CResult TWS_DeleteApiKey(string apiKeyGuid)
        {
            var res = new CResult();

            try
            {
                // The admin user linked to the key is deleted before the key itself. The returned
                // result reflects only the key deletion.
                var apiKey = CContext.Database.Queryable<CApiKey>().FirstOrDefault(u => u.Guid == apiKeyGuid);
                CContext.Database.Delete<CAdminUser>(apiKey.AdminUserGuid);

                res = CContext.Database.Delete<CApiKey>(apiKeyGuid);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                res.ErrorMessage = e.Message;
            }

            return res;
        }

        public MessageTinyRoom TWS_GetTinyRoom(string username, string servername, bool enableVideo, bool enableMicro, int timeout)
        {
            try
            {
                // The username is lowercased for the match, and only contacts flagged IsUser
                // qualify. Any exception in the steps below is logged and gives null.
                var contact = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.UserInfos.Username == username.ToLower() && c.IsUser);
                var token = CContext.Controllers.Tokens.GetTokenByUser(contact.Guid);
                // A fresh lowercase guid names the room and goes both into the encrypted invite
                // and into RoomGuid.
                string guid = System.Guid.NewGuid().ToString().ToLower();
                // The timeout is passed on as minutes, which become the invite's expiry window.
                string inviteUrl = TynyRoom.GetInviteUrl(guid, servername, timeout);
                // Trim removes the joining space when one name part is empty, e.g. first name "A"
                // with an empty last name gives "A".
                var messageTiny = new MessageTinyRoom { UserGuid = contact.Guid, EnableVideo = enableVideo, EnableMicro = enableMicro, Timeout = timeout, DisplayName = $"{contact.Firstname} {contact.Lastname}".Trim(), Url = inviteUrl, RoomGuid = guid, Servername = servername };
                string messageJson = JsonConvert.SerializeObject(messageTiny);
                // The room details go as JSON to the user's own token on the data-channel messages
                // event, tagged "tiny-video". The same object is then returned to the caller.
                TWS_SendMessageEvent(token.Guid, token.UserGuid, CConstants.EVENT_DATA_CHANNEL_MESSAGES, "tiny-video", messageJson);
                return messageTiny;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }

            return null;
        }

        public enum EWhereToExecute
        {
            None = 0,
            IfSIPCallAnswerFromCaller = 1,
            IFSIPFromPJSIP = 2
        }
    }
}
