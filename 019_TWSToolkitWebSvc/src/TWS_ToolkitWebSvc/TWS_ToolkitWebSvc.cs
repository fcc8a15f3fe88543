/*
 * Exposes call-control operations of the toolkit web service. Each one validates a session token,
 * prepares the device context, checks that the caller may use the device, then hands the request
 * to the currently selected monitor and returns its EError as an int. Methods that take a device
 * argument run the full chain InitContext, InitDeviceContext, IsUserAuthorized and IsMyDevice,
 * while the ByDefaultDevice variants run only InitContext and then act on the DeviceNumber field.
 * The steps share instance state set by those helpers, chiefly currentToken, currentContact,
 * DeviceNumber and activeMonitor, so they must run in this order before the monitor is used.
 * Answering a call on a SIP monitor can translate the call id through another protocol monitor,
 * and diverting a call may switch to a device-specific monitor and then start a background thread
 * that fills defaultMonitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Telvirex.TWS.GenericClass;
using Telvirex.TWS.Toolkit;
using TWS_Constants;
using TWS_Database;

namespace TWS_ToolkitWebSvc

{
    public partial class TWS_ToolkitWebSvc : IToolkitWebSvc
    {
        /// <summary>
        /// Full guarded chain, where each failure has its own code: NoConnected for the token step,
        /// an EError parsed from the message for the device context, and BadRequest for
        /// authorization or device ownership. Most device-based methods below follow the same
        /// chain.
        /// </summary>
        public int TWS_AlternateCallActive(string tokenGuid, string szDevice)
        {
            // None is passed here, while the answer, queued-answer and consultation methods pass
            // IfSIPCallAnswerFromCaller to the context calls.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            // Device context is prepared only when InitContext left a token; with no token this
            // step is skipped and the two checks below still run.
            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    // The error text from InitDeviceContext is turned back into an EError value by
                    // EErrorParser, so the caller gets a numeric code rather than the message.
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            // Either this check or the ownership check below failing gives BadRequest before the
            // monitor is touched.
            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // activeMonitor is whatever monitor the context steps above left in place, so which
            // backend performs the action depends on them.
            return (int) activeMonitor.AlternateCallActive(szDevice);

        }
        /// <summary>
        /// Default-device variant: it skips InitDeviceContext, IsUserAuthorized and IsMyDevice and
        /// acts on the DeviceNumber field as left by InitContext.
        /// </summary>
        public int TWS_AlternateCallActiveByDefaultDevice(string tokenGuid)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }
            // An unset or empty default device gives BadParam rather than a monitor call with no
            // number.
            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }
            return (int) activeMonitor.AlternateCallActive(DeviceNumber);
        }

        /// <summary>
        /// Gets the BIS number of call back from a device
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szDevice"></param>
        /// <returns>The phone entered by the configuration for the callback call back</returns>
        public string TWS_GetBisNumber(string tokenGuid, string szDevice)
        {
            // Starts empty and is returned unchanged on every failure path, so callers see an
            // empty string instead of an error code.
            string phoneToCall = string.Empty;

            try
            {
                // CheckToken is false here, unlike the int-returning methods; a failed context
                // still ends with the empty string.
                if (!InitContext(tokenGuid, CheckToken: false, EWhereToExecute.None).Ok)
                {
                    //error invalid Token
                    return phoneToCall;
                }

                if (currentToken != null)
                {
                    CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                    if (!cResult.Ok)
                    {
                        return phoneToCall;
                    }
                }


                if (!IsUserAuthorized(tokenGuid, szDevice))
                {
                    return phoneToCall;
                }


                if (!IsMyDevice(szDevice))
                {
                    return phoneToCall;
                }

                // Looks up the current contact by its Guid before reading its documents; both this
                // query and the document query use currentContact as set by the context steps
                // above.
                if (TWS_Context.CContext.Database.Queryable<CContact>().Where(u => u.Guid == currentContact.Guid).First() != null)
                {
                    // lieu carries the contact guid followed by its domain guid and is passed as
                    // an array to the ACL-filtered document query.
                    List<string> lieu = new List<string>();
                    lieu.Add(currentContact.Guid);
                    lieu.Add(currentContact.DomainGuid);
                    List<CDocument> phones = TWS_Context.CContext.Database.GetMyDocumentsByTypeWithAcls(currentContact.Guid, currentContact.PersonGuid, lieu.ToArray(), 1, 1, EActionType.ACTION_AUTHENTICATE_EDITION);
                    // Only the first returned document is used, and its ToPhone is the callback
                    // number. A null list, an empty list or a null first entry leaves the result
                    // empty.
                    if (phones != null && phones.Count > 0 && phones[0] != null)
                    {
                        phoneToCall = phones[0].ToPhone;
                        return phoneToCall;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by the database queries, is logged and
                // swallowed, so the method falls through and returns the empty string.
                TWS_Logger.ClTrace.WriteLine("GET_BISNUMBER EXCEPTION = {0}", ex.Message);
            }


            return phoneToCall;
        }

        /// <summary>
        /// Callback procedure
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szDevice"></param>
        /// <returns>The result of the operation</returns>
        public int TWS_Bis(string tokenGuid, string szDevice)
        {
            // Same guarded chain as the other device-based methods before any number is looked up.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }
            string phoneToCall;
            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }


            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // TWS_GetBisNumber repeats the context and authorization steps itself and returns an
            // empty string on failure; that value is not checked before it is used below.
            phoneToCall = TWS_GetBisNumber(tokenGuid, szDevice);
            // When an outbound number is set and differs from the default device, the call goes
            // through EvriTiabackByDefaultDevice from OutboundNumber to the monitor's own
            // GetBisNumber for the device, and phoneToCall is not used.
            if (!string.IsNullOrEmpty(OutboundNumber) && OutboundNumber != DeviceNumber)
            {
                return EvriTiabackByDefaultDevice(tokenGuid, OutboundNumber, activeMonitor.GetBisNumber(szDevice));
            }
            // Otherwise the device itself dials the number read from the contact's document.
            return (int) activeMonitor.MakeCall(szDevice, phoneToCall);
        }
        /// <summary>
        /// BIS on defaultdevice
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <returns></returns>
        public int TWS_BisByDefaultDevice(string tokenGuid)
        {
            // Default-device variant of TWS_Bis without the device checks and without the
            // outbound-number branch.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }

            string destination = TWS_GetBisNumber(tokenGuid, DeviceNumber);
            // Unlike TWS_Bis, the looked-up number is passed through NormalizeNumber before
            // dialing.
            destination = NormalizeNumber(destination);
            return (int) activeMonitor.MakeCall(DeviceNumber, destination);
        }

        public int TWS_AnswerCall(string tokenGuid, string szCall, string szDevice)
        {
            // IfSIPCallAnswerFromCaller is passed to both InitContext and InitDeviceContext when
            // answering.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice, EWhereToExecute.IfSIPCallAnswerFromCaller);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // Exact type comparison: only a monitor whose runtime type is CSipTLKMonitor, not a
            // subclass, triggers the call-id translation below.
            if (activeMonitor.GetType() == typeof(CSipTLKMonitor))
            {
                // A second monitor is fetched for the protocol of the contact's first device in
                // the contact's domain; it is consulted only when its type differs from
                // CSipTLKMonitor.
                IGenericMonitor copy = getGenericMonitor(currentContact.Devices[0].Protocole, currentContact.DomainGuid);
                if (copy.GetType() != typeof(CSipTLKMonitor))
                {
                    CGenericConnection connection = null;
                    // Searches the call controls that this second monitor reports for szDevice to
                    // find the connection matching szCall.
                    CGenericCCo[] callControls = copy.QueryGenericCCosByDevice(szDevice);
                    if (callControls != null && callControls.Length != 0)
                    {
                        foreach (CGenericCCo callControl in callControls)
                        {
                            if (callControl.m_Connections != null && callControl.m_Connections.Length != 0)
                            {
                                // Matches either the full call id or its third slash-separated
                                // part. For example, m_callid "/201/5000" splits into "", "201"
                                // and "5000", so szCall "5000" matches; the exact comparison is
                                // tried first.
                                connection = callControl.m_Connections.Where((u) => u.m_callid == szCall||u.m_callid.Split('/')[2] == szCall).FirstOrDefault();
                            }

                            // Stops at the first call control that yields a match. A control with
                            // connections but no match resets connection to null, while one
                            // without connections leaves it unchanged.
                            if (connection != null)
                            {
                                break;
                            }
                        }
                    }

                    if (connection != null)
                    {
                        if (connection.m_Users != null && connection.m_Users.Length != 0 && connection.m_Users[0] != null)
                        {
                            // Rewrites the call id as "/" plus the first user's public number plus
                            // "/" plus the UTC start time in ticks. For example, number 201 and
                            // 5000 ticks give "/201/5000". Without a matched connection or a first
                            // user, szCall is passed on unchanged.
                            szCall = "/" + connection.m_Users[0].m_publicUserNumber + "/" + connection.m_timeStart.ToUniversalTime().Ticks;
                        }
                    }

                }
            }

            // Receives either the translated or the original call id.
            return (int) activeMonitor.AnswerCall(szCall, szDevice);
        }
        public int TWS_AnswerCallQueued(string tokenGuid, string szDevice)
        {
            // Uses the same IfSIPCallAnswerFromCaller mode as TWS_AnswerCall, but no call id is
            // translated.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice, EWhereToExecute.IfSIPCallAnswerFromCaller);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // No call id is taken; the monitor chooses the queued call for the device.
            return (int) activeMonitor.AnswerCallQueued(szDevice);

        }
        public int TWS_AnswerCallQueuedByDefaultDevice(string tokenGuid)
        {
            // Default-device variant, still using the IfSIPCallAnswerFromCaller mode for
            // InitContext.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }
            return (int) activeMonitor.AnswerCallQueued(DeviceNumber);
        }

        /// <summary>
        /// Auto answer a call for pick-up
        /// </summary>
        /// <param name="tokenGuid">User credential</param>
        /// <param name="szDevice">device of the pick-up user</param>
        /// <param name="szFrom">call ID of the call to pick-up</param>
        /// <returns>Error code</returns>
        public int TWS_AutoAnswerCallFrom(string tokenGuid, string szDevice, string szFrom)
        {
            // InitContext runs with None here, while InitDeviceContext below uses
            // IfSIPCallAnswerFromCaller.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice, EWhereToExecute.IfSIPCallAnswerFromCaller);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // szFrom is forwarded to the monitor as given, without resolving or normalizing.
            return (int) activeMonitor.AutoAnswerCallFrom(szDevice, szFrom);

        }
        /// <summary>
        /// Default-device variant: szFrom is forwarded with DeviceNumber and no device checks.
        /// </summary>
        public int TWS_AutoAnswerCallFromByDefaultDevice(string tokenGuid, string szFrom)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }
            return (int) activeMonitor.AutoAnswerCallFrom(DeviceNumber, szFrom);
        }

        /// <summary>
        /// Callback a call
        /// </summary>
        /// <param name="tokenGuid">User credential</param>
        /// <param name="szCall">call ID of the call to callback</param>
        /// <param name="szDevice">device that will make the callback</param>
        /// <returns>Error code</returns>
        public int TWS_CallbackConnection(string tokenGuid, string szCall, string szDevice)
        {
            // Same guarded chain; szCall is forwarded untouched.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // The call id and device are handed to the monitor, which places the callback from
            // szDevice.
            return (int) activeMonitor.CallbackConnection(szCall, szDevice);
        }

        /// <summary>
        /// Like TWS_CallbackConnection, but without a call id; the monitor picks the device's
        /// active call.
        /// </summary>
        public int TWS_CallbackConnectionActive(string tokenGuid, string szDevice)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            return (int) activeMonitor.CallbackConnectionActive(szDevice);

        }

        /// <summary>
        /// Same guarded chain as the other device-based methods; szCall is forwarded untouched.
        /// </summary>
        public int TWS_ClearConnection(string tokenGuid, string szCall, string szDevice)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            return (int) activeMonitor.ClearConnection(szCall, szDevice);
        }

        /// <summary>
        /// CLears a call and isnforms of conference call clearing
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szCall"></param>
        /// <param name="szDevice"></param>
        /// <param name="szOtherDevice"></param>
        /// <returns>Error code</returns>
        public int TWS_ConferenceClearConnection(string tokenGuid, string szCall, string szDevice, string szOtherDevice)
        {
            // Same guarded chain applied to szDevice only.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // szOtherDevice is forwarded to the monitor as given; only szDevice goes through the
            // checks above.
            return (int) activeMonitor.ConferenceClearConnection(szCall, szDevice, szOtherDevice);
        }

        /// <summary>
        /// Clears whichever call the monitor treats as active on szDevice.
        /// </summary>
        public int TWS_ClearConnectionActive(string tokenGuid, string szDevice)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            return (int) activeMonitor.ClearConnectionActive(szDevice);
        }
        /// <summary>
        /// Behaves the same as TWS_ClearConnectionActiveByDefaultDevice below: both clear the
        /// active call on DeviceNumber.
        /// </summary>
        public int TWS_ClearActiveCallByDefaultDevice(string tokenGuid)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }
            return (int) activeMonitor.ClearConnectionActive(DeviceNumber);
        }

        public int TWS_ClearConnectionActiveByDefaultDevice(string tokenGuid)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }
            return (int) activeMonitor.ClearConnectionActive(DeviceNumber);
        }

        /// <summary>
        /// Gets a conference for a call and another call on hold
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <param name="szActiveCall"></param>
        /// <param name="szActiveDev"></param>
        /// <param name="szHeldCall"></param>
        /// <param name="szHeldDev"></param>
        /// <returns>Error code</returns>
        public int TWS_ConferenceCall(string tokenGuid, string szActiveCall, string szActiveDev, string szHeldCall, string szHeldDev)
        {
            // Only the active device is prepared and checked; the held call and held device are
            // forwarded to the monitor as given.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szActiveDev);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szActiveDev))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szActiveDev))
            {
                // An ownership failure returns the literal -1 here, not EError.BadRequest as in
                // the other methods.
                return -1;
            }

            return (int) activeMonitor.ConferenceCall(szActiveCall, szActiveDev, szHeldCall, szHeldDev);

        }

        /// <summary>
        /// Gets a conference for a call and another call on hold
        /// for the given device
        /// </summary>
        /// <param name="tokenGuid"></param>
        /// <returns>Error code</returns>
        public int TWS_ConferenceCallActive(string tokenGuid, string szDevice)
        {
            // Same guarded chain; the monitor itself picks the active and held calls on szDevice.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            return (int) activeMonitor.ConferenceCallActive(szDevice);
        }

        /// <summary>
        /// Default-device variant: the monitor conferences the calls on DeviceNumber, with no
        /// device checks.
        /// </summary>
        public int TWS_ConferenceCallActiveByDefaultDevice(string tokenGuid)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }

            return (int) activeMonitor.ConferenceCallActive(DeviceNumber);

        }

        /// <summary>
        /// Consultation call
        /// </summary>
        /// <param name="tokenGuid">login information</param>
        /// <param name="szCall">call ID for consultation</param>
        /// <param name="szDevice">device to use for consultation</param>
        /// <param name="szTo">number to call for consultation</param>
        /// <returns>Error code</returns>
        public int TWS_ConsultationCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            // Consultation uses IfSIPCallAnswerFromCaller for both context calls.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice, EWhereToExecute.IfSIPCallAnswerFromCaller);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            //CSIPT-58 normalize number
            szTo = TWS_ResolveNumber(szDevice, szTo);

            // szTo has been rewritten by TWS_ResolveNumber relative to szDevice before it reaches
            // the monitor.
            return (int) activeMonitor.ConsultationCall(szCall, szDevice, szTo);
        }
        /// <summary>
        /// Consultation Call from the given device
        /// </summary>
        /// <param name="tokenGuid">login information</param>		 
        /// <param name="szTo">number to call for consultation</param>	
        /// <returns>Error code</returns>
        public int TWS_ConsultationCallActive(string tokenGuid, string szDevice, string szTo)
        {
            // Same IfSIPCallAnswerFromCaller mode and checks as TWS_ConsultationCall, without a
            // call id.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice, EWhereToExecute.IfSIPCallAnswerFromCaller);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }
            //CSIPT-58 normalize number
            szTo = TWS_ResolveNumber(szDevice, szTo);

            return (int) activeMonitor.ConsultationCallActive(szDevice, szTo);
        }
        /// <summary>
        /// Default-device variant: szTo is resolved relative to DeviceNumber before the
        /// consultation.
        /// </summary>
        public int TWS_ConsultationCallActiveByDefaultDevice(string tokenGuid, string szTo)
        {
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.IfSIPCallAnswerFromCaller).Ok)
            {
                return (int) EError.NoConnected;
            }
            if (DeviceNumber == null || DeviceNumber.Equals("") == true)
            {
                return (int) EError.BadParam;
            }

            //CSIPT-58 normalize number
            szTo = TWS_ResolveNumber(DeviceNumber, szTo);
            return (int) activeMonitor.ConsultationCallActive(DeviceNumber, szTo);
        }

        /// <summary>
        /// Diverting a call to another number
        /// </summary>
        /// <param name="tokenGuid">User credential</param>
        /// <param name="szCall">ID of the call to divert</param>
        /// <param name="szDevice">Device with the call to divert</param>
        /// <param name="szTo">diverting number</param>
        /// <returns>Error code</returns>
        public int TWS_DivertCall(string tokenGuid, string szCall, string szDevice, string szTo)
        {
            // Same guarded chain with the default mode, before the monitor switch below.
            if (!InitContext(tokenGuid, CheckToken: true, EWhereToExecute.None).Ok)
            {
                return (int) EError.NoConnected;
            }

            if (currentToken != null)
            {
                CResult cResult = InitDeviceContext(currentToken.DomainGuid, szDevice);
                if (!cResult.Ok)
                {
                    return Convert.ToInt32(EErrorParser.Parse(cResult.ErrorMessage));
                }
            }

            if (!IsUserAuthorized(tokenGuid, szDevice))
            {
                return (int) EError.BadRequest;
            }

            if (!IsMyDevice(szDevice))
            {
                return (int) EError.BadRequest;
            }

            // Keeps the monitor chosen by the checks above so it can be restored if switching to
            // the auxiliary device's monitor does not work.
            IGenericMonitor oldMonitor = activeMonitor;
            //case divertion on aux devices
            if (szDevice != DeviceNumber && SkipAuthorization == false && currentContact != null && currentContact.Devices[0].Number != "no_number")
            {
                // Cleared first so the null test after InitDeviceContext shows whether that call
                // actually installed a monitor. The switch is tried only when szDevice is not the
                // default device, SkipAuthorization is false, there is a contact and its first
                // device number is not "no_number".
                activeMonitor = null;

                // This overload looks the device up by number with EGuidType.DEVICE_SC_KIND; a
                // failed result and a still-null monitor both count as failure.
                if (!InitDeviceContext(szDevice, EGuidType.DEVICE_SC_KIND).Ok || activeMonitor == null)
                {
                    //set again the old monitor if we cant get the new one
                    activeMonitor = oldMonitor;
                }
            }
            
            // Normalized after the monitor switch, so the lookup above uses the raw number while
            // the resolve and divert below use the normalized one.
            szDevice = NormalizeNumber(szDevice);
            // Defaults to szTo unchanged; only the branch below rewrites it.
            string newDiverting = szTo;

            // Taken for the control thread started after the divert, falling back to
            // PendingUserGuid when there is no current contact.
            string domainGuid = currentContact != null ? currentContact.DomainGuid : PendingUserGuid;
            //case divertion to aux devices
            if (activeMonitor != null && !(activeMonitor is CSipTLKMonitor) && activeMonitor != defaultMonitor)
            {
                //CSIPT-58 normalize number
                newDiverting = TWS_ResolveNumber(szDevice, szTo);
            }

            // Logs the resolved target under the "szDevice" label, followed by the raw target and
            // the normalized device.
            TWS_Logger.CLogger.Debug("szDevice:" + newDiverting + "divert number:" + szTo + " szdevice recovery: " + szDevice);

            // activeMonitor may now be the auxiliary device's monitor, and it is not set back to
            // oldMonitor afterwards.
            EError result = activeMonitor.DivertCall(szCall, szDevice, newDiverting);

            // The control thread is started whatever the divert result was, and the result is
            // returned without waiting for the thread.
            StartControlThread(domainGuid);

            return (int) result;
        }

        /// <summary>
        /// Starts LoadControl on a new thread unless a load is in progress or IsRunning is already
        /// set. IsDisposed is set before the thread starts and acts as the in-progress flag;
        /// LoadControl clears it when it finishes.
        /// </summary>
        private void StartControlThread(string domainGuid)
        {
            TWS_Logger.CLogger.Info("");
            if (!IsDisposed && !IsRunning)
            {
                IsDisposed = true;
                WorkerThread = new Thread(LoadControl);
                WorkerThread.Start(domainGuid);
                TWS_Logger.CLogger.Info("callbackiptlk thread budy");
            }
        }

        /// <summary>
        /// Runs on the worker thread with the domain guid passed as object. It sets defaultMonitor
        /// from MonitorSetG.getControl; if MonitorSetG is null, defaultMonitor becomes null and
        /// IsRunning is still set true, so later diverts start no further load.
        /// </summary>
        private void LoadControl(object domainGuid)
        {
            try
            {
                TWS_Logger.CLogger.Info("");
                if (!IsRunning)
                {
                    defaultMonitor = MonitorSetG?.getControl((string) domainGuid);
                    IsRunning = true;
                    TWS_Logger.CLogger.Info("mThread finish budy");
                }
            }
            catch (SocketException ex)
            {
                // A socket error clears defaultMonitor and IsRunning, so the next divert starts a
                // new attempt.
                TWS_Logger.CLogger.Info("socketexception on listen");
                defaultMonitor = null;
                IsRunning = false;
                TWS_Logger.CLogger.Error(ex);
            }
            catch (Exception ex)
            {
                // Other exceptions clear defaultMonitor but leave IsRunning as it was.
                TWS_Logger.CLogger.Info("exception on listen");
                defaultMonitor = null;
                TWS_Logger.CLogger.Error(ex);
            }

            // Reached after success or either catch, which reopens the gate in StartControlThread;
            // a new thread actually starts only while IsRunning is false.
            IsDisposed = false;
        }
    }
}
