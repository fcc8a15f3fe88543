/*
 * Reads, creates and deletes CDocument records on behalf of a user. Most read methods follow one
 * pattern: reject a page below 1, load the caller's contact, build an access list of user, group
 * and domain entries, decide whether SMS mobile numbers are included, query the database, then
 * fill in owner names on documents the caller does not own. Replies are either saved as top-level
 * documents or appended to a root document's ChildDocuments and saved with it. Failures are mostly
 * logged through CLogger and reported as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace DranoNex
{
    public class CDocumentManager
    {
        /// <summary>
        /// Pages start at 1, so zero or a negative page returns null without querying. The access
        /// list here holds the bare userGuid with no prefix, and ownerGuid names the person whose
        /// documents are read.
        /// </summary>
        public static List<CDocument> GetMyDocuments(string userGuid, string ownerGuid, int page, int lenght, string search)
        {
            if (page <= 0)
                return null;

            List<string> ACLs = new List<string>();
            ACLs.Add(userGuid);
            var personGuid = ownerGuid;
            return CContext.Database.GetPersonDocumentsWithAcls(personGuid, ACLs.ToArray(), page, lenght, search);
        }

        public static List<CDocument> GetMyDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
        {
            if (page <= 0)
                return null;

            var contact = CContext.Database.Queryable<CContact>().First(u => u.Guid == userGuid);
            if (contact != null)
            {
                List<string> ACLs = new List<string>();

                // Access entries are tagged u|, g| and d|. For example, user U1 in groups G1 and
                // G2 of domain D1 gives u|U1, g|G1, g|G2, d|D1.
                ACLs.Add("u|" + userGuid);
                CContext.Controllers.Admin.GetGroupsGuidsByUser(userGuid).ToList().ForEach(g => ACLs.Add("g|" + g));
                ACLs.Add("d|" + contact.DomainGuid);

                // Mobile numbers are requested when the search is empty or contains SMS in any
                // letter case; "sms log" upper-cases to "SMS LOG" and matches. The per-user
                // SMSReceivers parameter, which defaults to false, must also be true.
                var addMobileNumbers = (string.IsNullOrEmpty(search) || search.ToUpper().IndexOf("SMS") >= 0);
                var smsReceiverParam = CContext.Controllers.Parameters.GetValue<bool>("SMSReceivers", false, userGuid, "TWS-CAL");

                return CContext.Database.GetMyDocumentsWithAcls(userGuid, personGuid,
                        ACLs.ToArray(), page, lenght, search, addMobileNumbers && smsReceiverParam);
            }

            return null;
        }

        /// <summary>
        /// Finds the first contact for the person, takes its mobile phone values and rewrites each
        /// through the domain's dialing plan, first caller-to-PBX and then PBX-to-caller. Returns
        /// null when there is no such contact or it has no mobile numbers.
        /// </summary>
        private static string[] GetContactMobileNumbers(string domainGuid,string personGuid)
        {
            string[] selectedContactMobileNumbers = null;

            var contact = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.PersonGuid == personGuid);

            if (contact != null)
            {
                var contactMobileNumbers = contact.Phones.Where(p => p.Type == EContactInfoType.cimtMobile).Select(p => p.Value).ToList();

                if (contactMobileNumbers != null && contactMobileNumbers.Count > 0)
                {
                    // The array starts as a copy of the raw values, and each slot is overwritten
                    // in place by the two normalisation steps.
                    selectedContactMobileNumbers = contactMobileNumbers.ToArray();

                    for (int i=0;i< contactMobileNumbers.Count;i++)
                    {
                        selectedContactMobileNumbers[i] = CContext.Controllers.DialingPlan.NormalizeNumberFromCallerToPbx(domainGuid,selectedContactMobileNumbers[i]);
                        selectedContactMobileNumbers[i] = CContext.Controllers.DialingPlan.NormalizeNumberFromPbxToCaller(domainGuid,selectedContactMobileNumbers[i]);
                    }
                }
            }

            return selectedContactMobileNumbers;
        }

        /// <summary>
        /// Typed variant: the action type replaces free-text search, and mobile numbers are
        /// requested only for reschat documents. The result then gets owner details through
        /// setOwnerInfo.
        /// </summary>
        public static List<CDocument> GetMyDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, EActionType search)
        {
            if (page <= 0)
                return null;

            var contact = CContext.Database.Queryable<CContact>().First(u => u.Guid == userGuid);
            if (contact != null)
            {
                List<string> ACLs = new List<string>();

                ACLs.Add("u|" + userGuid);
                CContext.Controllers.Admin.GetGroupsGuidsByUser(userGuid).ToList().ForEach(g => ACLs.Add("g|" + g));
                ACLs.Add("d|" + contact.DomainGuid);

                var addMobileNumbers = (search == EActionType.reschat);
                var smsReceiverParam = CContext.Controllers.Parameters.GetValue<bool>("SMSReceivers", false, userGuid, "TWS-CAL");

                var list = CContext.Database.GetMyDocumentsByTypeWithAcls(userGuid, personGuid,
                    ACLs.ToArray(), page, lenght, search, addMobileNumbers && smsReceiverParam);

                setOwnerInfo(userGuid, list);

                return list;
            }

            return null;
        }

        /// <summary>
        /// Copies last name, first name and picture from the owner's contact onto each non-null
        /// document owned by someone other than userGuid; the caller's own documents are left
        /// unchanged. A failed lookup is logged and skipped, so the remaining documents are still
        /// filled.
        /// </summary>
        private static void setOwnerInfo(string userGuid, List<CDocument> documents)
        {
            documents.ForEach(u =>
            {
                if (u != null)
                {
                    if (u.OwnerGuid != userGuid)
                    {
                        try
                        {
                            var owner = CContext.Database.Queryable<CContact>().First(c => c.Guid == u.OwnerGuid);
                            if (owner != null)
                            {
                                u.OwnerLastName = owner.Lastname;
                                u.OwnerFirstName = owner.Firstname;
                                u.OwnerPicture = owner.Picture;
                            }
                        }
                        catch (Exception e)
                        {
                            CLogger.Error(e);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Unlike the first two readers, this resolves the mobile numbers through
        /// GetContactMobileNumbers. It passes them as an array to the QueriesDocuments query, null
        /// when they are not wanted or none exist.
        /// </summary>
        public static List<CDocument> GetMyPersonDocumentsWithAcls(string userGuid, string personGuid, int page, int lenght, string search)
        {
            if (page <= 0)
                return null;

            var contact = CContext.Database.Queryable<CContact>().First(u => u.Guid == userGuid);
            if (contact != null)
            {
                string[] SelectedContactMobileNumbers = null;

                List<string> ACLs = new List<string>();

                ACLs.Add("u|" + userGuid);
                CContext.Controllers.Admin.GetGroupsGuidsByUser(userGuid).ToList().ForEach(g => ACLs.Add("g|" + g));
                ACLs.Add("d|" + contact.DomainGuid);


                var addMobileNumbers = (string.IsNullOrEmpty(search) || search.ToUpper().IndexOf("SMS") >= 0);
                var smsReceiverParam = CContext.Controllers.Parameters.GetValue<bool>("SMSReceivers", false, userGuid, "TWS-CAL");
                if (addMobileNumbers && smsReceiverParam)
                    SelectedContactMobileNumbers = GetContactMobileNumbers(contact.DomainGuid,personGuid);

                var list = CContext.Database.QueriesDocuments.GetMyPersonDocumentsWithAcls(personGuid,
                    ACLs.ToArray(), page, lenght, search, SelectedContactMobileNumbers);

                setOwnerInfo(userGuid, list);

                return list;
            }

            return null;
        }

        /// <summary>
        /// Same flow as GetMyPersonDocumentsWithAcls, but it queries through the database's own
        /// GetPersonDocumentsWithAcls overload that takes the mobile-number array.
        /// </summary>
        public static List<CDocument> GetPersonDocumentsWithAcls(string userGuid,string personGuid, int page, int lenght, string search)
        {
            if (page <= 0)
                return null;

            var contact = CContext.Database.Queryable<CContact>().First(u => u.Guid == userGuid);
            if (contact != null)
            {
                string[] SelectedContactMobileNumbers = null;

                List<string> ACLs = new List<string>();

                ACLs.Add("u|" + userGuid);
                CContext.Controllers.Admin.GetGroupsGuidsByUser(userGuid).ToList().ForEach(g => ACLs.Add("g|" + g));
                ACLs.Add("d|" + contact.DomainGuid);


                var addMobileNumbers = (string.IsNullOrEmpty(search) || search.ToUpper().IndexOf("SMS") >= 0);
                var smsReceiverParam = CContext.Controllers.Parameters.GetValue<bool>("SMSReceivers", false, userGuid, "TWS-CAL");
                if (addMobileNumbers && smsReceiverParam)
                    SelectedContactMobileNumbers = GetContactMobileNumbers(contact.DomainGuid, personGuid);

                var list = CContext.Database.GetPersonDocumentsWithAcls(personGuid,
                    ACLs.ToArray(), page, lenght, search, SelectedContactMobileNumbers);

                setOwnerInfo(userGuid, list);

                return list;
            }

            return null;
        }

        public static List<CDocument> GetPersonDocumentsByTypeWithAcls(string userGuid, string personGuid, int page, int lenght, EActionType search)
        {
            if (page <= 0)
                return null;

            var contact = CContext.Database.Queryable<CContact>().First(u => u.Guid == userGuid);
            // The call-log permission is evaluated before the contact check and is only used for
            // the four types listed below.
            var permission = CContext.Controllers.Authorizations.IsUserAuthorizedToCallLog(userGuid, personGuid);
            string userPersonGuid = null;
            if (contact != null)
            {
                if (permission)
                    switch (search)
                    {
                        // With permission, call, webchat, comptooltip and recording documents are
                        // read as the person's own user account. The contact with IsUser set is
                        // found, and GetMyDocumentsByTypeWithAcls runs with its Guid, so the
                        // access list, SMS setting and owner details all come from that user. If
                        // no such contact exists, the result is null.
                        case EActionType.call:
                        case EActionType.webchat:
                        case EActionType.comptooltip:
                        case EActionType.recording:
                            var contactOwner = CContext.Database.Queryable<CContact>().FirstOrDefault(u => u.PersonGuid == personGuid && u.IsUser == true);
                            if (contactOwner != null)
                            {
                                userPersonGuid = contactOwner.Guid;
                                return GetMyDocumentsByTypeWithAcls(userPersonGuid, personGuid, page, lenght, search);
                            }
                            return null;
                        default:
                            break;
                    }

                // Without permission, or for any other type, the query runs under the caller's own
                // access list, and userPersonGuid is still null when passed on.
                string[] SelectedContactMobileNumbers = null;

                List<string> ACLs = new List<string>();

                ACLs.Add("u|" + userGuid);
                CContext.Controllers.Admin.GetGroupsGuidsByUser(userGuid).ToList().ForEach(g => ACLs.Add("g|" + g));
                ACLs.Add("d|" + contact.DomainGuid);


                var addMobileNumbers = (search == EActionType.reschat);
                var smsReceiverParam = CContext.Controllers.Parameters.GetValue<bool>("SMSReceivers", false, userGuid, "TWS-CAL");
                if (addMobileNumbers && smsReceiverParam)
                    SelectedContactMobileNumbers = GetContactMobileNumbers(contact.DomainGuid, personGuid);

                return CContext.Database.GetPersonDocumentsByTypeWithAcls(userGuid, userPersonGuid, personGuid,
                    ACLs.ToArray(), page, lenght, search, SelectedContactMobileNumbers);
            }

            return null;
        }

        /// <summary>
        /// Creates a note addressed to the token's own user: owner and To fields both come from
        /// that user, the access list holds only the bare user Guid, and the type is person. A null
        /// user from the token lookup returns null.
        /// </summary>
        public static CDocument CreateDocument(string tokenGuid, string rootGuid, string subject, string text)
        {
            CDocument doc = null;
            var user = CContext.Controllers.Tokens.GetUserByToken(tokenGuid, true);
            if (user != null)
            {
                doc = new CDocument();
                doc.OwnerGuid = user.Guid;
                // CreateOn and UpdateOn use local time and start out equal.
                doc.CreateOn = DateTime.Now;
                doc.UpdateOn = doc.CreateOn;
                doc.Subject = subject; doc.Text = text;

                doc.Acls = new List<string>();
                doc.Acls.Add(user.Guid);
                doc.ActionType = EActionType.person;

                doc.ToFirstName = user.Firstname;
                doc.ToGuid = user.Guid;
                doc.ToLastName = user.Lastname;
                doc.ToPicture = user.Picture;

                // A null rootGuid saves the document on its own. Otherwise it is stored inside the
                // root's ChildDocuments with a new Guid and RootGuid, and the whole root is saved.
                // A missing root returns null and saves nothing.
                if (rootGuid == null)
                {
                    CContext.Database.Save(doc);
                }
                else
                {
                    var rootDoc = CContext.Database.Queryable<CDocument>().Where(d => d.Guid == rootGuid).FirstOrDefault();

                    if (rootDoc != null)
                    {
                        // ChildDocuments can be null on a root without children, so the list is
                        // created before the first add.
                        if (rootDoc.ChildDocuments == null)
                            rootDoc.ChildDocuments = new List<CDocument>();

                        doc.Guid = Guid.NewGuid().ToString();
                        doc.RootGuid = rootDoc.Guid;
                        rootDoc.ChildDocuments.Add(doc);

                        CContext.Database.Save(rootDoc);
                    }
                    else
                        doc = null;
                }
            }

            return doc;
        }

        /// <summary>
        /// Fills the owner and recipient display fields from the owner contact and GetPerson, then
        /// saves. ThrowIfError turns a failed save into an exception, so any lookup or save failure
        /// is logged and returns null. On success, the document carried by the save result is
        /// returned.
        /// </summary>
        public static CDocument ImportDocument(CDocument document)
        {
            try
            {
                var owner = CContext.Database.Queryable<CContact>().Where(u => u.Guid == document.OwnerGuid).First();
                var personTo = CContext.Controllers.Contacts.GetPerson(document.OwnerGuid, document.ToGuid);

                document.OwnerFirstName = owner.Firstname;
                document.OwnerLastName = owner.Lastname;
                document.OwnerPicture = owner.Picture;
                document.ToFirstName = personTo.Firstname;
                document.ToLastName = personTo.Lastname;
                document.ToPicture = personTo.Picture;

                var res = CContext.Database.Save(document);
                res.ThrowIfError();
                return res.Result;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Builds a document from userGuid to personGuid with the given type and access list. It
        /// saves the document top-level or inside the root, as CreateDocument does, and after
        /// either save creates and sends a notification from the document and rootGuid. A null Acls
        /// array makes ToList throw; the catch logs that, like any other exception, and returns
        /// null.
        /// </summary>
        public static CDocument CreateNewDocument(string userGuid, string personGuid, string rootGuid, EActionType type, string subject, string text, string[] Acls)
        {
            CDocument doc = null;
            try
            {
                var owner = CContext.Database.Queryable<CContact>().First(u => u.Guid == userGuid);
                var personTo = CContext.Controllers.Contacts.GetPerson(userGuid, personGuid);
                if (owner != null)
                {
                    doc = new CDocument();
                    doc.OwnerGuid = userGuid;
                    doc.OwnerFirstName = owner.Firstname;
                    doc.OwnerLastName = owner.Lastname;
                    doc.OwnerPicture = owner.Picture;
                    doc.CreateOn = DateTime.Now;
                    doc.UpdateOn = doc.CreateOn;
                    doc.Subject = subject; doc.Text = text;
                    doc.ToFirstName = personTo.Firstname;
                    doc.ToGuid = personGuid;
                    doc.ToLastName = personTo.Lastname;
                    doc.ToPicture = personTo.Picture;

                    doc.Acls = Acls.ToList();
                    doc.ActionType = type;

                    CResult<CDocument> res = null;
                    if (rootGuid == null)
                    {
                        res = CContext.Database.Save(doc);

                        // For a top-level document, the notification is built with a null
                        // rootGuid.
                        var cNotification = CContext.Controllers.Notifications.CreateNotificationFromDocument(doc, rootGuid);
                        CContext.Controllers.Notifications.SendNotification(cNotification);
                    }
                    else
                    {
                        var rootDoc = CContext.Database.Queryable<CDocument>().Where(d => d.Guid == rootGuid).FirstOrDefault();

                        if (rootDoc != null)
                        {
                            if (rootDoc.ChildDocuments == null)
                                rootDoc.ChildDocuments = new List<CDocument>();

                            doc.Guid = Guid.NewGuid().ToString();
                            doc.RootGuid = rootDoc.Guid;
                            rootDoc.ChildDocuments.Add(doc);

                            res = CContext.Database.Save(rootDoc);

                            var cNotification = CContext.Controllers.Notifications.CreateNotificationFromDocument(doc, rootGuid);
                            CContext.Controllers.Notifications.SendNotification(cNotification);
                        }
                        else
                            doc = null;
                    }
                }

            }
            catch (Exception e) { CLogger.Error(e); doc = null; }

            return doc;
        }
        /// <summary>
        /// Deletes the owner's call documents of one category and returns their Guids. IncomingCall
        /// and Success act as 0/1 flags: outgoing is IncomingCall 0 with Success 1, incoming is
        /// IncomingCall 1 with any Success, and missed is IncomingCall 1 with Success 0. An
        /// unsuccessful outgoing call is only removed by all.
        /// </summary>
        public static string[] DeleteCallLog(string userGuid, ECallLogType type)
        {
            string[] guids = null;

            switch (type)
            {
                case ECallLogType.all:
                    guids = CContext.Database.Queryable<CDocument>().Where(u => u.OwnerGuid == userGuid && u.ActionType == EActionType.call).Select(u => u.Guid).ToArray();
                    break;
                case ECallLogType.outgoing:
                    guids = CContext.Database.Queryable<CDocument>().Where(u => u.OwnerGuid == userGuid && u.ActionType == EActionType.call && u.Call != null && u.Call.IncomingCall == 0 && u.Call.Success == 1).Select(u => u.Guid).ToArray();
                    break;
                case ECallLogType.incomming:
                    guids = CContext.Database.Queryable<CDocument>().Where(u => u.OwnerGuid == userGuid && u.ActionType == EActionType.call && u.Call != null && u.Call.IncomingCall == 1).Select(u => u.Guid).ToArray();
                    break;
                case ECallLogType.missed:
                    guids = CContext.Database.Queryable<CDocument>().Where(u => u.OwnerGuid == userGuid && u.ActionType == EActionType.call && u.Call != null && u.Call.IncomingCall == 1 && u.Call.Success == 0).Select(u => u.Guid).ToArray();
                    break;
            }

           CContext.Database.Delete<CDocument>(guids);

            return guids;
        }       

    /// <summary>
    /// Deletes a single document by Guid and returns that Guid. Null means Delete threw and the
    /// error was logged.
    /// </summary>
    public static string DeleteDocument(string userGuid, string documentGuid)
        {
            try
            {
                var guids = new List<string>();
                guids.Add(documentGuid);
                CContext.Database.Delete<CDocument>(guids);

                return documentGuid;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }

            return null;
        }

        /// <summary>
        /// Removes one entry from a document's embedded ChildDocuments and saves the parent.
        /// Returns childGuid on removal and null when the parent or child is not found. A parent
        /// with null ChildDocuments makes FirstOrDefault throw, which is logged and also gives
        /// null.
        /// </summary>
        public static string DeleteChildDocument(string userGuid, string documentGuid, string childGuid)
        {
            try
            {
                var cdoc = CContext.Database.Queryable<CDocument>().FirstOrDefault(u => u.Guid == documentGuid);

                if (cdoc != null)
                {
                    CDocument cchildDoc = cdoc.ChildDocuments.FirstOrDefault(u => u.Guid == childGuid);

                    if (cchildDoc != null)
                    {
                        cdoc.ChildDocuments.Remove(cchildDoc);
                        CContext.Database.Save(cdoc);

                        return childGuid;
                    }

                }
            }
            catch (Exception e)
            {
                CLogger.Error(e);
            }

            return null;
        }

        /// <summary>
        /// Stamps UpdateOn with the current local time before saving and returns the CResult so the
        /// caller can check for errors. CreateOn is left unchanged.
        /// </summary>
        public static CResult<CDocument> SaveDocument(CDocument doc)
        {
            doc.UpdateOn = DateTime.Now;
            var res = CContext.Database.Save(doc);
            return res;
        }

        /// <summary>
        /// SingleOrDefault throws when more than one document shares the Guid. Null here therefore
        /// means not found, a duplicate Guid, or a logged query failure.
        /// </summary>
        public static CDocument GetDocument(string userGuid, string documentGuid)
        {
            try
            {
                var doc = CContext.Database.Queryable<CDocument>().SingleOrDefault(u => u.Guid == documentGuid);
                return doc;
            }
            catch (Exception e)
            {
                CLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Builds the document as CreateNewDocument does, calls AddFile(fileName) before saving,
        /// and sends no notification. A missing root leaves the document unsaved but still
        /// returned. An exception after construction is logged, and the document already built is
        /// returned.
        /// </summary>
        public static CDocument CreateNewDocumentFS(string userGuid, string personGuid, string rootGuid, EActionType type, string subject, string text, string[] Acls, string fileName)
        {
            CDocument doc = null;
            try
            {
                var owner = CContext.Database.Queryable<CContact>().First(u => u.Guid == userGuid);
                var personTo = CContext.Controllers.Contacts.GetPerson(userGuid, personGuid);
                if (owner != null)
                {
                    doc = new CDocument();
                    doc.OwnerGuid = userGuid;
                    doc.OwnerFirstName = owner.Firstname;
                    doc.OwnerLastName = owner.Lastname;
                    doc.OwnerPicture = owner.Picture;
                    doc.CreateOn = DateTime.Now;
                    doc.UpdateOn = doc.CreateOn;
                    doc.Subject = subject; doc.Text = text;
                    doc.ToFirstName = personTo.Firstname;
                    doc.ToGuid = personGuid;
                    doc.ToLastName = personTo.Lastname;
                    doc.ToPicture = personTo.Picture;

                    doc.Acls = Acls.ToList();
                    doc.ActionType = type;

                    // AddFile runs before either save, so the file is added even when the root
                    // lookup then finds nothing.
                    CContext.Database.AddFile(fileName);

                    CResult<CDocument> res = null;
                    if (rootGuid == null)
                    {
                        res = CContext.Database.Save(doc);
                    }
                    else
                    {
                        var rootDoc = CContext.Database.Queryable<CDocument>().Where(d => d.Guid == rootGuid).FirstOrDefault();

                        if (rootDoc != null)
                        {
                            if (rootDoc.ChildDocuments == null)
                                rootDoc.ChildDocuments = new List<CDocument>();

                            doc.Guid = Guid.NewGuid().ToString();
                            doc.RootGuid = rootDoc.Guid;
                            rootDoc.ChildDocuments.Add(doc);
                            res = CContext.Database.Save(rootDoc);
                        }
                    }
                }
            }
            catch (Exception e) { CLogger.Error(e); }

            return doc;
        }
    }
}
