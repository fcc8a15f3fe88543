/*
 * Web API endpoints for group collaborations and duos. Each method resolves the calling user from
 * the token and throws not_authorized when none is found. Errors are logged and the method returns
 * null, or nothing for TWS_Delete, so callers get null rather than error text. Async group-collab
 * controller calls are blocked on with Wait, which makes each endpoint synchronous. The three
 * methods that change an existing group first call TWS_GetGroupCollab, so only its members can add
 * participants, remove them or delete the group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Threading.Tasks;
using System.Net.Http.Headers;

using System.Web.Http.Cors;
using TWS_Constants;
using TWS_Factory;
using TWS_Database;
using TWS_Context;
using TWS_Logger;

namespace DranoNex
{
    public class TWS_GroupCollabApiController : ApiController
    {


        public TWS_GroupCollabApiController()
        {
            CFactory.Init();
        }

        /// <summary>
        /// Returns a fixed string; username is unused.
        /// </summary>
        [HttpGet]
        public string TWS_Test(string username)
        {
            return "test";
        }

        /// <summary>
        /// Returns the contact only if it has the given guid, is of type GROUP_COLLAB or DUO, and
        /// lists the caller in GroupCollab.Userguids. Otherwise it returns null, also when
        /// GroupCollab or Userguids is missing.
        /// </summary>
        public CContact TWS_GetGroupCollab(string guidToken, string guidGC)
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                if (user == null)
                {
                    throw new Exception("not_authorized");
                }
                CContact cs = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == guidGC &&
                                                                (c.Type == EContactType.GROUP_COLLAB ||
                                                                c.Type == EContactType.DUO));

                if (cs != null)

                    if(cs.GroupCollab != null)
                        if(cs.GroupCollab.Userguids != null)
                            if(cs.GroupCollab.Userguids.Contains(user.Guid))
                                return cs;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            return null;
        }

        public ICollection<CContact> TWS_GetMyGroupCollab(string guidToken)
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                if (user == null)
                {
                    throw new Exception("not_authorized");
                }

                var gcController = CContext.Controllers.GroupCollab;

                // Wait blocks the request thread until the task ends. A fault arrives as an
                // AggregateException, which the catch logs before returning null.
                Task<ICollection<CContact>> trsk = gcController.GetAllGroupCollab(user.Guid);
                trsk.Wait();

                return trsk.Result;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        public CContactsList TWS_SetContactListCollaborative(string guidToken, string guidContactsList)
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                if (user == null)
                {
                    throw new Exception("not_authorized");
                }

                var gcController = CContext.Controllers.GroupCollab;

                Task<CContactsList> trsk = gcController.SetCollaborative(guidContactsList, user.Guid);
                trsk.Wait();

                return trsk.Result;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        public CContact TWS_CreateDuo(string guidToken, string user2guid)
        {
            try
            {
                CContact user1 = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                if (user1 == null)
                {
                    throw new Exception("not_authorized");
                }

                var gcController = CContext.Controllers.GroupCollab;

                // The duo is created in the caller's domain and pairs the caller with user2guid.
                Task<CContact> trsk = gcController.CreateDuo(user1.DomainGuid, user1.Guid, user2guid);
                trsk.Wait();

                return trsk.Result;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }


        public CContact TWS_AddParticipants(string guidToken, string guidGroupCollab, string[] participants)
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                if (user == null)
                {
                    throw new Exception("not_authorized");
                }

                var gcController = CContext.Controllers.GroupCollab;

                // TWS_GetGroupCollab resolves the token again and returns null unless the caller
                // belongs to this group; null stops the change.
                if (TWS_GetGroupCollab(guidToken, guidGroupCollab) == null)
                {
                    throw new Exception("not_authorized");
                }

                Task<CContact> trsk = gcController.AddParticipants(guidGroupCollab, participants);
                trsk.Wait();

                return trsk.Result;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        public CContact TWS_RemoveParticipants(string guidToken, string guidGroupCollab, string[] participants)
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                if (user == null)
                {
                    throw new Exception("not_authorized");
                }

                var gcController = CContext.Controllers.GroupCollab;
                if (TWS_GetGroupCollab(guidToken, guidGroupCollab) == null)
                {
                    throw new Exception("not_authorized");
                }
                // Removal is guarded by the same membership check as adding.
                var result = gcController.RemoveParticipants(guidGroupCollab, participants);
                result.Wait();
                return result.Result;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        public void TWS_Delete(string guidToken, string guidGroupCollab)
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                if (user == null)
                {
                    throw new Exception("not_authorized");
                }

                var gcController = CContext.Controllers.GroupCollab;
                if (TWS_GetGroupCollab(guidToken, guidGroupCollab) == null)
                {
                    throw new Exception("not_authorized");
                }
                gcController.Delete(guidGroupCollab);
                
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
        }

    }
}
