/*
 * Exposes service operations that divert, hold, intercept and place calls for an authenticated
 * session. Most operations follow the same chain: InitContext resolves the session from the token,
 * InitDeviceContext selects the monitor for the target device, IsUserAuthorized and IsMyDevice
 * gate access, the numbers are normalized or resolved, and then the call goes to activeMonitor.
 * activeMonitor, currentContact, currentToken, DeviceNumber and OutboundNumber are instance state
 * that these init calls rewrite. For that reason, several methods save activeMonitor, switch to
 * another device's context and then restore it. Results are the monitor's enum code cast to int,
 * or an EError code when a check fails.
 */
using Telvirex.TWS.Toolkit;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.Caching;
using System.ServiceModel;
using System.ServiceModel.Web;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace TWS_ToolkitWebSvc
{
    public partial class TWS_ToolkitWebSvc : IToolkitWebSvc
    {
        /// <summary>
        /// Diverts the queued call szCall from szDevice to szTo. Before the divert, it briefly
        /// loads the destination's context so that its monitor can be told to auto-answer the call
        /// coming from szDevice. The divert itself then runs on the device's own monitor.
        /// </summary>
        public int TWS_DivertCallFromQueue(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            // A token that cannot be resolved to a session ends the request with
            // EER_NO_OPENED_CONNEXION before any device lookup.
            if (!InitContext(tokenGuid, false, EWhereToExecute.None).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
            var lContext = InitDeviceContext(szDevice, TWS_Constants.EGuidType.EGT_Device);
            // The context error text is parsed back into an EError value, so callers get a numeric
            // code rather than the message.
            if (!lContext.Ok)
                return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));

            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);
            // If the device context loaded no monitor, the method returns -1 instead of an EError
            // code.
            if (activeMonitor == null)
                return(-1);

            szDevice = NormalizeNumber(szDevice);
            // A configured outbound number that differs from the device number replaces the
            // requested destination completely, so the szTo argument is discarded in that case.
            if (!string.IsNullOrEmpty(OutboundNumber) && OutboundNumber != DeviceNumber)
                szTo = OutboundNumber;
            szTo = TWS_ResolveNumber(szDevice, szTo);
            // The device's monitor is saved here because reloading the context for szTo below
            // overwrites activeMonitor.
            var lTmpMonitor = activeMonitor;

            // Clearing activeMonitor and ContextLoaded makes the next InitDeviceContext load
            // afresh. The null check after it then reflects the destination's monitor and not the
            // stale one.
            activeMonitor = null;
            ContextLoaded = false;

            
            // The domain comes from the current contact, or from PendingUserGuid when no contact
            // is loaded. The auto-answer request is only sent when the destination context loads
            // and yields a monitor; otherwise the divert still proceeds without it.
            if (InitDeviceContext(currentContact != null ? currentContact.DomainGuid : PendingUserGuid, szTo, EWhereToExecute.None).Ok && activeMonitor != null)
                activeMonitor.AutoAnswerCallFrom(szTo, szDevice);

            // The original monitor is restored whether or not the destination context loaded, so
            // the divert is always issued on the source device's monitor.
            activeMonitor = lTmpMonitor;
            CLogger.Debug("TWS_DivertCallFromQueue Call: {0}, Device : {1}, To: {2}", szCall, szDevice, szTo);
            return (int)activeMonitor.DivertCallFromQueue(szCall, szDevice, szTo);
        }

        /// <summary>
        /// Same flow as TWS_DivertCallFromQueue, but szCaller is also passed to the destination's
        /// auto-answer request. The divert itself does not use szCaller.
        /// </summary>
        public int TWS_DivertCallFromQueue2(string tokenGuid, string szCall, string szDevice, string szTo, string szCaller)
        {
            if (!InitContext(tokenGuid, false, EWhereToExecute.None).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
            var lContext = InitDeviceContext(szDevice, TWS_Constants.EGuidType.EGT_Device);
            if (!lContext.Ok)
                return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));

            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);
            if (activeMonitor == null)
                return (-1);

            szDevice = NormalizeNumber(szDevice);
            if (!string.IsNullOrEmpty(OutboundNumber) && OutboundNumber != DeviceNumber)
                szTo = OutboundNumber;
            szTo = TWS_ResolveNumber(szDevice, szTo);
            var lTmpMonitor = activeMonitor;

            activeMonitor = null;
            ContextLoaded = false;

            // The nested ifs behave the same as the combined condition in the first variant.
            if (InitDeviceContext(currentContact != null ? currentContact.DomainGuid : PendingUserGuid, szTo, EWhereToExecute.None).Ok)
                if (activeMonitor != null)
                    activeMonitor.AutoAnswerCallFrom2(szTo, szDevice, szCaller);

            activeMonitor = lTmpMonitor;
            CLogger.Debug("TWS_DivertCallFromQueue Call: {0}, Device : {1}, To: {2}", szCall, szDevice, szTo);
            return (int)activeMonitor.DivertCallFromQueue(szCall, szDevice, szTo);
        }

        /// <summary>
        /// Permet de rediriger un appel en cours.
        /// </summary>
        public int TWS_DivertCallActive(string tokenGuid, string szDevice, string szTo)
        {
            // Diverts the call currently active on szDevice to szTo.
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            // The device context is only loaded from the token's domain when a token object
            // exists; otherwise whatever context InitContext set up is used.
            if (currentToken != null)
            {
                //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
            }

            // Both checks must pass: the user must be authorized for szDevice and the device must
            // belong to the session.
            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (!IsMyDevice(szDevice))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            // Saved so the current monitor can be put back if loading a context for szDevice fails
            // below.
            var lTmpMonitor = activeMonitor;

            //If the Device Number provided is not the default Device
            //Now that we have found the user from the device, the context should be initilized with it.
            if (szDevice != DeviceNumber && !SkipAuthorization && currentContact != null && currentContact.Devices[0].Number != "0000")
            {
                // When szDevice is not the session's default device, a context keyed on szDevice
                // as a device GUID is tried. If it fails or gives no monitor, the saved monitor is
                // reinstated, so activeMonitor is only replaced by a usable one.
                activeMonitor = null;
                if (!InitDeviceContext(szDevice, TWS_Constants.EGuidType.EGT_Device).Ok || activeMonitor == null)
                    activeMonitor = lTmpMonitor;
            }
            
            szDevice = NormalizeNumber(szDevice);
            // By default the destination is passed through unchanged. It is resolved relative to
            // szDevice only when the monitor is neither a CSipTLKMonitor nor the default monitor.
            var szCalledId = szTo;

            // The domain is captured here for StartControlThread after the divert.
            var lDomain = currentContact != null ? currentContact.DomainGuid : PendingUserGuid;
            //Quand on a DivertCallFromQueue on ne connais pas le Device ID
            //On passe par un Monitor de type SIPTLK
            if (activeMonitor != null &&
                (!(activeMonitor is Telvirex.TWS.Toolkit.CSipTLKMonitor)) && 
                activeMonitor != defaultMonitor)
                szCalledId = TWS_ResolveNumber(szDevice, szTo);

            CLogger.Debug("DivertCallActive szCaller: " + szCalledId + " szTo: " + szTo + " agentNumber: " + szDevice);
            // The monitor is checked for null only after the log line, so the log still records
            // the attempt.
            if (activeMonitor == null)
                return Convert.ToInt32(EError.EER_INTERNAL);
            var lRet = activeMonitor.DivertCallActive(szDevice, szCalledId);
            // The control thread is started for the domain after the divert whatever code the
            // monitor returned.
            StartControlThread(lDomain);
            return (int)lRet;
        }

        /// <summary>
        /// Diverts the queued call on szDevice to szTo. It uses the same context, authorization and
        /// resolution steps as TWS_DivertCallActive, but ends with the monitor's DivertCallQueued.
        /// </summary>
        public int TWS_DivertCallQueued(string tokenGuid, string szDevice, string szTo)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            if (currentToken != null)
            {
                //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
            }

            //Now that we have found the user from the device, the context should be initilized with it.

            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (!IsMyDevice(szDevice))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            var lTmpMonitor = activeMonitor;

            //If the Device Number provided is not the default Device
            if (szDevice != DeviceNumber && !SkipAuthorization &&
                currentContact != null && currentContact.Devices[0].Number != "0000")
            {
                activeMonitor = null;
                // If the context for szDevice fails or has no monitor, the previous monitor is put
                // back.
                if (!InitDeviceContext(szDevice, TWS_Constants.EGuidType.EGT_Device).Ok || activeMonitor == null)
                    activeMonitor = lTmpMonitor;
            }

            szDevice = NormalizeNumber(szDevice);
            var szCalledId = szTo;
            var lDomain = currentContact != null ? currentContact.DomainGuid : PendingUserGuid;
            //Quand on a DivertCallFromQueue on ne connaît pas le Device ID
            //On passe par un Monitor de type SIPTLK
            if (activeMonitor != null &&
                (!(activeMonitor is Telvirex.TWS.Toolkit.CSipTLKMonitor)) &&
                activeMonitor != defaultMonitor)
                szCalledId = TWS_ResolveNumber(szDevice, szTo);

            CLogger.Debug("DivertCallQueued szCaller: " + szCalledId + " szTo: " + szTo + " agentNumber: " + szDevice);
            // The monitor's result is returned as an int after the control thread is started for
            // the captured domain.
            var lRet = activeMonitor.DivertCallQueued(szDevice, szCalledId);
            StartControlThread(lDomain);
            return (int)lRet;
        }

        /// <summary>
        /// Diverts the queued call on the session's default device. It performs no device context
        /// loading or per-device authorization beyond InitContext.
        /// </summary>
        public int TWS_DivertCallQueuedByDefaultDevice(string tokenGuid, string szTo)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);


            // Without a default device number there is nothing to divert from, so the method
            // reports EER_MISSING_PARAMETER_IPCC.
            if (string.IsNullOrEmpty(DeviceNumber))
                return Convert.ToInt32(EError.EER_MISSING_PARAMETER_IPCC);

            var szCalledId = szTo;
            var lDomain = currentContact != null ? currentContact.DomainGuid : PendingUserGuid;

            // Resolution is done relative to DeviceNumber, and only for monitors that are neither
            // CSipTLKMonitor nor the default monitor.
            if (activeMonitor != null &&
                (!(activeMonitor is Telvirex.TWS.Toolkit.CSipTLKMonitor)) &&
                activeMonitor != defaultMonitor)
                szCalledId = TWS_ResolveNumber(DeviceNumber, szTo);

            CLogger.Debug("DivertCallQueued szCaller: " + szCalledId + " szTo: " + szTo + " agentNumber: " + DeviceNumber);
            // When no monitor is loaded the result is EER_INTERNAL, and the control thread is not
            // started.
            if (activeMonitor == null)
                return Convert.ToInt32(EError.EER_INTERNAL);
            var lRet = activeMonitor.DivertCallQueued(DeviceNumber, szCalledId);
            StartControlThread(lDomain);
            return (int)lRet;
        }

        /// <summary>
        /// Diverts the specific call szCall on szDevice to szTo through the monitor's DivertCall.
        /// The context, authorization and number resolution steps match TWS_DivertCallActive.
        /// </summary>
        public int TWS_DivertQueueCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            if (currentToken != null)
            {
                //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
            }

            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (!IsMyDevice(szDevice))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            var lTmpMonitor = activeMonitor;

            //If the Device Number provided is not the default Device
            if (szDevice != DeviceNumber && !SkipAuthorization &&
                currentContact != null && currentContact.Devices[0].Number != "0000")
            {
                activeMonitor = null;
                // The device's own context is tried first; the saved monitor is kept if it gives
                // none.
                if (!InitDeviceContext(szDevice, TWS_Constants.EGuidType.EGT_Device).Ok || activeMonitor == null)
                    activeMonitor = lTmpMonitor;
            }
            
            szDevice = NormalizeNumber(szDevice);
            var szCalledId = szTo;
            var lDomain = currentContact != null ? currentContact.DomainGuid : PendingUserGuid;

            //Quand on a DivertCallFromQueue on ne connaît pas le Device ID
            //On passe par un Monitor de type SIPTLK
            if (activeMonitor != null &&
                (!(activeMonitor is Telvirex.TWS.Toolkit.CSipTLKMonitor)) &&
                activeMonitor != defaultMonitor)
                szCalledId = TWS_ResolveNumber(szDevice, szTo);

            CLogger.Debug("DivertQueueCall szCaller: " + szCalledId + " szTo: " + szTo + " agentNumber: " + szDevice);
            // Unlike the active and queued variants, the call identifier szCall is passed along so
            // the monitor diverts that call specifically.
            var lRet = activeMonitor.DivertCall(szCall, szDevice, szCalledId);
            StartControlThread(lDomain);
            return (int)lRet;
        }

        /// <summary>
        /// Puts the call identified by szCall on szDevice on hold, once the context and both
        /// authorization checks pass.
        /// </summary>
        public int TWS_HoldCall(string tokenGuid, string szCall, string szDevice)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            if (currentToken != null)
            {
                //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
            }

            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (!IsMyDevice(szDevice))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            return (int)activeMonitor.HoldCall(szCall, szDevice);
        }

        /// <summary>
        /// Puts whatever call is active on szDevice on hold. It uses the same context and
        /// authorization sequence as TWS_HoldCall, but no call identifier is given.
        /// </summary>
        public int TWS_HoldCallActive(string tokenGuid, string szDevice)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            if (currentToken != null)
            {
                //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
            }

            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (!IsMyDevice(szDevice))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            return (int)activeMonitor.HoldCallActive(szDevice);
        }

        /// <summary>
        /// Holds the active call on the session's default device. It does no per-device
        /// authorization beyond InitContext.
        /// </summary>
        public int TWS_HoldCallActiveByDefaultDevice(string tokenGuid)
        {
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);


            // An empty default device number yields EER_MISSING_PARAMETER_IPCC before the monitor
            // is used.
            if (string.IsNullOrEmpty(DeviceNumber))
                return Convert.ToInt32(EError.EER_MISSING_PARAMETER_IPCC);

            return (int)activeMonitor.HoldCallActive(DeviceNumber);
        }

        /// <summary>
        /// Intercepts a call for szDevice from szTo. When there is no token object and szTo belongs
        /// to a contact on a different line type, it switches to that contact's context and swaps
        /// the two numbers, then diverts the active call instead of intercepting it.
        /// </summary>
        public int TWS_InterceptCall(string tokenGuid, string szDevice, string szTo)
        {
            int lRes;
            bool bIsForIpcx = false;

            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            // The session's own monitor is kept because the cross-line branch replaces
            // activeMonitor with the other contact's monitor. The saved one is still needed for
            // the auto-answer request.
            var lBackupMonitor = activeMonitor;
            // The lookup runs before any device context is loaded, so it searches the domain of
            // the contact set by InitContext, or PendingUserGuid.
            var lContacts = CContext.Controllers.Contacts.GetByPhoneNumber(szTo, currentContact != null ? currentContact.DomainGuid : PendingUserGuid);

            if (currentToken != null)
            {
                //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
            }
            else if (lContacts != null && lContacts.Length > 0 && lContacts[0] != null && !IsSameLineType(lContacts[0], currentContact))
            {
                //Le demandeur doit avoir les droits sur son propre device avant de basculer sur le device IPCX
                if (!IsUserAuthorized(tokenGuid, szDevice, false))
                    return Convert.ToInt32(EError.EER_DENIED_ACCESS);

                // Ownership of the caller's own device is checked before switching, so a user can
                // only act for another line after proving rights on their own device.
                if (!IsMyDevice(szDevice))
                    return Convert.ToInt32(EError.EER_DENIED_ACCESS);

                // This branch is taken when IsSameLineType returns false. That includes the case
                // where it hit an exception, because it returns false then.
                bIsForIpcx = true;
                // The context is loaded from the other contact's domain and number, with that
                // contact passed in, so activeMonitor and the related state now belong to that
                // contact.
                var lContext = InitDeviceContext(lContacts[0].DomainGuid, szTo, EWhereToExecute.None, lContacts[0]);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));

                //On permute les devices source et dest pour le GameOver dans le Cas ou on Kick 
                //une SIP phone d'un IPCX à l'autre
                (szTo, szDevice) = (szDevice, szTo);

                //On récupère le token du device IPCX
                var lTmpTok = CContext.Controllers.Tokens.GetTokenByUser(lContacts[0].Guid);
                // When the other contact has no token, the original tokenGuid is kept for the
                // checks below.
                if (lTmpTok != null)
                    tokenGuid = lTmpTok.Guid;
            }

            // These checks run on the possibly swapped szDevice and the possibly replaced token.
            // Example: szDevice "201" and szTo "301" become szDevice "301" and szTo "201", so the
            // checks apply to 301.
            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (!IsMyDevice(szDevice))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            // A configured outbound number that differs from the device number stops the
            // interception with the value -29.
            if (!string.IsNullOrEmpty(OutboundNumber) && OutboundNumber != DeviceNumber)
                return- 29;
            string szCaller = string.Empty;         // not using normalized
            // The empty assignment above is overwritten at once, so szCaller is always the
            // normalized szTo.
            szCaller = NormalizeNumber(szTo);    // using normalized
            if (!bIsForIpcx)
                lRes = (int)activeMonitor.InterceptCall(szDevice, szCaller);
            else
            {
                // In the swapped example, the saved monitor receives AutoAnswerCallFrom("201",
                // "301"). Then the other contact's monitor diverts the active call on "301" to
                // "201".
                if (lBackupMonitor != null)
                    lBackupMonitor.AutoAnswerCallFrom(szCaller, szDevice);
                lRes = (int)activeMonitor.DivertCallActive(szDevice, szCaller);
            }
            return lRes;
        }

        /// <summary>
        /// Compares the first device of two contacts. When neither has a PbxLinkGuid (both null or
        /// whitespace), only the protocols must match; otherwise the protocols and the exact
        /// PbxLinkGuid strings must both match. For example, equal protocols with links "A" and
        /// null give false. Any exception, including one raised by the log call on a null contact
        /// or an empty device list, is logged and false is returned.
        /// </summary>
        private bool IsSameLineType(TWS_Database.CContact c, TWS_Database.CContact e)
        {
            bool bIsMatch = false;
            try
            {
                CLogger.Info("c:d0 {0}, e:d0 {1}", c.Devices[0], e.Devices[0]);
                if (c != null && c.Devices[0] != null && e != null && e.Devices[0] != null)
                {
                    var cDev = c.Devices[0];
                    var eDev = e.Devices[0];

                    // Null and whitespace-only link values both count as absent here. In the else
                    // branch, however, the links are compared as plain strings.
                    if (String.IsNullOrWhiteSpace(cDev.PbxLinkGuid) && String.IsNullOrWhiteSpace(eDev.PbxLinkGuid))
                        bIsMatch = cDev.Protocole == eDev.Protocole;
                    else
                        bIsMatch = cDev.Protocole == eDev.Protocole && cDev.PbxLinkGuid == eDev.PbxLinkGuid;
                    CLogger.Info(" cDev.Protocole:{0} eDev.Protocole:{1} cDev.PbxLinkGuid:{2} eDev.PbxLinkGuid:{3} bIsMatch:{4}",
                        cDev.Protocole, eDev.Protocole, cDev.PbxLinkGuid, eDev.PbxLinkGuid, bIsMatch.ToString());

                }
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
            }
            return bIsMatch;
        }

        /// <summary>
        /// Intercepts a call for the default device. It switches to the other contact's context
        /// when szTo belongs to a contact on a different line type, and then diverts instead of
        /// intercepting.
        /// </summary>
        public int TWS_InterceptCallByDefaultDevice(string tokenGuid, string szTo)
        {
            bool bIsForIpcx = false;

            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);
            // The default device's monitor is saved before a possible context switch, so it can
            // still be asked to auto-answer.
            var lDevMonitor = activeMonitor;
            var lContacts = CContext.Controllers.Contacts.GetByPhoneNumber(szTo, currentContact != null ? currentContact.DomainGuid : PendingUserGuid);

            if (lContacts != null && lContacts.Length > 0 && lContacts[0] != null && !IsSameLineType(lContacts[0], currentContact))
            {
                bIsForIpcx = true;
                // DeviceNumber is read before InitDeviceContext changes the context. The calls
                // below read DeviceNumber again after the switch.
                var szToSwitch = DeviceNumber;
                var lContext = InitDeviceContext(lContacts[0].DomainGuid, szTo, EWhereToExecute.None, lContacts[0]);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
                // In the cross-line case the number passed on as szCaller becomes the saved
                // default device number rather than szTo.
                szTo = szToSwitch;
            }

            string szCaller = string.Empty;         // not using normalized
            szCaller = NormalizeNumber(szTo);    // using normalized

            if (!bIsForIpcx)
            {
                // With no line-type change, the default device intercepts the call from the
                // normalized szTo.
                return (int)activeMonitor.InterceptCall(DeviceNumber, szCaller);
            }
            else
            {
                if (lDevMonitor != null)
                    lDevMonitor.AutoAnswerCallFrom(szCaller, DeviceNumber);
                return (int)activeMonitor.DivertCallActive(DeviceNumber, szCaller);
            }
            
        }


        /// <summary>
        /// Places a call to szTo. When the device has an active call object that is an established
        /// consultation, it issues a consultation call instead of a new call. When DeviceNumber is
        /// not "0000" and authorization is not skipped, DeviceNumber is used as the calling device
        /// and szDevice is ignored; otherwise szDevice is used.
        /// </summary>
        public int EvriTia(string tokenGuid, string szDevice, string szTo)
        {
            // This and the device context load use EWhereToExecute.IfSIPCallAnswerFromCaller
            // instead of None.
            if (!InitContext(tokenGuid, true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            if (currentToken != null)
            {
                //Test what context shall be used to execute the function in PBXLink context adn Device information is this one is available 
                var lContext = InitDeviceContext(currentToken.DomainGuid, szDevice, EWhereToExecute.IfSIPCallAnswerFromCaller);
                if (!lContext.Ok)
                    return Convert.ToInt32(TWS_Constants.EErrorParser.Parse(lContext.ErrorMessage));
            }

            if (!IsUserAuthorized(tokenGuid, szDevice, false))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (!IsMyDevice(szDevice))
                return Convert.ToInt32(EError.EER_DENIED_ACCESS);

            if (DeviceNumber != "0000" && !SkipAuthorization)
            {
                // With an outbound number different from the device number, the call becomes a
                // two-leg transfer: the outbound number is called first, then szTo.
                if (!string.IsNullOrEmpty(OutboundNumber) && OutboundNumber != DeviceNumber)
                    return EvriTiabackByDefaultDevice(tokenGuid, OutboundNumber, szTo);
                else
                {
                    // Here the destination is resolved with the token as first argument, not a
                    // device number as in the divert methods.
                    string szCallee = TWS_ResolveNumber(tokenGuid, szTo);

                    Telvirex.TWS.GenericClass.CGenericCCo lCCo = activeMonitor.GetActiveCCo(DeviceNumber);
                    if (lCCo == null)
                        return (int)activeMonitor.MakeCall(DeviceNumber, szCallee);
                    else
                    {
                        // A consultation call is only used for a consultation or
                        // instantaneous-monitoring call object whose state is
                        // CCO_CONSULTATION_ESTABLISHED. Every other case makes a plain call.
                        if (lCCo.m_ccoType == TWS_Constants.ECCoType.CCO_CONSULTATION || lCCo.m_ccoType == TWS_Constants.ECCoType.CCO_INSTANTANEOUS_MONITORING)
                        {
                            if (lCCo.m_ccoState == TWS_Constants.ECCoState.CCO_CONSULTATION_ESTABLISHED)
                                return (int)activeMonitor.ConsultationCallActive(DeviceNumber, szCallee);
                            else
                                return (int)activeMonitor.MakeCall(DeviceNumber, szCallee);
                        }
                        else
                            return (int)activeMonitor.MakeCall(DeviceNumber, szCallee);
                    }
                }
            }
            else
            {
                string szCallee = TWS_ResolveNumber(tokenGuid, szTo);

                Telvirex.TWS.GenericClass.CGenericCCo lCCo = activeMonitor.GetActiveCCo(szDevice);
                if (lCCo == null)
                    return (int)activeMonitor.MakeCall(szDevice, szCallee);
                else
                {
                    if (lCCo.m_ccoType == TWS_Constants.ECCoType.CCO_CONSULTATION || lCCo.m_ccoType == TWS_Constants.ECCoType.CCO_INSTANTANEOUS_MONITORING)
                    {
                        if (lCCo.m_ccoState == TWS_Constants.ECCoState.CCO_CONSULTATION_ESTABLISHED)
                        {

                            // Example: an established consultation whose first connection is
                            // outgoing and disconnected gets a new MakeCall rather than
                            // ConsultationCallActive. The first connection must exist, or indexing
                            // it throws.
                            if (lCCo.m_Connections[0].m_currentState == TWS_Constants.EConnectionState.CS_DISCONNECTED &&
                                lCCo.m_Connections[0].m_connectionDirection == TWS_Constants.EConnectionDirection.EDIRECTION_OUTGOING)
                            {
                                return (int)activeMonitor.MakeCall(szDevice, szCallee);
                            }
                            else
                                return (int)activeMonitor.ConsultationCallActive(szDevice, szCallee);
                        }
                        else
                            return (int)activeMonitor.MakeCall(szDevice, szCallee);
                    }
                    else
                        return (int)activeMonitor.MakeCall(szDevice, szCallee);
                }
            }
        }

        /// <summary>
        /// In EvriTia the device has to be provided to specify which device should make the call. 
        /// In EvriTiaByDefaultDevice we use the device already known as DeviceNumber. 
        /// </summary>
        public int EvriTiaByDefaultDevice(string tokenGuid, string szTo)
        {
            // Places a call to szTo from the session's default device. When the user's
            // do-not-disturb presence is active and busy testing is enabled, it first sends a
            // mobile event and returns 20 instead of calling.
            if (!InitContext(tokenGuid, true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            if (activeMonitor == null)
                return Convert.ToInt32(EError.EER_INTERNAL);

            if (!string.IsNullOrEmpty(tokenGuid) && !string.IsNullOrEmpty(szTo))
            {
                // The busy test only applies to numbers longer than the internal length. That
                // length is 7 with no dialing plan, or the plan's InternalLength. Example:
                // InternalLength 4 makes "0612345678" (10 digits) eligible, but "1234" (4) is not
                // eligible.
                int lDialMinLen = 7;
                CDialingPlan dp = null;
                if (currentContact != null)
                {
                    dp = CContext.Controllers.DialingPlan.GetByDomain(currentContact.DomainGuid);
                    if (dp != null)
                    {
                        lDialMinLen = dp.InternalLength;
                    }
                }
                if (szTo.Length > lDialMinLen)
                {
                    // The user comes from the token, and the test needs a non-empty presence
                    // result and the TWS_PARAMETERS_TEST_BUSY_ON_START_CALL parameter set for that
                    // user. The parameter defaults to false.
                    var usr = CContext.Controllers.Tokens.GetUserByToken(tokenGuid);
                    var lActualPresence = CContext.Controllers.Contacts.GetContactActualPresence(usr.Guid);
                    if (lActualPresence != null && lActualPresence.Ok && lActualPresence.Result != null && lActualPresence.Result.Length > 0
                        && CContext.Controllers.Parameters.GetValue<bool>("TWS_PARAMETERS_TEST_BUSY_ON_START_CALL", false, usr.Guid)
                        && !string.IsNullOrEmpty(szTo))
                    {
                        // Only the first presence whose Id starts with PRESENCE_DND is looked at.
                        // The call is blocked only when its StatusBusy is exactly "ACTIVE".
                        var bConfSipBusy = lActualPresence.Result.FirstOrDefault(p => p.Id.StartsWith("PRESENCE_DND") == true);
                        if (bConfSipBusy != null && bConfSipBusy.StatusBusy == "ACTIVE")
                        {
                            Telvirex.TWS.GenericClass.CGenericMessageEvent msg = new Telvirex.TWS.GenericClass.CGenericMessageEvent("DecroukCalledFromTWS", "TWS_PARAMETERS_TEST_BUSY_ON_START_CALL", "Token : " + tokenGuid + " call to : " + szTo + " Clôture du nodered");
                            Telvirex.TWS.GenericClass.CGenericEvent Xevnt = new Telvirex.TWS.GenericClass.CGenericEvent(usr.Guid, CContext.Controllers.Tokens.MOBILE_TOKEN, String.Empty, msg);
                            // The event goes to the user under the mobile token. The method then
                            // returns 20 without calling StartControlThread.
                            EventProvider.sendGenericEvent(Xevnt);
                            return 20;
                        }
                    }
                }
            }


            if (!string.IsNullOrEmpty(OutboundNumber) && OutboundNumber != DeviceNumber)
            {
                // As in EvriTia, a differing outbound number turns the request into a two-leg
                // transfer through that number.
                return EvriTiabackByDefaultDevice(tokenGuid, OutboundNumber, szTo);
            }
            else
            {
                string szCallee = szTo;
                var lDomain = currentContact != null ? currentContact.DomainGuid : PendingUserGuid;
                // The destination is resolved with the token only when the monitor is neither a
                // CSipTLKMonitor nor the default monitor; otherwise szTo is dialed as given.
                if (activeMonitor != null &&
                (!(activeMonitor is Telvirex.TWS.Toolkit.CSipTLKMonitor)) &&
                    activeMonitor != defaultMonitor)
                    szCallee = TWS_ResolveNumber(tokenGuid, szTo);

                CLogger.Debug("EvriTiaByDefaultDevice szCaller: " + szCallee + " szTo: " + szTo + " agentNumber: " + DeviceNumber);
                int lRes = -1;
                // The choice between MakeCall and ConsultationCallActive follows the same rules as
                // the szDevice branch of EvriTia. This includes a new call when the first
                // connection is outgoing and disconnected.
                Telvirex.TWS.GenericClass.CGenericCCo lCCo = activeMonitor.GetActiveCCo(DeviceNumber);
                if (lCCo == null)
                    lRes = (int)activeMonitor.MakeCall(DeviceNumber, szCallee);
                else
                {
                    if (lCCo.m_ccoType == TWS_Constants.ECCoType.CCO_CONSULTATION || lCCo.m_ccoType == TWS_Constants.ECCoType.CCO_INSTANTANEOUS_MONITORING)
                    {
                        if (lCCo.m_ccoState == TWS_Constants.ECCoState.CCO_CONSULTATION_ESTABLISHED)
                        {

                            if (lCCo.m_Connections[0].m_currentState == TWS_Constants.EConnectionState.CS_DISCONNECTED &&
                                lCCo.m_Connections[0].m_connectionDirection == TWS_Constants.EConnectionDirection.EDIRECTION_OUTGOING)
                            {
                                lRes = (int)activeMonitor.MakeCall(DeviceNumber, szCallee);
                            }
                            else
                                lRes = (int)activeMonitor.ConsultationCallActive(DeviceNumber, szCallee);
                        }
                        else
                            lRes = (int)activeMonitor.MakeCall(DeviceNumber, szCallee);
                    }
                    else
                        lRes = (int)activeMonitor.MakeCall(DeviceNumber, szCallee);
                }

                // The control thread is started for the domain after any call attempt on this
                // path, whatever result the monitor gave.
                StartControlThread(lDomain);
                return lRes;
            }
        }

        /// <summary>
        /// In EvriTiabackByDefaultDevice the default device calls the first number, then the second one. 
        /// </summary>
        public int EvriTiabackByDefaultDevice(string tokenGuid, string szNum1, string szNum2)
        {
            // When reached from EvriTia or EvriTiaByDefaultDevice, the context is initialized
            // again from the same token before use.
            if (!InitContext(tokenGuid, true).Ok)
                return Convert.ToInt32(EError.EER_NO_OPENED_CONNEXION);

            // Both numbers are resolved relative to DeviceNumber. szNum1 becomes the first leg the
            // default device calls, and szNum2 the second.
            string szDev = TWS_ResolveNumber(DeviceNumber, szNum1);
            string szTo = TWS_ResolveNumber(DeviceNumber, szNum2);
            // The two-leg transfer starts only while the default device has no active connection;
            // otherwise the method returns -1 without dialing.
            if (activeMonitor.GetActiveConnection(DeviceNumber) == null)
                return activeMonitor.Make2CallTransfer(DeviceNumber, szDev, szTo);
            else
                return -1;
        }
    }
}
