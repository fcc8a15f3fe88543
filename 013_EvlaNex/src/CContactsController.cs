/*
 * Reads and updates the presence entries stored on a CContact record, and also handles a person's
 * default phone and user lookups. GetContactActualPresence loads a contact's presence list, and
 * UserIsConnectedByPresence chooses one entry from that list. SetUserClientConnectedPresence
 * restores the TWSState presence from its saved Last* fields through SetPresence, or re-sends the
 * current state as an event when asked to. SetPresence works under a lock on typeof(CContact): it
 * decides whether a change should be published, keeps the previous values in the Last* fields,
 * saves the presence and sends a PresenceEvent through the events controller. Each public method
 * catches exceptions and either puts them in the result's ErrorMessage or logs them and returns
 * null.
 */
using TWS_Constants;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using TWS_Context;
using TWS_Database;
using TWS_Interfaces;
using Telvirex.TWS.GenericClass;
using TWS_Logger;

namespace EvlaNex
{
    public partial class CContactsController : IContactsController
    {
        /// <summary>
        /// Renvoie le presence info pour un user
        /// </summary>
        /// <param name="guidContact"></param>
        /// <returns></returns>
        public CResult<CPresenceInfo[]> GetContactActualPresence(string guidContact)
        {
            // When the contact is not found or has no presence list, Result stays unset and no
            // ErrorMessage is set, so callers cannot tell that case apart from an empty list by
            // the error text.
            CResult<CPresenceInfo[]> result = new CResult<CPresenceInfo[]>();

            CLogger.Info("Contacts.GetContactActualPresence({0}).", guidContact);

            try
            {
                 CContact user = CContext.Database.Queryable<CContact>().FirstOrDefault(x => x.Guid == guidContact);

                if (user != null && user.Presences != null)
                {
                    // ToArray copies the list into a new array, so callers get a snapshot and not
                    // the contact's live list.
                    result.Result = user.Presences.ToArray();
                }
            }
            catch (Exception exc)
            {
                // Failures are logged at Info level here, with message and stack trace, and the
                // message is returned to the caller.
                CLogger.Info("Contacts.GetContactActualPresence() ERREUR: '{0}'<->'{1}'.", exc.Message, exc.StackTrace);

                result.ErrorMessage = exc.Message;
            }
            return result;
        }

        /// <summary>
        /// Retourne la presence la plus importante (Busy Presence ou Not void)
        /// </summary>
        /// <param name="guidContact"></param>
        /// <returns></returns>
        public CResult<CPresenceInfo> UserIsConnectedByPresence(string guidContact)
        {
            bool isPresenceNotVoid = false;

            CResult<CPresenceInfo> result = new CResult<CPresenceInfo>();

            try
            {
                // Reuses the full presence list and then searches it by type, first for Busy and
                // then for TWSState.
                CResult<CPresenceInfo[]> presences = GetContactActualPresence(guidContact);

                if (presences?.Ok == true)
                {
                    CPresenceInfo busyPresence = presences.Result.FirstOrDefault(x => x.Type == EPresenceType.Busy);

                    // The flag is true when there is no Busy entry or the Busy entry is Online.
                    // Example: a Busy entry whose StatusBusy is not Online gives false, so that
                    // entry becomes the result with an empty ErrorMessage.
                    isPresenceNotVoid = (busyPresence == null || busyPresence.StatusBusy == EMobileState.Online.ToString());

                    result.Result = (isPresenceNotVoid ? result.Result : busyPresence);

                    if (isPresenceNotVoid)
                    {
                        CPresenceInfo twsPresence = presences.Result.FirstOrDefault(x => x.Type == EPresenceType.TWSState);

                        // Reached only when no blocking Busy entry exists. A TWSState entry that
                        // is Offline with Status "available" sets the flag, which yields a null
                        // Result and the "Provider presence error" message. Any other TWSState
                        // entry, or null if there is none, is returned with an empty ErrorMessage.
                        isPresenceNotVoid = (twsPresence?.StatusBusy == ETWSState.Offline.ToString() && twsPresence?.Status == "available");

                        result.Result = (isPresenceNotVoid ? null : twsPresence);
                    }

                    result.ErrorMessage = (isPresenceNotVoid ? "Provider presence error" : "");
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);

                result.ErrorMessage = exc.Message;
            }

            return result;
        }

        /// <summary>
        /// Affiche des informations dans le log si demande
        /// </summary>
        /// <param name="msgHlt"></param>
        /// <param name="guidContact"></param>
        /// <param name="presence"></param>
        private void LogUserTCPPresenceConnected(string msgHlt, string guidContact, CPresenceInfo presence)
        {
            // Debug logging helper. SetPresence calls it at each stage with a label so that one
            // update can be followed through the log. Start and End are shown in local time.
            if (presence == null)
            {
                CLogger.Debug($"{msgHlt}({guidContact}) Presence NON TROUVEE");
            }
            else
            {
                CLogger.Debug
                (
                    $"{msgHlt}({guidContact}) TWS Found Presence " +
                    $"Type: {presence.Type} State:{presence.StatusBusy} Status: {presence.Status} Summary:{presence.Summary} " +
                    $"ProviderGuid: {presence.UserPresenceGuid} Start: {presence.Start.ToLocalTime()} End: {presence.End.ToLocalTime()} IsPrivate: {presence.IsPrivate.ToString()} " +
                    $"LastState: {presence.LastStatusBusy} LastStatus: {presence.LastStatus} LastSummary: {presence.LastSummary} LastProviderGuid: {presence.LastUserPresenceGuid}"
                );
            }
        }



        /// <summary>
        /// Défini la presence TWS à Online/Available
        /// </summary>
        /// <param name="guidContact"></param>
        /// <param name="forceSendEventIfNot"></param>
        /// <returns></returns>
        public CResult SetUserClientConnectedPresence(string guidContact, bool forceSendEventIfNot = false, bool isInInactivity = false)
        {
            // Stays null unless SetPresence runs or an exception occurs. When the TWS presence is
            // not in a restorable state and forceSendEventIfNot is false, the method returns null.
            CResult result = null;


            CLogger.Debug($"->SetUserClientConnectedPresence({guidContact ?? ""},{forceSendEventIfNot},{isInInactivity})");

            try
            {
                CResult<CPresenceInfo> presence = GetContactActualPresenceByType(guidContact, EPresenceType.TWSState);


                // A restore happens only from the two states written for a lost or forced client:
                // Offline with "available", or Busy with "available_force".
                if (
                    (presence?.Result?.StatusBusy == ETWSState.Offline.ToString() && presence?.Result?.Status == "available") ||
                    (presence?.Result?.StatusBusy == ETWSState.Busy.ToString() && presence?.Result?.Status == "available_force")
                )
                {
                    /////////////////////////////////////////////////////////////////////////////////
                    ////                                                                         ////
                    ///   DEFINI ONLINE/AVAILABLE OU LAST STATE/LAST STATUS/LAST SUMMARY         ////
                    ///                                                                        ////
                    /////////////////////////////////////////////////////////////////////////////////
                    string lastStatusBusy = ETWSState.Online.ToString();
                    // Defaults used when no previous state was saved: Online with empty status,
                    // summary and provider guid.
                    string lastSummary = string.Empty;
                    string lastUserPresenceGuid = string.Empty;

                    string lastStatus = string.Empty;

                    // The Last* fields hold the state that SetPresence saved before the current
                    // one, so the state in place before the disconnection can be brought back.
                    if(!string.IsNullOrEmpty(presence.Result.LastStatusBusy))
                    {
                        lastStatusBusy = presence.Result.LastStatusBusy;
                        lastStatus = presence.Result.LastStatus;

                        //Si on avait progo sur InCall on prend Online / Available
                        if(lastStatusBusy == ETWSState.Busy.ToString() && (lastStatus == "available_force") && !isInInactivity)
                        {
                            // Example: LastStatusBusy Busy and LastStatus "available_force" with
                            // isInInactivity false give Online and "" instead. With isInInactivity
                            // true, the forced Busy state is restored.
                            lastStatusBusy = ETWSState.Online.ToString();
                            lastStatus = "";
                        }

                        lastSummary = presence.Result.LastSummary;
                        lastUserPresenceGuid = presence.Result.LastUserPresenceGuid;
                    }

                    // Start is set to now, but SetPresence replaces it with the existing Start
                    // when StatusBusy does not change.
                    CPresenceInfo newPresence = new CPresenceInfo() { Type = EPresenceType.TWSState, StatusBusy = lastStatusBusy, Status = lastStatus, Summary = lastSummary, UserPresenceGuid = lastUserPresenceGuid, Start = DateTime.Now };

                    // The existing presence is passed on so that SetPresence skips its own lookup.
                    // Because isEventSvcUpdate is true, SetPresence overwrites Status with
                    // "available", so the lastStatus chosen above is not the Status that gets
                    // stored.
                    result = SetPresence(guidContact, newPresence, true, presence.Result);
                    /////////////////////////////////////////////////////////////////////////////////
                }

                // The event is sent directly when no restore ran, when SetPresence failed (for
                // example with "Not ok to publish presence" because nothing changed), or when
                // SetPresence sent no event, which it signals by leaving InfoMessage empty.
                if (forceSendEventIfNot && (result == null || !result.Ok || string.IsNullOrEmpty(result.InfoMessage)))
                {
                    // The presence is read again so that the event reflects what is stored after
                    // any save made above.
                    presence = GetContactActualPresenceByType(guidContact, EPresenceType.TWSState);

                    if (presence.Ok == true)
                    {
                        CPresenceInfo twstPresence = presence.Result;

                        CGenericPresence evtPresence = new CGenericPresence();
                        evtPresence.PresenceType = twstPresence.Type;
                        evtPresence.ContactGuid = guidContact;
                        evtPresence.Status = twstPresence.Status;
                        evtPresence.StatusBusy = twstPresence.StatusBusy;
                        evtPresence.Summary = twstPresence.Summary;
                        evtPresence.IsPrivate = twstPresence.IsPrivate;
                        evtPresence.TimeStart = twstPresence.Start;
                        evtPresence.TimeEnd = twstPresence.End;
                        evtPresence.ObjectGuid = guidContact;
                        evtPresence.UserPresenceGuid = twstPresence.UserPresenceGuid;

                        // Unlike SetPresence, this event uses the contact guid as ContactGuid and
                        // sends an empty operator number.
                        CGenericEvent evtt = new CGenericEvent(EEventType.PresenceEvent, null, guidContact, "", new CGenericPresence[] { evtPresence });

                        GetEventsController().SendGenericEvent(evtt);

                        LogUserTCPPresenceConnected("SetUserClientConnectedPresence", guidContact, twstPresence);
                    }
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);

                // The exception may come before any SetPresence call, so a result is created here
                // to carry the error message.
                if (result == null)
                {
                    result = new CResult();
                }

                result.ErrorMessage = exc.Message;
            }

            return result;
        }

        /// <summary>
        /// Appelé par le CtrlSvc pour définir la presence
        /// </summary>
        /// <param name="guidContact"></param>
        /// <param name="presence"></param>
        /// <param name="isEventSvcUpdate">True -> l'appel vient du CtrlSvc quand il fait un pooling pour voir si un client téléphone espion s'est déconnecté </param>
        /// <param name="existingPresence">si l'appelant a la presence, il la passe en parametre. Sinon elle est recherchée par la méthode</param>
        /// <returns></returns>
        public CResult SetPresence(string guidContact, CPresenceInfo presence, bool isEventSvcUpdate = false, CPresenceInfo existingPresence = null)
        {
            CResult result = new CResult();

            //Determine si il faut envoyer un event
            bool okToPublish = true;

            // The lock on the CContact type serializes every presence update in the process, for
            // all contacts. It keeps the read, compare and save steps below from interleaving. The
            // return also happens inside the lock.
            lock (typeof(CContact))
            {
                try
                {
                    LogUserTCPPresenceConnected("SetPresence ENTRE", guidContact, presence);

                    // StatusBusy is required because every publish decision and Last* copy below
                    // compares it.
                    if (presence == null || string.IsNullOrWhiteSpace(presence.StatusBusy))
                    {
                        throw new CTwsException("Missing presence object or presence type");
                    }

                    CContact user = CContext.Database.Queryable<CContact>().Where(x => x.Guid == guidContact).FirstOrDefault();

                    if (user == null)
                    {
                        throw new CTwsException("Invalid user presence guid='{0}'.");
                    }

                    // Callers that already hold the stored presence pass it in. Otherwise it is
                    // searched by type, and a null list is replaced by an empty one in memory so
                    // the search cannot fail.
                    if (existingPresence == null)
                    {
                        if (user.Presences == null)
                        {
                            user.Presences = new List<CPresenceInfo>();
                        }

                        existingPresence = user.Presences.Where(x => x.Type == presence.Type).FirstOrDefault();
                    }

                    // The Millennium entry is read only for the rule that suppresses a forced Busy
                    // state while the Millennium state is Offline. It is null when the contact has
                    // no such entry.
                    CPresenceInfo milenioPresence = user.Presences?.Where(x => x.Type == EPresenceType.MilleniumState)?.FirstOrDefault();

                    // A first TWSState update is compared against a blank entry, so its StatusBusy
                    // always differs. For other types with no stored entry, the whole comparison
                    // block is skipped and the presence is saved with empty Last* fields.
                    if (presence.Type == EPresenceType.TWSState && existingPresence == null)
                    {
                        existingPresence = new CPresenceInfo { Type = EPresenceType.TWSState };
                    }


                    //Si le milénium est déto et que le TWSClient annonce InCall ou Online on fait rien
                    if (existingPresence != null)
                    {
                        LogUserTCPPresenceConnected("SetPresence FindInDatabase", guidContact, existingPresence);

                        if (presence.Type == EPresenceType.TWSState)
                        {
                            //Polling aptitude calls service
                            presence.Status = (isEventSvcUpdate ? "available" : (!string.IsNullOrEmpty(presence.Status) && presence.Status == "available_force" ? "available_force" : "available_encours"));

                            // Publishing is suppressed for a forced Busy while Millennium is
                            // Offline, or when StatusBusy and Summary are unchanged and either
                            // Status is unchanged or the new state is Offline with
                            // "available_encours". Example: stored
                            // Online/"available_encours"/"Meeting" and new Online/""/"Meeting" →
                            // no publish.
                            if ((presence.StatusBusy == ETWSState.Busy.ToString() && presence.Status == "available_force" && milenioPresence?.StatusBusy == EMobileState.Offline.ToString())
                                || (presence.StatusBusy == existingPresence.StatusBusy && ((presence.Status == existingPresence.Status || presence.StatusBusy == ETWSState.Offline.ToString() && presence.Status == "available_encours") && presence.Summary == existingPresence.Summary)))
                            {
                                okToPublish = false;
                            }
                        }
                        else if (presence.Type == EPresenceType.Connect)
                        {
                            // Connect presences publish only when StatusBusy or Summary changes.
                            // Status is not compared.
                            okToPublish = !(presence.StatusBusy == existingPresence.StatusBusy && presence.Summary == existingPresence.Summary);
                        }

                        if (okToPublish)
                        {
                            // The previous values are kept in the Last* fields so that
                            // SetUserClientConnectedPresence can restore them later.
                            presence.LastStatusBusy = existingPresence.StatusBusy;
                            presence.LastStatus = existingPresence.Status;

                            presence.LastSummary = existingPresence.Summary;
                            
                            if (presence.Type == EPresenceType.TWSState)
                            {
                                //Va permettre de ne pas stocker la valeur en CstateStatus pour ne pas créer des variables TWS plus tard
                                if (presence.StatusBusy == ETWSState.Offline.ToString() && presence.Status == "available")
                                {
                                    // When the state moves from a forced Busy to
                                    // Offline/"available", the state saved before the forced one
                                    // is carried over. LastStatus still takes the forced
                                    // "available_force".
                                    if (existingPresence.StatusBusy == ETWSState.Busy.ToString() && existingPresence.Status == "available_force")
                                    {
                                        presence.LastStatusBusy = existingPresence.LastStatusBusy;
                                        presence.LastSummary = existingPresence.LastSummary;
                                    }
                                }
                            }
                            presence.LastUserPresenceGuid = existingPresence.UserPresenceGuid;

                            if (presence.Type == EPresenceType.TWSState)
                            {
                                // Start is reset only when StatusBusy changes, so a change of
                                // status or summary keeps the original start time. Other presence
                                // types keep the Start given by the caller.
                                if (presence.StatusBusy != existingPresence.StatusBusy)
                                {
                                    presence.Start = DateTime.Now;
                                }
                                else
                                {
                                    presence.Start = existingPresence.Start;
                                }
                            }
                        }
                    }

                    //Sauvegarde
                    if (okToPublish)
                    {
                        // The last argument is true only for a forced "available_force" status.
                        CContext.Database.QueriesContacts.SetPresenceContact(user.Guid, presence, presence.Status == "available_force");

                        LogUserTCPPresenceConnected("SetPresence", guidContact, presence);

                        // Connect presences are saved but never sent as events, so InfoMessage
                        // stays empty for them.
                        if (presence.Type != EPresenceType.Connect)
                        {
                            CGenericPresence twsPresence = new CGenericPresence();
                            twsPresence.PresenceType = presence.Type;
                            // ContactGuid carries the person guid and ObjectGuid carries the
                            // contact guid.
                            twsPresence.ContactGuid = user.PersonGuid;
                            twsPresence.Status = presence.Status;
                            twsPresence.StatusBusy = presence.StatusBusy;
                            twsPresence.Summary = presence.Summary;
                            twsPresence.IsPrivate = presence.IsPrivate;
                            twsPresence.TimeStart = presence.Start;
                            twsPresence.TimeEnd = presence.End;
                            twsPresence.ObjectGuid = guidContact;
                            twsPresence.UserPresenceGuid = presence.UserPresenceGuid;
                            twsPresence.Updated = "Userclient";

                            string opNumber = "";
                            // The operator number is set only for Millennium presences of users,
                            // taken from their first device when one exists.
                            if ((twsPresence.PresenceType == EPresenceType.MilleniumState) && user.IsUser && user.Devices != null && user.Devices.Count > 0 && user.Devices[0] != null)
                            {
                                opNumber = user.Devices[0].Number;
                            }

                            CGenericEvent twsPresenceStateEvent = new CGenericEvent
                            (
                                EEventType.PresenceEvent,
                                null,
                                guidContact,
                                opNumber,
                                new CGenericPresence[] { twsPresence }
                            );

                            GetEventsController().SendGenericEvent(twsPresenceStateEvent);

                            LogUserTCPPresenceConnected("SetPresence EVENT", guidContact, presence);

                            // SetUserClientConnectedPresence checks this InfoMessage to decide
                            // whether it still needs to send an event itself.
                            result.InfoMessage="SetPresence EVENT";
                        }
                    }
                    else
                    {
                        CLogger.Info($"SetPresence Debug PAS DE PUBLICATION");

                        // An unchanged presence is reported as an error through the catch below,
                        // so the caller gets ErrorMessage "Not ok to publish presence" and nothing
                        // is saved.
                        throw new CTwsException("Not ok to publish presence");
                    }
                }
                catch (Exception exc)
                {
                    CLogger.Error(exc);

                    result.ErrorMessage = exc.Message;
                }

                return result;
            }
        }


        /// <summary>
        /// Définit pour un person avec son guid, un téléphone par défaut qui est défini par une key Dotted (Ex: mobile.Main.S)
        /// Les personnels contacts, sont des CPersonalContact avec un ownerguid qui comme les contacts (CContact) possèdent un PersonGuid
        /// </summary>
        /// <param name="guidToken"></param>
        /// <param name="guidPerson"></param>
        /// <param name="defaultPhoneKey"></param>
        /// <returns></returns>
        public CResult SetDefaultPhone(string guidToken, string guidPerson, string defaultPhoneKey)
        {
            CResult result = new CResult();

            try
            {
                // The owner is resolved from the token, and every personal contact below belongs
                // to that owner.
                string ownerGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken, true);

                // A personal contact is identified by the pair of owner guid and person guid, and
                // at most one is expected for each pair.
                CPersonalContact personalContact = CContext.Database.Queryable<CPersonalContact>().Where(x => x.OwnerGuid == ownerGuid && x.PersonGuid == guidPerson).FirstOrDefault();

                //Contact perso déjà existant
                if (personalContact != null)
                {
                    // An existing personal contact only has its DefaultPhone key replaced and is
                    // then saved again.
                    personalContact.DefaultPhone = defaultPhoneKey;

                    CContext.Database.Save(personalContact);
                }
                else
                {
                    //Pour récup les infos du contact stocker en base10
                    CContact person = CContext.Controllers.Contacts.GetPerson(ownerGuid, guidPerson);

                    //Sinon -> Création

                    if (person != null)
                    {
                        // The new personal contact copies names, company and domain. UserGuid is
                        // filled only when the person is a user.
                        personalContact = new CPersonalContact()
                        {
                            OwnerGuid = ownerGuid,
                            OwnerDomainGuid = person.DomainGuid,
                            Firstname = person.Firstname,
                            Lastname = person.Lastname,
                            Company = person.Company,
                            DefaultPhone = defaultPhoneKey,
                            UserGuid = person.IsUser ? person.Guid : null,
                            PersonGuid = person.PersonGuid
                        };

                        CContext.Database.Save(personalContact);
                    }
                    else
                    {
                        // An unknown person gives an UnknownContact error and nothing is saved.
                        result.ErrorMessage = EError.UnknownContact.ToString();
                    }

                }

            }
            catch (Exception exc)
            {
                result.ErrorMessage = exc.Message;

                CLogger.Error(exc);
            }

            return result;
        }

        /// <summary>
        /// Récupération d'un utilisateur par son nom d'utilisateur
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public CContact GetUserByUsername(string username)
        {
            try
            {
                // The username match ignores case by lower-casing both sides, and only contacts
                // flagged IsUser are considered.
                CContact user = CContext.Database.Queryable<CContact>().Where(x => x.IsUser == true && x.UserInfos.Username.ToLower() == username.ToLower()).FirstOrDefault();

                if (user != null)
                {
                    return user;
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
            }

            // Null is returned both when no user matches and when the query throws, and the
            // exception is logged.
            return null;
        }


        /// <summary>
        /// Delegates the email match to the users query layer. As with the username lookup, null is
        /// returned when nothing is found or on error.
        /// </summary>
        public CContact GetUserByEmail(string email)
        {
            try
            {
                CContact user = CContext.Database.QueriesUsers.GetUserByEmail(email);

                if (user != null)
                {
                    return user;
                }
            }
            catch (Exception exc)
            {
                CLogger.Error(exc);
            }

            return null;
        }



    }
}
