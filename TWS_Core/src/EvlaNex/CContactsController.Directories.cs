using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TWS_Constants;
using TWS_Context;
using TWS_Database;

namespace EvlaNex
{
    /// <summary>
    /// Directory sync and import: the contacts a directory's reader gives are stored as contacts of the directory
    /// (of the user for a user's own sync or import), those it no longer gives are removed, and the counts kept as
    /// the directory's LastSync. Indexing links the contacts of one person: same PersonGuid.
    /// </summary>
    public partial class CContactsController
    {
        /// <summary>
        /// Imports under way (a first call without its last yet), by directory and owner.
        /// </summary>
        static readonly ConcurrentDictionary<string, CImport> m_imports = new ConcurrentDictionary<string, CImport>();

        class CImport
        {
            public readonly CSyncResult Result = new CSyncResult { Status = EDirectoryUpdateStatus.IN_PROGRESS };
            public readonly HashSet<string> Seen = new HashSet<string>();
        }

        public CResult SyncDirectory(string guidDirectory)
        {
            return SyncDirectory(guidDirectory, null);
        }

        /// <summary>
        /// Reads the directory's server through its reader and stores what it gives. For a user, the contacts are
        /// the user's own and the server is read with the account of the user's CCollaborationInfos for that
        /// directory, which gets the result as LastSync too.
        /// </summary>
        public CResult SyncDirectory(string guid, string userGuid)
        {
            CDirectory directory = CContext.Database.Queryable<CDirectory>().FirstOrDefault(d => d.Guid == guid);
            if (directory == null)
                return new CResult { ErrorMessage = "Directory '" + guid + "' not found" };
            CCollaborationInfos collaboration = userGuid == null ? null
                : CContext.Database.Queryable<CCollaborationInfos>().FirstOrDefault(c => c.UserGuid == userGuid && c.DirectoryGuid == guid);
            CDirectory account = directory.CopyObject<CDirectory, CDirectory>();
            if (collaboration != null)
            {
                account.Username = collaboration.Username;
                account.Password = collaboration.Password;
            }
            var reader = CContactsReaderBase.FromDirectory(account) as CContactsReader;
            if (reader != null)
                reader.SourceContactsOwnerGuid = userGuid;
            return Store(directory, userGuid, reader, true, true, collaboration);
        }

        /// <summary>
        /// Stores contacts pushed by a client (Outlook contacts, a list) into the directory, for the user when
        /// guidUser is given. A long list comes in several calls: the first starts the import, the last ends it
        /// and removes the contacts none of its calls gave.
        /// </summary>
        public CResult ImportContacts(string guidDirectory, string guidUser, List<object> contacts, bool isFirstCall, bool isLastCall)
        {
            CDirectory directory = CContext.Database.Queryable<CDirectory>().FirstOrDefault(d => d.Guid == guidDirectory);
            if (directory == null)
                return new CResult { ErrorMessage = "Directory '" + guidDirectory + "' not found" };
            var reader = CContactsReaderBase.FromDirectory(directory) as CContactsReader ?? new CContactsReaderImport { Directory = directory };
            reader.SourceContacts = contacts ?? new List<object>();
            reader.SourceContactsOwnerGuid = string.IsNullOrEmpty(guidUser) ? null : guidUser;
            return Store(directory, reader.SourceContactsOwnerGuid, reader, isFirstCall, isLastCall, null);
        }

        /// <summary>
        /// Stores the contacts the reader gives. A sync that fails ends as CANCEL, not successful, with the
        /// error (the client polls until CANCEL or COMPLETE).
        /// </summary>
        CResult Store(CDirectory directory, string ownerGuid, CContactsReader reader, bool first, bool last, CCollaborationInfos collaboration)
        {
            string key = directory.Guid + "|" + ownerGuid;
            CImport import = first ? (m_imports[key] = new CImport()) : m_imports.GetOrAdd(key, k => new CImport());
            SaveLastSync(directory, collaboration, import.Result);

            string error = "No reader for the " + directory.ServerType + " directory '" + directory.Name + "'";
            if (reader != null)
            {
                Directory.CreateDirectory(Path.Combine(CContext.DataPath, PICTURES_FOLDER));
                foreach (CContact contact in reader.ReadContacts())
                {
                    if (contact == null)
                    {
                        import.Result.Ignored++;
                        continue;
                    }
                    contact.DirectoryInfos.OwnerGuid = ownerGuid;
                    contact.IsUser = directory.Type == EDirectoryType.PrivateCompany;
                    if (contact.IsNew)
                        contact.CreatedOn = DateTime.UtcNow;
                    CContext.Database.Save(contact);
                    IndexContact(contact.Guid);
                    import.Seen.Add(contact.Guid);
                    if (contact.IsNew)
                        import.Result.Created++;
                    else
                        import.Result.Updated++;
                }
                error = reader.LastError.ErrorMessage;
            }

            if (!string.IsNullOrEmpty(error))
            {
                import.Result.Status = EDirectoryUpdateStatus.CANCEL;
                import.Result.ErrorMessage = error;
            }
            else if (last)
            {
                string guid = directory.Guid;
                foreach (CContact gone in CContext.Database.Queryable<CContact>().Where(c => c.DirectoryInfos.DirectoryGuid == guid).ToList()
                    .Where(c => c.DirectoryInfos.OwnerGuid == ownerGuid && !import.Seen.Contains(c.Guid)))
                {
                    if (gone.IsUser)
                    {
                        gone.UserInfos.Enabled = false;
                        CContext.Database.Save(gone);
                    }
                    else
                    {
                        CContext.Database.Delete<CContact>(gone.Guid);
                    }
                    import.Result.Deleted++;
                }
                import.Result.Status = EDirectoryUpdateStatus.COMPLETE;
                import.Result.Successful = true;
            }
            if (import.Result.Status != EDirectoryUpdateStatus.IN_PROGRESS)
                m_imports.TryRemove(key, out import);
            SaveLastSync(directory, collaboration, import.Result);
            return new CResult { ErrorMessage = error };
        }

        static void SaveLastSync(CDirectory directory, CCollaborationInfos collaboration, CSyncResult result)
        {
            directory.LastSync = result;
            CContext.Database.Save(directory);
            if (collaboration != null)
            {
                collaboration.LastSync = result;
                CContext.Database.Save(collaboration);
            }
        }

        /// <summary>
        /// The last sync of each directory that has been synced.
        /// </summary>
        public CSyncResult[] GetSyncsResults()
        {
            return CContext.Database.Queryable<CDirectory>().ToList().Where(d => d.LastSync != null).Select(d => d.LastSync).ToArray();
        }

        /// <summary>
        /// The last syncs of the user's collaboration accounts of that server type.
        /// </summary>
        public CSyncResult[] GetSyncsResultByUser(string userGuid, EDirectoryServerType serverType)
        {
            return CContext.Database.Queryable<CCollaborationInfos>().Where(c => c.UserGuid == userGuid).ToList()
                .Where(c => c.ServerType.ToString() == serverType.ToString() && c.LastSync != null).Select(c => c.LastSync).ToArray();
        }

        /// <summary>
        /// The last sync of the directory for the user (its collaboration account of that directory).
        /// </summary>
        public CResult<CSyncResult> GetSyncsResultByDirectory(string userGuid, string directoryGuid)
        {
            CCollaborationInfos collaboration = CContext.Database.Queryable<CCollaborationInfos>().FirstOrDefault(c => c.UserGuid == userGuid && c.DirectoryGuid == directoryGuid);
            if (collaboration == null)
                return new CResult<CSyncResult> { ErrorMessage = "No collaboration account of the user for directory '" + directoryGuid + "'" };
            return new CResult<CSyncResult> { Result = collaboration.LastSync };
        }

        /// <summary>
        /// Links the contact to its person: the contacts of its domain that share one of its keys (its internal
        /// keys and e-mails) are one person, the user's among them, else the oldest's. A user keeps its own.
        /// AffectedDocuments is 1 when its PersonGuid changed.
        /// </summary>
        public CResult IndexContact(string guidContact)
        {
            CContact contact = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == guidContact);
            if (contact == null)
                return new CResult { ErrorMessage = EError.UnknownContact.ToString() };
            string person = PersonOf(contact);
            if (!contact.IsUser)
            {
                var keys = IndexKeys(contact);
                string domainGuid = contact.DomainGuid;
                CContact first = CContext.Database.Queryable<CContact>().Where(c => c.DomainGuid == domainGuid).ToList()
                    .Where(c => c.Guid == contact.Guid || IndexKeys(c).Overlaps(keys))
                    .OrderByDescending(c => c.IsUser).ThenBy(c => c.CreatedOn).ThenBy(c => c.Guid).First();
                person = first.Guid == contact.Guid ? contact.Guid : PersonOf(first);
            }
            if (person == contact.PersonGuid)
                return new CResult();
            contact.PersonGuid = person;
            return CContext.Database.Save(contact);
        }

        /// <summary>
        /// Indexes every contact of the directory; AffectedDocuments counts those linked anew.
        /// </summary>
        public CResult IndexDirectory(string guidDirectory)
        {
            if (!CContext.Database.Queryable<CDirectory>().Any(d => d.Guid == guidDirectory))
                return new CResult { ErrorMessage = "Directory '" + guidDirectory + "' not found" };
            var result = new CResult();
            foreach (string guid in CContext.Database.Queryable<CContact>().Where(c => c.DirectoryInfos.DirectoryGuid == guidDirectory).Select(c => c.Guid).ToList())
                result.AffectedDocuments += IndexContact(guid).AffectedDocuments;
            return result;
        }

        static HashSet<string> IndexKeys(CContact contact)
        {
            return new HashSet<string>((contact.DirectoryInfos?.InternalKeys ?? new List<string>())
                .Concat((contact.Emails ?? new List<CContactInfo>()).Select(e => e.Value)).Where(k => !string.IsNullOrEmpty(k)).Select(k => k.ToLower()));
        }
    }
}
