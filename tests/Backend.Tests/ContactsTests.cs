/*
 * Runs the contacts endpoints of the user web API end to end against a running service, one test
 * per area. Each test creates fresh users, directories and contacts, saving some straight to the
 * database through CContext.Database and creating others through the API. It then posts to the API
 * with a login token and checks the replies and the stored documents. Some steps change access
 * partway through a test, such as adding a CAuthorization document, and then check that the same
 * call now answers differently.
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
    /// The contacts jobs of api/TWS_UserWebApi: directories and favourites, people search and lookup, pictures,
    /// contacts lists, presence.
    /// </summary>
    [Collection("service")]
    public class ContactsTests
    {
        /// <summary>
        /// Route prefix for every call below; each call adds the action name and its query string
        /// to it.
        /// </summary>
        const string Api = "api/TWS_UserWebApi/";
        readonly ServiceFixture m_service;

        /// <summary>
        /// xUnit passes in the fixture of the "service" collection; it gives the HTTP helpers
        /// (Login, Post, PostJson) that every test uses.
        /// </summary>
        public ContactsTests(ServiceFixture service) { m_service = service; }

        /// <summary>
        /// Saves synchronously by blocking on Result. The name comes from the enum value, so a
        /// Public directory is named "Public directory", which the people-by-directory check later
        /// expects.
        /// </summary>
        static CDirectory NewDirectory(string domainGuid, EDirectoryType type) =>
            CContext.Database.Save(new CDirectory { DomainGuid = domainGuid, Name = type + " directory", Type = type, Priority = 1 }).Result;

        /// <summary>
        /// The optional phone is always stored under key "001", the key the default-phone tests
        /// use. A non-null ownerGuid marks the contact as owned by that user rather than shared in
        /// the directory.
        /// </summary>
        static CContact NewContact(CDirectory directory, string firstname, string lastname, string phone = null, string ownerGuid = null) =>
            CContext.Database.Save(new CContact
            {
                DomainGuid = directory.DomainGuid, Firstname = firstname, Lastname = lastname,
                Phones = phone == null ? null : new List<CContactInfo> { new CContactInfo { Key = "001", Value = phone } },
                DirectoryInfos = new CDirectoryInfos { DirectoryGuid = directory.Guid, OwnerGuid = ownerGuid }
            }).Result;

        [Fact]
        public async Task DirectoriesAndFavourites()
        {
            var user = ServiceFixture.NewUser();
            var other = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            // Both users are in the same domain, so differences in what they see come only from
            // ownership and authorizations.
            string token = await m_service.Login(user), otherToken = await m_service.Login(other);
            CDirectory open = NewDirectory(user.DomainGuid, EDirectoryType.Public), closed = NewDirectory(user.DomainGuid, EDirectoryType.Private);
            var contact = NewContact(open, "Jean", "Dupont", "0123456789");
            // A contact owned by the other user in the public directory; the checks below expect
            // it to stay out of this user's directory listing.
            NewContact(open, "Own", "Outlook", null, other.Guid);
            NewContact(closed, "Hidden", "Contact");
            // Exactly one collaboration server in the domain, which is what
            // TWS_GetMyCollaborations must return.
            CContext.Database.Save(new CCollaborationServer { DomainGuid = user.DomainGuid });

            // Only the public directory is listed until an authorization for the private one
            // exists.
            Assert.Equal(new[] { open.Guid }, (await m_service.PostJson<CDirectory[]>(Api + "TWS_GetMyDirectories?guidToken=" + token)).Select(d => d.Guid));
            Assert.Single(await m_service.PostJson<CCollaborationServer[]>(Api + "TWS_GetMyCollaborations?guidToken=" + token));
            // Of the two contacts in the public directory, only the unowned one comes back.
            Assert.Equal(contact.Guid, Assert.Single(await m_service.PostJson<CContact[]>(Api + "TWS_GetContactsByDirectory?guidToken=" + token + "&guidDirectory=" + open.Guid)).Guid);
            // Without an authorization, the private directory yields no contacts rather than an
            // error.
            Assert.Empty(await m_service.PostJson<CContact[]>(Api + "TWS_GetContactsByDirectory?guidToken=" + token + "&guidDirectory=" + closed.Guid));
            // People are merged contacts; MergedInfos.DirectoriesNames lists one name per
            // directory the person appears in, here just the public one.
            Assert.Equal("Public directory", Assert.Single(Assert.Single(await m_service.PostJson<CContact[]>(Api + "TWS_GetPeopleByDirectory?guidToken=" + token + "&guidDirectory=" + open.Guid)).MergedInfos.DirectoriesNames));
            // An authorization whose GuidWhat is a directory guid opens that directory to the
            // user, so the next listing has both.
            CContext.Database.Save(new CAuthorization { GuidWho = user.Guid, GuidWhat = closed.Guid, GuidWhatType = EGuidType.DIRECTORY });
            Assert.Equal(2, (await m_service.PostJson<CDirectory[]>(Api + "TWS_GetMyDirectories?guidToken=" + token)).Length);

            // A contact saved with no directory becomes the caller's own: the server fills
            // OwnerGuid with the caller's guid.
            var saved = await m_service.PostJson<CResult<CContact>>(Api + "TWS_SaveContact?guidToken=" + token, new CContact { Firstname = "My", Lastname = "Favourite" });
            Assert.Equal(user.Guid, saved.Result.DirectoryInfos.OwnerGuid);
            // The other user may not overwrite a contact owned by someone else, so the result is
            // not Ok.
            Assert.False((await m_service.PostJson<CResult<CContact>>(Api + "TWS_SaveContact?guidToken=" + otherToken, saved.Result)).Ok);
            // Key "001" is the phone that NewContact gave this contact.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetDefaultPhone?guidToken=" + token + "&guidPerson=" + contact.Guid + "&defaultPhoneKey=001")).Ok);
            Assert.Equal("001", (await m_service.PostJson<CContact>(Api + "TWS_GetPerson?guidToken=" + token + "&guidPerson=" + contact.Guid)).PersonalInfos.DefaultPhone);
            // An unknown person guid fails with the name of EError.UnknownContact as the error
            // message.
            Assert.Equal(EError.UnknownContact.ToString(), (await m_service.PostJson<CResult>(Api + "TWS_SetDefaultPhone?guidToken=" + token + "&guidPerson=unknown&defaultPhoneKey=001")).ErrorMessage);

            // Deleting is refused to a non-owner; the owner's delete then removes the document
            // from the database itself.
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_DeleteContact?guidToken=" + otherToken + "&guidContact=" + saved.Result.Guid)).Ok);
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_DeleteContact?guidToken=" + token + "&guidContact=" + saved.Result.Guid)).Ok);
            Assert.False(CContext.Database.Queryable<CContact>().Any(c => c.Guid == saved.Result.Guid));
        }

        [Fact]
        public async Task SearchAndLookUpPeople()
        {
            // The colleague is a user, and so a person, in the same domain; later lookups and
            // call-log rights target it.
            var user = ServiceFixture.NewUser();
            var colleague = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            string token = await m_service.Login(user);
            CDirectory first = NewDirectory(user.DomainGuid, EDirectoryType.Public), second = NewDirectory(user.DomainGuid, EDirectoryType.Public);
            var martin = NewContact(first, "Martin", "Durand", "01 23 45 67 89");
            // A second contact for the same person in another directory, with no phone; setting
            // PersonGuid to the first contact's guid links the two into one person.
            var twin = NewContact(second, "Martin", "Durand");
            twin.PersonGuid = martin.Guid;
            CContext.Database.Save(twin);

            // The space is URL-encoded. Both words match, regardless of case, as prefixes of the
            // first and last names. The two linked contacts come back as a single person carrying
            // the first contact's guid.
            var found = await m_service.PostJson<CSearchResult>(Api + "TWS_SearchPeople?guidToken=" + token + "&search=martin%20DUR");
            Assert.Equal(martin.Guid, Assert.Single(found.Results).Guid);
            // The body lists the fields to keep; Firstname is not among them, so it comes back
            // null.
            var shrinked = await m_service.PostJson<CSearchResult>(Api + "TWS_SearchPeopleShrinked?guidToken=" + token + "&search=durand", new[] { "Guid", "Lastname" });
            Assert.Null(shrinked.Results.Single().Firstname);
            // The body restricts the search to the second directory, so the match is the twin
            // contact rather than the merged person.
            Assert.Equal(twin.Guid, (await m_service.PostJson<CSearchResult>(Api + "TWS_SearchPeopleAdvanced?guidToken=" + token + "&search=durand", new[] { second.Guid })).Results.Single().Guid);

            var person = await m_service.PostJson<CContact>(Api + "TWS_GetPerson?guidToken=" + token + "&guidPerson=" + martin.Guid);
            // One directory name per linked contact, in the order first then second.
            Assert.Equal(new[] { first.Name, second.Name }, person.MergedInfos.DirectoriesNames);
            // The person's underlying contacts: the original and its twin.
            Assert.Equal(2, (await m_service.PostJson<CContact[]>(Api + "TWS_GetContactsByPerson?guidToken=" + token + "&guidPerson=" + martin.Guid)).Length);
            // Of three guids, the unknown one is dropped silently, leaving two people.
            Assert.Equal(2, (await m_service.PostJson<CContact[]>(Api + "TWS_GetPeople?guidToken=" + token, new[] { martin.Guid, colleague.Guid, "unknown" })).Length);

            // This call takes the requester's user guid, not a token, and answers with bare text
            // "true" or "false".
            string callLog = Api + "TWS_IsUserAuthorizedToCallLog?guidUserRequester=" + user.Guid + "&guidPerson=" + colleague.Guid;
            Assert.Equal("false", await m_service.Post(callLog));
            // An authorization with type USER on the colleague's guid is what grants the call-log
            // right.
            CContext.Database.Save(new CAuthorization { GuidWho = user.Guid, GuidWhat = colleague.Guid, GuidWhatType = EGuidType.USER });
            Assert.Equal("true", await m_service.Post(callLog));
        }

        [Fact]
        public async Task Pictures()
        {
            var user = ServiceFixture.NewUser();
            var other = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            string token = await m_service.Login(user);
            byte[] png = { 1, 2, 3 }, jpeg = { 0xFF, 0xD8, 0xFF };

            // PostJson with no result type returns the raw body, and the JSON text "null" means
            // the call failed.
            Assert.NotEqual("null", await m_service.PostJson(Api + "TWS_SetUserPicture?guidToken=" + token, png));
            // The user's own guid works as a person guid, and the picture set just above is the
            // only one.
            Assert.Equal(png, Assert.Single(await m_service.PostJson<CContactPicture[]>(Api + "TWS_GetPictures?guidToken=" + token + "&guidPerson=" + user.Guid)).Data);
            // This variant takes a CContactPicture carrying its format instead of raw bytes.
            Assert.NotEqual("null", await m_service.PostJson(Api + "TWS_SetUserPicture2?guidToken=" + token, new CContactPicture { Data = jpeg, ImageFormat = "JPG" }));
            // Still a single picture, so setting a new one replaces the previous one.
            var picture = Assert.Single(await m_service.PostJson<CContactPicture[]>(Api + "TWS_GetPictures?guidToken=" + token + "&guidPerson=" + user.Guid));
            // The format is stored in lower case: "JPG" comes back as "jpg".
            Assert.Equal(new object[] { "jpg", jpeg }, new object[] { picture.ImageFormat, picture.Data });

            var favourite = await m_service.PostJson<CResult<CContact>>(Api + "TWS_SaveContact?guidToken=" + token, new CContact { Lastname = "Favourite" });
            // A picture may be set on a contact the caller owns.
            Assert.NotEqual("null", await m_service.PostJson(Api + "TWS_SetContactPicture?guidToken=" + token + "&guidContact=" + favourite.Result.Guid + "&format=png", png));
            // On another user's guid the reply is "null", meaning the picture was not set.
            Assert.Equal("null", await m_service.PostJson(Api + "TWS_SetContactPicture?guidToken=" + token + "&guidContact=" + other.Guid + "&format=png", png));
        }

        [Fact]
        public async Task ContactsLists()
        {
            var user = ServiceFixture.NewUser();
            var colleague = ServiceFixture.NewUser(domainGuid: user.DomainGuid);
            string token = await m_service.Login(user), colleagueToken = await m_service.Login(colleague);
            // Builds the URL for a person action done with the user's token on the colleague.
            string Person(string action) => Api + action + "?guidToken=" + token + "&guidPerson=" + colleague.Guid;

            var friends = await m_service.PostJson<CContactsList>(Api + "TWS_SaveContactsList?guidToken=" + token, new CContactsList { Name = "Friends" });
            // The plural endpoint takes and returns an array; only this list is public.
            var team = Assert.Single(await m_service.PostJson<CContactsList[]>(Api + "TWS_SaveContactsLists?guidToken=" + token, new[] { new CContactsList { Name = "Team", IsPublic = true } }));
            // The body gives the new order of the lists, Team first.
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_SetContactsListsPositions?guidToken=" + token, new[] { team.Guid, friends.Guid })).Ok);
            Assert.Equal(new[] { "Team", "Friends" }, (await m_service.PostJson<CContactsList[]>(Api + "TWS_GetMyContactsLists?guidToken=" + token)).Select(l => l.Name));
            // The colleague sees only the other user's public list, not Friends.
            Assert.Equal(team.Guid, Assert.Single(await m_service.PostJson<CContactsList[]>(Api + "TWS_GetPublicContactsLists?guidToken=" + colleagueToken)).Guid);

            // Returns the person with PersonalInfos.ContactsListsGuids, the lists it now belongs
            // to.
            var added = await m_service.PostJson<CContact>(Api + "TWS_AddPersonToContactsList?guidToken=" + token + "&guidContactsList=" + friends.Guid + "&guidPerson=" + colleague.Guid);
            Assert.Equal(new[] { friends.Guid }, added.PersonalInfos.ContactsListsGuids);
            // GetMyPeople returns everyone in any of the caller's lists: here, the colleague.
            Assert.Equal(colleague.Guid, Assert.Single(await m_service.PostJson<CContact[]>(Api + "TWS_GetMyPeople?guidToken=" + token)).Guid);
            Assert.Single(await m_service.PostJson<CContact[]>(Api + "TWS_GetPeopleByContactsList?guidToken=" + token + "&guidContactsList=" + friends.Guid));
            // Replaces the person's membership with the given lists rather than adding to it, so
            // the person leaves Friends.
            var moved = await m_service.PostJson<CContact>(Person("TWS_SetPersonContactsLists"), new[] { team.Guid });
            Assert.Equal(new[] { team.Guid }, moved.PersonalInfos.ContactsListsGuids);
            Assert.Empty(await m_service.PostJson<CContact[]>(Api + "TWS_GetPeopleByContactsList?guidToken=" + token + "&guidContactsList=" + friends.Guid));

            // These person updates answer with bare text, "0" for success.
            Assert.Equal("0", await m_service.Post(Person("TWS_SavePersonDefaultPhone") + "&defaultPhone=201"));
            Assert.Equal("0", await m_service.Post(Person("TWS_SavePersonDisplayName") + "&displayName=Boss"));
            var person = await m_service.PostJson<CContact>(Person("TWS_GetPerson"));
            Assert.Equal(new[] { "201", "Boss" }, new[] { person.PersonalInfos.DefaultPhone, person.PersonalInfos.DisplayName });

            string remove = Person("TWS_RemovePersonFromContactsList") + "&guidContactsList=" + team.Guid;
            Assert.Equal("0", await m_service.Post(remove));
            // Removing again answers "-1" because the person is no longer in that list.
            Assert.Equal("-1", await m_service.Post(remove));
            // A user who does not own the list deletes nothing: AffectedDocuments is 0 and the
            // list remains.
            Assert.Equal(0, (await m_service.PostJson<CResult>(Api + "TWS_DeleteContactsLists?guidToken=" + colleagueToken, new[] { team.Guid })).AffectedDocuments);
            Assert.True((await m_service.PostJson<CResult>(Api + "TWS_DeleteContactsLists?guidToken=" + token, new[] { team.Guid, friends.Guid })).Ok);
            Assert.Empty(await m_service.PostJson<CContactsList[]>(Api + "TWS_GetMyContactsLists?guidToken=" + token));
        }

        [Fact]
        public async Task SetUserPresence()
        {
            var user = ServiceFixture.NewUser();
            string token = await m_service.Login(user);
            // A Busy TWS state with a summary, posted twice below.
            var busy = new CPresenceInfo { Type = EPresenceType.TWSState, StatusBusy = ETWSState.Busy.ToString(), Summary = "meeting" };

            var result = await m_service.PostJson<CResult>(Api + "TWS_SetUserPresence?guidToken=" + token, busy);
            // A successful publish reports its event in InfoMessage.
            Assert.Equal("SetPresence EVENT", result.InfoMessage);
            // The presence is stored on the user's own contact document, whose guid is the user's
            // guid.
            var stored = CContext.Database.Queryable<CContact>().First(c => c.Guid == user.Guid).Presences.Single();
            // The server stores a Status value of its own alongside the busy state and the summary
            // it was given.
            Assert.Equal(new[] { "Busy", "available_encours", "meeting" }, new[] { stored.StatusBusy, stored.Status, stored.Summary });
            // Publishing the same presence a second time is refused with this message.
            Assert.Equal("Not ok to publish presence", (await m_service.PostJson<CResult>(Api + "TWS_SetUserPresence?guidToken=" + token, busy)).ErrorMessage);
            // A presence with no fields set fails.
            Assert.False((await m_service.PostJson<CResult>(Api + "TWS_SetUserPresence?guidToken=" + token, new CPresenceInfo())).Ok);
        }
    }
}
