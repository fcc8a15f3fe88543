/*
 * Fills in caller identity for an inbound queued call and then persists the call. The static
 * updateQueueSpeakerInfo works on one connection. It resolves up to three contacts through the
 * shared contacts controller: the first caller, the last redirecting party and the forwarding
 * party. When Resolve leaves a contact without a person GUID, it builds a placeholder with a fresh
 * GUID and one business phone entry. The caller is then turned into a CSpeaker and appended to the
 * connection's speaker list, and the call is saved only when that list starts with a non-null
 * speaker. Every exception is caught and traced, so callers get no error signal.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
    public partial class CGenericConnection : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Queue versione generico, lo mettiamo qui cosi lo lasciamo leggere a chi vuole
        /// </summary>
        public static void updateQueueSpeakerInfo(CGenericConnection genericConnexion)
        {
            ClTrace.WriteLine("updateQueueSpeakerInfo");
            //Prendi il queue speaker e vedi chi e, in base al numero dialato od al device chiamante applica nome e tel set
            try
            {
                // Only a connection whose user GUID equals its queue GUID is handled; any other
                // connection returns at once with nothing changed. These are string comparisons,
                // so two nulls pass here but are stopped by the next check.
                if (genericConnexion.m_userGuid != genericConnexion.m_queueGuid)
                    return;

                // Proceeds only for inbound calls with a non-empty queue GUID; outbound calls or a
                // missing queue GUID leave the connection untouched and nothing is saved.
                if (genericConnexion != null && genericConnexion.m_connectionDirection == EConnectionDirection.INBOUND && genericConnexion.m_queueGuid != null && genericConnexion.m_queueGuid != String.Empty)
                {
                    // The Guid constructor throws on a string that is not a valid GUID; the catch
                    // below then logs the message, and the rest of the update, including the save,
                    // is skipped.
                    Guid tmpQueueGuid = new Guid(genericConnexion.m_queueGuid);
                    // Branches on whether the queue supplied caller information. A non-null first
                    // queue speaker means the caller is looked up; otherwise the else branch gives
                    // the caller a fixed masked queue identity.
                    if (genericConnexion.p_genericQueueSpeakers != null && genericConnexion.p_genericQueueSpeakers.Length > 0 && genericConnexion.p_genericQueueSpeakers[0] != null)
                    {
                        genericConnexion.p_genericQueueSpeakers[0].m_needUpdate = false;
                        ClTrace.WriteLine("#Contact# updateQueueSpeakerInfo Renseigne le num de tel set en cours queue host/r : {0}/{1}", genericConnexion.m_deviceNumber, genericConnexion.p_genericQueueSpeakers[0].m_rawUserNumber);
                        // The caller contact is the first generic speaker, or null when that array
                        // is missing or empty, in which case the resolve and placeholder steps
                        // below are skipped.
                        CContact tmpContactSpeaker = (genericConnexion.p_genericSpeakers != null && genericConnexion.p_genericSpeakers.Length > 0) ? genericConnexion.p_genericSpeakers[0] : null;
                        if (tmpContactSpeaker != null)
                        {
                            // Resolve takes the contact by reference along with the public number,
                            // user GUID and domain GUID, so tmpContactSpeaker may refer to a
                            // different object afterwards. The lines below write to
                            // tmpContactSpeaker but read the PBX name, red-list flag and number
                            // from p_genericSpeakers[0].
                            CContext.Controllers.Contacts.Resolve(ref tmpContactSpeaker, genericConnexion.p_genericSpeakers[0].m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
                        }
                        // When Resolve leaves PersonGuid null, a placeholder identity is built.
                        // PersonGuid and Guid get the same new GUID, the last name comes from the
                        // PBX name if it has non-blank text, and one business phone entry is
                        // added.
                        if (tmpContactSpeaker != null && tmpContactSpeaker.PersonGuid == null)
                        {
                            tmpContactSpeaker.PersonGuid = Guid.NewGuid().ToString();
                            tmpContactSpeaker.Guid = tmpContactSpeaker.PersonGuid;
                            if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericSpeakers[0].m_PbxName))
                            {
                                tmpContactSpeaker.Lastname = genericConnexion.p_genericSpeakers[0].m_PbxName;
                            }
                            else
                            {
                                // Without a PBX name, the last name, first name and company are
                                // all blanked rather than left null.
                                tmpContactSpeaker.Lastname = string.Empty;
                                tmpContactSpeaker.Firstname = string.Empty;
                                tmpContactSpeaker.Company = string.Empty;
                            }
                            CContactInfo addr = new CContactInfo();
                            // For a red-listed caller the phone entry carries the masked-number
                            // text instead of the real number. The speaker's own public number is
                            // overwritten with the same text, so later reads of m_publicUserNumber
                            // see the masked text too.
                            if (genericConnexion.p_genericSpeakers[0].m_IsRedList)
                            {
                                addr.RedList = "RedList";
                                addr.Value = "Numéro masqué";
                                addr.RawValue = "Numéro masqué";
                                genericConnexion.p_genericSpeakers[0].m_publicUserNumber = "Numéro masqué";
                            }
                            else
                            {
                                addr.Value = genericConnexion.p_genericSpeakers[0].m_publicUserNumber;
                                addr.RawValue = genericConnexion.p_genericSpeakers[0].m_publicUserNumber;
                            }
                            addr.Type = EContactInfoType.BUSINESS_PHONE;
                            // Phones can be null, so the list is created first; otherwise the new
                            // entry is appended after any phones the contact already has.
                            if (tmpContactSpeaker.Phones == null)
                            {
                                tmpContactSpeaker.Phones = new List<CContactInfo>();
                            }
                            tmpContactSpeaker.Phones.Add(addr);
                        }

                        if (tmpContactSpeaker != null)
                        {
                            // Runs whether or not a placeholder was built, so the display name
                            // from getUserInfoName reflects the contact after the steps above.
                            genericConnexion.p_genericSpeakers[0].m_needUpdate = false;
                            genericConnexion.p_genericSpeakers[0].m_UserInfoName = getUserInfoName(genericConnexion.p_genericSpeakers[0]);
                        }
                        ClTrace.WriteLine("#Contact# updateQueueSpeakerInfo fin Renseigne le num de tel set en cours queue host/r/n : {0}/{1}/{2}", genericConnexion.m_deviceNumber, genericConnexion.p_genericQueueSpeakers[0].m_rawUserNumber ?? "", genericConnexion.p_genericQueueSpeakers[0].m_UserInfoName ?? "");
                    }
                    else
                    {//#Solution pour faire en sorte q'une queue sans callerinfo ne mette pas en erreur par la suite
                        // With no queue caller info, the first speaker is not resolved at all. Its
                        // flag is cleared, and it receives a fixed identity below.
                        if (genericConnexion.p_genericSpeakers != null && genericConnexion.p_genericSpeakers.Length > 0)
                        {
                            genericConnexion.p_genericSpeakers[0].m_needUpdate = false;
                        }

                        // Here tmpContactSpeaker is the same object as p_genericSpeakers[0],
                        // because no Resolve call can swap it.
                        CContact tmpContactSpeaker = (genericConnexion.p_genericSpeakers != null && genericConnexion.p_genericSpeakers.Length > 0) ? genericConnexion.p_genericSpeakers[0] : null;
                        CContactInfo addr = new CContactInfo();
                        // This entry is tagged "queue" in RedList and has no Type set, unlike the
                        // red-listed entries built in the other branches.
                        addr.RedList = "queue";
                        addr.Value = "Numéro masqué";
                        addr.RawValue = "Numéro masqué";

                        if (tmpContactSpeaker != null)
                        {
                            genericConnexion.p_genericSpeakers[0].m_publicUserNumber = "Numéro masqué";
                            // A fresh GUID is assigned unconditionally, replacing any PersonGuid
                            // the contact already had, and the last name is set to the fixed queue
                            // label.
                            tmpContactSpeaker.PersonGuid = Guid.NewGuid().ToString();
                            tmpContactSpeaker.Guid = tmpContactSpeaker.PersonGuid;
                            tmpContactSpeaker.Lastname = "file d'attente";
                            if (tmpContactSpeaker.Phones == null)
                            {
                                tmpContactSpeaker.Phones = new List<CContactInfo>();
                            }
                            tmpContactSpeaker.Phones.Add(addr);
                        }
                    }
                    // The list is created on demand so the Add below and the Count checks further
                    // down do not hit a null reference.
                    if (genericConnexion.m_speakers == null)
                    {
                        genericConnexion.m_speakers = new List<CSpeaker>();
                    }

                    // The speaker that getSpeakerFromContact builds from generic speaker 0 is
                    // appended without looking for an existing entry, so each call that reaches
                    // this point adds one more.
                    if (genericConnexion.getGenericSpeaker(0) != null)
                    {
                        CSpeaker tmpSpeaker = getSpeakerFromContact(genericConnexion.getGenericSpeaker(0), genericConnexion);
                        if (tmpSpeaker != null)
                        {
                            genericConnexion.m_speakers.Add(tmpSpeaker);//On ajoute le speaker
                        }
                    }
                    // The last redirected party is handled only when it is flagged for update and
                    // has a raw number; otherwise it is left as is, flag included.
                    if (genericConnexion.p_genericLastRedirectedSpeaker != null && genericConnexion.p_genericLastRedirectedSpeaker.m_needUpdate && !string.IsNullOrEmpty(genericConnexion.p_genericLastRedirectedSpeaker.m_rawUserNumber))
                    {
                        // The flag is cleared before Resolve runs, so an exception inside Resolve
                        // still leaves it cleared.
                        genericConnexion.p_genericLastRedirectedSpeaker.m_needUpdate = false;
                        ClTrace.WriteLine("#Contact# updateQueueSpeakerInfo Renseigne le num de tel initial en cours queue host/i : {0}/{1}", genericConnexion.m_deviceNumber, genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber);
                        // The placeholder steps match the caller's, but m_UserInfoName is not
                        // recomputed here, so the closing trace shows whatever value it already
                        // held.
                        CContact tmpContactSpeaker = genericConnexion.p_genericLastRedirectedSpeaker;
                        CContext.Controllers.Contacts.Resolve(ref tmpContactSpeaker, genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
                        if (tmpContactSpeaker != null && tmpContactSpeaker.PersonGuid == null)
                        {
                            tmpContactSpeaker.PersonGuid = Guid.NewGuid().ToString();
                            tmpContactSpeaker.Guid = tmpContactSpeaker.PersonGuid;
                            if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericLastRedirectedSpeaker.m_PbxName))
                            {
                                tmpContactSpeaker.Lastname = genericConnexion.p_genericLastRedirectedSpeaker.m_PbxName;
                            }
                            else
                            {
                                tmpContactSpeaker.Lastname = string.Empty;
                                tmpContactSpeaker.Firstname = string.Empty;
                                tmpContactSpeaker.Company = string.Empty;
                            }
                            CContactInfo addr = new CContactInfo();
                            if (genericConnexion.p_genericLastRedirectedSpeaker.m_IsRedList)
                            {
                                addr.RedList = "RedList";
                                addr.Value = "Numéro masqué";
                                addr.RawValue = "Numéro masqué";
                                genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber = "Numéro masqué";
                            }
                            else
                            {
                                addr.Value = genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber;
                                addr.RawValue = genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber;
                            }
                            addr.Type = EContactInfoType.BUSINESS_PHONE;
                            if (tmpContactSpeaker.Phones == null)
                            {
                                tmpContactSpeaker.Phones = new List<CContactInfo>();
                            }
                            tmpContactSpeaker.Phones.Add(addr);

                        }
                        ClTrace.WriteLine("#Contact# updateQueueSpeakerInfo fin Renseigne le num de tel initial en cours queue host/r/n : {0}/{1}/{2}", genericConnexion.m_deviceNumber, genericConnexion.p_genericLastRedirectedSpeaker.m_rawUserNumber ?? "", genericConnexion.p_genericLastRedirectedSpeaker.m_UserInfoName ?? "");

                    }
                    // For the forwarding party, the flag is cleared on both paths. A forwarded
                    // speaker without a raw number therefore stops being marked for update after
                    // this call.
                    if (genericConnexion.p_genericForwardedSpeaker != null)
                    {
                        if (genericConnexion.p_genericForwardedSpeaker.m_needUpdate && !string.IsNullOrEmpty(genericConnexion.p_genericForwardedSpeaker.m_rawUserNumber))
                        {
                            ClTrace.WriteLine("#Contact# updateQueueSpeakerInfo Renseigne le num de call forward en cours queue host/f : {0}/{1}", genericConnexion.m_deviceNumber, genericConnexion.p_genericForwardedSpeaker);
                            CContact tmpContactSpeaker = genericConnexion.p_genericForwardedSpeaker;
                            CContext.Controllers.Contacts.Resolve(ref tmpContactSpeaker, genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
                            // Builds the same placeholder as for the caller when Resolve leaves
                            // PersonGuid null, including masking of a red-listed number.
                            if (tmpContactSpeaker.PersonGuid == null)
                            {
                                tmpContactSpeaker.PersonGuid = Guid.NewGuid().ToString();
                                tmpContactSpeaker.Guid = tmpContactSpeaker.PersonGuid;
                                if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericForwardedSpeaker.m_PbxName))
                                {
                                    tmpContactSpeaker.Lastname = genericConnexion.p_genericForwardedSpeaker.m_PbxName;
                                }
                                else
                                {
                                    tmpContactSpeaker.Lastname = string.Empty;
                                    tmpContactSpeaker.Firstname = string.Empty;
                                    tmpContactSpeaker.Company = string.Empty;
                                }
                                CContactInfo addr = new CContactInfo();
                                if (genericConnexion.p_genericForwardedSpeaker.m_IsRedList)
                                {
                                    addr.RedList = "RedList";
                                    addr.Value = "Numéro masqué";
                                    addr.RawValue = "Numéro masqué";
                                    genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber = "Numéro masqué";
                                }
                                else
                                {
                                    addr.Value = genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber;
                                    addr.RawValue = genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber;
                                }
                                addr.Type = EContactInfoType.BUSINESS_PHONE;
                                if (tmpContactSpeaker.Phones == null)
                                {
                                    tmpContactSpeaker.Phones = new List<CContactInfo>();
                                }
                                tmpContactSpeaker.Phones.Add(addr);
                            }
                            genericConnexion.p_genericForwardedSpeaker.m_needUpdate = false;
                            // The display name is recomputed only after the placeholder step, so
                            // it is derived from the contact as completed above.
                            genericConnexion.p_genericForwardedSpeaker.m_UserInfoName = getUserInfoName(genericConnexion.p_genericForwardedSpeaker);
                            ClTrace.WriteLine("#Contact# updateQueueSpeakerInfo fin Renseigne le num de call forward en cours queue host/r/n : {0}/{1}/{2}", genericConnexion.m_deviceNumber, genericConnexion.p_genericForwardedSpeaker.m_rawUserNumber ?? "", genericConnexion.p_genericForwardedSpeaker.m_UserInfoName ?? "");
                        }
                        else
                            genericConnexion.p_genericForwardedSpeaker.m_needUpdate = false;

                    }
                    // The ?. and ?? fallbacks log empty text or false for missing values. The last
                    // argument is the same test that gates the save below.
                    CLogger.Debug("#Contact# updateQueueSpeakerInfo m_deviceNumber {0} m_connectionId {1} m_currentState: {2}, m_IsSave: {3}, m_speakers existance: {4}",
                        genericConnexion?.m_deviceNumber ?? "",
                        genericConnexion?.m_connectionId ?? "",
                        genericConnexion?.m_currentState.ToString() ?? "",
                        genericConnexion?.m_IsSaved ?? false,
                        (genericConnexion.m_speakers.Count >= 1 && genericConnexion.m_speakers[0] != null)

                    );
                    //ATTENTION Blindage depuis les traces : Il arrive que m_speakers soit = à 0 cela provoque une erreur
                    if (genericConnexion.m_speakers.Count >= 1 && genericConnexion.m_speakers[0] != null)
                    {
                        // The save path depends on state. A connection not yet saved gets a full
                        // save under the BLENDED application. An already saved one goes to
                        // SaveInterceptCallQueue only while CONNECTED, and any other saved state
                        // is not written again here.
                        if (!genericConnexion.m_IsSaved)
                        {
                            save(genericConnexion, false, EApplication.BLENDED, null);
                        }
                        else
                        if (genericConnexion.m_currentState == EConnectionState.CONNECTED)
                        {
                            SaveInterceptCallQueue(genericConnexion);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including one from a malformed queue GUID, ends the update at the
                // failing step. Changes made before that point stay in place, and the caller is
                // not told.
                ClTrace.WriteLine("#Contact# updateQueueSpeakerInfo Renseigne erreur dans update_QueueSpeaker e.Message : {0}", e.Message);
            }
        }
    }
}
