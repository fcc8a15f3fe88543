/*
 * Extends the pjsip call so it can wire the call's audio and report its life cycle to
 * SoftphoneManager.Instance. One constructor wraps an incoming call that already has a pjsip id.
 * The other wraps an outgoing call created before MyAccount.MakeCall dials it, and carries resaid.
 * pjsip calls the overrides: active media connects the call to the sound devices, state changes
 * become ringing, connected and closed events, received SIP messages are forwarded, and a
 * successful transfer closes the call. On disconnect, or after a successful transfer, the call is
 * handed to the manager's DisposeCall.
 */
using System;
using System.Collections.Generic;
using TWS_Logger;

namespace QuabeRex
{
    public class MyCall : pjsip.Call
    {
        public Dictionary<int, pjsip.Call> connectedCalls;
        public MyAccount myAccount;
        public string resaId;
        /// <summary>
        /// The remote audio port of the call. It is set in onCallMediaState and used by MyAccount
        /// for conferencing and recording, and it stays null until media is active.
        /// </summary>
        public pjsip.AudioMedia audioMedia;
        /// <summary>
        /// The capture device port, also set in onCallMediaState. StartCallRecording feeds it into
        /// the recorder.
        /// </summary>
        public pjsip.AudioMedia micMedia;
        /// <summary>
        /// Created by MyAccount.StartCallRecording and cleared by StopCallRecording. It is also
        /// disposed here when the call disconnects.
        /// </summary>
        public pjsip.AudioMediaRecorder audioMediaRecorder;

        public string myStats;

        public MyCall(MyAccount acc, int callId)
            : base(acc, callId)
        {
            myAccount = acc;

            SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()-MyCall: {0}, {1}", myAccount.userConfig.userName, callId));

            connectedCalls = new Dictionary<int, pjsip.Call>();
            // Incoming calls carry no resaid.
            resaId = null;
        }
        
        public MyCall(MyAccount acc, string resaid)
            : base(acc)
        {
            myAccount = acc;

            SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()-MyCall: {0}, {1}", myAccount.userConfig.userName, resaid));

            connectedCalls = new Dictionary<int, pjsip.Call>();
            resaId = resaid;
        }

        /// <summary>
        /// For each audio stream of the call, plays the remote audio on the speaker and sends the
        /// microphone into the call. If there are several audio streams, the fields end up holding
        /// the last one.
        /// </summary>
        public override void onCallMediaState(pjsip.OnCallMediaStateParam prm)
        {
            try
            {
                base.onCallMediaState(prm);

                pjsip.CallInfo ci = getInfo();

                SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()->onCallMediaState: {0}, cs: {1}", ci.accId, ci.state));

                for (int i = 0; i < ci.media.Count; ++i)
                {
                    if (ci.media[i].type == pjsip.pjmedia_type.PJMEDIA_TYPE_AUDIO)
                    {
                        audioMedia = getAudioMedia(i);

                        pjsip.AudDevManager audDevManager = SoftphoneManager.ep.audDevManager();

                        micMedia = audDevManager.getCaptureDevMedia();
                        pjsip.AudioMedia speakerMedia = audDevManager.getPlaybackDevMedia();

                        audioMedia.startTransmit(speakerMedia);
                        micMedia.startTransmit(audioMedia);
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        public override void onCallState(pjsip.OnCallStateParam prm)
        {
            try
            {
                base.onCallState(prm);

                pjsip.CallInfo ci = getInfo();

                // These are the raw SIP texts of the event's transaction. The received message
                // goes out with the ringing event.
                var msgSipRecv = prm.e.body.tsxState.src.rdata.wholeMsg;
                var msgSipSend = prm.e.body.tsxState.src.tdata.wholeMsg;

                switch (ci.state)
                {
                    case pjsip.pjsip_inv_state.PJSIP_INV_STATE_NULL:
                        SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()->onCallState: PJSIP_INV_STATE_NULL: {0}, {1}, {2}", myAccount.userConfig.userName, ci.id, ci.remoteUri));
                        break;

                    // CALLING means an outgoing INVITE has been sent. It is reported to the
                    // manager as ringing, together with the local and remote URIs.
                    case pjsip.pjsip_inv_state.PJSIP_INV_STATE_CALLING:
                        SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()->onCallState: PJSIP_INV_STATE_CALLING: {0}, {1}, {2}", myAccount.userConfig.userName, ci.id, ci.remoteUri));
                        SoftphoneManager.Instance.onInviteRinging(myAccount, ci.id, ci.localUri, ci.remoteUri, msgSipRecv);
                        break;

                    case pjsip.pjsip_inv_state.PJSIP_INV_STATE_INCOMING:
                        SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()->onCallState: PJSIP_INV_STATE_INCOMING: {0}, {1}, {2}", myAccount.userConfig.userName, ci.id, ci.remoteUri));
                        break;

                    // CONFIRMED means the call has been answered and acknowledged, so the manager
                    // gets the connected event.
                    case pjsip.pjsip_inv_state.PJSIP_INV_STATE_CONFIRMED:
                        SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()->onCallState: PJSIP_INV_STATE_CONFIRMED: {0}, {1}, {2}", myAccount.userConfig.userName, ci.id, ci.remoteUri));
                        SoftphoneManager.Instance.onInviteConnected(getInfo().id);
                        break;

                    case pjsip.pjsip_inv_state.PJSIP_INV_STATE_CONNECTING:
                        SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()->onCallState: PJSIP_INV_STATE_CONNECTING: {0}, {1}, {2}", myAccount.userConfig.userName, ci.id, ci.remoteUri));
                        break;

                    // The recorder is released and the closed event is sent before the call is
                    // handed to DisposeCall.
                    case pjsip.pjsip_inv_state.PJSIP_INV_STATE_DISCONNECTED:
                        SoftphoneManager.writer.write(string.Format("SoftphoneManager::MyCall()->onCallState: PJSIP_INV_STATE_DISCONNECTED: {0}, {1}, {2}", myAccount.userConfig.userName, ci.id, ci.remoteUri));

                        if (audioMediaRecorder != null)
                        {
                            audioMediaRecorder.Dispose();
                        }
                        
                        SoftphoneManager.Instance.onInviteClosed(getInfo().id, string.Empty);
                        
                        SoftphoneManager.Instance.DisposeCall(this);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                CLogger.Error(ex, true);
            }
        }

        /// <summary>
        /// Forwards each non-blank received SIP message from the call's transactions to the
        /// manager. Sent messages are read but not forwarded.
        /// </summary>
        public override void onCallTsxState(pjsip.OnCallTsxStateParam prm)
        {
            var msgSipRecv = prm.e.body.tsxState.src.rdata.wholeMsg;
            var msgSipSend = prm.e.body.tsxState.src.tdata.wholeMsg;

            if (string.IsNullOrWhiteSpace(msgSipRecv) == false)
            {
                SoftphoneManager.Instance.onReceivedSignaling(getInfo().id, msgSipRecv);
            }
        }

        /// <summary>
        /// A 200 status for the transfer means the other side accepted it, so this call is closed
        /// and disposed just like a disconnect. Any other status leaves the call as it is.
        /// </summary>
        public override void onCallTransferStatus(pjsip.OnCallTransferStatusParam prm)
        {
            pjsip.CallInfo ci = getInfo();
            base.onCallTransferStatus(prm);

            if (prm.statusCode == pjsip.pjsip_status_code.PJSIP_SC_OK)
            {
                SoftphoneManager.Instance.onInviteClosed(getInfo().id, string.Empty);
                SoftphoneManager.Instance.DisposeCall(this);
            }
        }
    }
}
