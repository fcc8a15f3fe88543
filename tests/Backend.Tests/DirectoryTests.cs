/*
 * Drives the directory web API over HTTP through the shared ServiceFixture, then checks the
 * outcome by reading the database directly through CContext.Database. Each test builds a
 * CDirectory whose Fields contact holds, in each property, the name of the source attribute or
 * column that fills it. It then calls a sync, import or index endpoint and reads back the
 * directory's contacts and its LastSync record. The LDAP and ODBC servers come from the
 * DirectoryServers class fixture. The other tests need no server, since they check refusals,
 * imports pushed by the client and how failures are recorded. Each test makes its own users and
 * directories with fresh guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The jobs of api/TWS_DirectoryWebApi: syncs of an LDAP directory (slapd) and of an ODBC one (PostgreSQL),
    /// a user's sync and the sync results, imports of pushed contacts, indexing.
    /// </summary>
    [Collection("service")]
    public class DirectoryTests : IClassFixture<DirectoryServers>
    {
        /// <summary>
        /// Prefix of every directory endpoint; the action name and its query string are appended to
        /// it.
        /// </summary>
        const string Api = "api/TWS_DirectoryWebApi/";
        readonly ServiceFixture m_service;

        /// <summary>
        /// Asking for DirectoryServers makes xUnit build it once for this class before the first
        /// test runs. Afterwards only its static members are read, so the instance is not kept.
        /// </summary>
        public DirectoryTests(ServiceFixture service, DirectoryServers servers) { m_service = service; }

        /// <summary>
        /// Saves a directory and blocks on the save's task to get the stored object back, with its
        /// Guid set, so callers can build URLs from it. The name is derived from the server type,
        /// e.g. LDAP gives "LDAP directory"; Priority is always 1 and Type defaults to Public.
        /// </summary>
        static CDirectory NewDirectory(string domainGuid, EDirectoryServerType serverType, CContact fields, EDirectoryType type = EDirectoryType.Public)
        {
            return CContext.Database.Save(new CDirectory { DomainGuid = domainGuid, Name = serverType + " directory", ServerType = serverType, Type = type, Priority = 1, Fields = fields }).Result;
        }

        static List<CContact> ContactsOf(CDirectory directory)
        {
            // Contacts belong to a directory through DirectoryInfos.DirectoryGuid. The sort by
            // Lastname runs in memory after ToList, so index positions are stable: in the LDAP
            // test, Doe comes before Smith, so contacts[1] is Ann Smith.
            return CContext.Database.Queryable<CContact>().Where(c => c.DirectoryInfos.DirectoryGuid == directory.Guid).ToList().OrderBy(c => c.Lastname).ToList();
        }

        /// <summary>
        /// Reads the directory anew from the database, so the sync result stored by the service is
        /// what gets returned, not the LastSync of the test's own object.
        /// </summary>
        static CSyncResult LastSync(CDirectory directory) => CContext.Database.Queryable<CDirectory>().First(d => d.Guid == directory.Guid).LastSync;

        [Fact]
        public async Task SyncLdapDirectory()
        {
            // Maps given name, surname, phone and mail attributes. ExternalKey names the attribute
            // (uid) that identifies an entry from one sync to the next.
            var fields = new CContact
            {
                Firstname = "givenName", Lastname = "sn", DirectoryInfos = new CDirectoryInfos { ExternalKey = "uid" },
                Phones = new List<CContactInfo> { new CContactInfo { Key = "001", Value = "telephoneNumber" } }, Emails = new List<CContactInfo> { new CContactInfo { Key = "001", Value = "mail|l" } }
            };
            var directory = NewDirectory(Guid.NewGuid().ToString(), EDirectoryServerType.LDAP, fields);
            // Builds the LDAP URL from the fixture's port and suffix, with ou=people as the search
            // base under the suffix.
            directory.Server = "LDAP://127.0.0.1:" + DirectoryServers.LdapPort + "/ou=people," + DirectoryServers.Suffix;
            directory.Username = DirectoryServers.Admin;
            // The stored password goes through Crypt(), as the service expects it; the wrong
            // password later is crypted the same way, so only its value differs.
            directory.Password = DirectoryServers.Password.Crypt();
            directory.Query = "(objectClass=inetOrgPerson)";
            CContext.Database.Save(directory);

            // The first sync creates both entries: Created is 2, and Ann Smith's mail and phone
            // come from the mapped attributes.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SyncDirectory?guidDirectory=" + directory.Guid)).Ok);
            var contacts = ContactsOf(directory);
            Assert.Equal(new[] { "John Doe", "Ann Smith" }, contacts.Select(c => c.Firstname + " " + c.Lastname));
            Assert.Equal("asmith@example.org", contacts[1].Emails[0].Value);
            Assert.Equal("01234565", contacts[1].Phones[0].Value);
            Assert.Equal(2, LastSync(directory).Created);

            // A second sync must keep the same contact guids, so entries are matched by their uid
            // and updated in place. The counts read 0 created, 2 updated and 0 deleted.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SyncDirectory?guidDirectory=" + directory.Guid)).Ok);
            Assert.Equal(contacts.Select(c => c.Guid), ContactsOf(directory).Select(c => c.Guid));
            Assert.Equal(new[] { 0, 2, 0 }, new[] { LastSync(directory).Created, LastSync(directory).Updated, LastSync(directory).Deleted });

            // With a wrong password the bind fails. The error message carries the LDAP server's
            // "Invalid Credentials" text, the sync is recorded as CANCEL, and the two contacts
            // from before stay in place.
            directory.Password = "wrong".Crypt();
            CContext.Database.Save(directory);
            Assert.Contains("Invalid Credentials", (await m_service.PostJson<CResult>(Api + "TWS_SyncDirectory?guidDirectory=" + directory.Guid)).ErrorMessage);
            Assert.Equal(EDirectoryUpdateStatus.CANCEL, LastSync(directory).Status);
            Assert.Equal(2, ContactsOf(directory).Count);
        }

        [Fact]
        public async Task SyncOdbcDirectoryWithPictures()
        {
            // The directory is put in this user's domain so that the user's search and picture
            // calls can reach its contacts.
            var user = ServiceFixture.NewUser();
            // Picture maps to the photo column. Rows with a photo get a picture, and rows without
            // one leave Picture empty.
            var fields = new CContact
            {
                Firstname = "firstname", Lastname = "lastname", Picture = "photo", DirectoryInfos = new CDirectoryInfos { ExternalKey = "id" },
                Phones = new List<CContactInfo> { new CContactInfo { Key = "001", Value = "phone" } }
            };
            var directory = NewDirectory(user.DomainGuid, EDirectoryServerType.ODBC, fields);
            directory.Server = DirectoryServers.OdbcConnection;
            directory.Username = "tws";
            directory.Password = DirectoryServers.Password.Crypt();
            directory.Query = "SELECT * FROM people";
            CContext.Database.Save(directory);

            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SyncDirectory?guidDirectory=" + directory.Guid)).Ok);
            var contacts = ContactsOf(directory);
            // Sorted by last name, Bernard comes before Martin, so contacts[1] is Paul Martin, the
            // row with a photo.
            Assert.Equal(new[] { "Lea Bernard", "Paul Martin" }, contacts.Select(c => c.Firstname + " " + c.Lastname));
            // The stored Picture is a service URL built from the contact's own guid with a ?v=
            // suffix, not the raw column data.
            Assert.StartsWith("/pictures/" + contacts[1].Guid + "?v=", contacts[1].Picture);
            Assert.True(string.IsNullOrEmpty(contacts[0].Picture));

            string token = await m_service.Login(user);
            // The picture of the synced contact is served back as exactly one image in jpg format.
            var picture = Assert.Single(await m_service.PostJson<CContactPicture[]>("api/TWS_UserWebApi/TWS_GetPictures?guidToken=" + token + "&guidPerson=" + contacts[1].Guid));
            Assert.Equal("jpg", picture.ImageFormat);
            // Searching by the phone number that came from the phone column finds exactly Paul
            // Martin, so synced phones are searchable.
            Assert.Equal(contacts[1].Guid, (await m_service.PostJson<CSearchResult>("api/TWS_UserWebApi/TWS_SearchPeople?guidToken=" + token + "&search=0144556677")).Results.Single().Guid);
        }

        [Fact]
        public async Task UserSyncAndSyncResults()
        {
            var user = ServiceFixture.NewUser();
            string token = await m_service.Login(user);
            // A REAL directory of a server type for which the service has no reader, so every sync
            // attempt on it fails.
            var directory = NewDirectory(user.DomainGuid, EDirectoryServerType.Salesforce, new CContact(), EDirectoryType.REAL);
            // Grants this user the directory. The other new user of the next call has no such
            // grant and is turned away.
            CContext.Database.Save(new CAuthorization { GuidWho = user.Guid, GuidWhat = directory.Guid, GuidWhatType = EGuidType.DIRECTORY });
            // The collaboration record links the user to the directory and is posted as the body
            // of the user-level calls.
            var collaboration = CContext.Database.Save(new CCollaborationInfos { UserGuid = user.Guid, DirectoryGuid = directory.Guid, ServerType = EServerType.Salesforce, Username = "me" }).Result;

            string sync = Api + "TWS_SyncDirectoryByUser?guidToken=";
            Assert.Contains("not authorized", (await m_service.PostJson<CResult>(sync + await m_service.Login(ServiceFixture.NewUser()), collaboration)).ErrorMessage);
            // An authorized user gets past the check but fails on the missing reader; the message
            // starts with the server type's name.
            Assert.StartsWith("No reader for the Salesforce directory", (await m_service.PostJson<CResult>(sync + token, collaboration)).ErrorMessage);
            // The failed attempt is still recorded. Both the last collaboration sync and the
            // single user sync result carry status CANCEL.
            Assert.Equal(EDirectoryUpdateStatus.CANCEL, (await m_service.PostJson<CResult<CSyncResult>>(Api + "TWS_GetLastSyncCollaboration", collaboration)).Result.Status);
            Assert.Equal(EDirectoryUpdateStatus.CANCEL, Assert.Single(await m_service.PostJson<CSyncResult[]>(Api + "TWS_GetSyncsByUserResults", collaboration)).Status);
            // This call passes the directory guid in collaborationInfosGuid, while the next one
            // passes the collaboration's guid. Both report the same failed sync and the same error
            // message.
            var byDirectory = await m_service.PostJson<CResult<CSyncResult>>(Api + "TWS_GetSyncsByDirectoryResults?guidToken=" + token + "&collaborationInfosGuid=" + directory.Guid);
            Assert.False(byDirectory.Result.Successful);
            var last = await m_service.PostJson<CResult<CSyncResult>>(Api + "TWS_GetLastSyncsByDirectoryResults?guidToken=" + token + "&collaborationInfosGuid=" + collaboration.Guid);
            Assert.Equal(byDirectory.Result.ErrorMessage, last.Result.ErrorMessage);
            // An unknown guid gives a result that is not Ok rather than an empty one.
            Assert.False((await m_service.PostJson<CResult<CSyncResult>>(Api + "TWS_GetLastSyncsByDirectoryResults?guidToken=" + token + "&collaborationInfosGuid=unknown")).Ok);

            // A directory-wide sync of a server type with no reader fails too. Its error stored as
            // the directory's LastSync also shows up in the global list of sync results.
            var exchange = NewDirectory(user.DomainGuid, EDirectoryServerType.Exchange, new CContact());
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_SyncDirectory?guidDirectory=" + exchange.Guid)).Ok);
            Assert.Contains(await m_service.PostJson<CSyncResult[]>(Api + "TWS_GetSyncsResults"), r => r.ErrorMessage == LastSync(exchange).ErrorMessage);
        }

        [Fact]
        public async Task ImportOutlookAndPlainContacts()
        {
            var user = ServiceFixture.NewUser();
            // Fields name the properties of CContactOutlook, with EntryID as the external key that
            // matches contacts across imports.
            var outlook = NewDirectory(user.DomainGuid, EDirectoryServerType.OUTLOOK, new CContact
            {
                Firstname = "FirstName", Lastname = "LastName", DirectoryInfos = new CDirectoryInfos { ExternalKey = "EntryID" },
                Phones = new List<CContactInfo> { new CContactInfo { Key = "002", Value = "MobileTelephoneNumber" } }
            });
            // The token and the guidUser sent together make the imported contacts owned by that
            // user.
            string import = Api + "TWS_ImportContactsOutlook?guidToken=" + await m_service.Login(user) + "&guidUser=" + user.Guid;
            var ann = new CContactOutlook { EntryID = "e1", FirstName = "Ann", LastName = "Lee", MobileTelephoneNumber = "0611223344" };
            var bob = new CContactOutlook { EntryID = "e2", FirstName = "Bob", LastName = "Ray" };
            // An import can span several calls. After a first call that is not the last one, the
            // sync stays IN_PROGRESS until the call that has isLastCall=true.
            Assert.True((await m_service.PostJson<CResult>(import + "&isFirstCall=true&isLastCall=false", new[] { ann })).Ok);
            Assert.Equal(EDirectoryUpdateStatus.IN_PROGRESS, LastSync(outlook).Status);
            // The last call closes the import with the contacts of both calls kept, each owned by
            // the user.
            Assert.True((await m_service.PostJson<CResult>(import + "&isFirstCall=false&isLastCall=true", new[] { bob })).Ok);
            Assert.Equal(new[] { "Lee", "Ray" }, ContactsOf(outlook).Select(c => c.Lastname));
            Assert.All(ContactsOf(outlook), c => Assert.Equal(user.Guid, c.DirectoryInfos.OwnerGuid));

            // A new import made of one call holds only Bob. Ann, who is missing from it, is
            // deleted and Bob is updated, giving 0 created, 1 updated and 1 deleted.
            Assert.True((await m_service.PostJson<CResult>(import + "&isFirstCall=true&isLastCall=true", new[] { bob })).Ok);
            Assert.Equal("Ray", ContactsOf(outlook).Single().Lastname);
            Assert.Equal(new[] { 0, 1, 1 }, new[] { LastSync(outlook).Created, LastSync(outlook).Updated, LastSync(outlook).Deleted });

            // The dotted field name "name.last" reads a nested property of each pushed JSON
            // object, as in the anonymous object below.
            var plain = NewDirectory(user.DomainGuid, EDirectoryServerType.GenericQuery, new CContact { Lastname = "name.last", DirectoryInfos = new CDirectoryInfos { ExternalKey = "key" } });
            // Empty guidToken and guidUser are accepted for this plain import, and its contact
            // then has no OwnerGuid.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_ImportContacts?guidToken=&guidDirectory=" + plain.Guid + "&guidUser=&isFirstCall=true&isLastCall=true",
                new[] { new { key = "k1", name = new { last = "Nguyen" } } })).Ok);
            var contact = ContactsOf(plain).Single();
            Assert.Equal("Nguyen", contact.Lastname);
            Assert.Null(contact.DirectoryInfos.OwnerGuid);
            // An unknown user guid, or the token of another user of the same domain, is refused.
            // Afterwards the earlier import is left as it was.
            Assert.False((await m_service.PostJson<CResult>(import.Replace(user.Guid, "unknown") + "&isFirstCall=true&isLastCall=true", new[] { bob })).Ok);
            var other = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_ImportContactsOutlook?guidToken=" + await m_service.Login(other) + "&guidUser=" + user.Guid + "&isFirstCall=true&isLastCall=true", new[] { ann })).Ok);
            Assert.Equal("Ray", ContactsOf(outlook).Single().Lastname);
        }

        [Fact]
        public async Task IndexContactAndDirectory()
        {
            var user = ServiceFixture.NewUser();
            // The user's email is written with a capital M, while the contact below uses lower
            // case. Indexing still links them, so emails match regardless of case.
            user.Emails = new List<CContactInfo> { new CContactInfo { Key = "001", Value = "Me@example.org" } };
            CContext.Database.Save(user);
            var directory = NewDirectory(user.DomainGuid, EDirectoryServerType.LDAP, new CContact());
            // Saves a contact into the directory with the given email and internal keys, blocking
            // on the save so its guid can be used at once.
            CContact Contact(string email, params string[] keys) => CContext.Database.Save(new CContact
            {
                DomainGuid = user.DomainGuid, Emails = new List<CContactInfo> { new CContactInfo { Value = email } },
                DirectoryInfos = new CDirectoryInfos { DirectoryGuid = directory.Guid, InternalKeys = keys.ToList() }
            }).Result;
            var me = Contact("me@example.org");
            // The keys "E1" and "e1" differ only in case, and a and b are expected to end up with
            // the same person. The contact alone has no key and becomes its own person.
            CContact a = Contact("a@example.org", "E1"), b = Contact("b@example.org", "e1"), alone = Contact("c@example.org");

            // Indexing one contact affects one document and sets its PersonGuid to the user whose
            // email matched.
            var indexed = await m_service.PostJson<CResult>(Api + "TWS_IndexContact?guidContact=" + me.Guid);
            Assert.Equal(1, indexed.AffectedDocuments);
            Assert.Equal(user.Guid, CContext.Database.Queryable<CContact>().First(c => c.Guid == me.Guid).PersonGuid);
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_IndexContact?guidContact=unknown")).Ok);

            // Three of the directory's four contacts are expected to be affected, since me was
            // already indexed by the previous call. Running the index again changes nothing and
            // reports 0.
            Assert.Equal(3, (await m_service.PostJson<CResult>(Api + "TWS_IndexDirectory?guidDirectory=" + directory.Guid)).AffectedDocuments);
            var persons = ContactsOf(directory).ToDictionary(c => c.Guid, c => c.PersonGuid);
            Assert.Equal(persons[a.Guid], persons[b.Guid]);
            Assert.Equal(alone.Guid, persons[alone.Guid]);
            Assert.Equal(0, (await m_service.PostJson<CResult>(Api + "TWS_IndexDirectory?guidDirectory=" + directory.Guid)).AffectedDocuments);
        }
    }
}
