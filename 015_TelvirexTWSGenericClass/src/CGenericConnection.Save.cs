/*
 * Writes a call connection to the database as a call-log document (a CDocument holding a CCall)
 * and, once that log is closed, as a CCallHistory statistics row. The static save method first
 * decides whether the current process should skip saving, fills the speaker list, then holds a
 * lock on the connection while it recovers or creates the document, handles the copy/rename case
 * given by connexionToModify, picks which speaker the log displays, and saves. A closed log also
 * triggers history export and notifications. An unanswered, closed incoming call raises a
 * per-owner missed-call counter and, when sendMail allows, an email. A "System" connection in
 * Remaining state instead closes recent open logs by calling save again for each one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;
using TWS_Context;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Telvirex.TWS.GenericClass
{
    public partial class CGenericConnection : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// sendMail gates only the final no-answer email, and clientApp is stamped into new or
        /// rewritten CCall records. A non-null connexionToModify switches to the copy path, which
        /// deletes the source log and saves the rewritten one. The method returns early in many
        /// cases and reports nothing to the caller, so callers cannot tell whether anything was
        /// written.
        /// </summary>
        public static void save(CGenericConnection genericConnexion, bool sendMail, EApplication clientApp = EApplication.Unset, CGenericConnection connexionToModify = null)
        {
            // GetEntryAssembly can return null, for example when the call comes from unmanaged
            // code; the ?. then yields null, the pattern below fails, and the filtering block is
            // skipped.
            var proccessName = System.Reflection.Assembly.GetEntryAssembly()?.ManifestModule.Name;
            // The filtering applies only when the entry module is one of these two executables;
            // every other process goes straight on to the save logic.
            if (proccessName is "Telvirex.TWS.CallReporting.exe" or "Telvirex.TWS.CallReporting.Server.exe")
            {
                // The flag starts true, and the method returns early only if the flag is still
                // true after the presence and DND checks and the device test below also passes.
                bool allowToSaveCallLog = true;
                // The contact is found by the connection's user guid. If there is no such contact,
                // no default device, or a device that is not a Phone, execution falls through and
                // the call is saved normally.
                var user = CContext.Database.Queryable<CContact>().FirstOrDefault(directory => directory.Guid == genericConnexion.m_userGuid);
                if (user != null && user.DefaultDevice != null && user.DefaultDevice.Type == EDeviceType.Phone)
                {
                    var isMonitoredServer = true;

                    // For a OneNumber device the flag depends on the active profile. A null
                    // profile makes the ?. comparison null == "CallCenter", which is false.
                    if (user.DefaultDevice.IsOneNumber)
                    {
                        isMonitoredServer = CContext.Controllers.User.GetActiveProfile(genericConnexion.m_userGuid)?.OutSet == "CallCenter";
                    }
                    else
                    {
                        // For other devices the flag is the negation of
                        // SipConfiguration.IsMonitoredByServer, so a configuration reporting false
                        // sets the flag to true.
                        isMonitoredServer = !user.DefaultDevice.SipConfiguration.IsMonitoredByServer;
                    }
                    CLogger.Debug("save - User's default phone device is " + (isMonitoredServer ? "" : "NOT ") + "MonitoredByServer IsMonitoredByserver : " + user.DefaultDevice.SipConfiguration.IsMonitoredByServer.ToString() + " IsOneNumber : " + user.DefaultDevice.IsOneNumber + " userGuid : " + genericConnexion.m_userGuid);
                    if (isMonitoredServer == true)
                    {
                        // If the presence lookup is not Ok, allowToSaveCallLog becomes false, the
                        // early return below is skipped, and the log is saved by this process.
                        var presenceInfo = CContext.Controllers.Contacts.UserIsConnectedByPresence(genericConnexion.m_userGuid);
                        allowToSaveCallLog = presenceInfo.Ok;
                        if (presenceInfo.Ok)
                        {
                            var Presence = presenceInfo.Result;
                            // In Do Not Disturb, the per-user HPES_GENERATE_HISTORY_IF_DND
                            // parameter decides, with true as the default. A false value lets the
                            // save continue here.
                            if (Presence is { Type: EPresenceType.Dnd })
                            {
                                allowToSaveCallLog = CContext.Controllers.Parameters.GetValue(CParameter.CEParameters.HPES_GENERATE_HISTORY_IF_DND, true, userGuid: genericConnexion.m_userGuid);
                            }
                        }
                        if (allowToSaveCallLog)
                        {
                            // Trace: a non-OneNumber phone whose SIP flag is false, with a present
                            // user who is not in DND, reaches this return and is not saved here. A
                            // OneNumber device on a user for whom IsV5orHigher is false continues
                            // to the save.
                            if (!user.DefaultDevice.IsOneNumber || IsV5orHigher(user.Guid))
                            {
                                return;
                            }
                        }
                    }
                }
            }
            // savedApp is overwritten only on the copy path and is used only in a debug line.
            var savedApp = EApplication.CallReportingClient;


            // Without a first user nothing is saved. m_Users[0] is also read later for the 867
            // test and for the no-answer email.
            if (genericConnexion.m_Users.Length == 0 || genericConnexion.m_Users[0] == null)
            {
                return;
            }


            // Outgoing connections whose first user's public number is "867" are dropped unless
            // that user's m_IsRedList is set.
            if (genericConnexion.m_connectionDirection == EConnectionDirection.Outgoing && genericConnexion.m_Users[0].m_publicUserNumber == "867" && genericConnexion.m_Users[0].m_IsRedList == false)
            {
                return;
            }            

            // The speaker list is built from m_Users only when it is null or empty; an existing
            // list is used as it stands. Users for which getSpeakerFromContact returns null are
            // skipped.
            if (genericConnexion.m_speakers?.Count == null || genericConnexion.m_speakers?.Count == 0)
            {
                foreach (CGenericUser aUser in genericConnexion.m_Users)
                {
                    var user = getSpeakerFromContact(aUser, genericConnexion);
                    if (user != null)
                    {
                        if (genericConnexion.m_speakers == null)
                        {
                            genericConnexion.m_speakers = new List<CSpeaker>();
                        }

                        genericConnexion.m_speakers.Add(user);
                    }
                }
            }

            // Locking on the connection object serializes concurrent saves of the same connection.
            // The recursive save in the stale-log sweep runs on the same thread, so it re-enters
            // the lock without blocking.
            lock (genericConnexion)
            {
                // The flag is set before any of the early returns inside the lock, so it reads
                // true even when nothing ends up written.
                genericConnexion.m_IsSaved = true;

                CLogger.Debug("m_connectionPhoneId : " + (genericConnexion.m_deviceNumber ?? "") + " m_doc==null : " + (genericConnexion.m_doc == null).ToString() + " m_doc.OwnerGuid  : " + (genericConnexion.m_doc?.OwnerGuid ?? "") + " m_callLogId : " + (genericConnexion.m_callLogId ?? ""));
                // If m_doc is corrupt, we must synchro with linked CallLog
                if (genericConnexion.m_doc == null || string.IsNullOrEmpty(genericConnexion.m_doc.OwnerGuid))
                {
                    // First fallback: reload the document by the connection's own call-log id. The
                    // result may still be null if no document with that Guid exists.
                    if (!string.IsNullOrEmpty(genericConnexion.m_callLogId))
                    {
                        // Let's retrieve CallLog
                        genericConnexion.m_doc = CContext.Database.Queryable<CDocument>().FirstOrDefault(directory => directory.Guid == genericConnexion.m_callLogId);
                    }
                }

                // Second fallback: use the log id of the connection being modified, but only if
                // the first attempt found nothing.
                if (genericConnexion.m_doc == null && connexionToModify != null && !string.IsNullOrEmpty(connexionToModify.m_callLogId))
                {
                    // Let's retrieve CallLog
                    genericConnexion.m_doc = CContext.Database.Queryable<CDocument>().FirstOrDefault(directory => directory.Guid == connexionToModify.m_callLogId);
                }

                CLogger.Debug("m_connectionPhoneId : " + (genericConnexion.m_deviceNumber ?? "") + " m_callLogId : " + (connexionToModify?.m_callLogId ?? "") + ", m_doc.OwnerGuid : " + (genericConnexion.m_doc?.OwnerGuid ?? "") + ", m_doc.Guid : " + (genericConnexion.m_doc?.Guid ?? "") + ", m_doc.Call.App : " + (genericConnexion.m_doc?.Call?.App.ToString() ?? "") + ", m_doc.Call.Guid : " + (genericConnexion.m_doc?.Call?.Guid ?? ""));

                // Stale-log sweep for a "System" connection in Remaining state. The same
                // connection object is rewritten with each matching document's data and saved
                // again. Because m_connectionId is changed below, the nested call does not enter
                // this branch again. Because m_currentState stays Remaining, the nested call
                // closes each log.
                if (genericConnexion.m_connectionId == "System" && genericConnexion.m_currentState == EConnectionState.Remaining)
                {
                    // Uses local time, and must use the same clock as the TimeStart values it is
                    // compared against. A call started three hours ago is left untouched.
                    var oTwoHoursBack = DateTime.Now.AddHours(-2);
                    // ToList materializes the open SCR documents of this user before the loop, so
                    // the recursive saves do not change the sequence being enumerated.
                    foreach (CDocument doc in CContext.Database.Queryable<CDocument>().Where(d => (int)d.ActionType == (int)EActionType.SCR && d.OwnerGuid == genericConnexion.m_userGuid && d.IsOpen == true && d.Call != null && d.Call.TimeStart > oTwoHoursBack).ToList())
                    {
                        // m_Users is replaced by a single element built from the stored speakers,
                        // so the 867 test and m_Users[0] in the nested save read this element.
                        genericConnexion.m_Users = new CGenericUser[] { getSpeakerFromContact(doc.Call.Speakers, genericConnexion) };
                        genericConnexion.m_callLogId = doc.Guid;
                        genericConnexion.m_ccoId = genericConnexion.m_connectionId = "CompletedByStaleConnectionsScheduler";
                        // This reverses the (int) cast that stores the direction into IncomingCall
                        // further down.
                        genericConnexion.m_connectionDirection = (EConnectionDirection)doc.Call.IncomingCall;
                        genericConnexion.m_deviceNumber = doc.Call.Device;
                        genericConnexion.m_doc = doc;
                        genericConnexion.m_timeStart = doc.Call.TimeStart;
                        genericConnexion.m_timeStart1 = doc.Call.TimeStart1;
                        // The nested save always passes sendMail true and no connexionToModify,
                        // whatever this call received.
                        save(genericConnexion, true, clientApp);
                    }
                    return;
                }

                // If no CDocument, check for and possibly create one
                if (genericConnexion.m_doc == null || string.IsNullOrEmpty(genericConnexion.m_doc.OwnerGuid))
                {
                    // A new document reuses m_callLogId as its Guid, or else gets a fresh one. It
                    // has no Call, so it always takes the branch below that creates a CCall. Its
                    // ACL lists only the owner.
                    genericConnexion.m_doc = new CDocument
                    {
                        Guid = (!string.IsNullOrEmpty(genericConnexion.m_callLogId) ? genericConnexion.m_callLogId : Guid.NewGuid().ToString()),
                        OwnerGuid = genericConnexion.m_userGuid,
                        CreateOn = DateTime.Now,
                        ActionType = EActionType.SCR,
                        Subject = "",
                        Acls = new List<string> { genericConnexion.m_userGuid }
                    };
                }

                CLogger.Debug("Connection : " + (genericConnexion.m_deviceNumber ?? "") + " - " + (genericConnexion.m_connectionId ?? "") + " - " + (genericConnexion.m_currentState.ToString() ?? "") + " - " + (genericConnexion.m_doc?.Call?.Guid ?? "null") + " - " + (genericConnexion.m_callLogId ?? ""));

                CCall call;
                // Reached for a freshly created document or for a stored document without a call.
                if (genericConnexion.m_doc != null && genericConnexion.m_doc.Call == null)
                {
                    CLogger.Debug("No CDocument anymore! genericConnexion.m_queueGuid=" + genericConnexion.m_queueGuid);

                    // No document means the call was finished (Cleared) server side but that's no reason for a call log to be missed
                    // Specific case of CTIService where clearance of holded calls is NOT reported yet
                    // And for queue call OPE en Q
                    if (CContext.CURRENT_CONTEXT != CContext.ECurrentContext.Client && !string.IsNullOrWhiteSpace(genericConnexion.m_queueGuid) && genericConnexion.m_currentState == EConnectionState.Remaining)
                    {                        
                        // Outside the client context, a queue connection in Remaining state gets
                        // no call log created here.
                        return;
                    }

                    // The CCall Guid follows the same rule as the document Guid. When m_callLogId
                    // is empty, each gets its own NewGuid, so the two differ.
                    call = new CCall
                    {
                        App = clientApp,
                        Device = genericConnexion.m_deviceNumber,
                        Guid = (!string.IsNullOrEmpty(genericConnexion.m_callLogId) ? genericConnexion.m_callLogId : Guid.NewGuid().ToString()),
                        UserGuid = genericConnexion.m_userGuid,
                        UserName = "",
                    };
                    // A newly built call starts open. If the connection is already Remaining, the
                    // log is closed again later in this same save.
                    genericConnexion.m_doc.IsOpen = true;
                }
                else
                {
                    // The document is re-read by its Guid, which replaces the in-memory copy and
                    // any unsaved changes on it. If the record has been deleted in the meantime,
                    // the result is null and the method returns below.
                    if (genericConnexion.m_doc != null)
                    {
                        // We have to reload m_doc even if we are pretty sure,
                        // because the remaining call that is destroyed before returning news about callWithConnectionerror,
                        // otherwise its a colatteral doc to the new call

                        genericConnexion.m_doc = CContext.Database.Queryable<CDocument>().FirstOrDefault(d => d.Guid == genericConnexion.m_doc.Guid);
                    }

                    if (genericConnexion.m_doc == null)
                    {
                        return;
                    }

                    // Copy path: the loaded document keeps its content but takes the Guid
                    // m_callLogId (or a new one when empty). Its call is re-stamped with this
                    // connection's app, device, user and that same Guid. The previous App is kept
                    // only for logging.
                    if (connexionToModify != null)
                    {
                        CLogger.Debug("connexionToModify != null");
                        // The doc we received is in a "connect" state, so we didn't update it as we did for a ccoid => callid
                        // So if we update it en saving it in the next line, we will loose id stored in /imported by nascence
                        // keep the same doc, but update guid
                        savedApp = genericConnexion.m_doc.Call.App;
                        genericConnexion.m_doc.Guid = (!string.IsNullOrEmpty(genericConnexion.m_callLogId) ? genericConnexion.m_callLogId : Guid.NewGuid().ToString());
                        genericConnexion.m_doc.Call.App = clientApp;
                        genericConnexion.m_doc.Call.Device = genericConnexion.m_deviceNumber;
                        genericConnexion.m_doc.Call.Guid = genericConnexion.m_doc.Guid;
                        genericConnexion.m_doc.Call.UserGuid = genericConnexion.m_userGuid;
                        genericConnexion.m_doc.Call.UserName = "";
                    }
                    else
                    {
                        // Without a copy source, an existing call log is marked closed here. The
                        // check further down then drops the save unless the connection is
                        // Remaining. Trace: a Connected state on a reloaded log with a call
                        // returns without writing; a Remaining state goes on and finalizes.
                        genericConnexion.m_doc.IsOpen = false;
                    }

                    // call refers to the document's own CCall object, so the time and success
                    // assignments below change the document directly.
                    call = genericConnexion.m_doc.Call;
                }

                // A Connection transfert generates 2 saves : the connectionTransferClientSide and the WebService renaming, in such case, CallLog is not transfered
                // Race conditions (task synchronous) may cause database synchro issue, thus the ommision of connexionToModify != null by CTIService 

                if (connexionToModify != null)
                {
                    // The delete runs before the save. If the rewritten Guid equals the source log
                    // id, the saved document is therefore the one left in the database. This path
                    // returns without touching times, history or notifications.
                    var resultDelete = CContext.Database.Delete<CDocument>(connexionToModify.m_callLogId); // If copy (Call CallBack/back...) we delete the copy source doc
                    var resultDoc = CContext.Database.Save(genericConnexion.m_doc);
                    CLogger.Debug("SaveResult : m_connectionPhoneId : " + (genericConnexion.m_deviceNumber ?? "") + ", savedApp : " + savedApp.ToString() + ", m_doc.Call.App : " + genericConnexion.m_doc.Call.App.ToString() + ", connectionToModify?.m_callLogId : " + connexionToModify.m_callLogId + ", Call.Guid : " + (genericConnexion.m_doc?.Call?.Guid ?? "null") + ", m_callLogId : " + (genericConnexion.m_callLogId ?? "") + ", doc.Save.OK : " + resultDoc.Ok + ", doc.Delete.OK+ : " + resultDelete.Ok);
                    return;
                }
                else if (!genericConnexion.m_doc.IsOpen && genericConnexion.m_currentState != EConnectionState.Remaining)
                {
                    // Do not resave a closed CallLog if none opened (avoid desync on reporting)
                    // Only save closed CallLog while not double listening, thus not Remaining
                    return;
                }

                // Direction is stored as an int; the missed-call tests below compare IncomingCall
                // with 1.
                call.IncomingCall = (int)genericConnexion.m_connectionDirection;
                // Example: ringing start 10:00:05 and end 10:00:05 give Success 0; an end of
                // 10:02:40 gives 1. Only exact equality of the two DateTime values counts as not
                // answered.
                if (genericConnexion.m_timeEnd == genericConnexion.m_timeStart1)
                { // if le time end == time ringing then caller hang up
                    call.Success = 0;
                }
                else
                {
                    call.Success = 1;
                }

                // These three times come straight from the connection, overwriting whatever a
                // reloaded call held.
                call.TimeStart = genericConnexion.m_timeStart;
                call.TimeStart1 = genericConnexion.m_timeStart1;
                call.TimeEnd = genericConnexion.m_timeEnd;
                // If in queue, it's always considered has answered, answering will be either self answered or answered by another user (supervisor call back)
                if (genericConnexion != null && !string.IsNullOrWhiteSpace(genericConnexion.m_queueGuid) && genericConnexion.genericForwardedUser != null)
                {
                    // Considered answered as soon as put in conversation by a user
                    call.Success = 1;
                }

                CLogger.Debug("Connection : " + (genericConnexion.m_deviceNumber ?? "") + " - " + (genericConnexion.m_connectionId ?? "") + " - " + (genericConnexion.m_currentState.ToString() ?? "") + " - " + (genericConnexion.genericForwardedUser == null) + " - " + (genericConnexion.m_callLogId ?? "") + " - " + (string.IsNullOrWhiteSpace(genericConnexion.m_queueGuid)) + " - " + (genericConnexion.m_speakers?.Count ?? 0));
                // A queue call put through to a user gets that user appended as a Redirected
                // speaker. Contacts.Resolve receives the contact by ref together with its number,
                // the user and the domain. The list is created if absent.
                if (genericConnexion.genericForwardedUser != null && !string.IsNullOrWhiteSpace(genericConnexion.m_queueGuid))
                {
                    // In user context, CTI service's user contact's not loaded, thus needed
                    CContact contact = genericConnexion.genericForwardedUser;
                    CContext.Controllers.Contacts.Resolve(ref contact, genericConnexion.genericForwardedUser.m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
                    CSpeaker forwardedUser = getSpeakerFromContact(genericConnexion.genericForwardedUser, genericConnexion);
                    if (forwardedUser != null)
                    {
                        forwardedUser.Cause = ESpeakerCause.Redirected; // If not, CallReporting will not display this user in the call record details                                                
                        if (genericConnexion.m_speakers == null)
                        {
                            genericConnexion.m_speakers = new();
                        }

                        genericConnexion.m_speakers.Add(forwardedUser);
                    }

                    CLogger.Debug("Connection : " + (genericConnexion.m_deviceNumber ?? "") + " - " + (genericConnexion.m_connectionId ?? "") + " - " + (forwardedUser == null) + " - " + (genericConnexion.m_speakers?.Count ?? 0));
                }

                // A CreateOn left at default(DateTime), which is 0 ticks, is replaced by the
                // current local time.
                if (genericConnexion.m_doc.CreateOn.Ticks == new DateTime().Ticks)
                {
                    genericConnexion.m_doc.CreateOn = DateTime.Now;
                }

                // The call and the connection share the same list instance, so the speaker
                // selection below reads exactly what was gathered above.
                call.Speakers = genericConnexion.m_speakers;
                // indexReceivedButRemote defaults to 0, so if no speaker qualifies, the first
                // speaker is used for display.
                int speakerIndex = 0;
                int indexToGetCallLogsDisplayFor = -1;
                int indexReceivedButRemote = 0;
                int indexAlsoConsidered = -1;

                CLogger.Debug("Loop Speakers : " + (genericConnexion.m_deviceNumber ?? "") + " - " + (genericConnexion.m_connectionId ?? "") + " - " + (genericConnexion.m_currentState.ToString() ?? "") + " - " + (call.Speakers?.Count ?? 0) + " - " + (genericConnexion.m_callLogId ?? ""));

                // Phones under 7 characters count as partial. A Called speaker records its index
                // and the scan continues; an Answering speaker records its index and ends the
                // scan. Full numbers behave the same way but record into indexAlsoConsidered.
                // Example: [Called "0612345678", Answering "201"] gives full index 0 and partial
                // index 1, and index 0 wins. Example: [Called "201", Answering "0612345678"] gives
                // index 1.
                for (speakerIndex = 0; call.Speakers != null && speakerIndex < call.Speakers.Count; speakerIndex++)
                {
                    // This is not the full phone number
                    if (call.Speakers[speakerIndex].Phone.Length < 7)
                    {
                        // This is the case for internal calls, we must get the internal phone number
                        if (call.Speakers[speakerIndex].Cause == ESpeakerCause.Called)
                        {
                            // We have found a partial caller
                            indexReceivedButRemote = speakerIndex;
                        }
                        else if (call.Speakers[speakerIndex].Cause == ESpeakerCause.Answering)
                        {
                            // We have found a partial answerer
                            indexReceivedButRemote = speakerIndex;
                            break;
                        }
                    }
                    else
                    {
                        if (call.Speakers[speakerIndex].Cause == ESpeakerCause.Called)
                        {
                            // The caller takes the place of speaker relation with the doc. 
                            // We have found a complete caller (nice)
                            indexAlsoConsidered = speakerIndex;
                        }
                        else if (call.Speakers[speakerIndex].Cause == ESpeakerCause.Answering)
                        {
                            // The answerer takes the place of speaker relation with the doc. 
                            // We have found a complete caller, that answer (and it's the perfect case)
                            indexAlsoConsidered = speakerIndex;
                            break;
                        }
                    }
                }

                // A full-number speaker always wins over a partial one. Since the fallback is at
                // least 0, the chosen index is never -1 here.
                if (indexAlsoConsidered > -1)
                {
                    indexToGetCallLogsDisplayFor = indexAlsoConsidered;
                }
                else
                {
                    indexToGetCallLogsDisplayFor = indexReceivedButRemote;
                }

                // Get last caller name from speakers list in order to display it as "call log" with this last user display
                if (call.Speakers != null && call.Speakers.Count > indexToGetCallLogsDisplayFor)
                {
                    if (call.Speakers[indexToGetCallLogsDisplayFor] != null)
                    {
                        genericConnexion.m_doc.ToGuid = call.Speakers[indexToGetCallLogsDisplayFor].PersonGuid;
                        genericConnexion.m_doc.ToFirstName = call.Speakers[indexToGetCallLogsDisplayFor].Firstname;
                        genericConnexion.m_doc.ToLastName = call.Speakers[indexToGetCallLogsDisplayFor].Lastname;
                        genericConnexion.m_doc.ToPicture = call.Speakers[indexToGetCallLogsDisplayFor].Picture;
                        genericConnexion.m_doc.ToPhone = call.Speakers[indexToGetCallLogsDisplayFor].Phone;
                    }
                }

                // A remaining connection closes the call log
                if (genericConnexion.m_doc.IsOpen && genericConnexion.m_currentState == EConnectionState.Remaining)
                {
                    // Closing here makes this save the final one, which enables the history block
                    // below.
                    genericConnexion.m_doc.IsOpen = false;
                }

                // Needed for a newly built CCall. For a reloaded document it reassigns the same
                // object.
                genericConnexion.m_doc.Call = call;

                // Update / Save
                var saveResult = CContext.Database.Save(genericConnexion.m_doc);

                CLogger.Debug("Connection : " + (genericConnexion.m_deviceNumber ?? "") + " - " + (genericConnexion.m_connectionId ?? "") + " - " + (genericConnexion.m_currentState.ToString() ?? "") + " - " + indexToGetCallLogsDisplayFor + " - " + (genericConnexion.m_doc?.IsOpen.ToString() ?? "null") + " - " + call.Guid);

                // Statistics are produced only for closed logs. Open logs skip straight to the
                // notifications.
                if (!genericConnexion.m_doc.IsOpen)
                {
                    // A history row is created only when none exists for the call Guid and
                    // CKeyLock.StatsIDisNotPresent returns true for that Guid. Otherwise only a
                    // debug line is written.
                    var callHistory = CContext.Database.Queryable<CCallHistory>().FirstOrDefault(d => d.Guid == genericConnexion.m_doc.Call.Guid);
                    if (CKeyLock.StatsIDisNotPresent(genericConnexion.m_doc.Call.Guid))
                    {
                        if (callHistory == null)
                        {
                            callHistory = new CCallHistory();
                            CLogger.Debug($"Final save : {genericConnexion.m_deviceNumber ?? ""} - {genericConnexion.m_connectionId ?? ""} - {genericConnexion.m_currentState.ToString() ?? ""} - {genericConnexion.m_doc.Call.Guid}");
                            callHistory.CallId = genericConnexion.m_doc.Call.Guid;
                            callHistory.IncomingCall = genericConnexion.m_doc.Call.IncomingCall;
                            callHistory.InternalCall = 0;
                            callHistory.DirectionCall = 0;
                            callHistory.Success = genericConnexion.m_doc.Call.Success;
                            callHistory.TimeStart = genericConnexion.m_doc.Call.TimeStart;
                            callHistory.TimeStart1 = genericConnexion.m_doc.Call.TimeStart1;
                            callHistory.TimeEnd = genericConnexion.m_doc.Call.TimeEnd;
                            // Example: start 10:00:00, answer 10:00:12, end 10:03:12 hand
                            // convertInSecond spans of 3:12 total, 0:12 ringing and 3:00 speaking.
                            callHistory.TimeTotal = convertInSecond((callHistory.TimeEnd - callHistory.TimeStart));
                            callHistory.TimeRinging = convertInSecond((callHistory.TimeStart1 - callHistory.TimeStart));
                            callHistory.TimeSpeaking = convertInSecond((callHistory.TimeEnd - callHistory.TimeStart1));
                            callHistory.CallYear = callHistory.TimeStart.Year;
                            callHistory.CallMonth = callHistory.TimeStart.Month;
                            callHistory.CallDay = callHistory.TimeStart.Day;
                            // DayOfWeek is stored as its enum number, with Sunday 0 and Saturday
                            // 6.
                            callHistory.CallDayOfMonth = (int)callHistory.TimeStart.DayOfWeek;
                            callHistory.CallHour = callHistory.TimeStart.Hour;
                            // Each row stands for one call.
                            callHistory.N = 1;
                            callHistory.UserGuid = genericConnexion.m_doc.Call.UserGuid;
                            if (indexToGetCallLogsDisplayFor != -1)
                            {
                                if (genericConnexion.m_doc.Call.Speakers != null && genericConnexion.m_doc.Call.Speakers.Count > indexToGetCallLogsDisplayFor && genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor] != null)
                                {
                                    // When the displayed speaker has no person guid, its phone
                                    // number is used as ContactGuid instead, so the directory
                                    // lookup below searches by that value.
                                    callHistory.ContactGuid = genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor].PersonGuid;
                                    if (string.IsNullOrEmpty(callHistory.ContactGuid))
                                    {
                                        callHistory.ContactGuid = genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor].Phone;
                                    }
                                    callHistory.ContactFirstName = genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor].Firstname;
                                    callHistory.ContactLastName = genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor].Lastname;
                                    callHistory.ContactCompanyName = genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor].Company;
                                    callHistory.ContactPhoneNumber = genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor].Phone;
                                }
                                // Any exception from the directory lookup is logged and swallowed,
                                // so the history row is still saved without directory fields.
                                try
                                {
                                    var contacts = CContext.Controllers.Contacts.GetByPerson(callHistory.UserGuid, callHistory.ContactGuid);
                                    if (contacts != null && contacts.Length != 0)
                                    {
                                        var reverseNumber = CContext.Controllers.DialingPlan.NormalizeNumberForReverse(genericConnexion.m_domainGuid, callHistory.ContactPhoneNumber);
                                        // Contacts are taken in BookOrder, and the first one whose
                                        // visibility is "voip" or empty wins. Failing that, the
                                        // first whose Email, normalized for reverse lookup and cut
                                        // to ReverseNumberForCallLookup characters, is a suffix of
                                        // the normalized contact number.
                                        var oSeparatedContact = contacts.OrderBy(c => c.DirectoryInfos.BookOrder).FirstOrDefault(c => c.Visibility?.ToLower() == "voip" || c.Visibility?.ToLower() == "" || reverseNumber.EndsWith(CContext.Controllers.DialingPlan.NormalizeNumberForReverse(genericConnexion.m_domainGuid, c.Email).Substring(0, CContext.Controllers.DialingPlan.ReverseNumberForCallLookup)));

                                        if (oSeparatedContact is not null)
                                        {
                                            // The directory name is looked up separately by guid
                                            // and stays null if that directory is not found.
                                            callHistory.ContactDirectoryGuid = oSeparatedContact.DirectoryInfos.DirectoryGuid;
                                            callHistory.ContactDirectoryName = CContext.Database.Queryable<CDirectory>().FirstOrDefault(d => d.Guid == callHistory.ContactDirectoryGuid)?.Name;
                                        }
                                    }
                                } catch (Exception ex) { CLogger.Error(ex); }
                                if (genericConnexion.m_doc.Call.Speakers != null && genericConnexion.m_doc.Call.Speakers.Count > indexToGetCallLogsDisplayFor && genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor] != null)
                                {
                                    // Filled only when the displayed speaker exists, under the
                                    // same guard as the contact fields.
                                    callHistory.ContactPhoneType = genericConnexion.m_doc.Call.Speakers[indexToGetCallLogsDisplayFor].Type.ToString();
                                }
                                if (genericConnexion.p_genericAlertingSpeakerCallLog != null)
                                {
                                    // The device fields come from the call-log speaker slots, each
                                    // independent and left unset when its slot is null.
                                    callHistory.AlertingDevice = genericConnexion.p_genericAlertingSpeakerCallLog.m_publicUserNumber;
                                }
                                if (genericConnexion.p_genericCallingSpeakerCallLog != null)
                                {
                                    callHistory.CallingDevice = genericConnexion.p_genericCallingSpeakerCallLog.m_publicUserNumber;
                                }
                                if (genericConnexion.p_genericCalledSpeakerCallLog != null)
                                {
                                    callHistory.CalledDevice = genericConnexion.p_genericCalledSpeakerCallLog.m_publicUserNumber;
                                }
                                if (genericConnexion.p_genericAnsweringSpeakerCallLog != null)
                                {
                                    callHistory.AnsweringDevice = genericConnexion.p_genericAnsweringSpeakerCallLog.m_publicUserNumber;
                                }
                                if (genericConnexion.p_genericForwardedSpeakerCallLog != null)
                                {
                                    callHistory.LastRedirectionDevice = genericConnexion.p_genericForwardedSpeakerCallLog.m_publicUserNumber;
                                }
                                // The last redirected speaker takes precedence over the forwarded one
                                if (genericConnexion.p_genericLastRedirectedSpeakerCallLog != null)
                                {
                                    callHistory.LastRedirectionDevice = genericConnexion.p_genericLastRedirectedSpeakerCallLog.m_publicUserNumber;
                                }
                            }
                            // The flag is set from the length alone: a number of more than 9 characters
                            // is external (InternalCall 0), a shorter one internal (1).
                            if ((callHistory.ContactPhoneNumber?.Length ?? 0) > 9)
                            {
                                // Example: "0612345678" has 10 characters, giving 0; "2015" gives
                                // 1. A null number counts as length 0 and is therefore marked
                                // internal.
                                callHistory.InternalCall = 0;
                            }
                            else
                            {
                                callHistory.InternalCall = 1;
                            }

                            // The per-user row is saved first, under the call owner's guid.
                            CContext.Database.Save(callHistory);

                            // Save a copy of the call history for the queue
                            if ( !string.IsNullOrWhiteSpace(genericConnexion.m_queueGuid) && genericConnexion.m_userGuid != genericConnexion.m_queueGuid && genericConnexion.m_connectionDirection == EConnectionDirection.In)
                            {
                                // The same object is saved again with an empty Guid and the queue
                                // as owner, only for inbound calls whose user is not the queue
                                // itself. The object passed on to saveToExternalDB and Export
                                // afterwards carries these queue values.
                                callHistory.Guid = "";
                                callHistory.UserGuid = genericConnexion.m_queueGuid;
                                CContext.Database.Save(callHistory);
                            }

                            // Save to the external database
                            saveToExternalDB(genericConnexion, callHistory);
                            // Export is fed the same history object and connection after the
                            // external save.
                            CGenericExportCallLog.Instance.Export(callHistory, genericConnexion);
                        }
                        else
                        {
                            CLogger.Debug($"Trying to save a redundant record or this call had been already synced. {genericConnexion.m_deviceNumber ?? ""} - {genericConnexion.m_connectionId ?? ""} - {genericConnexion.m_currentState.ToString() ?? ""} - {genericConnexion.m_doc.Call.Guid}");
                        }
                    }
                    else
                    {
                        CLogger.Debug($"Trying to save an already open record or the current connection is not its final status yet. {genericConnexion.m_deviceNumber ?? ""} - {genericConnexion.m_connectionId ?? ""} - {genericConnexion.m_currentState.ToString() ?? ""} - {genericConnexion.m_doc.Call.Guid}");
                    }
                }



                // Be noticed of the call


                CLogger.Debug("Connection : " + (genericConnexion.m_deviceNumber ?? "") + " - " + (genericConnexion.m_connectionId ?? "") + " - " + (genericConnexion.m_currentState.ToString() ?? "") + " - " + (genericConnexion.m_doc?.IsOpen.ToString() ?? "null"));
                // The notifier runs via Task.Run without being awaited, so save returns before it
                // finishes, and its exceptions do not reach this caller.
                if (genericConnexion.m_doc.IsOpen)
                {
                    Task.Run(NotifyShortOngoingCall);
                }
                else
                {
                    Task.Run(NotifyCompleteOngoingCall);
                }

                // An incoming call (IncomingCall == 1) that was not answered and is now
                // closed counts as missed.
                if (!genericConnexion.m_doc.IsOpen && genericConnexion.m_doc.Call.Success == 0 && genericConnexion.m_doc.Call.IncomingCall == 1)
                {
                    // There is one SCR notification per owner, used as a running missed-call
                    // counter. The first miss creates it with "1"; later misses increment it, e.g.
                    // "3" becomes "4", and refresh CreatedAt.
                    CNotification oNotif = CContext.Database.Queryable<CNotification>().Where(n => n.OwnerGuid == genericConnexion.m_doc.OwnerGuid && (int)n.ActionType == (int)EActionType.SCR).FirstOrDefault();
                    if (oNotif == null)
                    {
                        oNotif = new CNotification
                        {
                            Acls = new List<string> { genericConnexion.m_doc.OwnerGuid },
                            ActionType = EActionType.SCR,
                            CreatedAt = DateTime.Now,
                            NotifGuid = "__Notifications__MissedCallBack__" + genericConnexion.m_doc.OwnerGuid,
                            OwnerGuid = genericConnexion.m_doc.OwnerGuid,
                            Parameter = "1"
                        };
                        // Summary mirrors the counter text in both branches.
                        oNotif.Summary = oNotif.Parameter;
                    }
                    else
                    {
                        int iParam = Convert.ToInt32(oNotif.Parameter);
                        iParam = iParam + 1;
                        oNotif.Parameter = iParam.ToString();
                        oNotif.Summary = oNotif.Parameter;
                        oNotif.CreatedAt = DateTime.Now;
                    }

                    // Sent for every closed, unanswered incoming call, whether or not sendMail is
                    // set.
                    CContext.Controllers.Notifications.SendNotification(oNotif, true);
                }

                // When mail is not requested, processing ends here, after the notification has
                // already been sent.
                if (!sendMail)
                {
                    return;
                }

                ClTrace.WriteLine("DOC.IsOpen:" + genericConnexion.m_doc.IsOpen + ",Success : " + genericConnexion.m_doc.Call.Success + ", IncomingCall : " + genericConnexion.m_doc.Call.IncomingCall);
                // If it is no answered external calls which will be redirect to voicemail, send email for the user if it's setting't enable
                if (!genericConnexion.m_doc.IsOpen && genericConnexion.m_doc.Call.Success == 0 && genericConnexion.m_doc.Call.IncomingCall == 1)
                {

                    try
                    {

                        // Both parameters are per user and default to false. Numbers found in the
                        // domain's media-device list never get an email.
                        bool notifyOnNoAnswerCall = CContext.Controllers.Parameters.GetValue<bool>(CParameter.CEParameters.NOTIFY_ON_NO_ANSWER_CALL, false, userGuid: genericConnexion.m_userGuid);
                        if (notifyOnNoAnswerCall && !IsDeviceNumberInMediaDevicesList(genericConnexion.m_domainGuid, genericConnexion.m_Users[0].m_publicUserNumber))
                        {
                            bool noNotifyIfInternalNumber = CContext.Controllers.Parameters.GetValue<bool>(CParameter.CEParameters.NOTIFY_ON_NO_ANSWER_CALL_IF_NOT_INTERNAL_NUMBER, false, userGuid: genericConnexion.m_userGuid);
                            // When the internal-number parameter is set, only numbers the dialing
                            // plan classes as external receive the email; otherwise every caller
                            // qualifies.
                            if (!noNotifyIfInternalNumber || CContext.Controllers.DialingPlan.IsNumberExternal(genericConnexion.m_domainGuid, genericConnexion.m_Users[0].m_publicUserNumber))
                            {
                                CContext.Controllers.Actions.SendEmailForNoAnswerCall(genericConnexion.m_userGuid,
                                                                                        genericConnexion.m_Users[0].PersonGuid,
                                                                                        genericConnexion.m_Users[0].m_UserInfoDisplay,
                                                                                        genericConnexion.m_Users[0].m_publicUserNumber,
                                                                                        genericConnexion.m_timeStart);
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // Failures are only traced with their message; the save itself has already
                        // completed.
                        ClTrace.WriteLine("[save] Error when trying to send email for no answered call" + e.Message);
                    }

                }

            }
        }
    }
}
