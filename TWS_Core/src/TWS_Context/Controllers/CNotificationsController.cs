using System;
using System.Collections.Generic;
using System.Linq;
using TWS_Database;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// Notifications: each is for the users of its Acls, until each of them acknowledges it.
    /// </summary>
    public class CNotificationsController
    {
        /// <summary>
        /// The user's notifications not yet acknowledged, newest first.
        /// </summary>
        public CNotification[] GetNotifications(string userGuid)
        {
            return ForUser(userGuid).Where(n => n.AcknowledgedBy == null || !n.AcknowledgedBy.Contains(userGuid)).ToArray();
        }

        /// <summary>
        /// The user's notifications already acknowledged (seen), newest first.
        /// </summary>
        public CNotification[] GetNotificationViews(string userGuid)
        {
            return ForUser(userGuid).Where(n => n.AcknowledgedBy != null && n.AcknowledgedBy.Contains(userGuid)).ToArray();
        }

        /// <summary>
        /// The documents that the user's pending notifications tell of.
        /// </summary>
        public CDocument[] GetNewDocuments(string userGuid)
        {
            var guids = GetNotifications(userGuid).Select(n => n.Parameter).Where(p => p != null).ToList();
            return CContext.Database.Queryable<CDocument>().Where(d => guids.Contains(d.Guid)).ToArray();
        }

        public CResult AcknowledgeNotifications(string userGuid, string[] guidsNotifications)
        {
            var result = new CResult { Ok = true };
            foreach (CNotification notification in CContext.Database.Queryable<CNotification>().Where(n => guidsNotifications.Contains(n.NotifGuid)).ToList())
            {
                if (notification.Acls == null || !notification.Acls.Contains(userGuid))
                    continue;
                notification.AcknowledgedBy = (notification.AcknowledgedBy ?? new List<string>()).Union(new[] { userGuid }).ToList();
                CContext.Database.Save(notification);
                result.AffectedDocuments++;
            }
            return result;
        }

        /// <summary>
        /// The notification of a new document (or of a child of the root document rootGuid), for the users of its Acls.
        /// </summary>
        public CNotification CreateNotificationFromDocument(CDocument doc, string rootGuid)
        {
            return new CNotification
            {
                Acls = Users(doc.Acls),
                ActionType = doc.ActionType,
                CreatedAt = DateTime.Now,
                OwnerGuid = doc.OwnerGuid,
                Parameter = rootGuid ?? doc.Guid,
                Summary = doc.Subject
            };
        }

        /// <summary>
        /// Stores the notification for its Acls (its owner left out unless includeOwner), unread again by all.
        /// </summary>
        public CResult SendNotification(CNotification notification, bool includeOwner = false)
        {
            notification.Acls = (notification.Acls ?? new List<string>()).Where(a => includeOwner || a != notification.OwnerGuid).Distinct().ToList();
            notification.AcknowledgedBy = null;
            if (notification.CreatedAt == default(DateTime))
                notification.CreatedAt = DateTime.Now;
            return CContext.Database.Save(notification);
        }

        /// <summary>
        /// The users that document Acls name: "u|user" (or a plain guid) itself, the users of "g|group" and of "d|domain".
        /// </summary>
        static List<string> Users(IEnumerable<string> acls)
        {
            var users = new List<string>();
            foreach (string acl in acls ?? new string[0])
            {
                string guid = acl.Length > 2 && acl[1] == '|' ? acl.Substring(2) : acl;
                if (acl.StartsWith("g|"))
                    users.AddRange(CContext.Controllers.Admin.GetUsersGuidsByGroup(guid));
                else if (acl.StartsWith("d|"))
                    users.AddRange(CContext.Database.Queryable<CContact>().Where(c => c.DomainGuid == guid && c.IsUser).Select(c => c.Guid).ToList());
                else
                    users.Add(guid);
            }
            return users.Distinct().ToList();
        }

        static IEnumerable<CNotification> ForUser(string userGuid)
        {
            return CContext.Database.Queryable<CNotification>().Where(n => n.Acls.Contains(userGuid)).ToList().OrderByDescending(n => n.CreatedAt);
        }
    }
}
