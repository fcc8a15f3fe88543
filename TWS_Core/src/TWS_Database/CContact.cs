/*
 * A contact of a domain; with IsUser set and UserInfos filled, it is also a user account. Its
 * multi-valued data live in CContactInfo lists.
 */
using System;
using System.Collections.Generic;
using TWS_Constants;

namespace TWS_Database
{
    public class CContact
    {
        public List<CContactInfo> Addresses { get; set; }
        public string Company { get; set; }
        public DateTime CreatedOn { get; set; }
        public List<CContactInfo> Customs { get; set; }
        public CDevice DefaultDevice { get; set; }
        public List<CDevice> Devices { get; set; }
        public CDirectoryInfos DirectoryInfos { get; set; }
        public string DomainGuid { get; set; }
        public string Email { get; set; }
        public List<CContactInfo> Emails { get; set; }
        public List<CExternalUserInfos> ExternalUserInfos { get; set; }
        public string Firstname { get; set; }
        public CGroupCollab GroupCollab { get; set; }
        public string Guid { get; set; }
        public bool IsNew { get; set; }
        /// <summary>
        /// Only contacts with this set are loaded by CUserController.Update and listed by
        /// SearchForRulesFilter.
        /// </summary>
        public bool IsUser { get; set; }
        public string Lastname { get; set; }
        public CMergedInfos MergedInfos { get; set; }
        public CPersonalInfos PersonalInfos { get; set; }
        public string PersonGuid { get; set; }
        public List<CContactInfo> Phones { get; set; }
        public string Picture { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new contact has no null Presences; the other lists start
        /// null and are read through ?. in the controllers.
        /// </summary>
        public List<CPresenceInfo> Presences { get; set; } = new List<CPresenceInfo>();
        public EContactType Type { get; set; }
        public List<CContactInfo> Urls { get; set; }
        /// <summary>
        /// GetMyToken refuses a contact whose UserInfos is null or not Enabled. The Password held
        /// here is compared as a hash.
        /// </summary>
        public CUserInfos UserInfos { get; set; }
        public string Visibility { get; set; }
    }
}
