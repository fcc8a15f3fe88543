/*
 * Holds the state of one telephony connection: its identifiers, state and reason values,
 * direction, device number, timestamps, and the party records (CGenericUser) for the two speakers,
 * the queue, the called, forwarded and redirected parties, and the call log. Assigning
 * m_currentState also updates m_timeStart, m_timeStart1 and m_timeEnd, so the order of state
 * changes decides the recorded times. The speaker methods take a lock on the p_genericSpeakers
 * array. setSpeaker writes the same slot of both the speaker and queue-speaker arrays, and
 * removeSpeaker keeps a remaining party in slot 0. The static helpers convert between CGenericUser
 * and CSpeaker for the speaker list.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;

using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml.Serialization;
using TWS_Database;
using TWS_Logger;

/// <summary>
/// Classe Connection
/// </summary>
namespace Telvirex.TWS.GenericClass
{
	[Serializable]
	[DataContract]
	[KnownType(typeof(CGenericUser))]

	public partial class CGenericConnection : INotifyPropertyChanged
	{
		[XmlIgnore]
		string _userGuid = null;

		[DataMember]
		public string m_userGuid
		{
			get
			{
				return _userGuid;
			}
			set
			{
				_userGuid = value;
			}
		}

		[XmlIgnore]
		string _queueGuid = null;

		/// <summary>
		/// EmitDefaultValue = false leaves a null queue guid out of the DataContract output instead
		/// of writing an explicit null.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string m_queueGuid
		{
			get
			{
				return _queueGuid;
			}
			set
			{
				_queueGuid = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public string m_ccoId = null;

		[DataMember]
		public string m_connectionId = null;

		[DataMember]
		public string m_cstaId = null;

		[DataMember]
		public string m_correlatorId = null;

		[DataMember]
		public string m_eventTimeStamp = null;

		[XmlIgnore]
		TWS_Constants.EConnectionState _currentState;

		[DataMember]
		public TWS_Constants.EConnectionState m_currentState
		{
			get
			{
				return _currentState;
			}
			set
			{
				// Stores the state first, then stamps the times. MinValue means a time is not yet
				// set, and m_timeStart == m_timeStart1 means no second stamp has been taken. For
				// example, Alerting at 10:00 sets all three times to 10:00 and Busy at 10:05 sets
				// m_timeStart1 and m_timeEnd to 10:05. A second Busy at 10:07 changes nothing,
				// because the start time and m_timeStart1 now differ.
				_currentState = value;

				switch (_currentState)
				{
					case TWS_Constants.EConnectionState.Alerting:
						// Only the first Alerting stamps the times, so a repeated Alerting keeps
						// the original start.
						if (m_timeStart == DateTime.MinValue)
							m_timeStart = m_timeStart1 = m_timeEnd = DateTime.Now;
						break;
					case TWS_Constants.EConnectionState.Busy:
						if (m_timeStart == m_timeStart1)
							m_timeStart1 = m_timeEnd = DateTime.Now;
						// Busy with no earlier Alerting: both start values were MinValue, so
						// m_timeStart1 was just stamped. The start is set one tick earlier, which
						// makes it differ from m_timeStart1 and stops a later Busy or Conferenced
						// from stamping m_timeStart1 again.
						if (m_timeStart == DateTime.MinValue)
							m_timeStart = m_timeStart1 - new TimeSpan(1);
						break;
					case TWS_Constants.EConnectionState.Conferenced:
						// Conferenced always moves the end time. The answer time m_timeStart1 is
						// taken only if no earlier state set it apart from the start. Every other
						// state leaves the times as they are.
						m_timeEnd = DateTime.Now;
						if (m_timeStart == m_timeStart1)
							m_timeStart1 = m_timeEnd;
						break;
				}
			}
		}

		/// <summary>
		/// A plain field: unlike m_currentState, assigning it stamps no times.
		/// </summary>
		[DataMember]
		public TWS_Constants.EConnectionState m_currentSubState;

		[DataMember]
		public TWS_Constants.EStateReason m_currentReason = TWS_Constants.EStateReason.BlankValue;

		[DataMember]
		public TWS_Constants.EEventReason m_eventReason = TWS_Constants.EEventReason.BlankValue;

		/// <summary>
		/// MEDIATYPE
		/// </summary>
		[DataMember]
		public TWS_Constants.EMediaType m_mediaType;

		[XmlIgnore]
		public TWS_Constants.EConnectionState m_lastState; //Pour detecter les passages de ringing a blocked

		TWS_Constants.EConnectionDirection _connectionDirection;

		[DataMember]
		public TWS_Constants.EConnectionDirection m_connectionDirection
		{
			get
			{
				return _connectionDirection;
			}
			set
			{
				_connectionDirection = value;
			}
		}

		string _deviceNumber;

		[DataMember]
		public string m_deviceNumber
		{
			get
			{
				return _deviceNumber;
			}
			set
			{
				_deviceNumber = value;
			}
		}

		[DataMember]
		public string m_domainGuid = null;

		/// <summary>
		/// to ensure store JSon Serialized object (AGE-1633)
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string m_domainName = null;

		[DataMember]
		public string m_callLogId = null;

		/// <summary>
		/// ROOT connection CALL LOG ID call & companion calls
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public string m_callLogIdRoot2 = null;

		/// <summary>
		/// These three times are written by the m_currentState setter. MinValue means not yet
		/// stamped.
		/// </summary>
		[DataMember]
		public DateTime m_timeStart = DateTime.MinValue;

		[DataMember]
		public DateTime m_timeStart1 = DateTime.MinValue;

		[DataMember]
		public DateTime m_timeEnd = DateTime.MinValue;

		/// <summary>
		/// permet de sauvegarder l'etat de la queue
		/// renseigner sur evenement QueueConnectionCleared 
		/// </summary>
		public CGenericUser m_QueueUsers = null;

		/// <summary>
		/// Not a DataMember; each constructor starts it as an empty list.
		/// </summary>
		[XmlIgnore]
		public List<CSpeaker> m_speakers;

		/// <summary>
		/// Array of 2 Parties => Root0, Root1, Car0, Car1
		/// </summary>

		[XmlIgnore]
		CGenericUser[] p_genericSpeakers;

		/// <summary>
		/// Array of 2 Parties => Root0, Root1, Car0, Car1
		/// </summary>

		[DataMember(EmitDefaultValue = false)]
		public CGenericUser[] m_Users
		{
			// Returns the live array instead of a copy, so callers change the same slots the
			// locked methods use. The setter replaces the array object used as the lock.
			get
			{
				return p_genericSpeakers;
			}
			set
			{
				p_genericSpeakers = value;
			}
		}

		/// <summary>
		/// Array of 2 Parties => Root0, Root1, Car0, Car1
		/// L'array pour la queue n'est pas persisté !
		/// - Il est renseigné lors du QueuedConnectionStart
		/// - Il est copié sur l'appel root lors du QueuedConnectionSetup
		/// - Il peut être chargé lors d'un QueuedConnectionDialing s'il est manquant
		/// </summary>
		[XmlIgnore]
		CGenericUser[] p_genericQueueSpeakers;

		/// <summary>
		/// The called, last-redirected and forwarded parties are single objects. Their set methods
		/// replace them whenever the raw number changes.
		/// </summary>
		[XmlIgnore]
		CGenericUser p_genericCalledSpeaker;

		[XmlIgnore]
		CGenericUser p_genericLastRedirectedSpeaker;

		[XmlIgnore]
		CGenericUser p_genericForwardedSpeaker;

		/// <summary>
		/// These three wrappers let the parties go through DataContract serialization, and a null
		/// party is left out of the output.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public CGenericUser genericLastRedirectedUser
		{
			get
			{
				return p_genericLastRedirectedSpeaker;
			}
			set
			{
				p_genericLastRedirectedSpeaker = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public CGenericUser genericForwardedUser
		{
			get
			{
				return p_genericForwardedSpeaker;
			}
			set
			{
				p_genericForwardedSpeaker = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public CGenericUser genericCalledUser
		{
			get
			{
				return p_genericCalledSpeaker;
			}
			set
			{
				p_genericCalledSpeaker = value;
			}
		}

		/// <summary>
		/// The call-log parties are write-once: their set methods create them only while still null
		/// and when given a non-empty number. Two exceptions exist: the alerting party can be
		/// replaced by a new number, and the answering party by each non-empty number.
		/// </summary>
		[XmlIgnore]
		CGenericUser p_genericCalledSpeakerCallLog;

		[XmlIgnore]
		CGenericUser p_genericCallingSpeakerCallLog;

		/// <summary>
		/// The calling call-log party is the only one with a public read-only accessor.
		/// </summary>
		[XmlIgnore]
		public CGenericUser m_genericCallingSpeakerCallLog
		{
			get
			{
				return p_genericCallingSpeakerCallLog;
			}
		}

		[XmlIgnore]
		CGenericUser p_genericLastRedirectedSpeakerCallLog;

		[XmlIgnore]
		CGenericUser p_genericForwardedSpeakerCallLog;

		[XmlIgnore]
		CGenericUser p_genericAlertingSpeakerCallLog;

		[XmlIgnore]
		CGenericUser p_genericAnsweringSpeakerCallLog;

		/// <summary>
		/// Every constructor sets this back to "Answer".
		/// </summary>
		[XmlIgnore]
		public string m_NextActionCall = "Answer";

		[XmlIgnore]
		public bool m_needSpeakerUpdate;

		[XmlIgnore]
		public bool m_needQueueSpeakerUpdate;

		[DataMember]
		public CCallAction m_callAction;

		/// <summary>
		/// A static field, so all connections share one dictionary. AllQueues exposes it only for
		/// reading.
		/// </summary>
		[XmlIgnore]
		private static ConcurrentDictionary<string, CPhoneQueue> m_allQueues;

		[XmlIgnore]
		public static ConcurrentDictionary<string, CPhoneQueue> AllQueues
		{
			get
			{
				return m_allQueues;
			}
		}

		private static Dictionary<string, List<string>> _domainVirtualDevicesNumberDic = null;

		private PropertyChangedEventHandler propertyChangedHandler;

		[XmlIgnore]
		public bool m_IsSaved;

		[XmlIgnore]
		public byte[] m_DynamicId;

		[XmlIgnore]
		public string connectionRoot;

		[XmlIgnore]
		public string connectionChild;

		[XmlIgnore]
		public Hashtable sameConnectionIds;

		/// <summary>
		/// updateGenericUser sets display prefixes only when this equals 129 on an inbound
		/// connection.
		/// </summary>
		[XmlIgnore]
		public int m_monitorSet;

		[XmlIgnore]
		public CDocument m_doc;

		/// <summary>
		/// Every instance gets a new GUID call-log id. Assigning Null through the m_currentState
		/// setter matches no timing case, so all three times stay MinValue.
		/// </summary>
		public CGenericConnection()
		{
			p_genericSpeakers = new CGenericUser[2];
			p_genericQueueSpeakers = new CGenericUser[2];
			m_NextActionCall = "Answer";
			ClTrace.WriteLine("GenericConnection()");
			m_callLogId = System.Guid.NewGuid().ToString();
			m_eventReason = TWS_Constants.EEventReason.BlankValue;
			m_currentState = TWS_Constants.EConnectionState.Null;
			m_speakers = new List<CSpeaker>();
			m_doc = new CDocument();
			m_IsSaved = false;
		}

		/// <summary>
		/// Copies the ids, state, reason and device number, but no speakers, direction or user
		/// guid. The state is copied through the setter against fresh MinValue times, so copying an
		/// Alerting connection stamps all three times with the current time. The ref parameter is
		/// only read.
		/// </summary>
		public CGenericConnection(ref CGenericConnection genericConnection)
		{
			p_genericSpeakers = new CGenericUser[2];
			p_genericQueueSpeakers = new CGenericUser[2];
			m_NextActionCall = "Answer";
			m_connectionId = genericConnection.m_connectionId;
			m_callLogId = genericConnection.m_callLogId;
			m_currentState = genericConnection.m_currentState;
			m_currentReason = genericConnection.m_currentReason;
			m_deviceNumber = genericConnection.m_deviceNumber;
			m_eventReason = TWS_Constants.EEventReason.BlankValue;
			m_speakers = new List<CSpeaker>();
			m_doc = genericConnection.m_doc;
			m_IsSaved = false;
		}

		/// <summary>
		/// Builds an inbound connection and its CDocument. The document's Guid equals m_callLogId,
		/// and the owner is the only entry in its Acls list.
		/// </summary>
		public CGenericConnection(string szDomain, string userGuid, string szConnId)
		{
			p_genericSpeakers = new CGenericUser[2];
			p_genericQueueSpeakers = new CGenericUser[2];
			m_NextActionCall = "Answer";
			ClTrace.WriteLine("GenericConnection(Domain,UserGuid,ConnId)");
			m_speakers = new List<CSpeaker>();
			m_callLogId = System.Guid.NewGuid().ToString();
			m_userGuid = userGuid;
			m_domainGuid = szDomain;
			m_connectionDirection = TWS_Constants.EConnectionDirection.Inbound;
			m_IsSaved = false;
			m_doc = new CDocument();
			m_doc.Guid = m_callLogId;
			m_doc.OwnerGuid = m_userGuid;
			m_doc.CreateOn = System.DateTime.Now;
			m_doc.ActionType = TWS_Constants.EActionType.Call;
			m_doc.Subject = "";
			m_doc.Acls = new List<string>();
			m_doc.Acls.Add(m_userGuid);
		}

		public void writeException(Exception ex, string source)
		{
			// Writes the message both to the trace and to the event log as an Error, adding the
			// exception's source and stack trace there.
			ClTrace.WriteLine("GenericConnection." + source + " Threw Exception For : '{0}' Message '{1}'", m_deviceNumber, ex.Message);
			ClTraceEvt.WriteEvt("GenericConnection." + source + " Threw Exception For : '{0}' Message {1} Source {2} StackTrace {3}", EventLogEntryType.Error, m_deviceNumber, ex.Message, ex.Source, ex.StackTrace);
		}

		/// <summary>
		/// getGenericSpeaker and getSpeaker return the same slot. The only valid indexes are 0 and
		/// 1, because the array has two slots.
		/// </summary>
		public CGenericUser getGenericSpeaker(int number)
		{
			return p_genericSpeakers[number];
		}

		public void setCurrentState()
		{
			// Writes a trace line only.
			ClTrace.WriteLine("GenericConnection SetCurrentState");
		}

		public CGenericUser getSpeaker(int number)
		{
			return p_genericSpeakers[number];
		}

		public int getSpeakersLength()
		{
			// Counts the filled slots, giving 0, 1 or 2. Any exception is logged, and the count
			// reached so far is returned.
			int length = 0;

			lock (p_genericSpeakers)
			{
				try
				{
					if (p_genericSpeakers != null)
					{
						for (int i = 0; i < p_genericSpeakers.Length; i++)
						{
							if (p_genericSpeakers[i] != null) { length++; }
						}
					}
				}
				catch (Exception e)
				{
					writeException(e, "getSpeakersLength");
				}
			}
			return length;
		}


		/// <summary>
		/// Met à jour le genericUser :
		/// * préfixe pour les appel monitorés - request pickup d'un call monitoré ringing sur poste root0
		/// </summary>
		public void updateGenericUser()
		{
			lock (p_genericSpeakers)
			{
				try
				{
					ClTrace.WriteLine("GenericConnexion UpdateGenericUser Connexion '{0}'", m_deviceNumber);
					// Prefixes are set only when exactly slot 0 is filled. When both parties are
					// present, nothing changes apart from the trace.
					if ((p_genericSpeakers[0] != null) && (p_genericSpeakers[1] != null))
					{
					}
					else
					{
						if (p_genericSpeakers[0] != null)
						{
							if (m_connectionDirection == TWS_Constants.EConnectionDirection.Inbound && m_monitorSet == 129)
							{
								switch (m_currentState)
								{
									case TWS_Constants.EConnectionState.Initiated:
										p_genericSpeakers[0].m_displayPrefix = "##";
										break;
									case TWS_Constants.EConnectionState.Alerting:
										// For Alerting, the reason picks the prefix, for example
										// RemoteHold gives "#0". Any other reason leaves the
										// current prefix unchanged.
										if (m_currentReason == TWS_Constants.EStateReason.RemoteAlert)
										{
											p_genericSpeakers[0].m_displayPrefix = "##";
										}
										else if (m_currentReason == TWS_Constants.EStateReason.RemoteHold)
										{
											p_genericSpeakers[0].m_displayPrefix = "#0";
										}
										else if (m_currentReason == TWS_Constants.EStateReason.RemoteAccepted)
										{
											p_genericSpeakers[0].m_displayPrefix = "#P";
										}
										else if (m_currentReason == TWS_Constants.EStateReason.BlankValue)
										{
											p_genericSpeakers[0].m_displayPrefix = "#1";
										}
										break;
									case TWS_Constants.EConnectionState.Queued:
										p_genericSpeakers[0].m_displayPrefix = "#1";
										break;
									case TWS_Constants.EConnectionState.Connected:
										p_genericSpeakers[0].m_displayPrefix = "#P";
										break;
									// Every other state clears the prefix to the empty string.
									default:
										p_genericSpeakers[0].m_displayPrefix = "";
										break;
								}
							}
						}
						else
						{
							ClTrace.WriteLine("GenericConnection UpdateGenericUser: genericSpeaker[0] is null for device '{0}' ", m_deviceNumber);
						}
					}

					ClTrace.WriteLine("GenericConnexion UpdateGenericUser END '{0}'", m_deviceNumber);
				}
				catch (Exception e)
				{
					writeException(e, "UpdateGenericUser");
				}
			}
		}

		public bool hasSpearkerToUpdate()
		{
			bool hasSpearkerToUpdate = false;
			// Returns true if any filled speaker slot or the forwarded user has m_needUpdate set.
			// It clears no flag and does not look at the queue speakers.
			if (p_genericSpeakers != null)
			{
				lock (p_genericSpeakers)
				{
					foreach (CGenericUser genericUser in p_genericSpeakers)
					{
						if (genericUser != null)
						{
							if (genericUser.m_needUpdate)
							{
								hasSpearkerToUpdate = true;
							}
						}
					}
					if (genericForwardedUser != null)
					{
						if (genericForwardedUser.m_needUpdate)
						{
							hasSpearkerToUpdate = true;
						}
					}
				}
			}

			return hasSpearkerToUpdate;
		}

		public CGenericUser setSpeaker(int number, string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			ClTrace.WriteLine("GenericConnexion SetSpearker");
			lock (p_genericSpeakers)
			{
				try
				{
					// An existing party object is kept and only its raw number is replaced, so its
					// other data remains. For example, a slot holding "201" and given "202" keeps
					// the same object with m_rawUserNumber "202". An empty slot gets a new object,
					// created separately for each array.
					if (p_genericSpeakers[number] == null)
					{
						p_genericSpeakers[number] = new CGenericUser(domainGuid, connectionDirection, user);
					}
					else
					{
						p_genericSpeakers[number].m_rawUserNumber = user;
					}
					if (p_genericQueueSpeakers[number] == null)
					{
						p_genericQueueSpeakers[number] = new CGenericUser(domainGuid, connectionDirection, user);
					}
					else
					{
						p_genericQueueSpeakers[number].m_rawUserNumber = user;
					}
				}
				catch (Exception e)
				{
					writeException(e, "SetSpeaker");
				}
			}
			// Clears the red-list flag on the main-array party every time, for a new party or a
			// reused one.
			p_genericSpeakers[number].m_IsRedList = false;
			return p_genericSpeakers[number];
		}

		public CGenericUser setLastRedirectedSpeaker(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			// A null user clears the party. The same raw number keeps the existing object, while a
			// different number creates a new one and drops the old object's data.
			// setForwardedSpeaker and setCalledSpeaker follow the same rule.
			if (user == null)
				p_genericLastRedirectedSpeaker = null;
			else if (p_genericLastRedirectedSpeaker == null)
				p_genericLastRedirectedSpeaker = new CGenericUser(domainGuid, connectionDirection, user);
			else if (p_genericLastRedirectedSpeaker.m_rawUserNumber != user)
				p_genericLastRedirectedSpeaker = new CGenericUser(domainGuid, connectionDirection, user);
			return p_genericLastRedirectedSpeaker;
		}

		public CGenericUser setForwardedSpeaker(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			if (user == null)
				p_genericForwardedSpeaker = null;
			else if (p_genericForwardedSpeaker == null)
				p_genericForwardedSpeaker = new CGenericUser(domainGuid, connectionDirection, user);
			else if (p_genericForwardedSpeaker.m_rawUserNumber != user)
				p_genericForwardedSpeaker = new CGenericUser(domainGuid, connectionDirection, user);

			return p_genericForwardedSpeaker;
		}

		public CGenericUser setCalledSpeaker(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			if (user == null)
				p_genericCalledSpeaker = null;
			else if (p_genericCalledSpeaker == null)
				p_genericCalledSpeaker = new CGenericUser(domainGuid, connectionDirection, user);
			else if (p_genericCalledSpeaker.m_rawUserNumber != user)
				p_genericCalledSpeaker = new CGenericUser(domainGuid, connectionDirection, user);
			return p_genericCalledSpeaker;
		}

		/// <summary>
		/// Positionné après le GenericUserConnectionSetup sur opération ConsultationCallLog
		/// </summary>
		/// <param name="domainGuid"></param>
		/// <param name="connectionDirection"></param>
		/// <param name="user"></param>
		/// <returns></returns>
		public CGenericUser setCalledSpeakerCallLog(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			// Write-once: once set, later calls return the first party whatever number they pass.
			if (p_genericCalledSpeakerCallLog == null && !string.IsNullOrEmpty(user))
				p_genericCalledSpeakerCallLog = new CGenericUser(domainGuid, connectionDirection, user);
			return p_genericCalledSpeakerCallLog;
		}

		public CGenericUser setCallingSpeakerCallLog(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			if (p_genericCallingSpeakerCallLog == null && !string.IsNullOrEmpty(user))
				p_genericCallingSpeakerCallLog = new CGenericUser(domainGuid, connectionDirection, user);
			return p_genericCallingSpeakerCallLog;
		}

		public CGenericUser setForwardedSpeakerCallLog(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			if (p_genericForwardedSpeakerCallLog == null && !string.IsNullOrEmpty(user))
				p_genericForwardedSpeakerCallLog = new CGenericUser(domainGuid, connectionDirection, user);
			return p_genericForwardedSpeakerCallLog;
		}

		/// <summary>
		/// Le call log stocke le dernier alerting speaker dont le rang est connu (le calling ou le called lors d'un new call)
		/// AGE-49 - certains CISCO ne positionnent pas le called party sur un call alerting (OXO)
		/// </summary>
		/// <param name="domainGuid"></param>
		/// <param name="connectionDirection"></param>
		/// <param name="user"></param>
		/// <returns></returns>
		public CGenericUser setAltertingSpeakerCallLog(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			// A null number becomes empty, so the first call always creates the alerting party,
			// even one with no number.
			if (string.IsNullOrEmpty(user))
				user = string.Empty;

			if (p_genericAlertingSpeakerCallLog == null)
			{
				p_genericAlertingSpeakerCallLog = new CGenericUser(domainGuid, connectionDirection, user);
			}
			else if (p_genericAlertingSpeakerCallLog.m_rawUserNumber != user && !string.IsNullOrEmpty(user))
			{
				// fix transfer
				setLastRedirectedSpeaker(domainGuid, connectionDirection, p_genericAlertingSpeakerCallLog.m_rawUserNumber);
				// On a new non-empty number, the previous alerting party is recorded as the last
				// redirected party, then replaced. For example, alerting "201" followed by "202"
				// gives a last redirected of "201" and an alerting party of "202". The call-log
				// copy of the last redirected party is set only if it was still empty. An empty
				// number keeps the current alerting party.
				setLastRedirectedSpeakerCallLog(domainGuid, connectionDirection, p_genericAlertingSpeakerCallLog.m_rawUserNumber);

				p_genericAlertingSpeakerCallLog = new CGenericUser(domainGuid, connectionDirection, user);
			}

			return p_genericAlertingSpeakerCallLog;
		}

		/// <summary>
		/// Le call log stocke l'identité de celui qui répond, l'opération consiste simplement à créer un nouveau GenericUser à ce moment là
		/// (au lieu de réutiliser celui du called connecté pour la call leg 2-3)
		/// </summary>
		/// <param name="domainGuid"></param>
		/// <param name="connectionDirection"></param>
		/// <param name="user">nouveau</param>
		/// <returns></returns>
		public CGenericUser setAnsweringSpeakerCallLog(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			// Unlike the other call-log setters, each non-empty number replaces the answering
			// party. An empty number returns the current one.
			if (!string.IsNullOrEmpty(user))
			{
				p_genericAnsweringSpeakerCallLog = new CGenericUser(domainGuid, connectionDirection, user);
			}
			return p_genericAnsweringSpeakerCallLog;
		}

		public CGenericUser setLastRedirectedSpeakerCallLog(string domainGuid, TWS_Constants.EConnectionDirection connectionDirection, string user)
		{
			if (p_genericLastRedirectedSpeakerCallLog == null && !string.IsNullOrEmpty(user))
				p_genericLastRedirectedSpeakerCallLog = new CGenericUser(domainGuid, connectionDirection, user);
			return p_genericLastRedirectedSpeakerCallLog;
		}

		public void setSpeakerNull(int number)
		{
			lock (p_genericSpeakers)
			{
				// Indexes at or past the array length are ignored instead of throwing.
				if (p_genericSpeakers.Length > number)
				{
					if (p_genericSpeakers[number] != null)
					{
						p_genericSpeakers[number] = null;
					}
				}
			}
		}

		public void removeSpeaker(string remoteUser)
		{
			lock (p_genericSpeakers)
			{
				try
				{
					// If slot 0 matches, slot 1 moves into slot 0, so a remaining party always
					// sits first. For example, [A,B] with A removed gives [B,null], and [A,B] with
					// B removed gives [A,null]. If both slots hold the same number, the moved copy
					// stays in slot 0 and only slot 1 is emptied.
					if (p_genericSpeakers[0] != null)
					{
						if (p_genericSpeakers[0].m_rawUserNumber == remoteUser)
						{
							p_genericSpeakers[0] = null;

							if (p_genericSpeakers[1] != null)
							{
								p_genericSpeakers[0] = p_genericSpeakers[1];
								p_genericSpeakers[1] = null;
							}
						}
					}

					if (p_genericSpeakers[1] != null)
					{
						if (p_genericSpeakers[1].m_rawUserNumber == remoteUser)
						{
							p_genericSpeakers[1] = null;
						}
					}
				}
				catch (Exception e)
				{
					writeException(e, "removeSpeaker");
				}
			}
		}

		public static void updateSpeakerCallLog(CGenericConnection genericConnexion, CGenericUser source)
		{
			// Writes a trace line only.
			TWS_Logger.ClTrace.WriteLine("GenericConnexion.updateSpeakerCallLog Begin");
		}

		public static string getUserInfoName(CGenericUser gs)
		{
			// Picks the first filled pair in this order: first and last name, last name and
			// company, first name and company. It then falls back to a single field in the order
			// last name, first name, company. For example, a first name and a company with no last
			// name give "first company". With nothing filled it returns an empty string.
			if (!string.IsNullOrEmpty(gs.Firstname) && !string.IsNullOrEmpty(gs.Lastname))
			{
				return gs.Firstname + " " + gs.Lastname;
			}
			else if (!String.IsNullOrEmpty(gs.Lastname) && !String.IsNullOrEmpty(gs.Company))
			{
				return gs.Lastname + " " + gs.Company;
			}
			else if (!string.IsNullOrEmpty(gs.Firstname) && !string.IsNullOrEmpty(gs.Company))
			{
				return gs.Firstname + " " + gs.Company;
			}
			else if (!string.IsNullOrEmpty(gs.Lastname))
			{
				return gs.Lastname;
			}
			else if (!string.IsNullOrEmpty(gs.Firstname))
			{
				return gs.Firstname;
			}
			else if (!string.IsNullOrEmpty(gs.Company))
			{
				return gs.Company;
			}
			return string.Empty;
		}

		// Speaker (want to send it into j-son file) 

		public static CSpeaker getSpeakerFromContact(CGenericUser gu, CGenericConnection gc)
		{

			CSpeaker myspk = null;
			// No CSpeaker is built without a PersonGuid, so the method returns null for such a
			// party. UserGuid is copied only for a party marked IsUser.
			if (gu != null && gu.PersonGuid != null)
			{
				myspk = new CSpeaker();
				myspk.UserGuid = gu.IsUser ? gu.Guid : null;
				myspk.PersonGuid = gu.PersonGuid;

				myspk.Firstname = gu.Firstname;
				myspk.Lastname = gu.Lastname;
				myspk.Phone = gu.m_publicUserNumber;
				myspk.Company = gu.Company;
				myspk.Picture = gu.Picture;

				if (gc != null)
				{

					// Only these five states set a Cause. Any other state, or a null connection,
					// leaves Cause at its default value.
					switch (gc.m_currentState)
					{
						case TWS_Constants.EConnectionState.Alerting:
							myspk.Cause = TWS_Constants.ESpeakerCause.IN_CALL;
							break;
						case TWS_Constants.EConnectionState.Busy:
							myspk.Cause = TWS_Constants.ESpeakerCause.CONNECTED;
							break;
						case TWS_Constants.EConnectionState.Held:
							myspk.Cause = TWS_Constants.ESpeakerCause.ON_HOLD;
							break;
						case TWS_Constants.EConnectionState.Disconnected:
							myspk.Cause = TWS_Constants.ESpeakerCause.DISCONNECTED;
							break;
						case TWS_Constants.EConnectionState.Conferenced:
							myspk.Cause = TWS_Constants.ESpeakerCause.CONFERENCED;
							break;
					}
				}
				myspk.Type = TWS_Constants.ESpeakerType.USER;
				myspk.On = System.DateTime.Now;
			}
			return myspk;
		}

		public static CGenericUser getSpeakerFromContact(List<CSpeaker> sps, CGenericConnection genericConnexion)
		{
			CGenericUser gsu = null;
			if (sps != null)
			{
				// Picks the first USER speaker by cause, in the order CONNECTED, IN_CALL, ON_HOLD,
				// DISCONNECTED. If there is none, it takes the first entry of any type. An empty
				// or null list returns null.
				var sp1 = sps.FirstOrDefault(sp => sp.Type == TWS_Constants.ESpeakerType.USER && sp.Cause == TWS_Constants.ESpeakerCause.CONNECTED);
				sp1 = sp1 ??
					sps.FirstOrDefault(sp => sp.Type == TWS_Constants.ESpeakerType.USER && sp.Cause == TWS_Constants.ESpeakerCause.IN_CALL);
				sp1 = sp1 ??
					sps.FirstOrDefault(sp => sp.Type == TWS_Constants.ESpeakerType.USER && sp.Cause == TWS_Constants.ESpeakerCause.ON_HOLD);
				sp1 = sp1 ??
					sps.FirstOrDefault(sp => sp.Type == TWS_Constants.ESpeakerType.USER && sp.Cause == TWS_Constants.ESpeakerCause.DISCONNECTED);
				sp1 = sp1 ??
					sps.FirstOrDefault();


				if (sp1 != null)
				{
					// genericConnexion must not be null here, because its direction is read. Phone
					// becomes both the raw and the public number, and a missing UserGuid becomes
					// an empty Guid.
					gsu = new CGenericUser(sp1.DomainGuid, genericConnexion.m_connectionDirection, sp1.Phone);
					gsu.Guid = string.IsNullOrEmpty(sp1.UserGuid) ? "" : sp1.UserGuid;
					gsu.PersonGuid = sp1.PersonGuid;
					gsu.Firstname = sp1.Firstname;
					gsu.Lastname = sp1.Lastname;
					gsu.m_publicUserNumber = sp1.Phone;
					gsu.Company = sp1.Company;
					gsu.Picture = sp1.Picture;
				}

			}
			return gsu;
		}

	}
}
