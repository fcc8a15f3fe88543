/*
 * Resolves each party attached to a call connection against the contact directory and fills in a
 * display name for it, under a lock on the connection. The two indexed speakers (SPEAKER and
 * OTHER_END) are handled first, then four optional standalone speakers: last redirected, called
 * for the call log, forwarded and called. Each is processed only when its m_needUpdate flag is
 * set, and each flag is cleared as it is handled. If Resolve leaves a contact without a person
 * guid, a placeholder identity is built from the PBX name and a single phone entry. The connection
 * is persisted through updateGenericUser only when one of the two indexed speakers was flagged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
	public partial class CGenericConnection : INotifyPropertyChanged
	{
		/// <summary>
		/// Static entry point that takes the connection explicitly and locks on it, so it runs one
		/// at a time with any other code that locks the same connection object. Any exception is
		/// logged and swallowed, so callers get no failure signal.
		/// </summary>
		public static void updateSpeakerInfo(CGenericConnection genericConnexion)
		{
			ClTrace.WriteLine("CGenericConnection : START : updateSpeakerInfo");
			// The connection instance itself is the lock object, which makes the speaker fields
			// and flags shared state guarded by that monitor.
			lock (genericConnexion)
			{
				try
				{
					ClTrace.WriteLine("CGenericConnection : START : updateSpeakerInfo + lock");
					// hasSpearkerToUpdate is only traced here and does not gate the work below;
					// each block checks its own m_needUpdate flag.
					ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: genericConnexion.hasSpearkerToUpdate() = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.hasSpearkerToUpdate() });
					ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: genericSpeakers[SPEAKER].m_needUpdate = {1} :: m_rawUserNumber = {2} :: m_publicUserNumber = {3}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_needUpdate, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_rawUserNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_publicUserNumber });
					ClTrace.WriteLine("CGenericConnection : START : updateSpeakerInfo + lock");

					// Set only by the SPEAKER and OTHER_END blocks. The four standalone speakers
					// below never set it, so changes to them alone do not trigger
					// updateGenericUser.
					bool saveGenericUser = false;
					// With no user guid nothing below runs and no flag is cleared, so flagged
					// speakers stay pending for a later call.
					if (genericConnexion.m_userGuid != null && genericConnexion.m_userGuid != string.Empty)
					{
						// Monitor locks are reentrant, so the thread that already holds the outer
						// lock acquires this one immediately.
						lock (genericConnexion)
						{
							// The Guid constructor throws a FormatException if m_userGuid is not a
							// valid guid string. The catch below then ends the whole update before
							// any speaker is touched.
							Guid userGuid = new Guid(genericConnexion.m_userGuid);

							#region Update Speaker[SPEAKER]
							// A null slot or a cleared flag skips this speaker entirely, but the
							// flag check still comes after saveGenericUser's own gate, so only a
							// flagged speaker asks for a save.
							if (genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER] != null && genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_needUpdate)
							{
								saveGenericUser = true;

								// A non-empty raw number means there is something to look up. An
								// empty one leads to the fixed "unidentified" placeholder in the
								// else branch.
								if (!string.IsNullOrEmpty(genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_rawUserNumber))
								{
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateSpeaker SPEAKER START :: rawUserNumber = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_rawUserNumber });
									// The array element is a CContact and is copied into a local
									// so it can be passed by ref.
									CContact contact = genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER];
									// Resolve gets the local by ref, so the edits below apply to
									// whatever object it leaves in contact. The lookup uses the
									// public number scoped by the user and domain guids; the array
									// slot itself is not reassigned here.
									CContext.Controllers.Contacts.Resolve(ref contact, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
									// A null PersonGuid after Resolve is taken as "no known
									// person". A fresh guid then becomes both PersonGuid and Guid,
									// so the placeholder has an identity.
									if (contact.PersonGuid == null)
									{
										ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: Create CContact m_rawUserNumber = {1} :: m_pbxName = {2}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_rawUserNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_PbxName });
										contact.PersonGuid = Guid.NewGuid().ToString();
										contact.Guid = contact.PersonGuid;
										// Example: if m_PbxName is "   ", IsNullOrWhiteSpace is
										// true, so Lastname, Firstname and Company are all set to
										// empty strings. A real PBX name only sets Lastname and
										// leaves the other two as Resolve left them.
										if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_PbxName))
										{
											contact.Lastname = genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_PbxName;
										}
										else
										{
											contact.Lastname = string.Empty;
											contact.Firstname = string.Empty;
											contact.Company = string.Empty;
										}
										// The placeholder gets exactly one phone entry, typed
										// TYPE_PHONE, built here.
										CContactInfo contactInfo = new CContactInfo();
										// For a red-listed number the entry carries the "RedList"
										// marker with empty values. The speaker's own public
										// number is also blanked, so the number does not survive
										// on the speaker after this point.
										if (genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_IsRedList)
										{
											contactInfo.RedList = "RedList";
											contactInfo.Value = string.Empty;
											contactInfo.RawValue = string.Empty;
											genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_publicUserNumber = string.Empty;
										}
										else
										{
											// For a non-red-listed number, Value and RawValue both
											// take the public number, not m_rawUserNumber.
											contactInfo.Value = genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_publicUserNumber;
											contactInfo.RawValue = genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_publicUserNumber;
										}

										contactInfo.Type = EContactInfoType.TYPE_PHONE;
										// Phones may be null after Resolve. It is created on
										// demand, and an existing list is appended to rather than
										// replaced.
										if (contact.Phones == null)
										{
											contact.Phones = new List<CContactInfo>();
										}
										contact.Phones.Add(contactInfo);

									}

									// The flag is cleared before getUserInfoName and
									// updateSpeakerCallLog run. If either throws, the speaker is
									// not retried and the save at the end is skipped.
									genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_needUpdate = false;
									// The display name is computed after resolution, so it
									// reflects either the resolved contact or the placeholder
									// fields set above.
									genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_UserInfoName = getUserInfoName(genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER]);
									// Only the SPEAKER entry updates the call log from this block.
									// The other speakers only get their display name refreshed.
									updateSpeakerCallLog(genericConnexion, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER]);
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateSpeaker SPEAKER FIN :: rawUserNumber = {1} :: UserInfoName = {2}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_rawUserNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_UserInfoName });
								}
								else
								{
									// An empty raw number still counts as handled: the flag is
									// cleared, and a placeholder is built without calling Resolve.
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateSpeaker SPEAKER EMPTY FIN", new object[] { genericConnexion.m_deviceNumber });
									genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_needUpdate = false;
									CContact contact = genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER];
									CContactInfo contactInfo = new CContactInfo();
									contactInfo.RedList = "";
									contactInfo.Value = string.Empty;
									contactInfo.RawValue = string.Empty;
									genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_publicUserNumber = string.Empty;
									// A new guid is generated on every pass through this branch,
									// so any earlier PersonGuid on this speaker is overwritten.
									contact.PersonGuid = Guid.NewGuid().ToString();
									contact.Guid = contact.PersonGuid;
									// Fixed last name for a speaker with no number. Firstname and
									// Company are left as they were.
									contact.Lastname = "Non identifié";
									if (contact.Phones == null)
									{
										contact.Phones = new List<CContactInfo>();
									}
									// The entry added here has empty Value and RawValue, and
									// RedList is an empty string rather than the marker.
									contact.Phones.Add(contactInfo);
									// The display name is forced empty here instead of calling
									// getUserInfoName, so the fixed last name is not used as the
									// display name.
									genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_UserInfoName = string.Empty;
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateSpeaker SPEAKER EMPTY FIN :: UserInfoName = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.SPEAKER].m_UserInfoName });
								}
							}
							#endregion

							#region Update Speaker[OTHER_END]
							// Same flow as SPEAKER, except that the call log is not updated and an
							// empty raw number only clears the flag.
							if (genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END] != null && genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_needUpdate)
							{
								saveGenericUser = true;

								// As above, the raw number decides whether Resolve is called,
								// while the lookup itself uses m_publicUserNumber.
								if (!string.IsNullOrEmpty(genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_rawUserNumber))
								{
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateSpeaker OTHER_END START :: rawUserNumber = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_rawUserNumber });
									CContact contact = genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END];
									CContext.Controllers.Contacts.Resolve(ref contact, genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
									// Placeholder creation here mirrors the SPEAKER block field
									// for field, including the red-list blanking of
									// m_publicUserNumber.
									if (contact.PersonGuid == null)
									{
										contact.PersonGuid = Guid.NewGuid().ToString();
										contact.Guid = contact.PersonGuid;
										if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_PbxName))
										{
											contact.Lastname = genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_PbxName;
										}
										else
										{
											contact.Lastname = string.Empty;
											contact.Firstname = string.Empty;
											contact.Company = string.Empty;
										}
										CContactInfo contactInfo = new CContactInfo();
										if (genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_IsRedList)
										{
											contactInfo.RedList = "RedList";
											contactInfo.Value = string.Empty;
											contactInfo.RawValue = string.Empty;
											genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_publicUserNumber = string.Empty;
										}
										else
										{
											contactInfo.Value = genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_publicUserNumber;
											contactInfo.RawValue = genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_publicUserNumber;
										}

										contactInfo.Type = EContactInfoType.TYPE_PHONE;
										if (contact.Phones == null)
										{
											contact.Phones = new List<CContactInfo>();
										}
										contact.Phones.Add(contactInfo);
									}

									// Cleared before the display name is computed, with the same
									// effect on exceptions as for SPEAKER.
									genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_needUpdate = false;
									genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_UserInfoName = getUserInfoName(genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END]);
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateSpeaker OTHER_END FIN :: rawUserNumber = {1} :: UserInfoName = {2}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_rawUserNumber, genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_UserInfoName });
								}
								else
								{
									// A flagged OTHER_END with no raw number gets no placeholder
									// and keeps its previous display name. It still sets
									// saveGenericUser.
									genericConnexion.p_genericSpeakers[(int)ESpeaker.OTHER_END].m_needUpdate = false;
								}
							}
							#endregion

							#region Update Speaker[LAST_REDIRECTED_USER]
							// Each of the four standalone speakers may be null, in which case its
							// block is skipped with no effect.
							if (genericConnexion.p_genericLastRedirectedSpeaker != null)
							{
								// Flag and non-empty raw number are tested together. The else
								// branch clears the flag either way, so a flagged entry with an
								// empty number is dropped silently.
								if (genericConnexion.p_genericLastRedirectedSpeaker.m_needUpdate && !string.IsNullOrEmpty(genericConnexion.p_genericLastRedirectedSpeaker.m_rawUserNumber))
								{
									// The argument logged as rawUserNumber is the contact object
									// itself, so the trace shows its ToString output rather than
									// the number field.
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateLastRedirectedSpeaker START :: rawUserNumber = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericLastRedirectedSpeaker });
									// Same local-by-ref pattern as the indexed speakers: Resolve
									// may leave a different object in contact.
									CContact contact = genericConnexion.p_genericLastRedirectedSpeaker;
									CContext.Controllers.Contacts.Resolve(ref contact, genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
									if (contact.PersonGuid == null)
									{
										contact.PersonGuid = Guid.NewGuid().ToString();
										contact.Guid = contact.PersonGuid;
										if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericLastRedirectedSpeaker.m_PbxName))
										{
											contact.Lastname = genericConnexion.p_genericLastRedirectedSpeaker.m_PbxName;
										}
										else
										{
											contact.Lastname = string.Empty;
											contact.Firstname = string.Empty;
											contact.Company = string.Empty;
										}
										CContactInfo contactInfo = new CContactInfo();
										if (genericConnexion.p_genericLastRedirectedSpeaker.m_IsRedList)
										{
											contactInfo.RedList = "RedList";
											contactInfo.Value = string.Empty;
											contactInfo.RawValue = string.Empty;
											// Blanking the public number here happens after
											// Resolve has already used it for the lookup.
											genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber = string.Empty;
										}
										else
										{
											contactInfo.Value = genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber;
											contactInfo.RawValue = genericConnexion.p_genericLastRedirectedSpeaker.m_publicUserNumber;
										}

										contactInfo.Type = EContactInfoType.TYPE_PHONE;
										if (contact.Phones == null)
										{
											contact.Phones = new List<CContactInfo>();
										}
										contact.Phones.Add(contactInfo);
									}

									// Clearing the flag marks this speaker as handled even though
									// it does not contribute to saveGenericUser.
									genericConnexion.p_genericLastRedirectedSpeaker.m_needUpdate = false;
									genericConnexion.p_genericLastRedirectedSpeaker.m_UserInfoName = getUserInfoName(genericConnexion.p_genericLastRedirectedSpeaker);
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateLastRedirectedSpeaker FIN :: rawUserNumber = {1} :: UserInfoName = {2}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericLastRedirectedSpeaker, genericConnexion.p_genericLastRedirectedSpeaker.m_UserInfoName });
								}
								else
								{
									// Reached both for an unflagged entry and for a flagged entry
									// with an empty raw number. In both cases the result is a
									// cleared flag and no change to names.
									genericConnexion.p_genericLastRedirectedSpeaker.m_needUpdate = false;
								}
							}
							#endregion

							#region Update Speaker[CALLED_USER_CALL_LOG]
							// The call-log copy of the called party is resolved independently of
							// p_genericCalledSpeaker below, so the two may end up with different
							// contact data.
							if (genericConnexion.p_genericCalledSpeakerCallLog != null)
							{
								// Same combined gate as the other standalone speakers: the number
								// is checked only when the flag is set.
								if (genericConnexion.p_genericCalledSpeakerCallLog.m_needUpdate && !string.IsNullOrEmpty(genericConnexion.p_genericCalledSpeakerCallLog.m_rawUserNumber))
								{
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateCalledSpeakerCallLog START :: rawUserNumber = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericCalledSpeakerCallLog });
									CContact contact = genericConnexion.p_genericCalledSpeakerCallLog;
									CContext.Controllers.Contacts.Resolve(ref contact, genericConnexion.p_genericCalledSpeakerCallLog.m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
									if (contact.PersonGuid == null)
									{
										contact.PersonGuid = Guid.NewGuid().ToString();
										contact.Guid = contact.PersonGuid;
										if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericCalledSpeakerCallLog.m_PbxName))
										{
											contact.Lastname = genericConnexion.p_genericCalledSpeakerCallLog.m_PbxName;
										}
										else
										{
											contact.Lastname = string.Empty;
											contact.Firstname = string.Empty;
											contact.Company = string.Empty;
										}
										CContactInfo contactInfo = new CContactInfo();
										if (genericConnexion.p_genericCalledSpeakerCallLog.m_IsRedList)
										{
											contactInfo.RedList = "RedList";
											contactInfo.Value = string.Empty;
											contactInfo.RawValue = string.Empty;
											genericConnexion.p_genericCalledSpeakerCallLog.m_publicUserNumber = string.Empty;
										}
										else
										{
											contactInfo.Value = genericConnexion.p_genericCalledSpeakerCallLog.m_publicUserNumber;
											contactInfo.RawValue = genericConnexion.p_genericCalledSpeakerCallLog.m_publicUserNumber;
										}

										contactInfo.Type = EContactInfoType.TYPE_PHONE;
										if (contact.Phones == null)
										{
											contact.Phones = new List<CContactInfo>();
										}
										contact.Phones.Add(contactInfo);
									}

									genericConnexion.p_genericCalledSpeakerCallLog.m_needUpdate = false;
									// The display name here is stored on the call-log copy only.
									genericConnexion.p_genericCalledSpeakerCallLog.m_UserInfoName = getUserInfoName(genericConnexion.p_genericCalledSpeakerCallLog);
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateCalledSpeakerCallLog FIN :: rawUserNumber = {1} :: UserInfoName = {2}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericCalledSpeakerCallLog, genericConnexion.p_genericCalledSpeakerCallLog.m_UserInfoName });
								}
								else
								{
									// Clears the flag whether or not it was set; no placeholder is
									// created for an empty number.
									genericConnexion.p_genericCalledSpeakerCallLog.m_needUpdate = false;
								}
							}
							#endregion

							#region Update Speaker[FORWARDED_USER]
							// The forwarded party follows the same resolve-or-placeholder steps as
							// the other standalone speakers.
							if (genericConnexion.p_genericForwardedSpeaker != null)
							{
								// Same combined gate: flag set and raw number non-empty.
								if (genericConnexion.p_genericForwardedSpeaker.m_needUpdate && !string.IsNullOrEmpty(genericConnexion.p_genericForwardedSpeaker.m_rawUserNumber))
								{
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateForwardedSpeaker START :: rawUserNumber = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericForwardedSpeaker });
									CContact contact = genericConnexion.p_genericForwardedSpeaker;
									CContext.Controllers.Contacts.Resolve(ref contact, genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
									if (contact.PersonGuid == null)
									{
										contact.PersonGuid = Guid.NewGuid().ToString();
										contact.Guid = contact.PersonGuid;
										if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericForwardedSpeaker.m_PbxName))
										{
											contact.Lastname = genericConnexion.p_genericForwardedSpeaker.m_PbxName;
										}
										else
										{
											contact.Lastname = string.Empty;
											contact.Firstname = string.Empty;
											contact.Company = string.Empty;
										}
										CContactInfo contactInfo = new CContactInfo();
										if (genericConnexion.p_genericForwardedSpeaker.m_IsRedList)
										{
											contactInfo.RedList = "RedList";
											contactInfo.Value = string.Empty;
											contactInfo.RawValue = string.Empty;
											genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber = string.Empty;
										}
										else
										{
											contactInfo.Value = genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber;
											contactInfo.RawValue = genericConnexion.p_genericForwardedSpeaker.m_publicUserNumber;
										}

										contactInfo.Type = EContactInfoType.TYPE_PHONE;
										if (contact.Phones == null)
										{
											contact.Phones = new List<CContactInfo>();
										}
										contact.Phones.Add(contactInfo);
									}

									genericConnexion.p_genericForwardedSpeaker.m_needUpdate = false;
									// Only this object's m_UserInfoName changes. No call log is
									// written for the forwarded party.
									genericConnexion.p_genericForwardedSpeaker.m_UserInfoName = getUserInfoName(genericConnexion.p_genericForwardedSpeaker);
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateForwardedSpeaker FIN :: rawUserNumber = {1} :: UserInfoName = {2}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericForwardedSpeaker, genericConnexion.p_genericForwardedSpeaker.m_UserInfoName });
								}
								else
								{
									// As for the other standalone speakers, this branch only
									// clears the flag.
									genericConnexion.p_genericForwardedSpeaker.m_needUpdate = false;
								}
							}
							#endregion

							#region Update Speaker[CALLED_USER]
							// The called party is processed last, after its call-log copy, with
							// the same steps.
							if (genericConnexion.p_genericCalledSpeaker != null)
							{
								// Same combined gate: flag set and raw number non-empty.
								if (genericConnexion.p_genericCalledSpeaker.m_needUpdate && !string.IsNullOrEmpty(genericConnexion.p_genericCalledSpeaker.m_rawUserNumber))
								{
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateCalledSpeaker START :: rawUserNumber = {1}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericCalledSpeaker });
									CContact contact = genericConnexion.p_genericCalledSpeaker;
									CContext.Controllers.Contacts.Resolve(ref contact, genericConnexion.p_genericCalledSpeaker.m_publicUserNumber, genericConnexion.m_userGuid, genericConnexion.m_domainGuid);
									if (contact.PersonGuid == null)
									{
										contact.PersonGuid = Guid.NewGuid().ToString();
										contact.Guid = contact.PersonGuid;
										if (!string.IsNullOrWhiteSpace(genericConnexion.p_genericCalledSpeaker.m_PbxName))
										{
											contact.Lastname = genericConnexion.p_genericCalledSpeaker.m_PbxName;
										}
										else
										{
											contact.Lastname = string.Empty;
											contact.Firstname = string.Empty;
											contact.Company = string.Empty;
										}
										CContactInfo contactInfo = new CContactInfo();
										if (genericConnexion.p_genericCalledSpeaker.m_IsRedList)
										{
											contactInfo.RedList = "RedList";
											contactInfo.Value = string.Empty;
											contactInfo.RawValue = string.Empty;
											genericConnexion.p_genericCalledSpeaker.m_publicUserNumber = string.Empty;
										}
										else
										{
											contactInfo.Value = genericConnexion.p_genericCalledSpeaker.m_publicUserNumber;
											contactInfo.RawValue = genericConnexion.p_genericCalledSpeaker.m_publicUserNumber;
										}

										contactInfo.Type = EContactInfoType.TYPE_PHONE;
										if (contact.Phones == null)
										{
											contact.Phones = new List<CContactInfo>();
										}
										contact.Phones.Add(contactInfo);
									}

									genericConnexion.p_genericCalledSpeaker.m_needUpdate = false;
									genericConnexion.p_genericCalledSpeaker.m_UserInfoName = getUserInfoName(genericConnexion.p_genericCalledSpeaker);
									ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: genericConnexion.m_deviceNumber = {0} :: updateCalledSpeaker FIN :: rawUserNumber = {1} :: UserInfoName = {2}", new object[] { genericConnexion.m_deviceNumber, genericConnexion.p_genericCalledSpeaker, genericConnexion.p_genericCalledSpeaker.m_UserInfoName });
								}
								else
								{
									// Clears the flag without touching names or phones.
									genericConnexion.p_genericCalledSpeaker.m_needUpdate = false;
								}
							}
							#endregion

							// Runs only after all six blocks, still inside both locks, so the save
							// sees every field updated above.
							if (saveGenericUser)
							{
								// Persistence is skipped when only standalone speakers were
								// flagged, and when an exception ended the blocks early.
								genericConnexion.updateGenericUser();
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Only the message is traced. Flags cleared before the failure stay cleared,
					// and nothing already set on the contacts is rolled back.
					ClTrace.WriteLine("CGenericConnection : updateSpeakerInfo :: ex.Message = {0}", new object[] { ex.Message });
				}
			}
		}
	}
}
