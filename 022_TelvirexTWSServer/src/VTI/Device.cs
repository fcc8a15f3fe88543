/*
 * Processes one raw telephony communication update for this device and turns it into generic CCo
 * and connection objects that are published to listeners. The incoming telCom is stored under its
 * CCO reference. A CCo is created or reused for that reference. Its first and second connections
 * are keyed as "Connection1" or "Connection2" plus the reference and are updated according to the
 * telCom type. After that, events are sent and ended connections and CCos are removed from the
 * shared hashtables. The previous CCo type is read before updateCCo runs, and updateCCoConnections
 * runs before each publish, so that order matters when changing the steps.
 */
using System;
using System.Collections;
using Telvirex.TWS.GenericClass;
using PopcV3.MODULEPOPC;
using TWS_Constants;
using TWS_Logger;
using Daltatia.Asn1RT.Type;

namespace Telvirex.TWS.Server.VTI
{
	public partial class Device : CGenericDevice, IDevice, IGenericDevice
	{
		/// <summary>
		/// Entry point for a raw call update. Any exception inside is caught and logged, and the
		/// closing count trace still runs afterwards.
		/// </summary>
		public void onDeviceTelCom(TelComArgument telCom, EServiceDeviceType deviceType)
		{
			ClTrace.WriteLine("[{0}] Raw CALL_Request : CallType[{1}] lastAction[{2}]", m_Device, ((Asn1EnumeratedType)telCom.telComType()).IntValue, m_lastDeviceAction.ToString());
			try
			{
				CGenericCCo cGenericCCo = null;
				CGenericCCo cGenericCCo2 = null;
				CGenericConnection cGenericConnection = null;
				CGenericConnection cGenericConnection2 = null;
				bool flag = false;
				int intValue = ((Asn1EnumeratedType)telCom.telComStatus()).IntValue;
				// A status other than 5 or 0, arriving right after a do-not-disturb-off or
				// forward-off action, is dropped entirely, and the remembered action is reset so
				// only the first such update is swallowed.
				if (intValue != 5 && intValue != 0 && (m_lastDeviceAction == EDeviceAction.dvDoNotDisturbOff || m_lastDeviceAction == EDeviceAction.dvCallForwardOff))
				{
					m_lastDeviceAction = EDeviceAction.dvUnknown;
					return;
				}
				// With telephony presence disabled, a Com1 call whose status is 5 is ignored
				// before any state is touched.
				if (!CGenericDevice.TelephonyPresenceEnabled && telCom.Com1.IsComCall() && ((Call)telCom.Com1.ComCall).Status == 5)
				{
					return;
				}
				// The three maps are created lazily, so they are null until the first update that
				// gets past the early returns.
				if (p_telComs == null)
				{
					p_telComs = new Hashtable();
				}
				if (p_genericConnections == null)
				{
					p_genericConnections = new Hashtable();
				}
				if (p_genericCCos == null)
				{
					p_genericCCos = new Hashtable();
				}
				string text = telCom.refCCO().PrintableValue;
				// Only the latest telCom is kept per CCO reference, so a repeated reference
				// overwrites the earlier entry.
				if (!p_telComs.ContainsKey(text))
				{
					p_telComs.Add(text, telCom);
				}
				else
				{
					p_telComs[text] = telCom;
				}
				// Pre-offering auto-answer is handled here, but processing then continues normally
				// with the same telCom.
				if (((Asn1EnumeratedType)telCom.telComStatus()).IntValue == 8 && m_preOfferingAutoAnswer)
				{
					onPreOfferingTelCom(telCom);
				}
				// The device's internal number is converted to text once and later passed as the
				// called-speaker number for both connections.
				byte[] byteArrayValue = ((Asn1OctetStringType)telCom.directoryNumber().internalNumber()).ByteArrayValue;
				ToolsBox.ByteToString(out var value, ref byteArrayValue);
				// Statuses 2 and 3 make this telCom the active one. The active connection is
				// looked up by "Connection1" plus the integer form of the reference, not the
				// printable text used elsewhere.
				if (intValue == 2 || intValue == 3)
				{
					p_activeTelCom = telCom;
					p_activeCCoId = text;
					EConnectionNumber eConnectionNumber = EConnectionNumber.Connection1;
					string text2 = eConnectionNumber.ToString();
					int refCCoValue = ((Asn1IntegerType)p_activeTelCom.refCCO()).IntValue;
					string csid = text2 + refCCoValue;
					p_genericActiveConnection = getGenericConnection(csid);
				}
				if (intValue == 1)
				{
					p_offeringTelCom = telCom;
				}
				// A new CCo gets a conference bridge id equal to milliseconds since midnight, e.g.
				// 01:02:03.004 gives 3600000 + 120000 + 3000 + 4 = 3723004.
				if (!p_genericCCos.ContainsKey(text))
				{
					cGenericCCo = new CGenericCCo();
					cGenericCCo.m_conferenceBridgeId = DateTime.Now.Hour * 3600 * 1000 + DateTime.Now.Minute * 60 * 1000 + DateTime.Now.Second * 1000 + DateTime.Now.Millisecond;
					p_genericCCos.Add(text, cGenericCCo);
				}
				else
				{
					cGenericCCo = (CGenericCCo)p_genericCCos[text];
				}
				// The type is captured before updateCCo changes it, so the switch below can react
				// to what the CCo was before this update.
				ECCoType cCoType = cGenericCCo.m_ccoType;
				updateCCo(ref telCom, ref cGenericCCo);
				string csid2 = null;
				string csid3 = null;
				// Each telCom type updates the connections differently. Types 128 and 129 are
				// supervision updates and leave the method early.
				switch (((Asn1EnumeratedType)telCom.telComType()).IntValue)
				{
				case 1:
				{
					if (telCom.Com1.IsComCall())
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection1;
						csid2 = eConnectionNumber.ToString() + text;
						cGenericConnection = updateConnection(csid2, telCom.com1());
					}
					// When the CCo was a leg, both connections are briefly set inactive with
					// reason peer-call-received and published. Their saved states are then
					// restored, so listeners see the old leg end while in-memory state keeps the
					// real values.
					if (cCoType == ECCoType.ecLeg)
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection2;
						csid3 = eConnectionNumber.ToString() + text;
						cGenericConnection2 = getConnection(csid3);
						EConnectionState currentState = cGenericConnection.m_currentState;
						EStateReason currentReason = cGenericConnection.m_currentReason;
						ECCoState cCoState = cGenericCCo.m_ccoState;
						ECCoType cCoType2 = cGenericCCo.m_ccoType;
						cGenericConnection.m_currentState = EConnectionState.csInactive;
						cGenericConnection2.m_currentState = EConnectionState.csInactive;
						cGenericConnection.m_currentReason = EStateReason.csipeerCallReceived;
						cGenericConnection2.m_currentReason = EStateReason.csipeerCallReceived;
						updateCCoConnections(ref cGenericCCo);
						cGenericCCo.m_ccoState = ECCoState.ecInactive;
						cGenericCCo.m_ccoType = ECCoType.ecLeg;
						if (!m_sendOnlyOneCCo)
						{
							sendGenericEvent(base.genericCCos);
						}
						else
						{
							sendOneGenericEvent(cGenericCCo);
						}
						cGenericConnection.m_currentState = currentState;
						cGenericConnection.m_currentReason = currentReason;
						// After restoring, the first connection's event reason is marked as a
						// state-machine one.
						cGenericConnection.m_eventReason = EEventReason.errStateMachine;
						cGenericCCo.m_ccoState = cCoState;
						cGenericCCo.m_ccoType = cCoType2;
					}
					if (telCom.HasCom2() && telCom.Com2.IsComCall())
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection2;
						csid3 = eConnectionNumber.ToString() + text;
						cGenericConnection2 = updateConnection(csid3, telCom.com2(), null, sendEvent: false);
					}
					updateConnectionCallAction(cGenericConnection, telCom);
					// A successful auto-answer stops here, without the later publishing, cleanup
					// or auto-answer task.
					if (cGenericConnection.m_currentReason == EStateReason.csAutoAnswerOk)
					{
						return;
					}
					// A call-in-silence reason is replaced by the reason derived from the remote
					// user's status; a forward result also forces the direction to inbound.
					if (cGenericConnection.m_currentReason == EStateReason.csCallInSilence)
					{
						cGenericConnection.m_currentReason = getStateReason(((RemoteUser)((Call)telCom.com1().comCall()).remoteUser()).status());
						if (cGenericConnection.m_currentReason == EStateReason.csForward)
						{
							cGenericConnection.m_connectionDirection = EConnectionDirection.ecInbound;
						}
					}
					break;
				}
				case 2:
				{
					if (telCom.Com1.IsComCall())
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection1;
						csid2 = eConnectionNumber.ToString() + text;
						cGenericConnection = updateConnection(csid2, telCom.com1());
					}
					if (telCom.Com2.IsComCall())
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection2;
						csid3 = eConnectionNumber.ToString() + text;
						cGenericConnection2 = updateConnection(csid3, telCom.com2());
					}
					// For a former leg, two idle connections just keep the leg type. Otherwise the
					// same temporary inactive publish as type 1 is done, with both call actions
					// also reset.
					if (cCoType == ECCoType.ecLeg)
					{
						if (cGenericConnection.m_currentState == EConnectionState.csIdle && cGenericConnection2.m_currentState == EConnectionState.csIdle)
						{
							cGenericCCo.m_ccoType = ECCoType.ecLeg;
						}
						else
						{
							EConnectionState currentState3 = cGenericConnection.m_currentState;
							EConnectionState currentState4 = cGenericConnection2.m_currentState;
							EStateReason currentReason3 = cGenericConnection.m_currentReason;
							EStateReason currentReason4 = cGenericConnection2.m_currentReason;
							ECCoState cCoState2 = cGenericCCo.m_ccoState;
							ECCoType cCoType3 = cGenericCCo.m_ccoType;
							cGenericConnection.m_currentState = EConnectionState.csInactive;
							cGenericConnection2.m_currentState = EConnectionState.csInactive;
							cGenericConnection.m_currentReason = EStateReason.csipeerCallReceived;
							cGenericConnection2.m_currentReason = EStateReason.csipeerCallReceived;
							updateCCoConnections(ref cGenericCCo);
							cGenericCCo.m_ccoState = ECCoState.ecInactive;
							cGenericCCo.m_ccoType = ECCoType.ecLeg;
							cGenericConnection.m_callAction = new CCallAction();
							cGenericConnection2.m_callAction = new CCallAction();
							if (!m_sendOnlyOneCCo)
							{
								sendGenericEvent(base.genericCCos);
							}
							else
							{
								sendOneGenericEvent(cGenericCCo);
							}
							cGenericConnection.m_currentState = currentState3;
							cGenericConnection2.m_currentState = currentState4;
							cGenericConnection.m_currentReason = currentReason3;
							cGenericConnection2.m_currentReason = currentReason4;
							cGenericCCo.m_ccoState = cCoState2;
							cGenericCCo.m_ccoType = cCoType3;
						}
					}
					// Only the connection whose last state was active keeps a fresh call action;
					// the other one's call action is cleared.
					if (cGenericConnection.m_lastState == EConnectionState.csActive)
					{
						updateConnectionCallAction(cGenericConnection, telCom);
						cGenericConnection2.m_callAction = new CCallAction();
					}
					else
					{
						updateConnectionCallAction(cGenericConnection2, telCom);
						cGenericConnection.m_callAction = new CCallAction();
					}
					break;
				}
				case 3:
					if (telCom.Com1 != null)
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection1;
						csid2 = eConnectionNumber.ToString() + text;
						cGenericConnection = updateConnection(csid2, telCom.com1());
					}
					if (telCom.HasCom2())
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection2;
						csid3 = eConnectionNumber.ToString() + text;
						cGenericConnection2 = updateConnection(csid3, telCom.com2());
					}
					// A former pickup CCo is first published as inactive, and saved to the name
					// service when enabled. Then, for every type 3 update, the CCo becomes an
					// ongoing leg with both connections active.
					if (cCoType == ECCoType.ecPickup)
					{
						cGenericConnection.m_currentState = EConnectionState.csInactive;
						cGenericConnection2.m_currentState = EConnectionState.csInactive;
						cGenericConnection.m_callAction = new CCallAction();
						cGenericConnection2.m_callAction = new CCallAction();
						updateCCoConnections(ref cGenericCCo);
						cGenericCCo.m_ccoState = ECCoState.ecInactive;
						if (isNameServiceEnable)
						{
							CGenericConnection.save(cGenericConnection, false, EApplication.appVTI, null);
							CGenericConnection.save(cGenericConnection2, false, EApplication.appVTI, null);
						}
						if (!m_sendOnlyOneCCo)
						{
							sendGenericEvent(base.genericCCos);
						}
						else
						{
							sendOneGenericEvent(cGenericCCo);
						}
					}
					cGenericCCo.m_ccoState = ECCoState.ecOngoing;
					cGenericCCo.m_ccoType = ECCoType.ecLeg;
					cGenericConnection.m_currentState = EConnectionState.csActive;
					cGenericConnection2.m_currentState = EConnectionState.csActive;
					updateConnectionCallAction(cGenericConnection, telCom);
					break;
				// A type 0 update only refreshes connections already present in the map, so it
				// never creates a new connection entry.
				case 0:
					if (telCom.Com1 != null)
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection1;
						string text3 = eConnectionNumber.ToString() + text;
						if (p_genericConnections.ContainsKey(text3))
						{
							cGenericConnection = updateConnection(text3, telCom.com1());
						}
					}
					if (telCom.HasCom2() && telCom.Com2.IsComCall())
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection2;
						string text4 = eConnectionNumber.ToString() + text;
						if (p_genericConnections.ContainsKey(text4))
						{
							cGenericConnection2 = updateConnection(text4, telCom.com2());
						}
					}
					updateConnectionCallAction(cGenericConnection, telCom);
					break;
				case 128:
				case 129:
					// Supervision updates send their own web event and return, skipping every
					// publish and cleanup step below.
					if (telCom.Com1 != null)
					{
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection1;
						string csid4 = eConnectionNumber.ToString() + text;
						CGenericConnectionSupervision cGenericConnectionSupervision = updateSupervisionConnection(csid4, telCom);
						WebClientSendSupervisionEvent(ref cGenericConnectionSupervision);
						return;
					}
					break;
				}
				// Connection states are folded into the CCo before its state is checked and before
				// any event is sent.
				updateCCoConnections(ref cGenericCCo);
				// An alert-pending CCo is published immediately and the method returns, before any
				// auto-answer decision or cleanup.
				if (cGenericCCo.m_ccoState == ECCoState.ecAlertPending)
				{
					cGenericConnection.updateGenericUser();
					if (!m_sendOnlyOneCCo)
					{
						sendGenericEvent(base.genericCCos);
					}
					else
					{
						sendOneGenericEvent(cGenericCCo);
					}
					return;
				}
				// The auto-answer decision is taken now, but the task is only started at the very
				// end, after all events have been sent.
				flag = shouldAutoAnswer(cGenericCCo);
				if (cGenericConnection != null)
				{
					if (base.queueGuid != null)
					{
						cGenericConnection.m_queueGuid = base.queueGuid;
					}
					cGenericConnection.setCurrentState();
					// A rejected connection sends no speaker or web event, but its call-log
					// statistics are still set.
					if (cGenericConnection.m_currentState != EConnectionState.csReject)
					{
						updateConversationSpeakers(cGenericConnection);
						cGenericConnection.updateGenericUser();
						cGenericConnection.setCalledSpeaker(m_domainGuid, cGenericConnection.m_connectionDirection, value);
						WebClientSendConnectionEvent(cGenericConnection);
					}
					setSpeakerCallLogForStats(ref cGenericConnection);
				}
				if (cGenericConnection2 != null)
				{
					if (base.queueGuid != null)
					{
						cGenericConnection2.m_queueGuid = base.queueGuid;
					}
					cGenericConnection2.setCurrentState();
					// Because a non-null queue guid was copied on just above, this branch is
					// skipped for Connection2 whenever the device has a queue guid.
					if (cGenericConnection2.m_currentState != EConnectionState.csReject && cGenericConnection2.m_queueGuid == null)
					{
						updateConversationSpeakers(cGenericConnection2);
						cGenericConnection2.updateGenericUser();
						cGenericConnection2.setCalledSpeaker(m_domainGuid, cGenericConnection2.m_connectionDirection, value);
						WebClientSendConnectionEvent(cGenericConnection2);
					}
					setSpeakerCallLogForStats(ref cGenericConnection2);
				}
				// When factel action 41 is active and the second remote user has a non-zero
				// status, a pending park CCo is built. Its id is "2" plus the main id (e.g. "17"
				// becomes "217"), and it holds a single alerting connection keyed
				// "Connection1217".
				if (isFactelActionOk(ref telCom, 41))
				{
					if (((RemoteUser)((Call)telCom.Com1.ComCall).RemoteUser2).Status != 0)
					{
						cGenericCCo2 = new CGenericCCo();
						cGenericCCo2.m_ccoId = "2" + cGenericCCo.m_ccoId;
						cGenericCCo2.m_ccoState = ECCoState.ecPending;
						cGenericCCo2.m_ccoType = ECCoType.ecPark;
						CGenericConnection cGenericConnection3 = new CGenericConnection();
						EConnectionNumber eConnectionNumber = EConnectionNumber.Connection1;
						string text5 = eConnectionNumber.ToString() + cGenericCCo2.m_ccoId;
						cGenericConnection3 = updateConnection(text5, telCom.com1());
						cGenericConnection3.m_currentState = EConnectionState.csAlerting;
						cGenericConnection3.setSpeaker(0, m_domainGuid, cGenericConnection3.m_connectionDirection, getRemoteUserNumber(((Call)telCom.com1().comCall()).remoteUser2()));
						updateConversationSpeakers(cGenericConnection3);
						cGenericConnection3.updateGenericUser();
						cGenericConnection3.m_connectionDirection = EConnectionDirection.ecInboundLocal;
						cGenericCCo2.m_Connections = new CGenericConnection[1];
						cGenericCCo2.m_Connections[0] = cGenericConnection3;
						p_genericCCos[cGenericCCo2.m_ccoId] = cGenericCCo2;
					}
				}
				else if (p_genericCCos.ContainsKey("2" + cGenericCCo.m_ccoId))
				{
					cGenericCCo2 = (CGenericCCo)p_genericCCos["2" + cGenericCCo.m_ccoId];
					cGenericCCo2.m_ccoState = ECCoState.ecInactive;
					cGenericCCo2.m_ccoType = ECCoType.ecStandard;
					CGenericConnection cGenericConnection4 = cGenericCCo2.m_Connections[0];
					cGenericConnection4.m_currentState = EConnectionState.csInactive;
					updateConverssationCallLog(cGenericConnection4);
				}
				if (!m_sendOnlyOneCCo)
				{
					sendGenericEvent(base.genericCCos);
				}
				else
				{
					sendOneGenericEvent(cGenericCCo);
				}
				if (OnDeviceEvent != null)
				{
					OnDeviceEvent(base.genericCCos);
				}
				// Agents also get a sound event carrying the current ring tone.
				if (base.m_DeviceType == EServiceDeviceType.sdAgent)
				{
					CGenericSoundEvent genericSounds = new CGenericSoundEvent(m_currentRingTone);
					sendGenericEvent(genericSounds);
				}
				if (base.queueGuid != null)
				{
					if (base.m_Device == "3")
					{
						ClTrace.WriteLine("[{0}] Raw CALL_Request[2] : CallType[{1}]", m_Device, ((Asn1EnumeratedType)telCom.telComType()).IntValue);
					}
					sendGenericQueueEvent(cGenericConnection);
				}
				if (cGenericConnection != null)
				{
					// An ended connection is logged and dropped from the active, delivered and
					// connection collections. It stays in the map only when it ended for a
					// retrieve, and the remembered auto-answer source is cleared.
					if (cGenericConnection.m_currentState == EConnectionState.csInactive)
					{
						updateConverssationCallLog(cGenericConnection);
						if (p_genericActiveConnection != null && p_genericActiveConnection.m_connectionId == cGenericConnection.m_connectionId)
						{
							p_genericActiveConnection = null;
						}
						if (m_Delivered.Contains(cGenericConnection))
						{
							m_Delivered.Remove(cGenericConnection);
						}
						if (cGenericConnection.m_currentReason != EStateReason.csDisconnectForRetrieve)
						{
							p_genericConnections.Remove(cGenericConnection.m_connectionId);
						}
						base.m_autoAnswerFrom = null;
						base.m_autoAnswerFromCaller = null;
					}
					else if (cGenericConnection.m_currentState == EConnectionState.csVoicemailAccessReject)
					{
						// A voicemail access reject clears the connection only when auto-clear on
						// disconnect is set.
						if (m_disconnectAutoclear)
						{
							ClearConnection(cGenericConnection.m_connectionId);
						}
						base.m_autoAnswerFrom = null;
						base.m_autoAnswerFromCaller = null;
					}
					else if (cGenericConnection.m_currentState == EConnectionState.csAlerting && cGenericConnection.m_connectionDirection == EConnectionDirection.ecInbound && cGenericConnection.genericForwardedUser == null && cGenericConnection.genericLastRedirectedUser == null && cGenericConnection.m_Users != null && cGenericConnection.m_Users.Length == 1)
					{
						m_lastCalledNumber = cGenericConnection.m_Users[0].m_rawUserNumber;
					}
				}
				if (cGenericConnection2 != null)
				{
					if (cGenericConnection2.m_currentState == EConnectionState.csInactive)
					{
						updateConverssationCallLog(cGenericConnection2);
						if (p_genericActiveConnection != null && p_genericActiveConnection.m_connectionId == cGenericConnection2.m_connectionId)
						{
							p_genericActiveConnection = null;
						}
						if (m_Delivered.Contains(cGenericConnection2))
						{
							m_Delivered.Remove(cGenericConnection2);
						}
						if (cGenericConnection2.m_currentReason != EStateReason.csDisconnectForRetrieve)
						{
							p_genericConnections.Remove(cGenericConnection2.m_connectionId);
						}
					}
					else if (cGenericConnection2.m_currentState == EConnectionState.csAlerting && cGenericConnection2.m_connectionDirection == EConnectionDirection.ecInbound && cGenericConnection2.genericForwardedUser == null && cGenericConnection2.genericLastRedirectedUser == null && cGenericConnection2.m_Users != null && cGenericConnection2.m_Users.Length == 1)
					{
						m_lastCalledNumber = cGenericConnection2.m_Users[0].m_rawUserNumber;
					}
					// If the first connection ended while the second is still live, the second is
					// re-keyed under the first one's id. For example, the object stored as
					// "Connection217" moves to "Connection117".
					if (cGenericConnection != null && cGenericConnection.m_currentState == EConnectionState.csInactive && cGenericConnection2.m_currentState != EConnectionState.csInactive)
					{
						p_genericConnections.Remove(cGenericConnection2.m_connectionId);
						cGenericConnection2.m_connectionId = cGenericConnection.m_connectionId;
						p_genericConnections[cGenericConnection2.m_connectionId] = cGenericConnection2;
					}
				}
				if (cGenericConnection != null && CGenericDevice.TelephonyPresenceEnabled)
				{
					ClTrace.WriteLine("[{0}] Raw : m_currentState[{1}] m_ccoState[{2}]", m_Device, cGenericConnection.m_currentState, cGenericCCo.m_ccoState);
					sendGenericSupervisionEvent(cGenericConnection, cGenericCCo.m_ccoState);
				}
				// The park CCo is removed using the main CCo's id with the "2" prefix.
				if (cGenericCCo2 != null && cGenericCCo2.m_ccoState == ECCoState.ecInactive)
				{
					p_genericCCos.Remove("2" + cGenericCCo.m_ccoId);
				}
				// An inactive CCo is dropped along with its stored telCom, so the next update with
				// the same reference starts a fresh CCo with a new bridge id.
				if (cGenericCCo.m_ccoState == ECCoState.ecInactive)
				{
					p_genericCCos.Remove(cGenericCCo.m_ccoId);
					p_telComs.Remove(cGenericCCo.m_ccoId);
				}
				// With no connections left, a connection event with a null connection is sent.
				if (p_genericConnections.Count == 0)
				{
					CGenericConnection activeConnection = null;
					WebClientSendConnectionEvent(activeConnection);
				}
				if (flag)
				{
					// The auto-answer event is sent on a separate task, so this method does not
					// wait for it.
					System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(sendAutoAnswerEvent);
					task.Start();
				}
			}
			catch (Exception ex)
			{
				writeException(ex, "Failed CALL_Request");
			}
			// Runs after both success and caught failure, reporting how many CCos and connections
			// remain.
			ClTrace.WriteLine("[{0}] Raw : CCosCount[{1}] ConnCount[{2}]", m_Device, p_genericCCos.Count, p_genericConnections.Count);
		}
	}
}
