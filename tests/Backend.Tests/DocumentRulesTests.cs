/*
 * Calls CDocumentManager and the notifications controller directly, without HTTP, to pin down who
 * sees which document. Each test makes fresh users and documents, then compares subject lists.
 * Seeing a document depends on its access list entries, on group membership, on domain, on the
 * documents being about the asked person and on the SMSReceivers parameter. Results come page by
 * page, and the page number starts at 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DranoNex;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using Xunit;

namespace Backend.Tests
{
    /// <summary>
    /// The rules the document jobs rest on: access lists (user, group, domain), the user's own access,
    /// pages, SMS documents and the notifications of a new document.
    /// </summary>
    [Collection("service")]
    public class DocumentRulesTests
    {
        /// <summary>
        /// Sorted compares subjects as sets. With sorted false, OrderBy gets the same empty key for
        /// every item, and because OrderBy is a stable sort the order returned by the service is
        /// kept, as in the check for newest first.
        /// </summary>
        static string[] Subjects(IEnumerable<CDocument> documents, bool sorted = true) => documents.Select(d => d.Subject).OrderBy(t => sorted ? t : "").ToArray();

        [Fact]
        public void DocumentsAreSeenThroughTheirAccessListsAndNotified()
        {
            // The owner creates the documents, the member belongs to the group, and the colleague
            // shares the domain and is named both in one access list entry and as the second
            // argument of every document. The stranger is in another domain.
            var owner = ServiceFixture.NewUser();
            var member = ServiceFixture.NewUser(domainGuid: owner.DomainGuid);
            var colleague = ServiceFixture.NewUser(domainGuid: owner.DomainGuid);
            var stranger = ServiceFixture.NewUser();
            var group = CContext.Database.Save(new CGroup { DomainGuid = owner.DomainGuid, UsersGuids = new List<string> { member.Guid } }).Result;
            // Each document gets one access list entry made of a prefix and a guid. Its subject
            // names the entry, so the expected lists below read directly as the entries that let a
            // user in.
            foreach (var (subject, acl) in new[] { ("group", "g|" + group.Guid), ("domain", "d|" + owner.DomainGuid), ("colleague", "u|" + colleague.Guid) })
                CDocumentManager.CreateNewDocument(owner.Guid, colleague.Guid, null, EActionType.webchat, subject, "text", new[] { acl });

            // The owner sees all three documents; passing null or "" as the last argument makes no
            // difference. The member gets in through the group and the domain, the colleague
            // through the domain and his own entry, and the stranger sees nothing.
            Assert.Equal(new[] { "colleague", "domain", "group" }, Subjects(CDocumentManager.GetMyDocumentsWithAcls(owner.Guid, "", 1, 10, null)));
            Assert.Equal(new[] { "domain", "group" }, Subjects(CDocumentManager.GetMyDocumentsWithAcls(member.Guid, "", 1, 10, "")));
            Assert.Equal(new[] { "colleague", "domain" }, Subjects(CDocumentManager.GetMyDocumentsWithAcls(colleague.Guid, "", 1, 10, "")));
            Assert.Empty(CDocumentManager.GetMyDocumentsWithAcls(stranger.Guid, "", 1, 10, ""));

            // About the colleague, the member sees what the member may see. The My variant gives
            // the member nothing, and gives the colleague only the document whose entry names him.
            Assert.Equal(new[] { "domain", "group" }, Subjects(CDocumentManager.GetPersonDocumentsWithAcls(member.Guid, colleague.Guid, 1, 10, "")));
            Assert.Empty(CDocumentManager.GetMyPersonDocumentsWithAcls(member.Guid, colleague.Guid, 1, 10, ""));
            Assert.Equal(new[] { "colleague" }, Subjects(CDocumentManager.GetMyPersonDocumentsWithAcls(colleague.Guid, colleague.Guid, 1, 10, "")));

            // Notification summaries carry the subjects and go to the same users who can see each
            // document. The owner gets none for his own documents, and the stranger gets none.
            Assert.Equal(new[] { "domain", "group" }, CContext.Controllers.Notifications.GetNotifications(member.Guid).Select(n => n.Summary).OrderBy(s => s));
            Assert.Equal(new[] { "colleague", "domain" }, CContext.Controllers.Notifications.GetNotifications(colleague.Guid).Select(n => n.Summary).OrderBy(t => t));
            Assert.Empty(CContext.Controllers.Notifications.GetNotifications(owner.Guid));
            Assert.Empty(CContext.Controllers.Notifications.GetNotifications(stranger.Guid));
        }

        [Fact]
        public void CallLogOfAPersonWhoIsNoUser_AndMissedCallsDeleted()
        {
            var user = ServiceFixture.NewUser();
            string person = Guid.NewGuid().ToString();
            CContext.Database.Save(new CAuthorization { GuidWho = user.Guid, GuidWhat = person });
            // The person is a bare guid with an authorization but no contact or user behind it,
            // and the call log query then returns null instead of an empty list.
            Assert.Null(CDocumentManager.GetPersonDocumentsByTypeWithAcls(user.Guid, person, 1, 10, EActionType.call));

            // Saves a call document with the given incoming and success flags and returns its
            // guid.
            string Log(int incoming, int success) => CContext.Database.Save(new CDocument { OwnerGuid = user.Guid, ActionType = EActionType.call, Call = new CCall { IncomingCall = incoming, Success = success } }).Result.Guid;
            string missed = Log(1, 0);
            Log(0, 0);
            Log(1, 1);
            // Deleting the missed calls removes only the incoming call that did not succeed. The
            // outgoing failed call and the incoming answered call are not in the returned list.
            Assert.Equal(new[] { missed }, CDocumentManager.DeleteCallLog(user.Guid, ECallLogType.missed));
        }

        [Fact]
        public void PagesAreNewestFirst()
        {
            var user = ServiceFixture.NewUser();
            for (int i = 1; i <= 3; i++)
                CContext.Database.Save(new CDocument { OwnerGuid = user.Guid, Subject = "d" + i, UpdateOn = new DateTime(2024, 1, i) });

            // Each page holds two documents, newest UpdateOn first: page 1 is d3 then d2, and page
            // 2 holds only d1. Page 0 returns null.
            Assert.Equal(new[] { "d3", "d2" }, Subjects(CDocumentManager.GetMyDocumentsWithAcls(user.Guid, "", 1, 2, ""), false));
            Assert.Equal(new[] { "d1" }, Subjects(CDocumentManager.GetMyDocumentsWithAcls(user.Guid, "", 2, 2, "")));
            Assert.Null(CDocumentManager.GetMyDocumentsWithAcls(user.Guid, "", 0, 2, ""));
        }

        [Fact]
        public void SmsDocumentsAreSeenBySmsReceiversOnly()
        {
            var user = ServiceFixture.NewUser();
            var person = CContext.Database.Save(new CContact { PersonGuid = Guid.NewGuid().ToString(), DomainGuid = user.DomainGuid,
                Phones = new List<CContactInfo> { new CContactInfo { Type = EContactInfoType.cimtMobile, Value = "0611223344" } } }).Result;
            var plan = CContext.Controllers.DialingPlan;
            // The number goes through the dialing plan to the PBX form and back, giving the caller
            // form that the SMS document's ToPhone holds.
            string mobile = plan.NormalizeNumberFromPbxToCaller(user.DomainGuid, plan.NormalizeNumberFromCallerToPbx(user.DomainGuid, "0611223344"));
            CContext.Database.Save(new CDocument { OwnerGuid = user.Guid, Subject = "sms", ActionType = EActionType.reschat, ToPhone = mobile });
            CContext.Database.Save(new CDocument { OwnerGuid = user.Guid, Subject = "chat", ActionType = EActionType.reschat, ToGuid = person.PersonGuid });

            // Without the SMSReceivers parameter, the document sent to a phone number is hidden
            // from all three queries; the chat document sent to the person's guid is not.
            Assert.Equal(new[] { "chat" }, Subjects(CDocumentManager.GetMyDocumentsWithAcls(user.Guid, "", 1, 10, "")));
            Assert.Equal(new[] { "chat" }, Subjects(CDocumentManager.GetMyDocumentsByTypeWithAcls(user.Guid, "", 1, 10, EActionType.reschat)));
            Assert.Equal(new[] { "chat" }, Subjects(CDocumentManager.GetPersonDocumentsWithAcls(user.Guid, person.PersonGuid, 1, 10, "")));

            // Once the user's SMSReceivers parameter is "true", the SMS document appears in all
            // three queries.
            CContext.Controllers.Parameters.SetParameter(user.Guid, new CMiniParameter { Name = "SMSReceivers", Value = "true" });
            Assert.Equal(new[] { "chat", "sms" }, Subjects(CDocumentManager.GetMyDocumentsWithAcls(user.Guid, "", 1, 10, "")));
            Assert.Equal(new[] { "chat", "sms" }, Subjects(CDocumentManager.GetMyDocumentsByTypeWithAcls(user.Guid, "", 1, 10, EActionType.reschat)));
            Assert.Equal(new[] { "chat", "sms" }, Subjects(CDocumentManager.GetPersonDocumentsWithAcls(user.Guid, person.PersonGuid, 1, 10, "")));
        }
    }
}
