/*
 * Web API endpoints for directory synchronization, sync results, contact import and indexing, each
 * delegating to the contacts controller in CContext. Every method catches exceptions and logs
 * them. It then reports the message in ErrorMessage, or returns null where the return type is an
 * array, so callers never get an exception. Methods taking guidToken check it either through
 * checkUser or by resolving the user from the token; the others take no token. The constructor
 * calls CFactory.Init on every controller instance, before any endpoint touches CContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http.Cors;
using TWS_Constants;
using TWS_Database;
using System.Web.Http;
using TWS_Context;
using TWS_Factory;
using TWS_Logger;


namespace DranoNex
{
    public class TWS_DirectoryWebApiController : ApiController
    {

        public TWS_DirectoryWebApiController()
        {
            CFactory.Init();
        }

        /// <summary>
        /// Throws unless the token is the user's own.
        /// </summary>
        private static void checkUser(string guidToken, string guidUser)
        {
            if (CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true) != guidUser)
            {
                // Each calling endpoint catches this exception and returns its text in
                // ErrorMessage.
                throw (new CTwsException("user '" + guidUser + "' not authorized"));
            }
        }

        /// <summary>
        /// Syncs one directory by guid; no token is taken.
        /// </summary>
        public CResult TWS_SyncDirectory(string guidDirectory)
        {
            var result = new CResult();
            try
            {
                result = CContext.Controllers.Contacts.SyncDirectory(guidDirectory);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        public CResult TWS_SyncDirectoryByUser(string guidToken, CCollaborationInfos collaborationInfos)
        {
            var result = new CResult();
            try
            {
                checkUser(guidToken, collaborationInfos.UserGuid);
                // Gets the directory guids the user is authorized for; the query below keeps only
                // REAL directories among them whose server type matches.
                String[] directoriesGuids = CContext.Controllers.Authorizations.GetAuthorizedSomethingsGuidsByUser(collaborationInfos.UserGuid, EGuidType.DIRECTORY);

                // Maps the collaboration's EServerType to EDirectoryServerType by member name. An
                // undefined value or a name missing from EDirectoryServerType makes Enum.Parse
                // throw, and the error is reported through ErrorMessage.
                EDirectoryServerType serverType = (EDirectoryServerType)Enum.Parse(typeof(EDirectoryServerType), Enum.GetName(typeof(EServerType), collaborationInfos.ServerType));

                CDirectory[] directoryList = (from d in CContext.Database.Queryable<CDirectory>() 
                                              where directoriesGuids.Contains(d.Guid) 
                                              && d.ServerType == serverType
                                              && d.Type == EDirectoryType.REAL select d).ToArray();
                // result holds only the outcome of the last directory synced. With no matching
                // directory, the empty CResult is returned.
                foreach (CDirectory dir in directoryList)
                {
                    result = CContext.Controllers.Contacts.SyncDirectory(dir.Guid, collaborationInfos.UserGuid);
                }                   
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns LastSync of the first authorized REAL directory matching the server type. When
        /// none matches, reading LastSync on null throws and the message ends up in ErrorMessage.
        /// </summary>
        public CResult<CSyncResult> TWS_GetLastSyncCollaboration(CCollaborationInfos collaborationInfos)
        {
            CResult<CSyncResult> result = new CResult<CSyncResult>();
            try
            {
                String[] directoriesGuids = CContext.Controllers.Authorizations.GetAuthorizedSomethingsGuidsByUser(collaborationInfos.UserGuid, EGuidType.DIRECTORY);

                EDirectoryServerType serverType = (EDirectoryServerType)Enum.Parse(typeof(EDirectoryServerType), Enum.GetName(typeof(EServerType), collaborationInfos.ServerType));

                CDirectory directory = (from cd in CContext.Database.Queryable<CDirectory>()
                                          where directoriesGuids.Contains(cd.Guid)
                                          && cd.ServerType == serverType
                                          && cd.Type == EDirectoryType.REAL
                                          select cd).FirstOrDefault();
                result.Result = directory.LastSync;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        public CResult<CSyncResult> TWS_GetLastSyncsByDirectoryResults(string guidToken, string collaborationInfosGuid)
        {
            CResult<CSyncResult> result = new CResult<CSyncResult>();
            CContact user;
            try
            {
                user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                // Filtering on the token's user guid as well means a record owned by another user
                // is reported as 'Collaboration not found'.
                CCollaborationInfos collaborationInfos = (from ci in CContext.Database.Queryable<CCollaborationInfos>()
                                                       where ci.UserGuid == user.Guid  && ci.Guid == collaborationInfosGuid
                                                       select ci).FirstOrDefault();
                if (collaborationInfos == null) {
                    throw new Exception("Collaboration not found");
                }
                result.Result = collaborationInfos.LastSync;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Imports a batch of Outlook contacts into the Outlook directory of the user's domain.
        /// isFirstCall and isLastCall pass unchanged to ImportContacts.
        /// </summary>
        public CResult TWS_ImportContactsOutlook(string guidToken, string guidUser, List<CContactOutlook> contactsOutlook, bool isFirstCall, bool isLastCall)
        {
            var result = new CResult();

            try
            {
                checkUser(guidToken, guidUser);

                // The domain comes from the user's own contact record, and the first OUTLOOK
                // directory of that domain receives the import. A failure in either lookup stops
                // the call with a CTwsException.
                var guidDomain = (from c in CContext.Database.Queryable<CContact>()
                                  where c.Guid == guidUser
                                  select c.DomainGuid).FirstOrDefault();
                if (guidDomain == null)
                {
                    throw (new CTwsException("domain for user '" + guidUser + "' not found"));
                }

                var guidDirectory = (from d in CContext.Database.Queryable<CDirectory>()
                                     where d.DomainGuid == guidDomain
                                            && d.ServerType == EDirectoryServerType.OUTLOOK
                                     select d.Guid).FirstOrDefault();

                if (guidDirectory == null)
                {
                    throw (new CTwsException("Outlook directory not found for domain '" + guidDomain + "'"));
                }

                if (contactsOutlook == null)
                {
                    throw (new CTwsException("contacts is null"));
                }

                // ImportContacts takes a list of objects, so the typed contacts are cast without
                // conversion.
                var list = contactsOutlook.Cast<object>().ToList();
                result = CContext.Controllers.Contacts.ImportContacts(guidDirectory, guidUser, list, isFirstCall, isLastCall);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// The token is checked against guidUser only when guidUser is non-empty; otherwise the
        /// import runs with no user check.
        /// </summary>
        public CResult TWS_ImportContacts(string guidToken, string guidDirectory, string guidUser, List<object> contacts, bool isFirstCall, bool isLastCall)
        {
            var result = new CResult();
            try
            {
                if (!string.IsNullOrEmpty(guidUser))
                    checkUser(guidToken, guidUser);
                result = CContext.Controllers.Contacts.ImportContacts(guidDirectory, guidUser, contacts, isFirstCall, isLastCall);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Returns null on error instead of a CResult.
        /// </summary>
        public CSyncResult[] TWS_GetSyncsResults()
        {
            try
            {
                return CContext.Controllers.Contacts.GetSyncsResults();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Maps the server type by name, as TWS_SyncDirectoryByUser does, and returns null on any
        /// error.
        /// </summary>
        public CSyncResult[] TWS_GetSyncsByUserResults(CCollaborationInfos collaborationInfos)
        {
            try
            {
                EDirectoryServerType serverType = (EDirectoryServerType)Enum.Parse(typeof(EDirectoryServerType), Enum.GetName(typeof(EServerType), collaborationInfos.ServerType));

                return CContext.Controllers.Contacts.GetSyncsResultByUser(collaborationInfos.UserGuid, serverType);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike the array endpoints, errors come back as a CResult with ErrorMessage set.
        /// </summary>
        public CResult<CSyncResult> TWS_GetSyncsByDirectoryResults(string guidToken, string collaborationInfosGuid)
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken(guidToken);

                return CContext.Controllers.Contacts.GetSyncsResultByDirectory(user.Guid, collaborationInfosGuid);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return new CResult<CSyncResult>() { ErrorMessage = ex.Message };
            }
            
        }

        /// <summary>
        /// Indexes one contact through the contacts controller; no token is taken.
        /// </summary>
        public CResult TWS_IndexContact(string guidContact)
        {
            var result = new CResult();
            try
            {
                result = CContext.Controllers.Contacts.IndexContact(guidContact);
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
                CLogger.Error(ex);
            }
            return result;
        }
        /// <summary>
        /// Indexes a whole directory; errors are returned in ErrorMessage, as for a single contact.
        /// </summary>
        public CResult TWS_IndexDirectory(string guidDirectory)
        {
            var result = new CResult();
            try
            {
                result = CContext.Controllers.Contacts.IndexDirectory(guidDirectory);
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
                CLogger.Error(ex);
            }
            return result;
        }

    }
}
