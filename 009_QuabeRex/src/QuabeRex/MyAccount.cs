/*
 * Wraps a pjsip account. Register builds the account configuration from the user settings and
 * creates it, and pjsip then reports registration results and incoming calls through the
 * overridden callbacks, which forward them to SoftphoneManager.Instance. Calls in both directions
 * are kept in myCalls under their pjsip id. Most call operations look the call up there, build a
 * CallOpParam and run the pjsip call inside SoftphoneManager.dispatcher.Invoke(...).Wait(), so it
 * executes on the dispatcher thread while the caller blocks. Register has to run first, since most
 * methods log userConfig.userName.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Concurrent;
using TWS_Logger;

namespace QuabeRex
{
    public class MyAccount : pjsip.Account
    {
        /// <summary>
        /// Holds this account's calls keyed by pjsip call id. onIncomingCall and MakeCall add
        /// entries. Each lookup below is ContainsKey followed by the indexer, so an unknown id
        /// makes the method do nothing.
        /// </summary>
        public ConcurrentDictionary<int, MyCall> myCalls;
        /// <summary>
        /// Set by Register. The log lines in most methods, and the fallback host in getSipUri, read
        /// it, so they fail before Register has run.
        /// </summary>
        public SoftphoneManager.CTWSUserConfig userConfig;

        ~MyAccount()
        {
        }

        public MyAccount() : base()
        {
            myCalls = new ConcurrentDictionary<int, MyCall>();
        }

        /// <summary>
        /// Builds the account configuration from cfg and creates the pjsip account on the
        /// dispatcher thread, blocking until creation finishes. The registration outcome arrives
        /// later through onRegState.
        /// </summary>
        public void Register(SoftphoneManager.CTWSUserConfig cfg, pjsip.AccountMediaConfig mediaConfig)
        {
            try
            {
                userConfig = cfg;
                pjsip.AccountConfig acfg = new pjsip.AccountConfig();

                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->Register: {0}, {1}", userConfig.userName, userConfig.sipServerPort));

                acfg.idUri = "sip:" + cfg.userName + "@" + cfg.sipServer;

                // The registrar prefers sipDomain when it is not blank. Example: userName "100",
                // sipServer "pbx" and a blank sipDomain give idUri "sip:100@pbx" and registrar
                // "sip:pbx". With sipDomain "corp", the registrar becomes "sip:corp" while idUri
                // still uses sipServer.
                if (string.IsNullOrWhiteSpace(cfg.sipDomain))
                {
                    acfg.regConfig.registrarUri = "sip:" + cfg.sipServer;
                }
                else
                {
                    acfg.regConfig.registrarUri = "sip:" + cfg.sipDomain;
                }

                // The registration expiry requested from the registrar, in seconds.
                acfg.regConfig.timeoutSec = 60;

                if (acfg.regConfig.headers != null)
                {
                    acfg.regConfig.headers.Add(new pjsip.SipHeader() { hName = "User-Agent", hValue = "SELDAREX_PJSIP" });
                }

                // Digest credentials with realm "*", which pjsip uses for whatever realm the
                // server challenges with. Authentication uses authName, which may differ from the
                // userName placed in the URI.
                pjsip.AuthCredInfo cred = new pjsip.AuthCredInfo("digest", "*", cfg.authName, 0, cfg.password);
                acfg.sipConfig.authCreds.Add(cred);
                
                // Turns on pjsip's rewriting of SDP addresses for NAT. The media settings are used
                // exactly as the caller passed them.
                acfg.natConfig.sdpNatRewriteUse = 1;
                acfg.mediaConfig = mediaConfig;

                // base.create runs on the dispatcher thread. If create throws, Invoke rethrows the
                // error, Wait surfaces it here, and the catch below logs it.
                SoftphoneManager.dispatcher.Invoke(() => { base.create(acfg); }).Wait();
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Shuts the account down directly on the calling thread, without going through the
        /// dispatcher.
        /// </summary>
        public void UnRegister()
        {
            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->UnRegister: {0}, {1}", userConfig.userName, userConfig.sipServerPort));
                
                base.shutdown();
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Called by pjsip with each registration result. 200 OK is reported as success, and every
        /// other status, for example 401 or 408, is reported as failure, with the numeric code
        /// passed along.
        /// </summary>
        public override void onRegState(pjsip.OnRegStateParam prm)
        {
            pjsip.AccountInfo acc = getInfo();
            string act = prm.ToString();
            
            SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->onRegState: {0}, {1}", userConfig.userName, act));

            if (prm.code == pjsip.pjsip_status_code.PJSIP_SC_OK)
            {
                SoftphoneManager.Instance.onRegisterSuccess(prm.reason, (int)prm.code, string.Empty);
            }
            else
            {
                SoftphoneManager.Instance.onRegisterFailure(prm.reason, (int)prm.code, string.Empty);
            }
        }

        /// <summary>
        /// Handles a new inbound INVITE. The call is wrapped and stored under its pjsip id first,
        /// then answered with 180 Ringing, and only then is the manager told. This order means an
        /// AnswerCall or RejectCall issued in response can already find the call.
        /// </summary>
        public override void onIncomingCall(pjsip.OnIncomingCallParam prm)
        {
            SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->onIncomingCall: {0} -  callId: {1}", userConfig.userName, prm.callId));

            var msgSipRecv = prm.rdata.wholeMsg;

            MyCall call = new MyCall(this, prm.callId);
            myCalls.TryAdd(prm.callId, call);
            
            pjsip.CallOpParam op = new pjsip.CallOpParam(true);
            op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_RINGING;
            
            call.answer(op);

            SoftphoneManager.Instance.onInviteIncoming(this, prm.callId, msgSipRecv);
        }

        /// <summary>
        /// Sends 200 OK for a call stored by onIncomingCall, completing the answer that the 180
        /// Ringing began.
        /// </summary>
        public  void AnswerCall(int cid)
        {
            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->AnswerCall: {0} -  callId: {1}", userConfig.userName, cid));
                
                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_OK;

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.answer(op); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        public void RejectCall(int cid)
        {
            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->RejectCall: {0} -  callId: {1}", userConfig.userName, cid));

                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    // The reply is 600 Busy Everywhere, sent through answer, which refuses the
                    // INVITE instead of hanging up an established call.
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_BUSY_EVERYWHERE;

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.answer(op); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Ends the call through hangup on the dispatcher thread.
        /// </summary>
        public void ClearCall(int cid)
        {
            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->ClearCall: {0} -  callId: {1}", userConfig.userName, cid));

                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_OK;

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try
                        {
                            pjsip.CallInfo callInfo = call.getInfo();
                            
                            // A call that pjsip already reports as disconnected is left alone, so
                            // ClearCall after the far end has hung up does nothing.
                            if (callInfo != null && callInfo.state != pjsip.pjsip_inv_state.PJSIP_INV_STATE_DISCONNECTED)
                            {
                                call.hangup(op);
                            }
                        }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Puts the call on hold through setHold. UnHoldCall undoes this with a re-INVITE.
        /// </summary>
        public void HoldCall(int cid)
        {
            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->HoldCall: {0} -  callId: {1}", userConfig.userName, cid));

                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_OK;

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.setHold(op); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        public void UnHoldCall(int cid)
        {
            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->UnHoldCall: {0} -  callId: {1}", userConfig.userName, cid));

                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_OK;
                    // The UNHOLD flag makes the re-INVITE offer active media again instead of
                    // repeating the held offer.
                    op.opt.flag |= (uint)pjsip.pjsua_call_flag.PJSUA_CALL_UNHOLD;

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.reinvite(op); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch(System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Places an outgoing call and returns its pjsip call id. It returns -1 when makeCall or
        /// the dispatcher step fails. resaid is only stored on the new MyCall.
        /// </summary>
        public int MakeCall(string resaid, string number)
        {
            int id = -1;

            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->MakeCall: {0} -  number: {1}", userConfig.userName, number));

                // No pjsip id exists yet, so the call is created without one and stored in myCalls
                // only after makeCall has assigned an id.
                MyCall call = new MyCall(this, resaid);

                pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                string uniqueSipUri = getSipUri(number);

                SoftphoneManager.dispatcher.Invoke(() =>
                {
                    try 
                    { 
                        call.makeCall(uniqueSipUri, op);

                        // id is written on the dispatcher thread and read after Wait returns, so
                        // the value returned below is the one set here.
                        id = call.getId();
                        myCalls.TryAdd(id, call);
                    }
                    catch (System.Exception ex) { CLogger.Error(ex, true); }
                }).Wait();
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
            
            return id;
        }

        /// <summary>
        /// Turns dialled text into a SIP URI. A full sip: URI passes unchanged, user@host with an
        /// optional port gets "sip:" prepended, and anything else is treated as a user part at the
        /// configured server. Examples: "sip:100@pbx" stays as it is, "100@pbx:5060" becomes
        /// "sip:100@pbx:5060", and "100" becomes "sip:100@" followed by userConfig.sipServer.
        /// </summary>
        public string getSipUri(string number)
        {
            string uniqueSipUri = number, pattern1 = "^sip:[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+(:\\d+)?$", pattern2 = "^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+(:\\d+)?$";
            Regex compiledRegexSIP = new Regex(pattern1), compiledRegexEmail = new Regex(pattern2);

            if (compiledRegexSIP.IsMatch(number) == true)
            {
                uniqueSipUri = number;
            }
            else if (compiledRegexEmail.IsMatch(number) == true)
            {
                uniqueSipUri = "sip:" + number;
            }
            else
            {
                // Text containing spaces or other characters outside both patterns also ends up
                // here. For example, "1 2" becomes "sip:1 2@" followed by the server.
                uniqueSipUri = "sip:" + number + "@" + userConfig.sipServer;
            }

            return uniqueSipUri;
        }

        /// <summary>
        /// Performs a blind transfer. xfer sends a REFER asking this call's remote party to call
        /// the target URI, and the result arrives later in MyCall.onCallTransferStatus.
        /// </summary>
        public void SingleStepTrans(int cid, string number)
        {
            try
            {
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->SingleStepTrans: {0} - callId: {1} - number: {2}", userConfig.userName, cid, number));

                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_OK;

                    string uniqueSipUri = getSipUri(number);

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.xfer(uniqueSipUri, op); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Performs an attended transfer. xferReplaces asks the active call's remote party to
        /// connect to the held call's party in place of that call. Nothing happens unless both ids
        /// are stored.
        /// </summary>
        public void TransferCall(int cid, int cid2)
        {
            try 
            { 
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->TransferCall: {0} - callId1: {1} - callId1: {2}", userConfig.userName, cid, cid2)); 

                if(myCalls.ContainsKey(cid) && myCalls.ContainsKey(cid2))
                {
                    MyCall activecall = myCalls[cid];
                    MyCall holdcall = myCalls[cid2];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_OK;

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { activecall.xferReplaces(holdcall, op); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Redirects the call by answering it with 302 Moved Temporarily.
        /// </summary>
        public void DivertCall(int cid, string number)
        {
            try 
            { 
                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyAccount()->DivertCall: {0} - callId: {1} - number: {2}", userConfig.userName, cid, number)); 
                
                if(myCalls.ContainsKey(cid))
                {
                    string uniqueSipUri = getSipUri(number);

                    MyCall call = myCalls[cid];

                    pjsip.CallOpParam op = new pjsip.CallOpParam(true);
                    op.statusCode = pjsip.pjsip_status_code.PJSIP_SC_MOVED_TEMPORARILY;
                    op.reason = "Forwarding the call";
                    // The target URI goes both into targetUri and into a Contact header, which is
                    // where a 302 carries the new destination.
                    op.txOption.targetUri = uniqueSipUri;

                    pjsip.SipHeader header = new pjsip.SipHeader();
                    header.hValue = uniqueSipUri;
                    header.hName = "Contact";

                    op.txOption.headers.Add(header);

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.answer(op); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Mixes audio for a conference. Each listed call's audio is sent to every other call in
        /// myCalls, not only to the others in the list. Example with calls 1, 2 and 3 stored and
        /// cids [1, 2]: call 1 sends to 2 and 3, call 2 sends to 1 and 3, and call 3 only receives.
        /// Each startTransmit is a separate blocking round trip through the dispatcher.
        /// </summary>
        public void ConnectCalls(System.Collections.Generic.List<int> cids)
        {
            foreach(var cid in cids)
            {
                if(myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];
                    var otherCids = myCalls.Keys.Where(c => c != cid).ToList();

                    foreach(var otherCid in otherCids)
                    {
                        MyCall mycall = myCalls[otherCid];

                        SoftphoneManager.dispatcher.Invoke(() =>
                        {
                            // audioMedia is set only after onCallMediaState has run, so a call
                            // without active media fails here and the error is logged.
                            try { call.audioMedia.startTransmit(mycall.audioMedia); }
                            catch (System.Exception ex) { CLogger.Error(ex, true); }
                        }).Wait();
                    }
                }
            }
        }

        /// <summary>
        /// Undoes ConnectCalls with the same pairing, stopping each listed call's audio toward
        /// every other stored call.
        /// </summary>
        public void DisconnectCalls(System.Collections.Generic.List<int> cids)
        {
            foreach (var cid in cids)
            {
                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];
                    var otherCids = myCalls.Keys.Where(c => c != cid).ToList();

                    foreach (var otherCid in otherCids)
                    {
                        MyCall mycall = myCalls[otherCid];

                        SoftphoneManager.dispatcher.Invoke(() =>
                        {
                            try { call.audioMedia.stopTransmit(mycall.audioMedia); }
                            catch (System.Exception ex) { CLogger.Error(ex, true); }
                        }).Wait();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a recorder for fileName and feeds it both the call's remote audio and the
        /// microphone, so the file holds both sides of the conversation. It needs active media,
        /// because audioMedia and micMedia come from onCallMediaState.
        /// </summary>
        public void StartCallRecording(int cid, string fileName)
        {
            try
            {
                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try
                        {
                            call.audioMediaRecorder = new pjsip.AudioMediaRecorder();

                            call.audioMediaRecorder.createRecorder(fileName, 0, 0, 0);

                            call.audioMedia.startTransmit(call.audioMediaRecorder);
                            call.micMedia.startTransmit(call.audioMediaRecorder);
                        }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        public void StopCallRecording(int cid)
        {
            try
            {
                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    // When no recorder exists there is nothing to stop, so no dispatcher round
                    // trip is made.
                    if (call.audioMediaRecorder != null)
                    {
                        SoftphoneManager.dispatcher.Invoke(() =>
                        {
                            try
                            {
                                // Both feeds are stopped before the recorder is disposed. The
                                // field is then cleared, so a second StopCallRecording does
                                // nothing.
                                call.audioMedia.stopTransmit(call.audioMediaRecorder);
                                call.micMedia.stopTransmit(call.audioMediaRecorder);

                                call.audioMediaRecorder.Dispose();
                                call.audioMediaRecorder = null;
                            }
                            catch (System.Exception ex) { CLogger.Error(ex, true); }
                        }).Wait();
                    }
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Sends digits with dialDtmf, leaving the method and duration to pjsip. SendDTMF lets the
        /// caller choose both.
        /// </summary>
        public void DialDTMF(int cid, string digits)
        {
            try
            {
                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];
                
                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.dialDtmf(digits); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }
        
        /// <summary>
        /// method selects how pjsip carries the digits, and duration is converted to uint as
        /// CallSendDtmfParam requires.
        /// </summary>
        public void SendDTMF(int cid, pjsip.pjsua_dtmf_method method, string digits, int duration)
        {
            try
            {
                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];

                    pjsip.CallSendDtmfParam callSendDtmfParam = new pjsip.CallSendDtmfParam();

                    callSendDtmfParam.method = method;
                    callSendDtmfParam.digits = digits;
                    callSendDtmfParam.duration = (uint)duration;

                    SoftphoneManager.dispatcher.Invoke(() =>
                    {
                        try { call.sendDtmf(callSendDtmfParam); }
                        catch (System.Exception ex) { CLogger.Error(ex, true); }
                    }).Wait();
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Returns pjsip's text dump of the call, or an empty string for an unknown id or a failed
        /// dump. Unlike the other call operations, it calls pjsip on the caller's own thread.
        /// </summary>
        public string GetCallStats(int cid)
        {
            string stats = string.Empty;

            try
            {
                if (myCalls.ContainsKey(cid))
                {
                    MyCall call = myCalls[cid];
                    stats = call.dump(true, string.Empty);
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
            
            return stats;
        }
    }
}
