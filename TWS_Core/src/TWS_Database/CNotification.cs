/*
 * A notification with its ACLs, owner, action, summary, parameter and the users who acknowledged
 * it.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CNotification
    {
        public List<string> Acls { get; set; }
        public EActionType ActionType { get; set; }
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Makes NotifGuid the key, because RegisterClassMaps picks a BsonId member before any
        /// Guid; Save fills it with a new Guid when it is empty.
        /// </summary>
        [MongoDB.Bson.Serialization.Attributes.BsonId]
        public string NotifGuid { get; set; }
        public string OwnerGuid { get; set; }
        public string Parameter { get; set; }
        public string Summary { get; set; }
        public List<string> AcknowledgedBy { get; set; }
    }
}
