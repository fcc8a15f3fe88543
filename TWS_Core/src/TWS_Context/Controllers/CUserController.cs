/*
 * Serves a signed-in user's own account. Most methods take a session token and turn it, through
 * the tokens controller, into the user's guid or contact, then read or write records tied to that
 * guid. Resolving a token renews its lifetime, and an invalid token throws before any record is
 * touched. Changes to the contact itself go through Update, which loads the user, makes sure
 * UserInfos exists, applies a delegate and saves. The presence and profile methods take a user
 * guid directly; owner checks guard deleting phones and profiles and saving profiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using TWS_Constants;
using TWS_Database;
using TWS_Database.Artifacts;

namespace TWS_Context.Controllers
{
    /// <summary>
    /// The user's own account: profile, passwords, culture, phones, presences, collaboration accounts, profiles.
    /// </summary>
    public class CUserController
    {
        /// <summary>
        /// Goes through GetUserByToken without nullIfInvalid. CheckToken saves a new expiry, so
        /// each call renews the token, and an unknown or expired token throws CTwsException.
        /// </summary>
        public CContact Get(string guidToken) => CContext.Controllers.Tokens.GetUserByToken(guidToken);

        /// <summary>
        /// The user with its people (contacts lists), phone queues and parameters.
        /// </summary>
        public CUserProfile GetProfile(string guidToken, ESystemVersion? version = null)
        {
            CContact user = Get(guidToken);
            // Clears the hash on the loaded contact so the returned profile does not carry it. The
            // contact is not saved afterward, so the stored password stays.
            user.UserInfos.Password = null;
            string userGuid = user.Guid;
            var parameters = CContext.Database.Queryable<CTargetedParameter>().Where(t => t.GuidWho == userGuid).ToList();
            // Maps each parameter guid to its name so that targeted values can be shown by name.
            // ToDictionary throws if two parameters share a guid, and targeted values whose guid
            // has no parameter are dropped below.
            var names = CContext.Database.Queryable<CParameter>().ToList().ToDictionary(p => p.Guid, p => p.Name);
            return new CUserProfile
            {
                User = user,
                People = CContext.Controllers.ContactsLists.GetPeople(guidToken).ToList(),
                PhoneQueues = CContext.Database.Queryable<CPhoneQueue>().Where(q => q.UsersGuids.Contains(userGuid)).ToList(),
                Parameters = parameters.Where(t => names.ContainsKey(t.ParameterGuid)).Select(t => new CMiniParameter { Name = names[t.ParameterGuid], Value = t.Value }).ToList()
            };
        }

        public string GetAlerterContent(string guidToken) => UserParameter(guidToken, "AlerterContent");

        public string GetMyApplicationPages(string guidToken) => UserParameter(guidToken, "ApplicationPages");

        /// <summary>
        /// Looks up the named parameter for the token's user guid; an invalid token throws before
        /// the lookup.
        /// </summary>
        string UserParameter(string guidToken, string name)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            return CContext.Controllers.Parameters.GetValue(name, "", userGuid);
        }

        public CResult SetCulture(string guidToken, string newCulture)
        {
            // The guid comes from the token, so an invalid token throws here and never reaches
            // Update.
            return Update(CContext.Controllers.Tokens.GetUserGuidByToken(guidToken), user => user.UserInfos.Culture = newCulture);
        }

        public CResult SetPassword(string userGuid, string newPassword)
        {
            // Refuses null or empty text. Any other password is stored only as its SHA-256 base64
            // hash, the same form GetMyToken compares against.
            if (string.IsNullOrEmpty(newPassword))
                return new CResult { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            return Update(userGuid, user => user.UserInfos.Password = CTokensController.HashPassword(newPassword));
        }

        /// <summary>
        /// Gives the user a new random password, sent to its e-mail address through the mail server of its
        /// domain; without a mail server or an address the password stays as it was.
        /// </summary>
        public CResult GenerateNewPassword(string username)
        {
            CContact user = CContext.Controllers.Tokens.GetUserByUsername(username);
            if (user == null)
                return new CResult { ErrorMessage = EError.UnknownContact.ToString() };
            // Uses the first non-empty Value among the Emails entries; a null Emails list or no
            // usable entry leaves email null.
            string email = user.Emails?.Select(e => e.Value).FirstOrDefault(v => !string.IsNullOrEmpty(v));
            // Nine random bytes give exactly 12 base64 characters with no '=' padding, since 9 is
            // a multiple of 3. Swapping '+' and '/' for 'x' and 'y' then leaves only letters and
            // digits.
            byte[] random = new byte[9];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(random);
            string password = Convert.ToBase64String(random).Replace('+', 'x').Replace('/', 'y');
            // The mail is sent before the password changes, so with no address, or when SendEmail
            // returns false, the old password still works.
            if (email == null || !CContext.Controllers.Actions.SendEmail(user.DomainGuid, email, "New password", "Your new password: " + password))
                return new CResult { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString(), InfoMessage = "no mail server or e-mail address" };
            // SetPassword hashes the new password and stores it through Update.
            return SetPassword(user.Guid, password);
        }

        public CResult SetDevicePassword(string userGuid, string deviceNumber, string newPassword)
        {
            return Update(userGuid, user =>
            {
                // A missing device throws CTwsException inside the delegate, before Update saves,
                // so nothing is written. A device without a SIP configuration gets a new one
                // before its password is set.
                CDevice device = user.Devices?.FirstOrDefault(d => d.Number == deviceNumber) ?? throw new CTwsException(EError.DEVICE_NOT_FOUND.ToString());
                (device.SipConfiguration ?? (device.SipConfiguration = new CSipConfiguration())).Password = newPassword;
            });
        }

        public CResult SetVoiceMailPassword(string userGuid, string newVoiceMailPassword)
        {
            return Update(userGuid, user => user.UserInfos.VoicemailPassword = newVoiceMailPassword);
        }

        /// <summary>
        /// Shared write path. Only a contact with this guid and IsUser set is loaded, and UserInfos
        /// is created when missing so the delegates can set its fields. The change is saved in one
        /// Save, and any exception from the delegate escapes before saving.
        /// </summary>
        CResult Update(string userGuid, Action<CContact> change)
        {
            CContact user = CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == userGuid && c.IsUser);
            if (user == null)
                return new CResult { ErrorMessage = EError.UnknownContact.ToString() };
            if (user.UserInfos == null)
                user.UserInfos = new CUserInfos();
            change(user);
            return CContext.Database.Save(user);
        }

        public CCollaborationInfos[] GetCollaborationInfos(string guidToken)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            return CContext.Database.Queryable<CCollaborationInfos>().Where(c => c.UserGuid == userGuid).ToArray();
        }

        public CResult SetCollaborationInfos(string guidToken, CCollaborationInfos collaborationInfos)
        {
            // The owner is overwritten with the token's user, whatever UserGuid the caller sent.
            collaborationInfos.UserGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            return CContext.Database.Save(collaborationInfos);
        }

        public List<CUserPhone> GetUserPhones(string guidToken)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            return CContext.Database.Queryable<CUserPhone>().Where(p => p.UserGuid == userGuid).ToList();
        }

        public CResult<CUserPhone> SaveUserPhone(string guidToken, CUserPhone userPhone)
        {
            // As in SetCollaborationInfos, the phone is saved under the token's user whatever
            // UserGuid it carried.
            userPhone.UserGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            return CContext.Database.Save(userPhone);
        }

        /// <summary>
        /// Deletes one of the user's own phones.
        /// </summary>
        public CResult DeleteUserPhone(string guidToken, string guidUserPhone)
        {
            string userGuid = CContext.Controllers.Tokens.GetUserGuidByToken(guidToken);
            // A phone that doesn't exist and one that belongs to someone else both give
            // VAERR_NO_AUTHORIZATION.
            if (!CContext.Database.Queryable<CUserPhone>().Any(p => p.Guid == guidUserPhone && p.UserGuid == userGuid))
                return new CResult { ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString() };
            return CContext.Database.Delete<CUserPhone>(guidUserPhone);
        }

        /// <summary>
        /// Takes the user guid directly, with no token check.
        /// </summary>
        public CUserPresence[] GetUserPresences(string userGuid)
        {
            return CContext.Database.Queryable<CUserPresence>().Where(p => p.UserGuid == userGuid).ToArray();
        }

        public CResult<CUserPresence> SaveUserPresence(CUserPresence userPresence) => CContext.Database.Save(userPresence);

        public CResult DeleteUserPresences(string[] guidsUserPresences) => CContext.Database.Delete<CUserPresence>(guidsUserPresences);

        /// <summary>
        /// The content (base64) of the file stored under the data path by that guid.
        /// </summary>
        public CResult<string> GetFile(string guid)
        {
            // Path.GetFileName keeps only the last path segment, so a guid such as "a/b" reads "b"
            // from the files folder. A null guid becomes "" and is refused just below.
            string path = Path.Combine(CContext.DataPath, "files", Path.GetFileName(guid ?? ""));
            if (string.IsNullOrEmpty(guid) || !File.Exists(path))
                return new CResult<string> { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            // The whole file is read into memory, and its base64 text is about four characters for
            // every three bytes.
            return new CResult<string> { Ok = true, Result = Convert.ToBase64String(File.ReadAllBytes(path)) };
        }

        /// <summary>
        /// The user's default device and the PBX link it hangs on.
        /// </summary>
        public CResult<CDevicePbxLink> GetDevicePbxLink(string guidToken)
        {
            CContact user = Get(guidToken);
            // Falls back to the first listed device when no default is set. Ok is true even when
            // no PBX link has the device's link guid, and PbxLink is then null.
            CDevice device = user.DefaultDevice ?? user.Devices?.FirstOrDefault();
            if (device == null)
                return new CResult<CDevicePbxLink> { ErrorMessage = EError.DEVICE_NOT_FOUND.ToString() };
            string pbxLinkGuid = device.PbxLinkGuid;
            var pbxLink = CContext.Database.Queryable<CPbxLink>().FirstOrDefault(p => p.Guid == pbxLinkGuid);
            return new CResult<CDevicePbxLink> { Ok = true, Result = new CDevicePbxLink { Device = device, PbxLink = pbxLink } };
        }

        /// <summary>
        /// The users, or the groups, of the user's domain whose name holds the search text: the callers a rule can filter on.
        /// </summary>
        public List<CMiniData> SearchForRulesFilter(string guidToken, EGuidType guidType, string search)
        {
            string domainGuid = Get(guidToken).DomainGuid;
            // Lowercased for a case-insensitive Contains; a null or empty search becomes "" and
            // matches every name.
            string text = (search ?? "").ToLower();
            // The domain's groups are loaded, then filtered in memory; a null group name counts as
            // empty.
            if (guidType == EGuidType.GROUP)
                return CContext.Database.Queryable<CGroup>().Where(g => g.DomainGuid == domainGuid).ToList().Where(g => (g.Name ?? "").ToLower().Contains(text))
                    .Select(g => new CMiniData { Guid = g.Guid, Label = g.Name, Type = guidType }).ToList();
            // Any type other than GROUP lists the domain's users, labelled "First Last" and tagged
            // with the given type. Null name parts join as empty, so a contact with no names gets
            // the label " " and matches only a search of "" or " ".
            return CContext.Database.Queryable<CContact>().Where(c => c.IsUser && c.DomainGuid == domainGuid).ToList()
                .Select(c => new CMiniData { Guid = c.Guid, Label = c.Firstname + " " + c.Lastname, Type = guidType }).Where(m => m.Label.ToLower().Contains(text)).ToList();
        }

        public CProfile[] GetProfiles(string userGuid)
        {
            return CContext.Database.Queryable<CProfile>().Where(p => p.UserGuid == userGuid).ToArray();
        }

        public CProfile GetActiveProfile(string userGuid)
        {
            // When several profiles are active, the first one found is returned.
            return CContext.Database.Queryable<CProfile>().FirstOrDefault(p => p.UserGuid == userGuid && p.IsActive);
        }

        /// <summary>
        /// The number the user's calls show: the out number of its active profile.
        /// </summary>
        public string GetActualOutNumber(string userGuid) => GetActiveProfile(userGuid)?.OutNumber;

        public CResult SetActiveProfile(string userGuid, string guidProfile)
        {
            // Refuses a guid that is not among the user's profiles. Otherwise each profile is
            // saved with IsActive true only for the chosen one: with A active and B chosen, A is
            // saved false and B true. Ok is returned whatever the saves give.
            var profiles = GetProfiles(userGuid);
            if (!profiles.Any(p => p.Guid == guidProfile))
                return new CResult { ErrorMessage = EError.VAERR_INVALID_PARAMETER.ToString() };
            foreach (CProfile profile in profiles)
            {
                profile.IsActive = profile.Guid == guidProfile;
                CContext.Database.Save(profile);
            }
            return new CResult { Ok = true };
        }

        /// <summary>
        /// Saves the user's profile; saved active, it becomes the user's only active profile.
        /// </summary>
        public CResult<CProfile> SaveProfile(string userGuid, CProfile profile)
        {
            string guid = profile.Guid;
            // Refuses a guid already stored for another user; a new profile or one of the user's
            // own passes.
            if (!string.IsNullOrEmpty(guid) && CContext.Database.Queryable<CProfile>().Any(p => p.Guid == guid && p.UserGuid != userGuid))
                return new CResult<CProfile> { ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString() };
            // Set after the check, so the profile is bound to this user whatever UserGuid was
            // sent.
            profile.UserGuid = userGuid;
            var result = CContext.Database.Save(profile);
            // Runs after Save so that SetActiveProfile finds this profile in the database and
            // clears IsActive on the user's others. The result returned is the first Save's.
            if (profile.IsActive)
                SetActiveProfile(userGuid, profile.Guid);
            return result;
        }

        public CResult DeleteProfile(string userGuid, string guidProfile)
        {
            // Deletes only a profile the user owns; a missing or foreign guid gives
            // VAERR_NO_AUTHORIZATION.
            if (!CContext.Database.Queryable<CProfile>().Any(p => p.Guid == guidProfile && p.UserGuid == userGuid))
                return new CResult { ErrorMessage = EError.VAERR_NO_AUTHORIZATION.ToString() };
            return CContext.Database.Delete<CProfile>(guidProfile);
        }
    }
}
