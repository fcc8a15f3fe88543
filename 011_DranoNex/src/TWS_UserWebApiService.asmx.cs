/*
 * Exposes a Web API controller for user-facing operations: tokens, profiles, notifications,
 * directories and contacts, contacts lists, passwords, pictures, presences, devices and
 * parameters. Almost every action first resolves the caller from a token string through
 * CContext.Controllers.Tokens. It then passes either the user guid or the raw token to a
 * controller under CContext.Controllers, or queries CContext.Database directly. The controller
 * holds no fields of its own, so the shared CContext is the only state the actions touch. Most
 * actions catch their own exceptions and report them through the return type: null for objects,
 * ErrorMessage on a CResult, -10 for int statuses and false for the bool check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using TWS_Constants;
using TWS_Context;
using TWS_Context.Controllers;
using TWS_Context.Managers;
using TWS_Database;
using TWS_Database.Artifacts;
using TWS_Factory;
using TWS_Logger;
using ObbeLia.objects;
using Telvirex.TWS.GenericClass;

namespace DranoNex
{
    /// <summary>
    /// Each public method is an action. Every action body runs after the constructor has called
    /// CFactory.Init.
    /// </summary>
    public class TWS_UserWebApiController : ApiController
    {
        public TWS_UserWebApiController()
        {
            // Web API creates a new controller instance per request, so this initialisation runs
            // on every request, before the selected action runs.
            CFactory.Init();
        }

        [HttpPost]
        public string TWS_Test(string username )
        {

            // Returns a fixed string and ignores username. It is the only method in the class
            // marked HttpPost.
            return "test";
        }

        /// <summary>
        /// Tells a client, before login, whether a username belongs to a known user and which
        /// authentication methods apply to it. The AuthMethods value is "WindowsSecurity" when the
        /// parameter is unset. Any exception returns null instead of an object with IsUser false.
        /// </summary>
        public CAutoConnectInfos TWS_GetAutoConnectInfos(string username)
        {
            try
            {
                CAutoConnectInfos autoConnectInfos = new CAutoConnectInfos( );
                // A null result is the only signal used to tell an unknown name from a known one.
                var user = CContext.Controllers.Tokens.GetUserByUsername( username );
                if ( user == null )
                {
                    autoConnectInfos.IsUser = false;
                    // Unknown names get the AuthMethods value without a user guid.
                    autoConnectInfos.AuthMethods = CContext.Controllers.Parameters.GetValue( "AuthMethods", "WindowsSecurity");
                }
                else
                {
                    autoConnectInfos.IsUser = true;
                    // Known users get the value resolved against their own guid, so a per-user
                    // setting can differ from the one returned for unknown names.
                    autoConnectInfos.AuthMethods = CContext.Controllers.Parameters.GetValue( "AuthMethods", "WindowsSecurity", user.Guid );
                }
                return autoConnectInfos;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Exchanges a username and password for a token. Any exception is logged and becomes null,
        /// so the client receives null both on a failure and whenever GetMyToken itself returns
        /// null.
        /// </summary>
        public CToken TWS_GetMyToken( string username, string password )
        {
            try
            {
                CToken token = CContext.Controllers.Tokens.GetMyToken( username , password );
                return token;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Issues a token for the request's authenticated principal instead of a name the client
        /// supplies. When User is set, the username argument is overwritten with
        /// User.Identity.Name, and the password goes through as given, which may be the default
        /// null. Without a principal, the action returns null and never calls the token controller.
        /// </summary>
        public CToken TWS_GetMyTokenS( string username = null, string password = null )
        {
            try
            {
                if ( User != null )
                {
                    username = User.Identity.Name;
                    CToken token = CContext.Controllers.Tokens.GetMyToken( username , password );
                    return token;
                }
                else
                {
                    return null;
                }
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CResult<CToken> TWS_GetMyToken2( string apiKey, string username, string password )
        {
            // r is created before the call, so that when GetMyToken2 throws, the catch still has
            // an object to carry the exception message back in place of null.
            var r = new CResult<CToken>( );
            try
            {
                // On success, the controller's own CResult replaces r entirely, including any
                // ErrorMessage it set.
                r = CContext.Controllers.Tokens.GetMyToken2( apiKey , username , password );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Obtains a token for username by presenting an API key and administrator credentials. All
        /// checking happens inside GetMyTokenAdmin. Errors come back in ErrorMessage, in the same
        /// way as TWS_GetMyToken2.
        /// </summary>
        public CResult<CToken> TWS_GetMyTokenAdmin( string apiKey, string adminUsername, string adminPassword, string username )
        {
            var r = new CResult<CToken>( );
            try
            {
                r = CContext.Controllers.Tokens.GetMyTokenAdmin( apiKey , adminUsername , adminPassword , username );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CUserProfile TWS_GetMyProfile( string guidToken )
        {
            try
            {
                // The profile is looked up straight from the token string, without first resolving
                // a user guid.
                var userProfile = CContext.Controllers.User.GetProfile( guidToken );
                return userProfile;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Chooses the profile lookup by the client's version string. "4000", "4100", "4200" and
        /// "4300" use the default GetProfile, and "5000" passes ESystemVersion.AlphaFive. Any other
        /// string, including null, matches no case, so no lookup runs and null is returned.
        /// </summary>
        public CUserProfile TWS_GetMyProfileByVersion( string guidToken, string appVersion )
        {
            CUserProfile userProfile = null;
            try
            {
                switch (appVersion)
                {
                    case "4000":
                    case "4100":
                    case "4200":
                    case "4300":
                        userProfile = CContext.Controllers.User.GetProfile( guidToken );
                        break;
                    case "5000":
                        userProfile = CContext.Controllers.User.GetProfile( guidToken , ESystemVersion.AlphaFive );
                        break;
                }
                return userProfile;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Returns the same profile as TWS_GetMyProfile, with People, PhoneQueues and Parameters
        /// cleared to reduce the payload.
        /// </summary>
        public CUserProfile TWS_GetMyPorfileLite( string guidToken )
        {
            try
            {
                var userProfile = CContext.Controllers.User.GetProfile( guidToken );
                // If GetProfile returned null, this assignment throws NullReferenceException,
                // which the catch logs before returning null.
                userProfile.People = null;
                userProfile.PhoneQueues = null;
                userProfile.Parameters = null;
                return userProfile;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CContact TWS_GetMyUser( string guidToken )
        {
            try
            {
                // Returns the caller's own contact record, as resolved from the token.
                var user = CContext.Controllers.User.Get( guidToken );
                // The null checks let a missing user or missing UserInfos pass through unchanged.
                // Otherwise the password is blanked on the returned object before it is serialised
                // to the client.
                if ( user != null && user.UserInfos != null )
                {
                    user.UserInfos.Password = String.Empty;
                }
                return user;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public string TWS_GetMyAlerter( string guidToken )
        {
            try
            {
                // The alerter content is returned as the string produced by the user controller,
                // or null on error.
                return CContext.Controllers.User.GetAlerterContent( guidToken );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Returns a fixed "ok" without reading a token or touching CContext.
        /// </summary>
        public string TWS_KeepAlive()
        {
            try
            {
                return "ok";
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return e.Message;
            }
        }

        public string TWS_GetMyApplicationPages( string guidToken )
        {
            try
            {
                // The raw token is passed on, and the application pages come back as a single
                // string.
                return CContext.Controllers.User.GetMyApplicationPages( guidToken );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CNotification[] TWS_GetMyNotifications( string guidToken )
        {
            try
            {
                // Notifications are fetched by user guid, so the token is resolved first. An
                // unresolved token yields whatever GetNotifications returns for that guid.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                return CContext.Controllers.Notifications.GetNotifications( userGuid );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CDocument[] TWS_GetNewDocuments(string guidToken)
        {
            try
            {
                // Follows the same token-to-user-guid pattern as TWS_GetMyNotifications, but reads
                // the new documents list.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
                return CContext.Controllers.Notifications.GetNewDocuments(userGuid);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CNotification[] TWS_GetNotificationViews(string guidToken)
        {
            try
            {
                // Reads the notification views for the user the token resolves to.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
                return CContext.Controllers.Notifications.GetNotificationViews(userGuid);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CResult TWS_AcknowledgeNotifications(string guidToken, string[] guidsNotifications)
        {
            var r = new CResult();
            try
            {
                // Acknowledgement runs against the resolved user and the array of notification
                // guids, exactly as sent.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
                r = CContext.Controllers.Notifications.AcknowledgeNotifications(userGuid, guidsNotifications);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        /// <summary>
        /// The resolved user guid only gates the send. With a null or empty guid, the empty CResult
        /// is returned without sending anything. Otherwise the notification goes out exactly as the
        /// client built it, with includeOwner passed through.
        /// </summary>
        public CResult TWS_SendNotification(string guidToken, CNotification notification, bool includeOwner)
        {
            var r = new CResult();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
                if (!string.IsNullOrEmpty(userGuid))
                {
                    r = CContext.Controllers.Notifications.SendNotification(notification, includeOwner);
                }
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        // Profiles

        private CProfile[] TWS_GetProfiles( string guidToken )
        {
            // Web API maps only public methods to actions, so this method and the three private
            // profile methods below can be called only from inside the class. profiles stays null
            // if any step throws.
            CProfile[] profiles = null;
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                profiles = CContext.Controllers.User.GetProfiles( userGuid );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
            }
            return profiles;
        }

        private CResult TWS_SetActiveProfile( string guidToken, string guidProfile )
        {
            var r = new CResult( );
            try
            {
                // The profile is activated for the resolved user guid, not for the token.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                r = CContext.Controllers.User.SetActiveProfile( userGuid , guidProfile );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        private CResult<CProfile> TWS_SaveProfile( string guidToken, CProfile profile )
        {
            var r = new CResult<CProfile>();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
                // The profile is saved under the user the token resolves to. The controller's
                // CResult, holding the saved profile, is returned as is.
                r = CContext.Controllers.User.SaveProfile(userGuid, profile);
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return r;
        }

        private CResult TWS_DeleteProfile( string guidToken, string guidProfile )
        {
            var r = new CResult();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
                // Deletion is scoped by passing both the resolved user guid and the profile guid
                // to DeleteProfile.
                r = CContext.Controllers.User.DeleteProfile( userGuid , guidProfile );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return r;
        }

        // Directories

        public ICollection<CDirectory> TWS_GetMyDirectories( string guidToken )
        {
            // GetUserByToken returns a whole contact. If it returns null, reading user.Guid
            // throws, and the action logs the exception and returns null.
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken( guidToken );
                return CContext.Controllers.Contacts.GetDirectories( user.Guid );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public ICollection<CCollaborationServer> TWS_GetMyCollaborations( string guidToken )
        {
            try
            {
                CContact user = CContext.Controllers.Tokens.GetUserByToken( guidToken );
                // Lists collaboration servers directly from the database, limited to the caller's
                // domain. ToList runs the query inside the try, so any database error is caught
                // here.
                return CContext.Database.Queryable<CCollaborationServer>( ).Where( cs => cs.DomainGuid == user.DomainGuid ).ToList();
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public ICollection<CContact> TWS_GetContactsByDirectory( string guidToken, string guidDirectory )
        {
            try
            {
                // Contacts in a directory are read for the resolved user guid and the directory
                // guid.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                return CContext.Controllers.Contacts.GetByDirectory( userGuid , guidDirectory );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public ICollection<CContact> TWS_GetPeopleByDirectory( string guidToken, string guidDirectory )
        {
            try
            {
                // Same lookup as TWS_GetContactsByDirectory, but through GetPeopleByDirectory.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                return CContext.Controllers.Contacts.GetPeopleByDirectory( userGuid , guidDirectory );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CResult<CContact> TWS_SaveContact( string guidToken, CContact contact )
        {
            var r = new CResult<CContact>( );
            try
            {
                // The contact is saved as a favourite. The raw token is passed on rather than a
                // resolved user guid.
                r = CContext.Controllers.Contacts.SaveFavorite( guidToken , contact );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return r;
        }

        public CResult TWS_DeleteContact( string guidToken, string guidContact )
        {
            var r = new CResult();
            try
            {
                // Deletes a favourite by contact guid, again passing the raw token.
                r = CContext.Controllers.Contacts.DeleteFavorite( guidToken , guidContact );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return r;
        }

        // User tools

        public CResult TWS_SetUserCulture( string guidToken, string newCulture )
        {
            var r = new CResult();
            try
            {
                // A failure here is reported only through ErrorMessage and is not written to
                // CLogger, unlike most actions in this class.
                r = CContext.Controllers.User.SetCulture( guidToken , newCulture );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CResult TWS_SetUserPassword( string guidToken, string newPassword )
        {
            var r = new CResult();
            try
            {
                // The new password is applied to the user the token resolves to.
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                r = CContext.Controllers.User.SetPassword( userGuid , newPassword );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        /// <summary>
        /// Takes a username instead of a token, so it works without a session. The outcome is
        /// whatever GenerateNewPassword reports in its CResult.
        /// </summary>
        public CResult TWS_GenerateUserPassword( string username )
        {
            var r = new CResult();
            try
            {
                r = CContext.Controllers.User.GenerateNewPassword( username );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CResult TWS_SetUserDevicePassword( string guidToken, string deviceNumber, string newPassword )
        {
            var r = new CResult();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // Sets the password of the user's device identified by deviceNumber. Failures are
                // returned but not logged.
                r = CContext.Controllers.User.SetDevicePassword( userGuid , deviceNumber , newPassword );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
            }
            return r;
        }
        public CResult TWS_SetUserVoicemailPassword( string guidToken, string newVoiceMailPassword )
        {
            var r = new CResult();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // Voicemail password change for the resolved user. Like the device password,
                // failures are not logged.
                r = CContext.Controllers.User.SetVoiceMailPassword( userGuid , newVoiceMailPassword );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CResult TWS_SetUserPresence( string guidToken, CPresenceInfo presence )
        {
            var r = new CResult();
            try
            {
                // A null contact from GetUserByToken makes user.Guid throw, and the message comes
                // back in ErrorMessage without logging.
                CContact user = CContext.Controllers.Tokens.GetUserByToken( guidToken );
                // SetPresence receives the user guid, the presence as sent, and the fixed
                // arguments false and null.
                r = CContext.Controllers.Contacts.SetPresence( user.Guid , presence , false , null );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CResult TWS_SetDefaultPhone( string guidToken, string guidPerson, string defaultPhoneKey )
        {
            var r = new CResult();
            try
            {
                // The raw token, the person guid and the phone key go straight to SetDefaultPhone.
                r = CContext.Controllers.Contacts.SetDefaultPhone( guidToken , guidPerson , defaultPhoneKey );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CCollaborationInfos[] TWS_GetCollaborationInfos( string guidToken )
        {
            CCollaborationInfos[] collaborationInfos = null;
            try
            {
                // collaborationInfos stays null when the call throws, so null is the only error
                // signal here.
                collaborationInfos = CContext.Controllers.User.GetCollaborationInfos( guidToken );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
            }
            return collaborationInfos;
        }

        public CResult TWS_SetCollaborationInfos( string guidToken , CCollaborationInfos collaborationInfos )
        {
            var r = new CResult();
            try
            {
                // The collaboration infos are stored through the raw token. Errors come back in
                // ErrorMessage.
                r = CContext.Controllers.User.SetCollaborationInfos( guidToken , collaborationInfos );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CApplication[] TWS_GetAllApplications( string guidToken )
        {
            CApplication[] applications = null;
            try
            {
                // The whole application table is returned only when the token resolves to a user.
                // Otherwise, or on error, the result is null. The second argument true is passed
                // to GetUserByToken, as in the parameter actions further down.
                if ( CContext.Controllers.Tokens.GetUserByToken( guidToken , true ) != null )
                    applications = CContext.Database.Queryable<CApplication>( ).ToArray( );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
            }
            return applications;
        }

        public CContactPicture[] TWS_GetPictures( string guidToken, string guidPerson )
        {
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // Pictures of a person are read on behalf of the resolved user.
                return CContext.Controllers.Contacts.GetPictures( userGuid , guidPerson );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public string TWS_SetUserPicture( string guidToken, byte[] picture )
        {
            string newPictureGuid = null;
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // The raw bytes are wrapped with ImageFormat fixed to "png", whatever the bytes
                // contain.
                CContactPicture picture2 = new CContactPicture( )
                {
                    Data = picture ,
                    ImageFormat = "png"
                };
                // The user guid is passed as both the acting user and the target contact, so the
                // picture lands on the caller's own contact. The new picture guid, or null on
                // failure, is returned.
                newPictureGuid = CContext.Controllers.Contacts.SetPicture( userGuid , userGuid , picture2 );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
            }
            return newPictureGuid;
        }

        /// <summary>
        /// Same as TWS_SetUserPicture, except the client supplies the whole CContactPicture,
        /// including its format.
        /// </summary>
        public string TWS_SetUserPicture2( string guidToken, CContactPicture picture )
        {
            string newPictureGuid = null;
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                newPictureGuid = CContext.Controllers.Contacts.SetPicture( userGuid , userGuid , picture );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
            }
            return newPictureGuid;
        }

        public string TWS_SetContactPicture( string guidToken , string guidContact, byte[] pictureData, string format )
        {
            string newPictureGuid = null;
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                CContactPicture picture = new CContactPicture( )
                {
                    Data = pictureData ,
                    ImageFormat = format
                };
                // Sets the picture on the given contact guid, with the caller as the acting user.
                // The format string comes from the client as is.
                newPictureGuid = CContext.Controllers.Contacts.SetPicture( userGuid , guidContact , picture );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
            }
            return newPictureGuid;
        }

        // Contacts Lists

        public ICollection<CContactsList> TWS_GetMyContactsLists( string guidToken )
        {
            try
            {
                // Gets the caller's contacts lists from the raw token, with false as the fixed
                // second argument.
                return CContext.Controllers.ContactsLists.Get( guidToken , false );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public ICollection<CContact> TWS_GetMyPeople( string guidToken )
        {
            try
            {
                // Returns the people across the caller's contacts lists, or null on error.
                return CContext.Controllers.ContactsLists.GetPeople( guidToken );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CContactsList TWS_SaveContactsList( string guidToken, CContactsList contactsList )
        {
            try
            {
                // Returns the saved list as produced by Save, or null when an exception is caught.
                return CContext.Controllers.ContactsLists.Save( guidToken , contactsList );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Saves each list in turn and returns only those for which Save produced a result, so the
        /// array can be shorter than the input. A null input, or an exception partway through,
        /// returns null. Save calls that already completed are not undone here.
        /// </summary>
        public CContactsList[] TWS_SaveContactsLists( string guidToken, CContactsList[] contactsLists )
        {
            try
            {
                List<CContactsList> contactsListsSaved = new List<CContactsList>( );
                foreach ( var contactsList in contactsLists )
                {
                    var cl = CContext.Controllers.ContactsLists.Save( guidToken , contactsList );
                    if ( cl != null )
                    {
                        contactsListsSaved.Add( cl );
                    }
                }
                return contactsListsSaved.ToArray( );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CResult TWS_SetContactsListsPositions( string guidToken, string[] orderedGuidsContactsLists )
        {
            var r = new CResult();
            try
            {
                // The new order is carried by array position in orderedGuidsContactsLists.
                r = CContext.Controllers.ContactsLists.SetPositions( guidToken , orderedGuidsContactsLists );
            }
            catch ( Exception e )
            {
                r.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return r;
        }

        public CResult TWS_DeleteContactsLists( string guidToken, string[] guidsContactsLists )
        {
            var r = new CResult();
            try
            {
                // Deletes every list whose guid is in the array, in a single controller call.
                r = CContext.Controllers.ContactsLists.Delete( guidToken , guidsContactsLists );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public ICollection<CContactsList> TWS_GetPublicContactsLists( string guidToken )
        {
            try
            {
                // Public lists are read through the raw token, like the caller's own lists.
                return CContext.Controllers.ContactsLists.GetPublic( guidToken );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public ICollection<CContact> TWS_GetPeopleByContactsList( string guidToken , string guidContactsList )
        {
            try
            {
                // Returns the people of one contacts list, or null on error.
                return CContext.Controllers.ContactsLists.GetPeopleByContactsList( guidToken , guidContactsList );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CContact TWS_AddPersonToContactsList( string guidToken, string guidContactsList, string guidPerson )
        {
            try
            {
                // Returns the contact as AddPerson returns it after adding the person to the list.
                CContact contact  = CContext.Controllers.ContactsLists.AddPerson( guidToken , guidContactsList , guidPerson );
                return contact;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Makes the person belong to exactly the given contacts lists. It adds the person to each
        /// requested list, reloads the person, removes them from every list they are in that was
        /// not requested, and finally overwrites ContactsListsGuids on the returned object.
        /// Example: a person in L1 and L2 with a request of [L2, L3] is added to L2 and L3, the
        /// reload shows L1, L2 and L3, Except leaves L1, which is removed, and the returned contact
        /// lists L2 and L3.
        /// </summary>
        public CContact TWS_SetPersonContactsLists(string guidToken, string[] guidContactsLists, string guidPerson)
        {
            try
            {
                CContact contact = null;
                foreach (var guidContactsList in guidContactsLists)
                {
                    // Each result is overwritten by the reload below, so only the side effect of
                    // each add matters.
                    contact = CContext.Controllers.ContactsLists.AddPerson(guidToken, guidContactsList, guidPerson);
                }
                // TWS_GetPerson catches its own errors and returns null. A null here makes the
                // next line throw, which ends in the outer catch and a null result.
                contact = TWS_GetPerson(guidToken, guidPerson);
                // ToArray fixes the set of lists to leave before any RemovePerson call runs.
                var toRemove = contact.PersonalInfos.ContactsListsGuids.Except(guidContactsLists).ToArray();
                foreach (var ctcListGuid in toRemove)
                {
                    CContext.Controllers.ContactsLists.RemovePerson(guidToken, ctcListGuid, guidPerson);
                }
                // The returned membership is set from the request rather than read back after the
                // removals.
                contact.PersonalInfos.ContactsListsGuids = guidContactsLists.ToList();
                return contact;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        public int TWS_RemovePersonFromContactsList( string guidToken, string guidContactsList, string guidPerson )
        {
            try
            {
                // -10 marks an exception caught here. Any other value is the controller's own
                // status.
                return CContext.Controllers.ContactsLists.RemovePerson( guidToken , guidContactsList , guidPerson );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return -10;
            }
        }

        public int TWS_SavePersonDefaultPhone(string guidToken, string guidPerson, string defaultPhone)
        {
            try
            {
                // Returns the controller's status for the default phone change, with -10 reserved
                // for a caught exception.
                return CContext.Controllers.ContactsLists.SavePersonDefaultPhone(guidToken, guidPerson, defaultPhone);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        public int TWS_SavePersonDisplayName(string guidToken, string guidPerson, string displayName)
        {
            try
            {
                // Same status convention as TWS_SavePersonDefaultPhone, applied to the display
                // name.
                return CContext.Controllers.ContactsLists.SavePersonDisplayName(guidToken, guidPerson, displayName);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return -10;
            }
        }

        // Parameters
        public int TWS_SetParametersForUser( string guidToken, CMiniParameter[] miniParameters )
        {
            try
            {
                // Further work happens only when the controller reports 0 and at least one
                // parameter was sent.
                var status = CContext.Controllers.Parameters.SetParametersForUser( guidToken , miniParameters );
                if ( status == 0 && miniParameters != null && miniParameters.Length > 0 )
                {
                    foreach ( var mp in miniParameters )
                    {
                        // A Parameters event carrying all the submitted parameters, serialised as
                        // XML, is pushed for the user only when the batch contains
                        // MakeCallFromMobile. The break stops the loop after the first send, so
                        // the event goes out once per call. If the user lookup fails, the loop
                        // continues with the later items.
                        if ( mp != null && mp.Name == "MakeCallFromMobile" )
                        {
                            var user = CContext.Controllers.Tokens.GetUserByToken( guidToken , true );
                            if ( user != null && !String.IsNullOrEmpty(user.Guid) )
                            {
                                var evt2 = new CGenericMessageEvent( "Parameters" , "TWS-CAL" , CTools.XmlSerialize( miniParameters ) );
                                CGenericSocketClient.SendGenericEventAndClose(new CGenericEvent( user.Guid, "" , "" , evt2 ) );
                                break;
                            }
                        }
                    }
                }
                return status;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return -10;
            }
        }

        /// <summary>
        /// Performs the same save as TWS_SetParametersForUser. After any successful, non-empty
        /// save, the Parameters event is sent regardless of the parameter names.
        /// </summary>
        public int TWS_SetParametersForUserAndCaller( string guidToken, CMiniParameter[] miniParameters )
        {
            try
            {
                var status = CContext.Controllers.Parameters.SetParametersForUser( guidToken , miniParameters );
                if ( status == 0 && miniParameters != null && miniParameters.Length > 0 )
                {
                    var user = CContext.Controllers.Tokens.GetUserByToken( guidToken , true );
                    if ( user != null && !String.IsNullOrEmpty( user.Guid ) )
                    {
                        var evt2 = new CGenericMessageEvent( "Parameters" , "TWS-CAL" , CTools.XmlSerialize( miniParameters ) );
                        // The event carries the whole submitted array, not only the parameters
                        // that changed.
                        CGenericSocketClient.SendGenericEventAndClose( new CGenericEvent( user.Guid , "" , "" , evt2 ) );
                    }
                }
                return status;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return -10;
            }
        }

        // Users Phones


        public List<CUserPhone> TWS_GetUserPhones(string guidToken)
        {
            try
            {
                // Lists the phones of the token's user. Null is returned on error.
                return CContext.Controllers.User.GetUserPhones(guidToken);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }


        public CResult<CUserPhone> TWS_SaveUserPhone(string guidToken, CUserPhone userPhone)
        {
            try
            {
                // On an exception this returns null rather than a CResult, so callers must handle
                // both null and ErrorMessage.
                return CContext.Controllers.User.SaveUserPhone(guidToken, userPhone);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }


        public CResult TWS_DeleteUserPhone(string guidToken, string guidUserPhone)
        {
            try
            {
                // Like TWS_SaveUserPhone, an exception yields null rather than a CResult with
                // ErrorMessage.
                return CContext.Controllers.User.DeleteUserPhone(guidToken, guidUserPhone);
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Loads the caller's contact straight from the database and sets the admin credentials on
        /// every device whose Number equals deviceNumber. It then saves the whole contact. When no
        /// device matches, nothing changes on the devices, but the contact is still saved.
        /// </summary>
        public CResult TWS_SetDeviceAdminInfo(string guidToken, string deviceNumber, string adminUsername, string adminPassword)
        {
            CResult result = new CResult();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
                var user = CContext.Database.Queryable<CContact>().FirstOrDefault(u => u.Guid == userGuid);
                // If no contact has the resolved guid, user is null, and reading Devices throws.
                // The message is then returned in ErrorMessage.
                foreach (var device in user.Devices.Where(u => u.Number == deviceNumber))
                {
                    device.AdminUsername = adminUsername;
                    device.AdminPassword = adminPassword;
                }
                CContext.Database.Save(user);
            }
            catch (Exception e)
            {
                result.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return result;
        }

        public CResult TWS_SetDeviceIp( string guidToken, string deviceNumber, string ip )
        {
            CResult result = new CResult();
            try
            {
                // The parse result is used only as a check. An invalid address throws
                // FormatException (or ArgumentNullException for null) before any lookup, so
                // nothing is saved and the message ends up in ErrorMessage.
                var ipP = System.Net.IPAddress.Parse( ip );


                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                var user = CContext.Database.Queryable<CContact>().FirstOrDefault( u => u.Guid == userGuid );
                foreach ( var device in user.Devices.Where( u => u.Number == deviceNumber ) )
                {
                    // The string as received is stored, not the parsed ipP value.
                    device.Ip = ip;
                }
                // The whole contact is saved, even when no device matched deviceNumber.
                CContext.Database.Save( user );
            }
            catch ( Exception e )
            {
                result.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return result;
        }

        // User Presences

        public CUserPresence[] TWS_GetUserPresences( string guidToken )
        {
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // Presences are listed by resolved user guid. Null is returned on error.
                return CContext.Controllers.User.GetUserPresences( userGuid );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CResult<CUserPresence> TWS_SaveUserPresence( string guidToken, CUserPresence userPresence )
        {
            var r = new CResult<CUserPresence>();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                if ( guidToken != null && userPresence != null )
                {
                    // The presence is stamped with the token's user guid before saving, which
                    // overwrites any UserGuid the client sent.
                    userPresence.UserGuid = userGuid;
                    r = CContext.Controllers.User.SaveUserPresence( userPresence );
                }
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CResult TWS_DeleteUserPresences( string guidToken, string[] guidsUserPresences )
        {
            var r = new CResult();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // Deletion is limited to presences the caller owns: a requested guid is kept only
                // if it appears among the caller's own presences. Example: a request of [a, b, c]
                // with own presences [a, c] deletes [a, c], and b is dropped without any error. A
                // null from GetUserPresences counts as no presences, so nothing is deleted.
                if ( !string.IsNullOrEmpty( userGuid ) && guidsUserPresences != null )
                {
                    var ownGuids = ( CContext.Controllers.User.GetUserPresences( userGuid ) ?? new CUserPresence[0] ).Select( p => p.Guid ).ToList( );
                    r = CContext.Controllers.User.DeleteUserPresences( guidsUserPresences.Where( g => ownGuids.Contains( g ) ).ToArray( ) );
                }
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        // Authorization and security

        public bool TWS_IsUserAuthorizedToCallLog( string guidUserRequester, string guidPerson )
        {
            try
            {
                // Takes the requester's user guid directly rather than a token. Any exception
                // answers false, so a failure reads as not authorised.
                return CContext.Controllers.Authorizations.IsUserAuthorizedToCallLog( guidUserRequester , guidPerson );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return false;
            }
        }

        // Search people

        public CSearchResult TWS_SearchPeople( string guidToken, string search )
        {
            try
            {
                // Passes null for the directories and false for the final flag.
                // TWS_SearchPeopleAdvanced passes a list of directory guids in place of the null.
                return CContext.Controllers.Contacts.SearchPeople( guidToken , search , null , false );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CSearchResult TWS_SearchPeopleShrinked( string guidToken, string search, string[] keepProperties )
        {
            try
            {
                // A null search result makes sr.Results throw, which returns null after logging.
                var sr = CContext.Controllers.Contacts.SearchPeople( guidToken , search , null , false );
                object o = sr.Results;
                // The results go to KeepProperties together with the property names to keep,
                // through a local object so they can be passed by ref. sr is then returned.
                CObjectsShrinker.KeepProperties( ref o , keepProperties );
                return sr;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CSearchResult TWS_SearchPeopleAdvanced( string guidToken , string search , string[] guidsDirectories )
        {
            try
            {
                // Restricts the search to the given directory guids. Everything else matches
                // TWS_SearchPeople.
                return CContext.Controllers.Contacts.SearchPeople( guidToken , search , guidsDirectories , false );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        // People

        public CContact TWS_GetPerson( string guidToken, string guidPerson )
        {
            try
            {
                // A null contact from GetUserByToken makes user.Guid throw.
                // TWS_SetPersonContactsLists relies on the resulting null return.
                CContact user = CContext.Controllers.Tokens.GetUserByToken( guidToken );
                return CContext.Controllers.Contacts.GetPerson( user.Guid , guidPerson );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public ICollection<CContact> TWS_GetPeople( string guidToken, string[] guidsPeople )
        {
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // Fetches several people by guid for the resolved user, with null as the fixed
                // third argument.
                return CContext.Controllers.Contacts.GetPeople( userGuid , guidsPeople , null );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        public ICollection<CContact> TWS_GetContactsByPerson( string guidToken, string guidPerson )
        {
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // Returns the contacts linked to one person, as seen by the resolved user.
                return CContext.Controllers.Contacts.GetByPerson( userGuid , guidPerson );

            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                return null;
            }
        }

        // Standalone config

        public CResult<CConfigStandalone> TWS_SaveConfigStandalone( CConfigStandalone config )
        {
            // Takes no token. The admin controller receives the configuration exactly as sent.
            var r = new CResult<CConfigStandalone>();
            try
            {
                r = CContext.Controllers.Admin.SaveConfigStandalone( config );
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        public CConfigStandalone TWS_GetConfigStandalone()
        {
            try
            {
                // Reads the standalone configuration without any token. Null is returned on error.
                return CContext.Controllers.Admin.GetConfigStandalone(  );
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        public CResult TWS_StoreFile(string guid, string filePath)
        {
            var r = new CResult();
            return r;
        }

        public CResult<string> TWS_GetFile(string guid)
        {
            var r = new CResult<string>();
            try
            {
                // Looks a file up by guid alone, without a token. The controller's CResult<string>
                // is returned as is.
                r = CContext.Controllers.User.GetFile(guid);
            }
            catch (Exception e)
            {
                r.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            return r;
        }

        private CDevicePbxLink TWS_GetDevicePbxLink(string guidToken)
        {
            // Unwraps the controller's CResult. It returns Result when set and null otherwise, so
            // an ErrorMessage set in the catch is logged but never reaches a caller.
            var r = new CResult<CDevicePbxLink>();
            try
            {
                r = CContext.Controllers.User.GetDevicePbxLink(guidToken);
            }
            catch (Exception e)
            {
                r.ErrorMessage = e.Message;
                CLogger.Error(e);
            }
            if (r.Result != null)
            {
                return r.Result;
            }
            return null;
        }

        public CResult<CPbxLink> TWS_GetPbxLinkByGuid( string pbxLinkGuid )
        {
            var r = new CResult<CPbxLink>();
            try
            {
                // First throws InvalidOperationException when no link has this guid. The catch
                // turns that into ErrorMessage, leaving Result null.
                var pbxLink = CContext.Database.Queryable<CPbxLink>().First( u => u.Guid == pbxLinkGuid );
                r.Result = pbxLink;
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }

        // Parameters 
        public CMiniParameter TWS_GetMiniParameter( string guidToken , string parameterName , string domainGuid )
        {
            // There is no try block here, so exceptions from the token or parameter lookup reach
            // the caller. An empty user guid returns null without any parameter lookup.
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken , true );
            return string.IsNullOrEmpty( userGuid ) ? null : CContext.Controllers.Parameters.GetParameter( parameterName , userGuid , domainGuid );
        }
        public string TWS_GetParameterValue( string guidToken, string parameterName, string defaultValue, string guidUserOrDomain, string appShortName )
        {
            CContact user = CContext.Controllers.Tokens.GetUserByToken( guidToken , true );
            // Reads are allowed only within the caller's own scope: an empty guidUserOrDomain, the
            // user's guid, or the user's domain guid. Example: user U in domain D may ask for U, D
            // or an empty value, and asking for any other guid returns null. Like
            // TWS_GetMiniParameter, this method catches nothing.
            if ( user == null || ( !string.IsNullOrEmpty( guidUserOrDomain ) && guidUserOrDomain != user.Guid && guidUserOrDomain != user.DomainGuid ) )
                return null;
            // defaultValue is passed through to GetValue, as in TWS_GetAutoConnectInfos.
            return CContext.Controllers.Parameters.GetValue( parameterName , defaultValue , guidUserOrDomain , appShortName );
        }
        public CResult TWS_SetMiniParameter( string guidToken , CMiniParameter miniParameter )
        {
            var r = new CResult();
            try
            {
                string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken( guidToken );
                // With an unresolved token, SetParameter is skipped, and a CResult with no
                // ErrorMessage comes back.
                if ( !string.IsNullOrEmpty(userGuid) )
                {
                    // Any value returned by SetParameter is not read. Only an exception changes r.
                    CContext.Controllers.Parameters.SetParameter( userGuid , miniParameter );
                }
            }
            catch ( Exception e )
            {
                CLogger.Error(e);
                r.ErrorMessage = e.Message;
            }
            return r;
        }
    }
}
