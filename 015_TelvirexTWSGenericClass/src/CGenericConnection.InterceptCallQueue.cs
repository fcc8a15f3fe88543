/*
 * Links an intercepted call to the queue call it picked up. The connection's call log id selects
 * the newest matching document. That document's internal speaker phone selects a phone queue from
 * a static dictionary shared across connections and filled from the database on first need. A
 * recent unanswered queue document that ended within half a second of the intercept is then marked
 * answered, with the intercepting user added as a speaker. Two helpers reduce a date or time span
 * to whole seconds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Interfaces;
using TWS_Logger;
using CContact = TWS_Database.CContact;
using CPhoneQueue = TWS_Database.CPhoneQueue;
using ESpeakerCause = TWS_Constants.ESpeakerCause;
using ESpeakerType = TWS_Constants.ESpeakerType;

namespace Telvirex.TWS.GenericClass
{
	public partial class CGenericConnection : INotifyPropertyChanged
	{
		/// <summary>
		/// Only logs when no referent document, internal speaker, queue, intern phone or close
		/// enough queue call is found. At most one queue document is updated, saved, then passed to
		/// SaveCallHistoryQueue.
		/// </summary>
		public static void SaveInterceptCallQueue(CGenericConnection genericConnexion)
		{
			CPhoneQueue cPhoneQueue;
			List<CDocument> list = (from s in CContext.Database.Queryable<CDocument>()
									where s.Call != null && s.Call.Guid == genericConnexion.m_callLogId
									select s).OrderByDescending<CDocument, DateTime>((CDocument s) => s.Call.TimeStart).ToList<CDocument>();
			// Only the newest match by TimeStart is used; an empty result leaves the referent null
			// and skips all later work.
			CDocument cDocument = (list != null ? (list.Count > 0 ? list[0] : null) : null);
			object[] mCallLogId = new object[] { genericConnexion.m_callLogId, (cDocument != null ? string.Concat(cDocument.Guid, ", Guid=", cDocument.ToPhone) : "") };
			CLogger.Debug("Identify call referent for the intercept : {0} => {1}", mCallLogId);
			// Stays null unless a referent document exists, so cDocument is never null where the
			// queue is non-null below.
			cPhoneQueue = null;
			if (cDocument != null && cDocument.Call.Speakers != null && cDocument.Call.Speakers.Count > 0)
			{
				CSpeaker cSpeaker = cDocument.Call.Speakers.FirstOrDefault<CSpeaker>((CSpeaker s) => s.IsInterne);
				if (cSpeaker != null && !string.IsNullOrEmpty(cSpeaker.Phone))
				{
					if (CGenericConnection.AllQueues != null)
					{
						CGenericConnection.AllQueues.TryGetValue(cSpeaker.Phone, out cPhoneQueue);
					}
					else
					{
						// The map is keyed by each queue's device number so a speaker phone can
						// find its queue.
						CGenericConnection.m_allQueues = new ConcurrentDictionary<string, CPhoneQueue>();
						List<CPhoneQueue> cPhoneQueues = (from s in CContext.Database.Queryable<CPhoneQueue>()
														  where s.Device != null
														  select s).ToList<CPhoneQueue>();
						foreach (CPhoneQueue cPhoneQueue1 in cPhoneQueues)
						{
							bool flag;
							if (cPhoneQueue1 != null)
							{
								CDevice device = cPhoneQueue1.Device;
								if (device != null)
								{
									if (!string.IsNullOrEmpty(device.Number))
									{
										flag = true;
									}
									else
									{
										flag = false;
									}
								}
								else
								{
									flag = false;
								}
							}
							else
							{
								flag = false;
							}
							// Queues with no device or an empty device number have no key and are
							// skipped.
							if (!flag)
							{
								continue;
							}
							// For a repeated device number, TryAdd keeps the first queue loaded
							// and ignores later ones.
							CGenericConnection.m_allQueues.TryAdd(cPhoneQueue1.Device.Number, cPhoneQueue1);
						}
						CGenericConnection.AllQueues.TryGetValue(cSpeaker.Phone, out cPhoneQueue);
					}
				}
				CLogger.Debug("Generic connexion try build documents linked to {0} for CCall {1}", new object[] { genericConnexion.m_callLogId, (cPhoneQueue != null ? cPhoneQueue.Name : "") });
			}
			if (cPhoneQueue != null)
			{
				CDocument cDocument1 = null;
				// Taken from the connection's own speakers, not from the referent document; empty
				// when none is internal.
				string internPhone = (genericConnexion.m_speakers == null || !genericConnexion.m_speakers.Any<CSpeaker>((CSpeaker s) => s.IsInterne) ? "" : genericConnexion.m_speakers.FirstOrDefault<CSpeaker>((CSpeaker s) => s.IsInterne).Phone);
				CLogger.Debug("Generic connexion build document for CCall {0} => intern phone {1}", new object[] { genericConnexion.m_callLogId, internPhone });
				if (!string.IsNullOrEmpty(internPhone))
				{
					// Candidates are the queue's unanswered calls (Success 0) to that intern
					// phone, newest end first, capped at five.
					List<CDocument> list1 = (from s in CContext.Database.Queryable<CDocument>()
											 where s.OwnerGuid == cPhoneQueue.Guid && s.Call != null && s.Call.Success == 0 && s.ToPhone == internPhone
											 select s).OrderByDescending<CDocument, DateTime>((CDocument s) => s.Call.TimeEnd).Take<CDocument>(5).ToList<CDocument>();
					foreach (CDocument cDocument2 in list1)
					{
						// A candidate matches when its end is within 500 ms of the referent's
						// start in either direction. For example, an end at 10:00:00.000 and a
						// start at 10:00:00.300 are 300 ms apart and match, while 600 ms would
						// not. The first match, the most recent, wins.
						if (Math.Abs((cDocument.Call.TimeStart - cDocument2.Call.TimeEnd).TotalMilliseconds) >= 500)
						{
							continue;
						}
						cDocument1 = cDocument2;
						break;
					}
					CLogger.Debug("Generic connexion try build documents for CCall {0} => Speaker {1} at {2} => Call : {3}", new object[] { genericConnexion.m_callLogId, string.Concat(cPhoneQueue.Name, ", Guid=", cPhoneQueue.Guid), cDocument.Call.TimeStart.ToLongTimeString(), (cDocument1 != null ? string.Concat(cDocument1.Guid, ", Guid=", cDocument1.ToPhone) : "") });
					if (cDocument1 != null)
					{
						// With no contact, name, company and picture are set to empty strings.
						CContact cContact = CContext.Database.Queryable<CContact>().FirstOrDefault((CContact s) => s.Guid == genericConnexion.m_userGuid);
						cDocument1.Call.Speakers.Add(new CSpeaker()
						{
							PersonGuid = genericConnexion.m_userGuid,
							UserGuid = genericConnexion.m_userGuid,
							Firstname = (cContact == null ? "" : cContact.Firstname),
							Lastname = (cContact == null ? "" : cContact.Lastname),
							Company = (cContact == null ? "" : cContact.Company),
							Picture = (cContact == null ? "" : cContact.Picture),
							Phone = genericConnexion.m_deviceNumber,
							Type = ESpeakerType.LOCAL,
							Cause = ESpeakerCause.INTERRUPT,
							On = genericConnexion.m_timeEnd
						});
						// Once answered, the call no longer passes the Success == 0 filter on
						// later runs.
						cDocument1.Call.Success = 1;
						CLogger.Debug("Generic connexion update document {0}", new object[] { cDocument1.Guid });
						CContext.Database.Save<CDocument>(cDocument1);
						CGenericConnection.SaveCallHistoryQueue(cDocument1);
					}
				}
			}
		}

		/// <summary>
		/// Only day of month, hour, minute and second are counted; month and year are ignored. Day
		/// 2 at 01:00:05 gives ((1 + 48) * 60) * 60 + 5 = 176405.
		/// </summary>
		private static int convertInSecond(DateTime dt)
		{
			int minute = (dt.Minute + (dt.Hour + dt.Day * 24) * 60) * 60 + dt.Second;
			return minute;
		}

		/// <summary>
		/// Milliseconds are dropped. A span of 1 day 0:01:30 gives (1 + 24 * 60) * 60 + 30 = 86490.
		/// </summary>
		private static int convertInSecond(TimeSpan ts)
		{
			int minute = (ts.Minutes + ((ts.Hours + ts.Days * 24) * 60)) * 60 + ts.Seconds;
			return minute;
		}
	}
}
