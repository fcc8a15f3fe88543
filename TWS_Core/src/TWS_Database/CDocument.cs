/*
 * A conversation document with owner and recipient details, its call, child documents and ACLs,
 * keyed by Guid.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CDocument
    {
        /// <summary>
        /// GetCurrentConversationIdByPersonGuids compares Acls with its persons as a set. For
        /// persons a and b, Acls [b,a] or [a,b,a] match, but [a,b,c] does not.
        /// </summary>
        public List<string> Acls { get; set; }
        public EActionType ActionType { get; set; }
        public CCall Call { get; set; }
        public List<CDocument> ChildDocuments { get; set; }
        public DateTime CreateOn { get; set; }
        public string Guid { get; set; }
        /// <summary>
        /// Only open documents are considered when looking up the current conversation.
        /// </summary>
        public bool IsOpen { get; set; }
        public string OwnerFirstName { get; set; }
        public string OwnerGuid { get; set; }
        public string OwnerLastName { get; set; }
        public string OwnerPicture { get; set; }
        public string RootGuid { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
        public string ToFirstName { get; set; }
        public string ToGuid { get; set; }
        public string ToLastName { get; set; }
        public string ToPhone { get; set; }
        public string ToPicture { get; set; }
        /// <summary>
        /// When several open documents match, the one with the latest UpdateOn gives the returned
        /// Guid.
        /// </summary>
        public DateTime UpdateOn { get; set; }
    }
}
