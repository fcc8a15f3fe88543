/*
 * Checks CDataConverter's mapping between V3 objects and V4 documents in both directions, with no
 * service or database involved. Each test builds a V3 object and converts it to V4 with
 * FromV3ToV4. It asserts where each field lands, converts the V4 result back with FromV4ToV3, and
 * compares the fields again. The cases cover users with devices, PBX links, directory connectors,
 * user imports and call rules. Passing a collection instead of a single object to FromV4ToV3
 * yields a sequence, as the PBX-link and rules tests show.
 */
using System.Linq;
using TWS_Constants;
using TWS_Database;
using TWS_V3WebSvc;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The rules of the V3 ↔ V4 converter the V3 administration rests on: a user is a contact with its account
    /// and devices, a PBX link's kind gives its protocol, a directory connector and a user import are directories.
    /// </summary>
    public class DataConverterTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class per test, so each test gets its own converter.
        /// </summary>
        readonly CDataConverter m_converter = new CDataConverter();

        [Fact]
        public void AUserIsAContactWithItsAccountDomainAndDevices()
        {
            var user = new V3.CUser
            {
                Guid = "u1", Username = "jdoe", Password = "pw", Enabled = true, Lastname = "Doe", Domain = new V3.CDomain { Guid = "d1" },
                DevicesList = new[] { new V3.CDevice { Number = "201", SipPassword = "sip", Proxy = "pbx", Domain = new V3.CDomain { Guid = "d1" } } }
            };
            // The nested V3 domain becomes a flat DomainGuid. Username, password and enabled flag
            // move into UserInfos.
            CContact contact = m_converter.FromV3ToV4<CContact>(user);
            Assert.True(contact.IsUser);
            Assert.Equal(new object[] { "u1", "d1", "Doe", "jdoe", "pw", true }, new object[] { contact.Guid, contact.DomainGuid, contact.Lastname, contact.UserInfos.Username, contact.UserInfos.Password, contact.UserInfos.Enabled });
            // Each device keeps its number and domain. Its SIP password and proxy move into
            // SipConfiguration.
            Assert.Equal(new[] { "201", "d1", "sip", "pbx" }, new[] { contact.Devices[0].Number, contact.Devices[0].DomainGuid, contact.Devices[0].SipConfiguration.Password, contact.Devices[0].SipConfiguration.Proxy });

            V3.CUser back = m_converter.FromV4ToV3<V3.CUser>(contact);
            // The way back rebuilds a nested CDomain from DomainGuid and moves the account fields
            // back onto the user.
            Assert.Equal(new object[] { "jdoe", "pw", true, "d1" }, new object[] { back.Username, back.Password, back.Enabled, back.Domain.Guid });
            Assert.Equal(new[] { "201", "sip", "d1" }, new[] { back.DevicesList[0].Number, back.DevicesList[0].SipPassword, back.DevicesList[0].Domain.Guid });
        }

        [Fact]
        public void APbxLinksKindGivesItsProtocolAndItsFieldsGoBothWays()
        {
            // The V3 class of the link decides the protocol: both VTI XML classes give Vti, and
            // the Ascotel class gives Mitel.
            Assert.Equal(EProtocol.Vti, m_converter.FromV3ToV4<CPbxLink>(new V3.CPbxLinkVtiXml()).Protocol);
            Assert.Equal(EProtocol.Vti, m_converter.FromV3ToV4<CPbxLink>(new V3.CPbxLinkVtiXmlMedia()).Protocol);
            Assert.Equal(EProtocol.Csta, m_converter.FromV3ToV4<CPbxLink>(new V3.CPbxLinkCsta()).Protocol);
            Assert.Equal(EProtocol.Mitel, m_converter.FromV3ToV4<CPbxLink>(new V3.CPbxLinkAscotel()).Protocol);
            // A V3 SIP link has a Protocol of its own, which is kept as is.
            Assert.Equal(EProtocol.Cisco, m_converter.FromV3ToV4<CPbxLink>(new V3.CPbxLinkSip { Protocol = EProtocol.Cisco }).Protocol);

            CPbxLink link = m_converter.FromV3ToV4<CPbxLink>(new V3.CPbxLinkVtiXml { Ip = "10.0.0.1", Port = 3199, SiteGrappe = "1.2", PbxType = EPbxType.ALCATEL_OXE, Domain = new V3.CDomain { Guid = "d1" } });
            Assert.Equal(new object[] { "10.0.0.1", 3199, "1.2", EPbxType.ALCATEL_OXE, "d1" }, new object[] { link.Ip, link.Port, link.SiteGrappe, link.PbxType, link.DomainGuid });
            // Given an array, FromV4ToV3 returns a sequence with one V3 link per V4 link.
            var back = m_converter.FromV4ToV3<V3.CPbxLinkVtiXml>(new[] { link }).Single();
            Assert.Equal(new object[] { "10.0.0.1", 3199, "1.2", "d1" }, new object[] { back.Ip, back.Port, back.SiteGrappe, back.Domain.Guid });
        }

        [Fact]
        public void ADirectoryConnectorIsADirectoryWhoseFieldsNameTheSourceFields()
        {
            var connector = new V3.CDirectoryConnector
            {
                ConnectionString = "LDAP://127.0.0.1/dc=x", Password = "secret", DirectoryType = EDirectoryType.Private, ServerType = EDirectoryServerType.LDAP,
                ContactField = new V3.CContactsField { Guid = "uid", ContactLastName = "sn", ProfessionalPhone = "telephoneNumber", GsmPhone = "mobile", Mail1 = "mail", Private0 = "dept", PrivateDisplay0 = "Department" }
            };
            CDirectory directory = m_converter.FromV3ToV4<CDirectory>(connector);
            Assert.Equal(new object[] { "LDAP://127.0.0.1/dc=x", EDirectoryType.Private, EDirectoryServerType.LDAP }, new object[] { directory.Server, directory.Type, directory.ServerType });
            // The password is encrypted on the way in; Uncrypt gives back the plain text, and the
            // way back returns it decrypted.
            Assert.NotEqual("secret", directory.Password);
            Assert.Equal("secret", directory.Password.Uncrypt());
            // Field mappings hold source attribute names: the source field for the V3 Guid becomes
            // ExternalKey.
            Assert.Equal(new[] { "sn", "uid" }, new[] { directory.Fields.Lastname, directory.Fields.DirectoryInfos.ExternalKey });
            // Phone mappings are keyed by kind: ProfessionalPhone becomes "work" and GsmPhone
            // becomes "mobile".
            Assert.Equal(new[] { "work=telephoneNumber", "mobile=mobile" }, directory.Fields.Phones.Select(p => p.Key + "=" + p.Value));
            // A private field becomes a custom entry keyed by its V3 name, with its display text
            // as the label.
            Assert.Equal("Private0=dept:Department", directory.Fields.Customs.Select(c => c.Key + "=" + c.Value + ":" + c.Label).Single());

            var back = m_converter.FromV4ToV3<V3.CDirectoryConnector>(directory);
            Assert.Equal(new[] { "secret", "sn", "telephoneNumber", "mobile", "mail", "dept", "Department" },
                new[] { back.Password, back.ContactField.ContactLastName, back.ContactField.ProfessionalPhone, back.ContactField.GsmPhone, back.ContactField.Mail1, back.ContactField.Private0, back.ContactField.PrivateDisplay0 });
        }

        [Fact]
        public void AUserImportIsADirectoryOfUsersWhoseFieldsComeFromItsOptions()
        {
            var import = new V3.CImportUsersParameter
            {
                ConnectionString = "LDAP://127.0.0.1/dc=x",
                ImportUsersOptions = new[] { new V3.CImportUsersOptions { Field = "Username", Value = "uid" }, new V3.CImportUsersOptions { Field = "Lastname", Value = "sn" }, new V3.CImportUsersOptions { Field = "Office", Value = "room" } }
            };
            CDirectory directory = m_converter.FromV3ToV4<CDirectory>(import);
            // An import describes users, so the mapped fields are flagged IsUser.
            Assert.True(directory.Fields.IsUser);
            // Options named after known fields fill those fields; an unknown name such as "Office"
            // becomes a custom entry.
            Assert.Equal(new[] { "uid", "sn", "Office=room" }, new[] { directory.Fields.UserInfos.Username, directory.Fields.Lastname, directory.Fields.Customs.Select(c => c.Key + "=" + c.Value).Single() });

            var back = m_converter.FromV4ToV3<V3.CImportUsersParameter>(directory);
            // The way back writes Lastname before Username, not in the input order, and ends with
            // the custom entries.
            Assert.Equal(new[] { "Lastname=sn", "Username=uid", "Office=room" }, back.ImportUsersOptions.Select(o => o.Field + "=" + o.Value));
        }
    
        [Fact]
        public void ARulesRangeForwardAndFiltersTakeV4sShapeAndComeBack()
        {
            // The range arguments include instant 12, a start of 8 * 3600000 ms = 28,800,000
            // (08:00), an end at 18:00 in ms, and a day mask of 1 + 4 = 5.
            var rule = new V3.CRule
            {
                ApplicationShortName = "TWS-RUL", DomainGuid = "d1", UserGuid = "u1", Name = "Meetings",
                RangeDate = new V3.CRuleRangeDate(12, new System.DateTime(2026, 1, 5), new System.DateTime(2026, 2, 5), 8 * 3600000, 18 * 3600000, 1 + 4),
                ForwardAction = new V3.CRuleForwardAction(false, "0612345678", null, null, EDirectoryPhoneType.Mobile, EForwardType.BusyIn),
                IncludeContactsList = new[] { new V3.CRuleContacts { ContactType = ERuleContactType.C_GROUP, ContactGuid = "g1" } }
            };
            CRule ruleV4 = m_converter.FromV3ToV4<CRule>(rule);
            // The application short name is swapped for its guid from CTwsApplicationsGuids.
            Assert.Equal(TWS_Constants.CTwsApplicationsGuids.Get("TWS-RUL"), ruleV4.ApplicationGuid);
            // Mask 5 sets bits 1 and 4, giving wed then mon in this order.
            Assert.Equal(new[] { ERuleDaysOfWeek.wed, ERuleDaysOfWeek.mon }, ruleV4.Days.ToArray());
            // Instant 12 becomes a TWSCalendar presence with state 1. BusyIn splits into a Busy
            // forward type and an InCall origin, and the mobile number becomes ForwardNumber.
            Assert.Equal(new object[] { EPresenceType.TWSCalendar, 1, 8 * 3600000, EForwardTypeShort.Busy, EForwardTypeOrigin.InCall, "0612345678" },
                new object[] { ruleV4.PresenceType, ruleV4.PresenceState, ruleV4.StartTime, ruleV4.ForwardTypeShort, ruleV4.ForwardTypeOrigin, ruleV4.ForwardNumber });
            // A C_GROUP contact filter becomes an ERF_WHAT_GROUP include filter on the same guid.
            Assert.Equal("ERF_WHAT_GROUP g1", ruleV4.IncludeFilters.Select(f => f.WhatType + " " + f.WhatGuid).Single());
            // A rule with no exclude list gets null rather than an empty list.
            Assert.Null(ruleV4.ExcludeFilters);

            V3.CRule back = m_converter.FromV4ToV3<V3.CRule>(ruleV4);
            // The way back restores instant 12 as a Calendar meeting. The days come back as the
            // text "4;1" and the forward type as BusyIn again.
            Assert.Equal(new object[] { "TWS-RUL", "Meetings", 12, EPresenceType.Calendar, ECalendarState.Meeting, "4;1", EForwardType.BusyIn },
                new object[] { back.ApplicationShortName, back.Name, back.RangeDate.Instant, back.RangeDate.InstantType, back.RangeDate.InstantEnumObject, back.RangeDate.Days, back.ForwardAction.ForwardType });
            Assert.Equal("C_GROUP g1", back.IncludeContactsList.Select(c => c.ContactType + " " + c.ContactGuid).Single());
            // A list of V4 rules converts to a V3 CRules sequence holding the same rule.
            Assert.Equal("Meetings", m_converter.FromV4ToV3<V3.CRules>(new System.Collections.Generic.List<CRule> { ruleV4 }).Single().Name);
        }
}
}
