/*
 * Maps objects between the V3 and V4 models by reflection, matching public properties by name.
 * FromV3ToV4 and FromV4ToV3 both go through Convert, which handles enums, scalars and collections,
 * then fills a new or stored target property by property through Member. Member falls back to guid
 * links when the names differ (XGuid with X, XsGuids with Xs). After that generic pass, Rules
 * applies hand-written mappings for the pairs whose shapes differ, and the directory-field helpers
 * share the static m_phones table. The class keeps no instance state; FromV3ToV4 with
 * keepStoredValues reads the database through CContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MongoDB.Driver;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// Converts the objects of the V3 services (namespace V3) to the V4 model (TWS_Database) and back.
    /// Members go by name. A V3 link to an object (Domain, Company, Application ...) is the guid of that
    /// object in V4 (DomainGuid ...) and a V3 list of objects the list of their guids (Companies →
    /// CompaniesGuids); back in V3 such a link is an object holding only its Guid. Objects inside objects
    /// (devices, dialing plan rules ...) are converted the same way. The pairs whose shapes differ have
    /// their own rules: user and contact, a V3 contact (its flat names, phones and mails), a device's SIP settings, the kinds of PBX links, directory
    /// connectors and user imports (a V4 directory), targeted parameters and rules.
    /// </summary>
    public class CDataConverter
    {
        /// <summary>
        /// Sentinel telling apart a target member the source has no match for and a matched member
        /// whose value is null. Convert skips a property on NotFound but may write a null.
        /// </summary>
        static readonly object NotFound = new object();

        /// <summary>
        /// The V4 object of a V3 one. With keepStoredValues, the stored V4 object with the same Guid is
        /// the start, so that what V3 does not hold stays as stored.
        /// </summary>
        public T FromV3ToV4<T>(object v3, bool keepStoredValues = false)
        {
            if (v3 == null)
                return default(T);
            object stored = null;
            // GuidOf reads a public string Guid property, so a source without one gives null and
            // no stored object is looked up.
            string guid = GuidOf(v3);
            if (keepStoredValues && !String.IsNullOrEmpty(guid))
                stored = CContext.Database.Collection<T>().Find(Builders<T>.Filter.Eq("_id", guid)).FirstOrDefault();
            // A stored object is passed as existing, so source members that are null leave the
            // stored values in place (see Convert).
            return (T)Convert(v3, typeof(T), stored);
        }

        public T[] FromV3ToV4<T>(object[] v3)
        {
            // A null array gives null rather than an empty array; elements are converted one by
            // one, never with keepStoredValues.
            return v3?.Select(o => FromV3ToV4<T>(o)).ToArray();
        }

        public T FromV4ToV3<T>(object v4)
        {
            return v4 == null ? default(T) : (T)Convert(v4, typeof(T), null);
        }

        public T[] FromV4ToV3<T>(object[] v4)
        {
            // The cast selects the IEnumerable overload; without it this call would resolve to
            // this same method and recurse without end.
            return FromV4ToV3<T>((IEnumerable<object>)v4);
        }

        public T[] FromV4ToV3<T>(IEnumerable<object> v4)
        {
            return v4?.Select(o => FromV4ToV3<T>(o)).ToArray();
        }

        /// <summary>
        /// The V3 list of rules (V3.CRules) of V4 rules.
        /// </summary>
        public T FromV4ToV3<T>(List<CRule> v4)
        {
            // The cast to object sends the whole list to the single-object overload, so it is
            // converted as one collection into T; without it the call would pick this method
            // again.
            return FromV4ToV3<T>((object)v4);
        }

        /// <summary>
        /// The authorizations giving each of guidsWho access to guidWhat.
        /// </summary>
        public CAuthorization[] FromAuthorizationsV3ToV4(string[] guidsWho, EGuidType whoType, string guidWhat, EGuidType whatType)
        {
            // A null guidsWho gives an empty array; each entry, duplicates included, yields one
            // authorization.
            return (guidsWho ?? new string[0]).Select(who => new CAuthorization { GuidWho = who, GuidWhoType = whoType, GuidWhat = guidWhat, GuidWhatType = whatType }).ToArray();
        }

        #region Conversion by name

        object Convert(object source, Type target, object existing)
        {
            if (source == null)
                return null;
            Type sourceType = source.GetType();
            // A name defined in the target is parsed by name, e.g. a source value named like a
            // target member maps to that member; otherwise the numeric value is used, and a string
            // that is neither a defined name nor a number makes ToInt32 throw, which the property
            // loop below catches.
            if (target.IsEnum)
                return (source is Enum || source is string) && Enum.IsDefined(target, source.ToString()) ? Enum.Parse(target, source.ToString()) : Enum.ToObject(target, System.Convert.ToInt32(source));
            // Values already of a fitting value type, and strings, pass through unchanged.
            if (target.IsAssignableFrom(sourceType) && (sourceType.IsValueType || source is string))
                return source;
            if (target == typeof(string) || target.IsValueType)
                return System.Convert.ChangeType(source, Nullable.GetUnderlyingType(target) ?? target);
            Type element = ElementType(target);
            // Each element is converted with no existing object, so a stored nested collection is
            // replaced, not merged.
            if (element != null && source is IEnumerable items)
                return Collection(target, element, items.Cast<object>().Select(i => Convert(i, element, null)));
            // Returns the same reference, so the caller's result shares that object with the
            // source.
            if (target == typeof(object) || (target.IsAssignableFrom(sourceType) && sourceType.Namespace == target.Namespace))
                return source;
            // A V3 base class stands for its kinds: a V4 object becomes the base class itself
            object result = existing ?? Activator.CreateInstance(target);
            foreach (PropertyInfo property in target.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Read-only properties, non-public setters and indexers are never written.
                if (!property.CanWrite || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0)
                    continue;
                object value;
                try { value = Member(source, property.Name, property.PropertyType); }
                catch (Exception) { continue; } // members of one name and two shapes are left out
                // With an existing object, a null value is skipped, so e.g. a member the V3 object
                // leaves null keeps its stored value.
                if (value == NotFound || (value == null && existing != null))
                    continue;
                // A throwing setter is ignored and the property keeps its prior value.
                try { property.SetValue(result, value, null); }
                catch (TargetInvocationException) { }
            }
            // Runs after the by-name pass so its hand mappings win over same-named values.
            Rules(source, result);
            return result;
        }

        /// <summary>
        /// The value of the source for the target member name: the member of that name, else the guid of
        /// the linked object (XGuid ← X), the guids of the linked objects (XsGuids ← Xs) or the object
        /// holding the linked guid (X ← XGuid), the objects holding the linked guids (Xs ← XsGuids).
        /// </summary>
        object Member(object source, string name, Type type)
        {
            // Lookups are tried in order: exact name, X for XGuid, Xs for XsGuids, XGuid for X,
            // XsGuids for Xs; the first that applies gives the value.
            Type sourceType = source.GetType();
            PropertyInfo property = Readable(sourceType, name);
            if (property != null)
                return Convert(property.GetValue(source, null), type, null);
            // E.g. a string target DomainGuid with a source Domain gives that Domain's Guid; a
            // null Domain gives null.
            if (type == typeof(string) && name.EndsWith("Guid") && (property = Readable(sourceType, name.Substring(0, name.Length - 4))) != null)
                return GuidOf(property.GetValue(source, null));
            // E.g. CompaniesGuids drops the five letters of "Guids" to read Companies; a source
            // value that is not enumerable gives null.
            if (ElementType(type) == typeof(string) && name.EndsWith("Guids") && (property = Readable(sourceType, name.Substring(0, name.Length - 5))) != null)
                return property.GetValue(source, null) is IEnumerable linked ? Collection(type, typeof(string), linked.Cast<object>().Select(GuidOf)) : null;
            // E.g. a target Domain whose type has a Guid, fed by source DomainGuid "x", becomes a
            // new Domain holding only Guid "x"; an empty guid gives null.
            if (Readable(type, "Guid") != null && (property = Readable(sourceType, name + "Guid")) != null)
                return Linked(type, property.GetValue(source, null) as string);
            Type element = ElementType(type);
            // The source must be an IEnumerable of strings; anything else gives null instead of
            // NotFound.
            if (element != null && Readable(element, "Guid") != null && (property = Readable(sourceType, name + "Guids")) != null)
                return property.GetValue(source, null) is IEnumerable<string> guids ? Collection(type, element, guids.Select(g => Linked(element, g))) : null;
            return NotFound;
        }

        static PropertyInfo Readable(Type type, string name)
        {
            PropertyInfo property = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name);
            // The name match is exact and case-sensitive; write-only and indexed properties count
            // as absent.
            return property != null && property.CanRead && property.GetIndexParameters().Length == 0 ? property : null;
        }

        static object Linked(Type type, string guid)
        {
            if (String.IsNullOrEmpty(guid))
                return null;
            // The type needs a public parameterless constructor and a settable Guid; only Guid is
            // set.
            object linked = Activator.CreateInstance(type);
            type.GetProperty("Guid").SetValue(linked, guid, null);
            return linked;
        }

        static string GuidOf(object item)
        {
            // Null for a null item, a missing Guid or a Guid that is not a string.
            return item == null ? null : item.GetType().GetProperty("Guid")?.GetValue(item, null) as string;
        }

        static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            // Covers classes that derive directly from List<T>, which Collection then instantiates
            // as themselves.
            if (type.IsClass && type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(List<>))
                return type.BaseType.GetGenericArguments()[0];
            // Generic enumerables such as List<T> or IEnumerable<T> give their first type
            // argument; non-generic collections give null and are treated as plain objects.
            if (type.IsGenericType && type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type))
                return type.GetGenericArguments()[0];
            return null;
        }

        static object Collection(Type type, Type element, IEnumerable<object> items)
        {
            // A non-array class is created as itself and must implement IList; arrays and
            // interfaces are first gathered in a List of the element type.
            IList list = (IList)Activator.CreateInstance(type.IsClass && !type.IsArray ? type : typeof(List<>).MakeGenericType(element));
            foreach (object item in items)
                list.Add(item);
            if (type.IsArray)
            {
                // E.g. three converted items give an array of length three of the element type.
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            return list;
        }

        #endregion

        #region Rules of the pairs whose shapes differ

        /// <summary>
        /// The first phone of the V4 contact whose key starts with that key (work, mobile ...).
        /// </summary>
        static string Phone(CContact contact, string key)
        {
            // Matches a key that begins with the given key, taking the first in list order; null
            // Phones give null.
            return contact.Phones?.FirstOrDefault(p => p.Key != null && p.Key.StartsWith(key))?.Value;
        }

        void Rules(object source, object result)
        {
            // The first case whose result and source types both match runs; any other pair is left
            // as the by-name pass made it.
            switch (result)
            {
                case CContact contact when source is V3.CUser user:
                    contact.IsUser = true;
                    // An existing UserInfos, such as the stored one, is kept and only the three
                    // login fields are overwritten.
                    contact.UserInfos = contact.UserInfos ?? new CUserInfos();
                    contact.UserInfos.Username = user.Username;
                    contact.UserInfos.Password = user.Password;
                    contact.UserInfos.Enabled = user.Enabled;
                    break;
                case V3.CUser user when source is CContact contact:
                    user.Username = contact.UserInfos?.Username;
                    user.Password = contact.UserInfos?.Password;
                    // Without UserInfos the V3 user is disabled.
                    user.Enabled = contact.UserInfos?.Enabled ?? false;
                    break;
                case V3.CContact contactV3 when source is CContact contact:
                    contactV3.ContactLastName = contact.Lastname;
                    contactV3.ContactFirstName = contact.Firstname;
                    contactV3.DirectoryGuid = contact.DirectoryInfos?.DirectoryGuid;
                    // For each V3 phone field, the first V4 phone whose key begins with the mapped
                    // key; with none, null is written.
                    foreach (string[] phone in m_phones)
                        SetText(contactV3, phone[0], Phone(contact, phone[1]));
                    // Only the first two e-mails are kept, in list order; any further ones are
                    // dropped.
                    contactV3.Mail1 = contact.Emails?.FirstOrDefault()?.Value;
                    contactV3.Mail2 = contact.Emails?.Skip(1).FirstOrDefault()?.Value;
                    break;
                case CDevice device when source is V3.CDevice deviceV3:
                    // A new SipConfiguration replaces any stored one, so SIP values V3 does not
                    // hold are not kept.
                    device.SipConfiguration = new CSipConfiguration
                    {
                        Username = deviceV3.Username, Password = deviceV3.SipPassword, Proxy = deviceV3.Proxy, ProxyPort = deviceV3.ProxyPort,
                        ClientPort = deviceV3.ClientPort, DtmfMethod = deviceV3.DtmfMethod, IsMonitoredByServer = deviceV3.IsMonitoredByServer
                    };
                    break;
                // Without SipConfiguration on the V4 device, the V3 SIP fields keep what the
                // by-name pass gave.
                case V3.CDevice deviceV3 when source is CDevice device && device.SipConfiguration != null:
                    deviceV3.Username = device.SipConfiguration.Username;
                    deviceV3.SipPassword = device.SipConfiguration.Password;
                    deviceV3.Proxy = device.SipConfiguration.Proxy;
                    deviceV3.ProxyPort = device.SipConfiguration.ProxyPort;
                    deviceV3.ClientPort = device.SipConfiguration.ClientPort;
                    deviceV3.DtmfMethod = device.SipConfiguration.DtmfMethod;
                    deviceV3.IsMonitoredByServer = device.SipConfiguration.IsMonitoredByServer;
                    break;
                case CPbxLink link when source is V3.CPbxLink:
                    // the protocol a PBX link's kind is monitored with; an OXE SIP link names its own
                    if (source is V3.CPbxLinkVtiXml || source is V3.CPbxLinkVtiXmlMedia)
                        link.Protocol = EProtocol.Vti;
                    else if (source is V3.CPbxLinkCsta)
                        link.Protocol = EProtocol.Csta;
                    else if (source is V3.CPbxLinkAscotel)
                        link.Protocol = EProtocol.Mitel;
                    // For any other kind, Protocol stays as the by-name pass or the stored link
                    // left it.
                    break;
                case CDirectory directory when source is V3.CDirectory directoryV3:
                    directory.Type = directoryV3.DirectoryType;
                    directory.Server = directoryV3.ConnectionString;
                    // The password is kept through Crypt and read back through Uncrypt below; a
                    // null password stays null.
                    directory.Password = directoryV3.Password?.Crypt();
                    // Which V3 subtype arrives chooses the shape of Fields; a plain CDirectory
                    // leaves Fields untouched.
                    if (directoryV3 is V3.CDirectoryConnector connector)
                        directory.Fields = ToFields(connector.ContactField);
                    else if (directoryV3 is V3.CImportUsersParameter import)
                        directory.Fields = ToFields(import.ImportUsersOptions);
                    break;
                case V3.CDirectory directoryV3 when source is CDirectory directory:
                    directoryV3.DirectoryType = directory.Type;
                    directoryV3.ConnectionString = directory.Server;
                    directoryV3.Password = directory.Password?.Uncrypt();
                    if (directoryV3 is V3.CDirectoryConnector connectorV3)
                        connectorV3.ContactField = ToContactsField(directory.Fields);
                    else if (directoryV3 is V3.CImportUsersParameter importV3)
                        importV3.ImportUsersOptions = ToImportUsersOptions(directory.Fields);
                    break;
                case CTargetedParameter targeted when source is V3.CMiniTargetedParameter mini:
                    // The V3 Who and WhoType become GuidWho and GuidWhoType, and the next case
                    // maps them back.
                    targeted.GuidWho = mini.Who;
                    targeted.GuidWhoType = mini.WhoType;
                    break;
                case V3.CMiniTargetedParameter mini when source is CTargetedParameter targeted:
                    mini.Who = targeted.GuidWho;
                    mini.WhoType = targeted.GuidWhoType;
                    break;
                case CRule ruleV4 when source is V3.CRule rule:
                    FromV3Rule(rule, ruleV4);
                    break;
                case V3.CRule rule when source is CRule ruleV4:
                    rule.ApplicationShortName = CTwsApplicationsGuids.Parse(ruleV4.ApplicationGuid);
                    // The V4 presence type and state merge into one V3 instant value.
                    rule.RangeDate = new V3.CRuleRangeDate(CUtilsRulesV3toV4.GetV3InstantInt(ruleV4.PresenceType, ruleV4.PresenceState), ruleV4.StartDate, ruleV4.EndDate, ruleV4.StartTime, ruleV4.EndTime, 0)
                        { Days = CUtilsRulesV3toV4.GetV3Days(ruleV4.Days) };
                    rule.ForwardAction = new V3.CRuleForwardAction(ruleV4.ForwardToVoiceMail, ruleV4.ForwardNumber, ruleV4.ForwardAnnouncementGuid, ruleV4.ForwardContactGuid,
                        CUtilsRulesV3toV4.GetV3PhoneType(ruleV4.ForwardPhoneType), V3ForwardType(ruleV4.ForwardTypeShort, ruleV4.ForwardTypeOrigin));
                    // Both contact lists are built from the V4 filters together with the rule's
                    // user guid.
                    rule.IncludeContactsList = CUtilsRulesV3toV4.GetV3RuleContacts(ruleV4.UserGuid, ruleV4.IncludeFilters);
                    rule.ExcludeContactsList = CUtilsRulesV3toV4.GetV3RuleContacts(ruleV4.UserGuid, ruleV4.ExcludeFilters);
                    break;
                // The V3 GuidType and the V4 Type carry the same value in both directions.
                case CMiniData data when source is V3.CMiniAuthorization authorization:
                    data.Type = authorization.GuidType;
                    break;
                case V3.CMiniAuthorization authorization when source is CMiniData data:
                    authorization.GuidType = data.Type;
                    break;
            }
        }

        /// <summary>
        /// A V3 rule's application, range (days, dates, hours, presence instant), forward and contact filters in V4's shape.
        /// </summary>
        static void FromV3Rule(V3.CRule rule, CRule ruleV4)
        {
            // The application is looked up from its short name.
            ruleV4.ApplicationGuid = CTwsApplicationsGuids.Get(rule.ApplicationShortName);
            V3.CRuleRangeDate range = rule.RangeDate;
            // Without a range, the V4 days, dates, times and presence keep their by-name or stored
            // values.
            if (range != null)
            {
                ruleV4.Days = CUtilsRulesV3toV4.GetV4Days(range.Days);
                ruleV4.StartDate = range.DateStart;
                ruleV4.EndDate = range.DateEnd;
                ruleV4.StartTime = range.TimeStartInMSecond;
                ruleV4.EndTime = range.TimeEndInMSecond;
                ruleV4.PresenceType = CUtilsRulesV3toV4.GetV4InstantType(range.Instant);
                ruleV4.PresenceState = CUtilsRulesV3toV4.GetV4InstantEnum(range.Instant);
            }
            V3.CRuleForwardAction forward = rule.ForwardAction;
            if (forward != null)
            {
                ruleV4.ForwardNumber = forward.ForwardNumber;
                ruleV4.ForwardToVoiceMail = forward.ForwardToVoiceMail;
                ruleV4.ForwardContactGuid = forward.ForwardContactGuid;
                ruleV4.ForwardAnnouncementGuid = forward.ForwardAnnouncementGuid;
                // The single V3 forward type is split into a short type and an origin, the reverse
                // of V3ForwardType.
                ruleV4.ForwardTypeShort = CUtilsRulesV3toV4.GetV4ForwardTypeShort(forward.ForwardType);
                ruleV4.ForwardTypeOrigin = CUtilsRulesV3toV4.GetV4ForwardTypeOrigin(forward.ForwardType);
                // A contact is read only for a non-blank forward contact guid, within the rule's
                // domain; the phone type is then chosen from it, the V3 phone type and the number.
                CContact person = String.IsNullOrWhiteSpace(forward.ForwardContactGuid) ? null : CContext.Controllers.Contacts.GetPersonForAdmin(rule.DomainGuid, forward.ForwardContactGuid);
                ruleV4.ForwardPhoneType = CUtilsRulesV3toV4.GetV4PhoneType(forward.ForwardPhoneType, person, forward.ForwardNumber);
            }
            // The include and exclude lists are always overwritten, even when the V3 lists are
            // empty.
            ruleV4.IncludeFilters = CUtilsRulesV3toV4.GetV4RuleFilters(rule.IncludeContactsList);
            ruleV4.ExcludeFilters = CUtilsRulesV3toV4.GetV4RuleFilters(rule.ExcludeContactsList);
        }

        /// <summary>
        /// The V3 forward type of a V4 forward and its origin (Unconditional and InCall: UnconditionalIn).
        /// </summary>
        static EForwardType V3ForwardType(EForwardTypeShort type, EForwardTypeOrigin origin)
        {
            // E.g. Unconditional with InCall tries "UnconditionalIn", then the plain
            // "Unconditional"; when neither name is defined, None.
            string suffix = origin == EForwardTypeOrigin.OutCall ? "Out" : origin == EForwardTypeOrigin.InCall ? "In" : "";
            return Enum.TryParse(type + suffix, out EForwardType forwardType) || Enum.TryParse(type.ToString(), out forwardType) ? forwardType : EForwardType.None;
        }

        #endregion

        #region Directory fields

        // V3 phone fields and the V4 phone keys (EContactInfoKey)
        static readonly string[][] m_phones =
        {
            new[] { "ProfessionalPhone", EContactInfoKey.work }, new[] { "PersonalPhone", EContactInfoKey.home }, new[] { "GsmPhone", EContactInfoKey.mobile },
            new[] { "AssistantPhone", EContactInfoKey.assistant }, new[] { "StandardPhone", EContactInfoKey.standard }
        };

        /// <summary>
        /// The V4 fields of a directory (a contact whose values name the source fields) of a V3 field map.
        /// </summary>
        static CContact ToFields(V3.CContactsField field)
        {
            if (field == null)
                return null;
            var fields = new CContact
            {
                Firstname = field.ContactFirstName, Lastname = field.ContactLastName, Company = field.Company, Picture = field.Picture,
                DirectoryInfos = new CDirectoryInfos { ExternalKey = field.Guid, OwnerGuid = field.User, DirectoryGuid = field.AssociatedDirectoryGuid },
                Phones = m_phones.Where(p => !String.IsNullOrEmpty(Text(field, p[0]))).Select(p => new CContactInfo { Key = p[1], Value = Text(field, p[0]) }).ToList(),
                Emails = new[] { "Mail1", "Mail2" }.Where(m => !String.IsNullOrEmpty(Text(field, m))).Select(m => new CContactInfo { Key = m, Value = Text(field, m) }).ToList(),
                Urls = String.IsNullOrEmpty(field.Url) ? new List<CContactInfo>() : new List<CContactInfo> { new CContactInfo { Key = "Url", Value = field.Url } },
                Customs = new List<CContactInfo>()
            };
            // Checks Private0 to Private9; an entry is made when either the value or its display
            // name is set, keyed PrivateN with the display name as Label.
            for (int i = 0; i < 10; i++)
                if (!String.IsNullOrEmpty(Text(field, "Private" + i)) || !String.IsNullOrEmpty(Text(field, "PrivateDisplay" + i)))
                    fields.Customs.Add(new CContactInfo { Key = "Private" + i, Value = Text(field, "Private" + i), Label = Text(field, "PrivateDisplay" + i) });
            return fields;
        }

        static V3.CContactsField ToContactsField(CContact fields)
        {
            if (fields == null)
                return null;
            var field = new V3.CContactsField
            {
                ContactFirstName = fields.Firstname, ContactLastName = fields.Lastname, Company = fields.Company, Picture = fields.Picture,
                Guid = fields.DirectoryInfos?.ExternalKey, User = fields.DirectoryInfos?.OwnerGuid, AssociatedDirectoryGuid = fields.DirectoryInfos?.DirectoryGuid,
                Url = fields.Urls?.FirstOrDefault()?.Value
            };
            foreach (string[] phone in m_phones)
                SetText(field, phone[0], fields.Phones?.FirstOrDefault(p => p.Key == phone[1])?.Value);
            foreach (CContactInfo info in (fields.Emails ?? new List<CContactInfo>()).Where(e => e.Key == "Mail1" || e.Key == "Mail2"))
                SetText(field, info.Key, info.Value);
            foreach (CContactInfo info in fields.Customs ?? new List<CContactInfo>())
            {
                SetText(field, info.Key, info.Value);
                // The label goes to PrivateDisplayN; SetText ignores a key with no matching string
                // property, so other custom keys are not written back.
                SetText(field, info.Key.Replace("Private", "PrivateDisplay"), info.Label);
            }
            return field;
        }

        /// <summary>
        /// The V4 fields of a user import: a user whose values name the source fields.
        /// </summary>
        static CContact ToFields(V3.CImportUsersOptions[] options)
        {
            var fields = new CContact { IsUser = true, UserInfos = new CUserInfos(), Customs = new List<CContactInfo>() };
            foreach (V3.CImportUsersOptions option in options ?? new V3.CImportUsersOptions[0])
            {
                if (option == null || String.IsNullOrEmpty(option.Field))
                    continue;
                // The field name is tried as a string property of the contact, then of UserInfos;
                // a name matching neither becomes a custom entry, and a repeated name overwrites
                // the earlier value.
                if (!SetText(fields, option.Field, option.Value) && !SetText(fields.UserInfos, option.Field, option.Value))
                    fields.Customs.Add(new CContactInfo { Key = option.Field, Value = option.Value });
            }
            return fields;
        }

        static V3.CImportUsersOptions[] ToImportUsersOptions(CContact fields)
        {
            if (fields == null)
                return null;
            var options = new List<V3.CImportUsersOptions>();
            // Every non-empty public string property of the contact and then of UserInfos becomes
            // an option, followed by the customs, so the order can differ from the V3 list that
            // built these fields.
            foreach (object item in new object[] { fields, fields.UserInfos }.Where(i => i != null))
                foreach (PropertyInfo property in item.GetType().GetProperties().Where(p => p.PropertyType == typeof(string)))
                    if (property.GetValue(item, null) is string value && value.Length > 0)
                        options.Add(new V3.CImportUsersOptions { Field = property.Name, Value = value });
            options.AddRange((fields.Customs ?? new List<CContactInfo>()).Select(c => new V3.CImportUsersOptions { Field = c.Key, Value = c.Value }));
            return options.ToArray();
        }

        static string Text(object item, string name)
        {
            // Null when the property is missing or not a string.
            return item.GetType().GetProperty(name)?.GetValue(item, null) as string;
        }

        static bool SetText(object item, string name, string value)
        {
            PropertyInfo property = item.GetType().GetProperty(name);
            // Returns false instead of throwing when the name is not a writable string property;
            // ToFields uses the result to pick its fallback.
            if (property == null || property.PropertyType != typeof(string) || !property.CanWrite)
                return false;
            property.SetValue(item, value, null);
            return true;
        }

        #endregion
    }
}
