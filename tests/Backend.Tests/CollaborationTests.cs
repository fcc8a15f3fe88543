/*
 * Calls the collaboration web APIs of the service the fixture hosts, through its Login, Get, Post
 * and PostJson helpers, and checks the replies as well as CContext.Database and the files folder
 * under the data path. Each test makes fresh users, in one domain where sharing is tested, so
 * documents of other tests do not show up. A lookup that finds nothing answers with the JSON
 * literal null and a delete with the deleted Guid as a JSON string, which is why several asserts
 * compare raw reply text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The collaboration jobs: documents (api/TWS_SocialCollaborationWebApi), group collaborations
    /// (api/TWS_GroupCollabApi) and file sharing (api/TWS_FileSharingWebApi).
    /// </summary>
    [Collection("service")]
    public class CollaborationTests
    {
        const string Api = "api/TWS_SocialCollaborationWebApi/";
        const string GroupApi = "api/TWS_GroupCollabApi/";
        readonly ServiceFixture m_service;

        public CollaborationTests(ServiceFixture service) { m_service = service; }

        /// <summary>
        /// Reads the reply as text and deserialises it with Newtonsoft.Json into T.
        /// </summary>
        async Task<T> Get<T>(string path) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(await m_service.Get(path));

        /// <summary>
        /// Query of the paged listings: the user, the person (empty for all), page 1 of ten
        /// documents.
        /// </summary>
        static string Page(CContact user, string personGuid) => "?userGuid=" + user.Guid + "&personGuid=" + personGuid + "&page=1&lenght=10";

        [Fact]
        public async Task DocumentsWithAccessLists()
        {
            var user = ServiceFixture.NewUser();
            var other = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            string token = await m_service.Login(user);

            // TWS_CreateDocument takes a login token and gives a document whose access list holds
            // only its creator.
            var note = await m_service.PostJson<CDocument>(Api + "TWS_CreateDocument?tokenGuid=" + token + "&rootGuid=&subject=note&text=to+myself");
            Assert.Equal(new[] { user.Guid }, note.Acls);
            // The body is the access list, each user Guid prefixed with "u|"; the person named in
            // the URL gets a notification whose summary is the subject.
            var shared = await m_service.PostJson<CDocument>(Api + "TWS_CreateNewDocument?userGuid=" + user.Guid + "&personGuid=" + other.Guid
                + "&rootGuid=&type=webchat&subject=hello&text=shared", new[] { "u|" + user.Guid, "u|" + other.Guid });
            Assert.Equal(other.Lastname, shared.ToLastName);
            Assert.Equal("hello", CContext.Controllers.Notifications.GetNotifications(other.Guid).Single().Summary);

            var mine = await Get<List<CDocument>>(Api + "GetMyDocumentsWithAcls" + Page(user, "") + "&search=");
            // The expected order puts the document created later first.
            Assert.Equal(new[] { shared.Guid, note.Guid }, mine.Select(d => d.Guid));
            // The search value filters by document type: "webchat" finds the shared document and
            // "person" finds nothing.
            Assert.Equal(shared.Guid, (await Get<List<CDocument>>(Api + "GetMyDocumentsByTypeWithAcls" + Page(other, "") + "&search=webchat")).Single().Guid);
            Assert.Empty(await Get<List<CDocument>>(Api + "GetMyDocumentsByTypeWithAcls" + Page(other, "") + "&search=person"));
            // With the user as both person and owner only the note comes back; the shared
            // document, whose person is the other user, is left out.
            Assert.Equal(note.Guid, (await m_service.PostJson<List<CDocument>>(Api + "TWS_GetMyDocuments?personGuid=" + user.Guid + "&ownerGuid=" + user.Guid + "&page=1&lenght=10&search=")).Single().Guid);

            shared.Subject = "changed";
            Assert.True((await m_service.PostJson<CResult<CDocument>>(Api + "TWS_SaveDocument", shared)).Ok);
            Assert.Equal("changed", (await m_service.PostJson<CDocument>(Api + "TWS_GetDocument?userGuid=" + user.Guid + "&documentGuid=" + shared.Guid)).Subject);
            // The import fills OwnerLastName and ToLastName from the owner and recipient Guids.
            var imported = await m_service.PostJson<CDocument>(Api + "TWS_ImportDocument", new CDocument { OwnerGuid = other.Guid, ToGuid = user.Guid, Subject = "imported" });
            Assert.Equal(other.Lastname, imported.OwnerLastName);
            Assert.Equal(user.Lastname, imported.ToLastName);

            Assert.Equal("\"" + shared.Guid + "\"", await m_service.Post(Api + "TWS_DeleteDocument?userGuid=" + user.Guid + "&documentGuid=" + shared.Guid));
            Assert.Equal("null", await m_service.Post(Api + "TWS_GetDocument?userGuid=" + user.Guid + "&documentGuid=" + shared.Guid));
        }

        [Fact]
        public async Task ChildDocumentsFilesAndConversations()
        {
            var user = ServiceFixture.NewUser();
            var other = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            // The URL ends with rootGuid=, so appending a Guid creates a child of that document.
            string create = Api + "TWS_CreateNewDocument?userGuid=" + user.Guid + "&personGuid=" + other.Guid + "&type=reschat&subject=s&text=t&rootGuid=";
            var acls = new[] { "u|" + user.Guid, "u|" + other.Guid };
            var root = await m_service.PostJson<CDocument>(create, acls);
            var child = await m_service.PostJson<CDocument>(create + root.Guid, acls);
            Assert.Equal(root.Guid, child.RootGuid);
            // An empty userGuid still returns the document with its children.
            Assert.Equal(child.Guid, (await m_service.PostJson<CDocument>(Api + "TWS_GetDocument?userGuid=&documentGuid=" + root.Guid)).ChildDocuments.Single().Guid);
            Assert.Equal("\"" + child.Guid + "\"", await m_service.Post(Api + "TWS_DeleteChildDocument?userGuid=" + user.Guid + "&documentGuid=" + root.Guid + "&childDocumentGuid=" + child.Guid));
            Assert.Empty((await m_service.PostJson<CDocument>(Api + "TWS_GetDocument?userGuid=&documentGuid=" + root.Guid)).ChildDocuments);
            string note = Api + "TWS_CreateDocument?tokenGuid=" + await m_service.Login(user) + "&subject=n&text=t&rootGuid=";
            var noteChild = await m_service.PostJson<CDocument>(note + root.Guid);
            Assert.Equal(root.Guid, noteChild.RootGuid);
            Assert.Equal(noteChild.Guid, (await m_service.PostJson<CDocument>(Api + "TWS_GetDocument?userGuid=&documentGuid=" + root.Guid)).ChildDocuments.Single().Guid);
            // an unknown root or person: nothing is created
            Assert.Equal("null", await m_service.Post(note + Guid.NewGuid()));
            // PostJson without a type gives the raw reply text.
            Assert.Equal("null", await m_service.PostJson(create + Guid.NewGuid(), acls));
            // Replacing the other user's Guid in the URL makes the person unknown.
            Assert.Equal("null", await m_service.PostJson(create.Replace(other.Guid, Guid.NewGuid().ToString()), acls));

            // A unique name in the temp folder keeps a file left by an earlier run from matching;
            // the service is given the full escaped path and is expected to copy the file into
            // files under the data path by its name.
            string upload = Path.Combine(Path.GetTempPath(), "shared" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(upload, "file content");
            var withFile = await m_service.PostJson<CDocument>(Api + "TWS_CreateNewDocumentFS?userGuid=" + user.Guid + "&personGuid=" + other.Guid
                + "&rootGuid=&type=person&subject=file&text=t&fileName=" + Uri.EscapeDataString(upload), acls);
            Assert.NotNull(CContext.Database.Queryable<CDocument>().FirstOrDefault(d => d.Guid == withFile.Guid));
            Assert.Equal("file content", File.ReadAllText(Path.Combine(CContext.DataPath, "files", Path.GetFileName(upload))));

            // Saved straight to the database; the lookup passes the two Guids in the reverse order
            // of the access list and still finds it.
            var conversation = CContext.Database.Save(new CDocument { IsOpen = true, Acls = new List<string> { user.Guid, other.Guid }, UpdateOn = DateTime.Now }).Result;
            Assert.Equal("\"" + conversation.Guid + "\"", await m_service.PostJson(Api + "TWS_GetCurrentConversationIdByPersonGuids", new[] { other.Guid, user.Guid }));
        }

        [Fact]
        public async Task GroupCollaborations()
        {
            var user = ServiceFixture.NewUser();
            var other = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            var third = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            string token = await m_service.Login(user), thirdToken = await m_service.Login(third);

            // The members are listed creator first.
            var duo = await m_service.PostJson<CContact>(GroupApi + "TWS_CreateDuo?guidToken=" + token + "&user2guid=" + other.Guid);
            Assert.Equal(new[] { user.Guid, other.Guid }, duo.GroupCollab.Userguids);
            // Asking again for a duo of the same two users returns the existing one.
            Assert.Equal(duo.Guid, (await m_service.PostJson<CContact>(GroupApi + "TWS_CreateDuo?guidToken=" + token + "&user2guid=" + other.Guid)).Guid);
            Assert.Equal(duo.Guid, (await m_service.PostJson<CContact>(GroupApi + "TWS_GetGroupCollab?guidToken=" + token + "&guidGC=" + duo.Guid)).Guid);
            // A user outside the duo gets null.
            Assert.Equal("null", await m_service.Post(GroupApi + "TWS_GetGroupCollab?guidToken=" + thirdToken + "&guidGC=" + duo.Guid));

            var list = CContext.Database.Save(new CContactsList { OwnerGuid = user.Guid, DomainGuid = user.DomainGuid, Name = "team", PeopleGuids = new List<string> { other.Guid } }).Result;
            // Only the list's owner can make it collaborative; the third user gets null.
            Assert.Equal("null", await m_service.Post(GroupApi + "TWS_SetContactListCollaborative?guidToken=" + thirdToken + "&guidContactsList=" + list.Guid));
            Assert.Equal("team", (await m_service.PostJson<CContactsList>(GroupApi + "TWS_SetContactListCollaborative?guidToken=" + token + "&guidContactsList=" + list.Guid)).Name);
            var mine = await m_service.PostJson<List<CContact>>(GroupApi + "TWS_GetMyGroupCollab?guidToken=" + token);
            // The collaborative list keeps its own Guid as the group's; both sides are sorted
            // because the reply order is not checked.
            Assert.Equal(new[] { duo.Guid, list.Guid }.OrderBy(g => g), mine.Select(c => c.Guid).OrderBy(g => g));

            // Other is already a member and is not added twice; the new member comes after the
            // existing ones.
            var group = await m_service.PostJson<CContact>(GroupApi + "TWS_AddParticipants?guidToken=" + token + "&guidGroupCollab=" + list.Guid, new[] { third.Guid, other.Guid });
            Assert.Equal(new[] { user.Guid, other.Guid, third.Guid }, group.GroupCollab.Userguids);
            group = await m_service.PostJson<CContact>(GroupApi + "TWS_RemoveParticipants?guidToken=" + token + "&guidGroupCollab=" + list.Guid, new[] { other.Guid });
            Assert.Equal(new[] { user.Guid, third.Guid }, group.GroupCollab.Userguids);

            // A non-member's delete still answers NoContent, but the duo remains, as the check
            // below shows.
            await m_service.Post(GroupApi + "TWS_Delete?guidToken=" + thirdToken + "&guidGroupCollab=" + duo.Guid, expected: System.Net.HttpStatusCode.NoContent);
            await m_service.Post(GroupApi + "TWS_Delete?guidToken=" + token + "&guidGroupCollab=" + list.Guid, expected: System.Net.HttpStatusCode.NoContent);
            // Deleting with the user's own contact Guid, which is no group, also answers NoContent
            // and leaves the contact in place.
            await m_service.Post(GroupApi + "TWS_Delete?guidToken=" + token + "&guidGroupCollab=" + user.Guid, expected: System.Net.HttpStatusCode.NoContent);
            Assert.Equal(duo.Guid, (await m_service.PostJson<List<CContact>>(GroupApi + "TWS_GetMyGroupCollab?guidToken=" + token)).Single().Guid);
            Assert.NotNull(CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == user.Guid));
            // An unknown token gives null.
            Assert.Equal("null", await m_service.Post(GroupApi + "TWS_GetMyGroupCollab?guidToken=unknown"));
        }

        [Fact]
        public async Task UploadLandsUnderTheDataPath()
        {
            var content = new MultipartFormDataContent();
            var file = new ByteArrayContent(new byte[] { 80, 75, 3, 4, 1, 2 });
            file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            var note = new StringContent("a note");
            // Clearing the content type sends the note as a plain form field next to the file
            // part.
            note.Headers.ContentType = null;
            content.Add(note, "note");
            // The file part carries the name upload.zip, under which it is expected in the files
            // folder.
            content.Add(file, "file", "upload.zip");

            string upload = "api/TWS_FileSharingWebApi/UploadFiles?guidToken=";
            // An unknown token with an empty form gives a result that is not Ok.
            Assert.False(Newtonsoft.Json.JsonConvert.DeserializeObject<CResult>(await m_service.Post(upload + "unknown", new MultipartFormDataContent())).Ok);
            Assert.True(Newtonsoft.Json.JsonConvert.DeserializeObject<CResult>(await m_service.Post(upload + await m_service.Login(ServiceFixture.NewUser()), content)).Ok);
            Assert.Equal(new byte[] { 80, 75, 3, 4, 1, 2 }, File.ReadAllBytes(Path.Combine(CContext.DataPath, "files", "upload.zip")));
            // TWS_GetFile returns the same bytes, base64-encoded, in Result.
            Assert.Equal(Convert.ToBase64String(new byte[] { 80, 75, 3, 4, 1, 2 }),
                (await m_service.PostJson<CResult<string>>("api/TWS_UserWebApi/TWS_GetFile?guid=upload.zip")).Result);
        }
    }
}
