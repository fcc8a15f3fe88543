/*
 * Turns records from an external contact source into CContact objects for one configured
 * CDirectory, and holds the logic that every reader subclass shares. The static FromDirectory
 * factory picks a subclass by server type and assigns Directory, which also loads the domain's
 * dialing plan. Subclasses supply getFieldRawValue, and getCurrentContact pulls every mapped field
 * through getFieldValue, which splits each "column|options" mapping and applies the options.
 * Before building the contact, getCurrentContact looks for a stored match so that the existing
 * guid, picture, devices and user data carry over. Pictures are written under the data path's
 * "pictures" folder and exposed through "/pictures/" URLs with a tick-based query; failures are
 * logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace EvlaNex {
    /// <summary>
    /// Base IContactsReader. Its virtual members return null or a plain template, and subclasses
    /// override them to read from a concrete source.
    /// </summary>
    public class CContactsReaderBase : IContactsReader {
        /// <summary>
        /// Log target name built as "&lt;runtime type&gt;_&lt;directory name&gt;[_&lt;owner
        /// guid&gt;]". For example, reader type CContactsReaderLdap on directory "Staff" with owner
        /// "ab12" gives "CContactsReaderLdap_Staff_ab12". It is empty until Directory is set.
        /// </summary>
        protected string filename {
            get {
                if (_directory != null) {
                    string a =
                        GetType().Name + "_" + _directory.Name;

                    if (!string.IsNullOrWhiteSpace(SourceContactsOwnerGuid)) {
                        a += "_" + SourceContactsOwnerGuid;
                    }

                    return a;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Public URL prefix, set to "/pictures/" in the constructor. getCurrentContact also uses
        /// it to recognise a picture URL that already points at a locally stored file.
        /// </summary>
        protected string URL_PICTURE_PREFIX;
        
        /// <summary>
        /// Folder for picture files. It ends in a directory separator, so file names are appended
        /// by plain concatenation.
        /// </summary>
        protected string FILE_PICTURE_PREFIX;

        public string SourceContactsOwnerGuid { get; set; }
        
        public List<object> SourceContacts { get; set; }

        /// <summary>
        /// Set only through the Directory setter. Most methods dereference it and its Fields
        /// without a null check, so Directory must be assigned before any reading.
        /// </summary>
        protected CDirectory _directory;

        /// <summary>
        /// Loaded when Directory is assigned. Its InternalLength decides when device and phone
        /// numbers are shortened by applyInternalNumberRules.
        /// </summary>
        protected CDialingPlan _dialingPlan;

        protected string _companyName;
        /// <summary>
        /// Lazily resolves the directory's domain and then that domain's company. The name is
        /// cached only when both are found, so a miss queries the database again on every access
        /// and returns null.
        /// </summary>
        protected string CompanyName {
            get {
                if (_companyName == null) {
                    CDomain domain =
                        CContext
                            .Database
                            .Queryable<CDomain>()
                            .Where(d => d.Guid == _directory.DomainGuid)
                            .Select(d => d)
                            .FirstOrDefault();

                    if (domain != null) {
                        CCompany company =
                            CContext
                                .Database
                                .Queryable<CCompany>()
                                .Where(c => c.Guid == domain.CompanyGuid)
                                .Select(c => c)
                                .FirstOrDefault();

                        if (company != null) {
                            _companyName = company.Name;
                        }
                    }
                }

                return _companyName;
            }
        }
        /// <summary>
        /// Write-only. Assigning a non-null directory also loads its domain's dialing plan;
        /// assigning null leaves the previously loaded plan in _dialingPlan.
        /// </summary>
        public CDirectory Directory {
            set {
                _directory = value;

                if (_directory != null) {
                    _dialingPlan = 
                        CContext
                            .Controllers
                            .DialingPlan
                            .GetByDomain(_directory.DomainGuid, true);
                }
            }
        }

        /// <summary>
        /// Starts as a fresh CResult in the constructor, so LastError is non-null right after
        /// construction.
        /// </summary>
        protected CResult _lastError;

        public CResult LastError => _lastError;

        public CContactsReaderBase() {
            URL_PICTURE_PREFIX = "/pictures/";
            FILE_PICTURE_PREFIX = CContext.DataPath + Path.DirectorySeparatorChar + "pictures" + Path.DirectorySeparatorChar;
            _lastError = new CResult();
        }

        /// <summary>
        /// Lists the source column names that the directory mapping refers to, with any "|options"
        /// suffix stripped, in this order: name fields, picture, phones, emails, addresses, URLs,
        /// customs, external key, internal keys, username, then the first device number. Null
        /// collections and empty mappings are skipped. Duplicates are kept, so a column mapped
        /// twice appears twice.
        /// </summary>
        protected List<string> GetFields() {
            List<string> fields = new List<string>();

            if (!string.IsNullOrEmpty(_directory.Fields.Firstname)) {
                fields.Add(getFieldName(_directory.Fields.Firstname));
            }
            if (!string.IsNullOrEmpty(_directory.Fields.Lastname)) {
                fields.Add(getFieldName(_directory.Fields.Lastname));
            }
            if (!string.IsNullOrEmpty(_directory.Fields.Company)) {
                fields.Add(getFieldName(_directory.Fields.Company));
            }
            if (!string.IsNullOrEmpty(_directory.Fields.Picture)) {
                fields.Add(getFieldName(_directory.Fields.Picture));
            }
            if (_directory.Fields.Phones != null) {
                foreach (CContactInfo phone in _directory.Fields.Phones) {
                    if (!string.IsNullOrEmpty(phone.Value)) {
                        fields.Add(getFieldName(phone.Value));
                    }
                }
            }
            if (_directory.Fields.Emails != null) {
                foreach (CContactInfo email in _directory.Fields.Emails) {
                    if (!string.IsNullOrEmpty(email.Value)) {
                        fields.Add(getFieldName(email.Value));
                    }
                }
            }
            if (_directory.Fields.Addresses != null) {
                foreach (CContactInfo address in _directory.Fields.Addresses) {
                    if (!string.IsNullOrEmpty(address.Value)) {
                        fields.Add(getFieldName(address.Value));
                    }
                }
            }
            if (_directory.Fields.Urls != null) {
                foreach (CContactInfo url in _directory.Fields.Urls) {
                    if (!string.IsNullOrEmpty(url.Value)) {
                        fields.Add(getFieldName(url.Value));
                    }
                }
            }
            if (_directory.Fields.Customs != null) {
                foreach (CContactInfo custom in _directory.Fields.Customs) {
                    if (!string.IsNullOrEmpty(custom.Value)) {
                        fields.Add(getFieldName(custom.Value));
                    }
                }
            }
            if (_directory.Fields.DirectoryInfos != null) {
                if (!string.IsNullOrEmpty(_directory.Fields.DirectoryInfos.ExternalKey)) {
                    fields.Add(getFieldName(_directory.Fields.DirectoryInfos.ExternalKey));
                }
                if (_directory.Fields.DirectoryInfos.InternalKeys != null) {
                    foreach (string internalKey in _directory.Fields.DirectoryInfos.InternalKeys) {
                        if (!string.IsNullOrEmpty(internalKey)) {
                            fields.Add(getFieldName(internalKey));
                        }
                    }
                }
            }
            if (_directory.Fields.UserInfos != null) {
                if (!string.IsNullOrEmpty(_directory.Fields.UserInfos.Username)) {
                    fields.Add(getFieldName(_directory.Fields.UserInfos.Username));
                }
            }
            // Only the first configured device is considered, matching getCurrentContact, which
            // also builds from Devices[0].
            if (_directory.Fields.Devices != null && _directory.Fields.Devices.Count > 0) {
                if (!string.IsNullOrEmpty(_directory.Fields.Devices[0].Number)) {
                    fields.Add(getFieldName(_directory.Fields.Devices[0].Number));
                }
            }

            return fields;
        }

        /// <summary>
        /// A mapping has the form "column|options"; this returns the part before the first '|'. For
        /// example, "mobile|p:0{0}" gives "mobile". Null, empty or option-less text is returned as
        /// is.
        /// </summary>
        protected string getFieldName(string field) {
            if (!string.IsNullOrEmpty(field) && field.Contains("|")) {
                return field.Split('|')[0];
            }
            else {
                return field;
            }
        }

        /// <summary>
        /// Returns the segment between the first and second '|', or null when there is no '|'. For
        /// example, "mail|l,h" gives "l,h", and "a|b|c" gives "b".
        /// </summary>
        protected string getFieldOptions(string field) {
            if (!string.IsNullOrEmpty(field) && field.Contains("|")) {
                return field.Split('|')[1];
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Hook through which a subclass reads the value of fieldName from its current source
        /// record. fieldMap names the target slot, such as "Firstname" or "Phones_&lt;key&gt;". The
        /// base returns null, so every mapped field stays null unless this is overridden.
        /// </summary>
        protected virtual string getFieldRawValue(string fieldName, string fieldMap, CContact currentContact) {
            return null;
        }

        /// <summary>
        /// Case-insensitively maps 1, true, oui, yes, si, ok and x to "1", and everything else,
        /// null included, to "0". For example, "YES" gives "1" and "no" gives "0".
        /// </summary>
        protected string isRedList(string fieldValue) {
            string result = "0";

            if (fieldValue != null) {
                fieldValue = fieldValue.ToLower();

                if (fieldValue == "1" || fieldValue == "true" || fieldValue == "oui" || fieldValue == "yes" || 
                    fieldValue == "si" || fieldValue == "ok" || fieldValue == "x") {
                    result = "1";
                }
            }
            
            return result;
        }

        /// <summary>
        /// Applies the comma-separated options left to right; only the first character of each
        /// option selects the action, and unknown letters are ignored. Order matters: "l,m" turns
        /// "dUPONT" into "dupont" and then "Dupont". Nothing happens when either the options or the
        /// value are empty. The 'a' and 'i' options change nothing in the value; they report a type
        /// back through the ref contactInfoType.
        /// </summary>
        protected string applyFieldOptions(string field, string fieldValue, ref EContactInfoType contactInfoType, bool label = false) {
            string options = getFieldOptions(field);

            if (!string.IsNullOrEmpty(options) && !string.IsNullOrEmpty(fieldValue)) {
                foreach (string option in options.Split(',')) {
                    switch (option.First()) {
                        case 'a':
                            contactInfoType = EContactInfoType.Address;
                            break;

                        case 'h':
                            // Replaces the value with the result of the Md5Hash string extension.
                            fieldValue = fieldValue.Md5Hash();
                            break;

                        case 'i':
                            contactInfoType = EContactInfoType.InstantMessaging;
                            break;

                        case 'l':
                            fieldValue = fieldValue.ToLower();
                            break;

                        case 'm':
                            // First character upper-cased and the rest lower-cased, for example
                            // "mARTIN" to "Martin".
                            fieldValue = fieldValue[0].ToString().ToUpper() + fieldValue.Substring(1).ToLower();
                            break;

                        // Parses the whole mapping, not just this option. "regex" becomes ':' and
                        // the text is split on ':' into at most three parts, so the regex part may
                        // itself contain ':'. For example, "tel|p:0{0}regex^[1-9]" becomes
                        // ["tel|p", "0{0}", "^[1-9]"], and value "21" matches and becomes "021".
                        case 'p':
                            field = field.Replace("regex", ":");
                            string separator = ":";
                            string[] phoneOptionValues = field.Split(separator.ToArray(), 3);
                            
                            string format = (phoneOptionValues.Length > 1) ? phoneOptionValues[1] : null;
                            string regexString = (phoneOptionValues.Length > 2) ? phoneOptionValues[2] : null;
                            
                            if (regexString != null) {
                                Regex regex = new Regex(regexString);
                            
                                // When the regex does not match, continue moves on to the next
                                // option and leaves the value unformatted.
                                if (!regex.IsMatch(fieldValue)) {
                                    continue;
                                }
                                
                                fieldValue = string.Format(format, fieldValue);
                            }
                            else if (format != null) {
                                fieldValue = string.Format(format, fieldValue);
                            }
                            
                            break;

                        case 'u':
                            fieldValue = fieldValue.ToUpper();
                            break;

                        // The option must start with upper-case 'L', because lower-case 'l' is the
                        // lower-casing option, but the "l:" prefix test is case-insensitive. It
                        // takes effect only in label mode: "L:Mobile" turns the value into
                        // "Mobile". Because options are split on ',', a label cannot contain a
                        // comma.
                        case 'L':
                            if (option.ToLower().StartsWith("l:") & label) {
                                fieldValue = option.Substring(2);
                            }
                            break;
                    }
                }
            }

            return fieldValue;
        }

        /// <summary>
        /// Label mode routes to getFieldValueForLabel and ignores raw. Any type picked by the 'a'
        /// or 'i' options is discarded here; use the ref overload to receive it.
        /// </summary>
        protected string getFieldValue(string field, string fieldMap, CContact currentContact, bool raw = false, bool label = false) {
            EContactInfoType contactInfoType = EContactInfoType.Undefinded;
            if (!label) {
                return getFieldValue(field, fieldMap, currentContact, ref contactInfoType, raw);
            }
            else {
                return getFieldValueForLabel(field, fieldMap, currentContact, ref contactInfoType);
            }
        }

        /// <summary>
        /// Reads the raw source value for the column and, unless raw is set, formats it through the
        /// options. getCurrentContact uses raw=true for RawValue and decides whether to keep an
        /// entry from that unformatted value. With an empty mapping, only the "COMPANY" slot of a
        /// PrivateCompany directory gets a value, the CompanyName lookup; everything else is null.
        /// </summary>
        protected string getFieldValue(string field, string fieldMap, CContact currentContact, ref EContactInfoType contactInfoType, bool raw = false) {
            string value = null;

            if (!string.IsNullOrEmpty(field)) {
                string fieldName = getFieldName(field);
                value = getFieldRawValue(fieldName, fieldMap, currentContact);

                if (!raw) {
                    value = applyFieldOptions(field, value, ref contactInfoType);
                }
            }
            else if (fieldMap == "COMPANY" && _directory.Type == EDirectoryType.PrivateCompany) {
                value = CompanyName;
            }

            return value;
        }

        /// <summary>
        /// Produces a label only when the mapping has options. The text run through
        /// applyFieldOptions in label mode is fieldMap itself, so an "L:" option replaces it with
        /// the literal label. Without one, the result is fieldMap as changed by the other options.
        /// "L:Label(phone_type)" instead reads the label from source column "phone_type" through
        /// getFieldRawValue.
        /// </summary>
        protected string getFieldValueForLabel(string field, string fieldMap, CContact currentContact, ref EContactInfoType contactInfoType) {
            string value = null;

            if (!string.IsNullOrEmpty(field)) {
                string fieldName = getFieldName(field);
                if (!string.IsNullOrWhiteSpace(getFieldOptions(field))) {
                    value = applyFieldOptions(field, fieldMap, ref contactInfoType, true);
                    if (value.StartsWith("Label(") && value.EndsWith(")")) {
                        value = value.Substring(0, value.Length - 1);
                        value = value.Substring("Label(".Length);
                        value = getFieldRawValue(value, fieldMap, currentContact);
                    }
                }
            }
            
            return value;
        }
        
        /// <summary>
        /// Walks a dotted path such as "UserInfos.Username" over public properties by reflection
        /// and returns the final value's ToString, or null. A segment that is not found is skipped
        /// while staying on the current object, so "UserInfos.X.Username" resolves like
        /// "UserInfos.Username". A null intermediate value makes GetType throw.
        /// </summary>
        protected string getObjectPropertyValue(object obj, string propertyName) {
            var props = propertyName.Split('.');
            
            object parentObj = obj;
            
            foreach (var prop in props) {
                var propInfo = parentObj.GetType().GetProperty(prop);
                if (propInfo != null) {
                    parentObj = propInfo.GetValue(parentObj);
                }
            }
            
            return (parentObj != null) ? parentObj.ToString() : null;
        }

        /// <summary>
        /// Same dotted-path walk as getObjectPropertyValue, but over public fields instead of
        /// properties.
        /// </summary>
        protected string getObjectFieldValue(object obj, string fieldName) {
            var props = fieldName.Split('.');
            
            object parentObj = obj;
            
            foreach (var prop in props) {
                var propInfo = parentObj.GetType().GetField(prop);
                if (propInfo != null) {
                    parentObj = propInfo.GetValue(parentObj);
                }
            }
            
            return (parentObj != null) ? parentObj.ToString() : null;
        }
        
        /// <summary>
        /// Decodes the bytes as an image, so data that is not an image throws, is logged and yields
        /// null. It re-encodes the image as JPEG to "&lt;pictures folder&gt;/&lt;guid&gt;.jpg" and
        /// returns "/pictures/&lt;guid&gt;?v=&lt;ticks&gt;"; unlike downloadPicture, the URL has no
        /// extension. Null data returns null. The tick value changes on every call, so the URL
        /// differs after each save.
        /// </summary>
        public string GetPictureURL(byte[] data, string guidContact) {
            try {
                if (data != null) {
                    using (Image image = Image.FromStream(new MemoryStream(data))) {
                        string file = Path.Combine(FILE_PICTURE_PREFIX, guidContact + ".jpg");
                        string url = URL_PICTURE_PREFIX + guidContact + "?v=" + DateTime.UtcNow.Ticks;

                        image.Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);

                        return url;
                    }
                }
            }
            catch (Exception e) {
                CLogger.ErrorLog(filename, e);
            }

            return null;
        }

        /// <summary>
        /// Downloads the URL to "&lt;pictures folder&gt;/&lt;guid&gt;.&lt;ext&gt;" and returns
        /// "/pictures/&lt;guid&gt;.&lt;ext&gt;?v=&lt;ticks&gt;". Any failure is logged together
        /// with the URL and gives null.
        /// </summary>
        protected string downloadPicture(string guidContact, string url, string pictureExtension, bool useCredentials = false) {
            try {
                string destinationFile = FILE_PICTURE_PREFIX + guidContact + "." + pictureExtension;

                WebClient wc = new WebClient();

                if (useCredentials) {
                    string domain = null;
                    string username = _directory.Username;
                    string password = _directory.Password.Uncrypt();

                    if (username.Contains(@"\")) {
                        domain = username.Split(@"\"[0])[0];
                        username = username.Split(@"\"[0])[1];
                    }
                    else if (username.Contains("@")) {
                        domain = username.Split("@"[0])[1];
                        username = username.Split("@"[0])[0];
                    }

                    if (string.IsNullOrWhiteSpace(domain)) {
                        wc.Credentials = new NetworkCredential(username, password);
                    }
                    else {
                        wc.Credentials = new NetworkCredential(username, password, domain);
                    }
                }

                wc.DownloadFile(url, destinationFile);

                return URL_PICTURE_PREFIX + guidContact + "." + pictureExtension + "?v=" + DateTime.UtcNow.Ticks;
            }
            catch (Exception e) {
                CLogger.Error(e + " (" + url + ")");

                return null;
            }
        }

        /// <summary>
        /// Null means the count is not available; subclasses override this when their source can
        /// count.
        /// </summary>
        public virtual int? CountContacts() {
            return null;
        }

        /// <summary>
        /// Builds a CContact from the current source record as seen through getFieldRawValue. A
        /// stored match is searched only when the external key mapping yields a non-null value. The
        /// match supplies identity, picture, user data and devices, while names and contact entries
        /// are always rebuilt from the source. ownerGuid narrows the search in non-company
        /// directories.
        /// </summary>
        protected CContact getCurrentContact(string ownerGuid = null) {
            CContact result = null;

            try {
                string externalKey = null;

                if (_directory.Fields.DirectoryInfos != null && !string.IsNullOrEmpty(_directory.Fields.DirectoryInfos.ExternalKey)) {
                    // Read with a null contact because the contact being built does not exist yet.
                    externalKey =
                        getFieldValue(_directory.Fields.DirectoryInfos.ExternalKey, "ExternalKey", null);
                }

                // Stays new unless a stored match is found below.
                CContact newContact = new CContact();
                newContact.IsNew = true;

                if (externalKey != null) {
                    // Company directories search users of the same domain in three steps, each
                    // tried only if the previous one found nothing: by lowercased username, then
                    // by external key, then by the first mapped email.
                    if (_directory.Type == EDirectoryType.PrivateCompany) {
                        //Les contacts de l'annuaire d'entreprise sont recherchés par nom d'utilisateur

                        string mail = getFieldValue(_directory.Fields.UserInfos.Username, "userInfos.username", newContact);
                        if (!string.IsNullOrWhiteSpace(mail)) {
                            mail = mail.ToLower();
                            // ToList materialises the matching rows before Select, so the
                            // projection runs in memory and copies only the listed members;
                            // FirstOrDefault keeps the first match.
                            result =
                                CContext
                                    .Database
                                    .Queryable<CContact>()
                                    .Where(c =>
                                            c.IsUser &&
                                            c.DomainGuid == _directory.DomainGuid &&
                                            c.UserInfos.Username == mail
                                    )
                                    .ToList()
                                    .Select(c => new CContact() {
                                        Guid = c.Guid,
                                        PersonGuid = c.PersonGuid,
                                        Picture = c.Picture,
                                        CreatedOn = c.CreatedOn,
                                        Devices = c.Devices,
                                        UserInfos = c.UserInfos,
                                        Presences = c.Presences,
                                        ExternalUserInfos = c.ExternalUserInfos,
                                        PersonalInfos = c.PersonalInfos
                                    })
                                    .FirstOrDefault();
                        }

                        if (result == null) {
                            //Les contacts de l'annuaire d'utilisateur sont recherchés par la clef externe

                            result =
                                CContext
                                    .Database
                                    .Queryable<CContact>()
                                    .Where(c =>
                                        c.IsUser &&
                                        c.DomainGuid == _directory.DomainGuid &&
                                        c.DirectoryInfos.ExternalKey == externalKey
                                    )
                                    .ToList()
                                    .Select(c => new CContact() {
                                        Guid = c.Guid,
                                        PersonGuid = c.PersonGuid,
                                        Picture = c.Picture,
                                        CreatedOn = c.CreatedOn,
                                        Devices = c.Devices,
                                        UserInfos = c.UserInfos,
                                        Presences = c.Presences,
                                        ExternalUserInfos = c.ExternalUserInfos,
                                        PersonalInfos = c.PersonalInfos
                                    })
                                    .FirstOrDefault();
                        }

                        // Only the first configured email mapping is used. Its formatted value is
                        // lowercased before the lookup.
                        if (result == null) {
                            //Les contacts de l'annuaire d'utilisateur sont recherchés par email

                            string email = null;

                            if (_directory.Fields.Emails != null) {
                                CContactInfo emailInfo = _directory.Fields.Emails.FirstOrDefault();

                                if (emailInfo != null) {
                                    email = getFieldValue(emailInfo.Value, "Emails_" + emailInfo.Key, newContact);
                                    email = email?.ToLower();
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(email)) {
                                CResult<CContact> userResult = CContext.Database.QueriesContacts.GetUserByEmail(_directory.DomainGuid, email);

                                if (userResult != null && userResult.Result != null) {
                                    result =
                                        new CContact() {
                                            Guid = userResult.Result.Guid,
                                            PersonGuid = userResult.Result.PersonGuid,
                                            Picture = userResult.Result.Picture,
                                            CreatedOn = userResult.Result.CreatedOn,
                                            Devices = userResult.Result.Devices,
                                            UserInfos = userResult.Result.UserInfos,
                                            Presences = userResult.Result.Presences,
                                            ExternalUserInfos = userResult.Result.ExternalUserInfos,
                                            PersonalInfos = userResult.Result.PersonalInfos
                                        };
                                }
                                else {
                                    result = null;
                                }
                            }
                        }

                        if (result != null) {
                            result.IsNew = true;
                        }
                    }
                    else {
                        // Other directory types match on directory guid plus external key, and
                        // also on owner guid when ownerGuid is given, so each owner's copy of a
                        // contact is kept apart.
                        if (string.IsNullOrWhiteSpace(ownerGuid)) {
                            //Les contacts de l'annuaire privé sont recherchés par directoryGuid + externalKey

                            result =
                                CContext
                                    .Database
                                    .Queryable<CContact>()
                                    .Where(c =>
                                        c.DirectoryInfos.DirectoryGuid == _directory.Guid &&
                                        c.DirectoryInfos.ExternalKey == externalKey)
                                    .ToList()
                                    .Select(c => new CContact() {
                                        Guid = c.Guid,
                                        PersonGuid = c.PersonGuid,
                                        Picture = c.Picture,
                                        CreatedOn = c.CreatedOn,
                                        UserInfos = c.UserInfos,
                                        Presences = c.Presences,
                                        ExternalUserInfos = c.ExternalUserInfos,
                                        PersonalInfos = c.PersonalInfos,
                                        Devices = c.Devices
                                    })
                                    .FirstOrDefault();
                        }
                        else {
                            //Les contacts de l'annuaire privé de l'utilisateur sont recherchés par directoryGuid + OwnerGuid + externalKey

                            result =
                                CContext
                                    .Database
                                    .Queryable<CContact>()
                                    .Where(c =>
                                        c.DirectoryInfos.DirectoryGuid == _directory.Guid &&
                                        c.DirectoryInfos.ExternalKey == externalKey &&
                                        c.DirectoryInfos.OwnerGuid == ownerGuid
                                    )
                                    .ToList()
                                    .Select(c => new CContact() {
                                        Guid = c.Guid,
                                        PersonGuid = c.PersonGuid,
                                        Picture = c.Picture,
                                        CreatedOn = c.CreatedOn,
                                        UserInfos = c.UserInfos,
                                        Presences = c.Presences,
                                        ExternalUserInfos = c.ExternalUserInfos,
                                        PersonalInfos = c.PersonalInfos,
                                        Devices = c.Devices
                                    })
                                    .FirstOrDefault();
                        }
                    }
                }

                // Carries the stored identity over so the built contact updates the existing
                // record instead of creating a duplicate. IsNew becomes false only here.
                if (result != null) {
                    newContact.IsNew = false;
                    newContact.Guid = result.Guid;
                    newContact.PersonGuid = result.PersonGuid;
                    newContact.Picture = result.Picture;
                    newContact.CreatedOn = result.CreatedOn;
                    newContact.UserInfos = result.UserInfos;
                    newContact.Presences = result.Presences;
                    newContact.ExternalUserInfos = result.ExternalUserInfos;
                    newContact.PersonalInfos = result.PersonalInfos;
                    newContact.Devices = result.Devices;
                }

                // No match, or a match without a guid, gets a fresh lowercase guid.
                if (string.IsNullOrWhiteSpace(newContact.Guid)) {
                    newContact.Guid = Guid.NewGuid().ToString().ToLower();
                }

                newContact.DomainGuid = _directory.DomainGuid;
                newContact.Firstname = getFieldValue(_directory.Fields.Firstname, "Firstname", newContact);
                newContact.Lastname = getFieldValue(_directory.Fields.Lastname, "Lastname", newContact);
                // The "COMPANY" slot name lets getFieldValue fall back to the domain's company
                // name when no company column is mapped.
                newContact.Company = getFieldValue(_directory.Fields.Company, "COMPANY", newContact);

                // DirectoryInfos is always recreated. It carries the directory guid and priority,
                // plus the external key and an empty InternalKeys list when DirectoryInfos is
                // mapped.
                newContact.DirectoryInfos = new CDirectoryInfos();
                newContact.DirectoryInfos.DirectoryGuid = _directory.Guid;
                newContact.DirectoryInfos.Priority = _directory.Priority;

                // A matched UserInfos object is reused, so its other values survive. Username,
                // Init and Enabled are overwritten, and Culture is filled only when blank. The
                // username is lowercased to match the lowercased lookup used for company
                // directories.
                if (_directory.Fields.UserInfos != null) {
                    if (newContact.UserInfos == null) {
                        newContact.UserInfos = new CUserInfos();
                    }
                    newContact.UserInfos.Username = getFieldValue(_directory.Fields.UserInfos.Username, "userInfos.username", newContact);
                    newContact.UserInfos.Init = _directory.Fields.UserInfos.Init;
                    if (string.IsNullOrWhiteSpace(newContact.UserInfos.Culture)) {
                        newContact.UserInfos.Culture = _directory.Fields.UserInfos.Culture;
                    }
                    newContact.UserInfos.Enabled = true;
                    newContact.Type = _directory.Type == EDirectoryType.PrivateCompany ? EContactType.User : EContactType.Normal;

                    if (!string.IsNullOrWhiteSpace(newContact.UserInfos.Username)) {
                        newContact.UserInfos.Username = newContact.UserInfos.Username.ToLower();
                    }
                }

                if (_directory.Fields.DirectoryInfos != null) {
                    newContact.DirectoryInfos.ExternalKey = getFieldValue(_directory.Fields.DirectoryInfos.ExternalKey, "ExternalKey", newContact);

                    newContact.DirectoryInfos.InternalKeys = new List<string>();
                }

                // The first mapped device serves as a template and gets a new guid on every call.
                // Its number is shortened when the dialing plan applies: with InternalLength 4 and
                // no rules configured, "0215551234" becomes "1234".
                if (_directory.Fields.Devices != null && _directory.Fields.Devices.Count > 0) {
                    CDevice device = _directory.Fields.Devices[0].CopyObject<CDevice, CDevice>();
                    device.Guid = Guid.NewGuid().ToString().ToLower();
                    device.Number = getFieldValue(_directory.Fields.Devices[0].Number, "Devices", newContact);
                    device.DomainGuid = _directory.DomainGuid;

                    if (_directory.UseDialingPlan && device.Number != null && device.Number.Length > _dialingPlan.InternalLength) {
                        device.Number = applyInternalNumberRules(device.Number);
                    }

                    if (device.SipConfiguration == null) {
                        device.SipConfiguration = new CSipConfiguration();
                    }
                    device.SipConfiguration.IsMonitoredByServer = true;

                    // For SIP devices the SIP username is the device number.
                    if (device.Protocole == EProtocol.SIP) {
                        device.SipConfiguration.Username = device.Number;
                    }

                    // Stored devices are kept unless there are none, or unless the new number is
                    // non-blank and differs from the first stored device's number. In those cases
                    // they are replaced by the single new device, so an unchanged number keeps the
                    // stored device and its guid.
                    if (newContact.Devices == null || newContact.Devices.Count == 0 ||
                        (!string.IsNullOrWhiteSpace(device.Number) && newContact.Devices[0].Number != device.Number)) {
                        newContact.Devices = new List<CDevice>();
                        newContact.Devices.Add(device);
                    }
                }

                newContact.Phones = new List<CContactInfo>();
                if (_directory.Fields.Phones != null) {
                    // Each phone gets a formatted Value, an unformatted RawValue and a Label. It
                    // is kept only when RawValue is non-empty.
                    foreach (CContactInfo sourcePhone in _directory.Fields.Phones) {
                        CContactInfo phone = new CContactInfo();
                        phone.Key = sourcePhone.Key;
                        phone.Value = getFieldValue(sourcePhone.Value, "Phones_" + phone.Key, newContact);
                        phone.RawValue = getFieldValue(sourcePhone.Value, "Phones_" + phone.Key, newContact, true);
                        phone.RedList = isRedList(getFieldValue(sourcePhone.RedList, "PhonesRedList_" + sourcePhone.Key, newContact));
                        phone.Label = getFieldValue(sourcePhone.Value, "Phones_" + phone.Key, newContact, false, true);

                        // Only phone keys beginning with "001" go through the internal number
                        // rules, and only when the formatted number is longer than the plan's
                        // internal length.
                        if (sourcePhone.Key != null && sourcePhone.Key.StartsWith("001") && _directory.UseDialingPlan && phone.Value != null && phone.Value.Length > _dialingPlan.InternalLength) {
                            phone.Value = applyInternalNumberRules(phone.Value);
                        }

                        if (!string.IsNullOrEmpty(phone.RawValue)) {
                            newContact.Phones.Add(phone);
                        }
                    }
                }

                newContact.Emails = new List<CContactInfo>();
                if (_directory.Fields.Emails != null) {
                    foreach (CContactInfo sourceEmail in _directory.Fields.Emails) {
                        CContactInfo email = new CContactInfo();
                        email.Key = sourceEmail.Key;
                        email.Value = getFieldValue(sourceEmail.Value, "Emails_" + email.Key, newContact);
                        email.RawValue = getFieldValue(sourceEmail.Value, "Emails_" + email.Key, newContact, true);
                        email.Label = getFieldValue(sourceEmail.Value, "Emails_" + email.Key, newContact, false, true);

                        // Validity is checked on the unformatted RawValue, not on the formatted
                        // Value.
                        if (!string.IsNullOrEmpty(email.RawValue) && email.RawValue.IsValidEmail()) {
                            newContact.Emails.Add(email);
                        }
                    }
                }

                newContact.Addresses = new List<CContactInfo>();
                if (_directory.Fields.Addresses != null) {
                    foreach (CContactInfo sourceAddress in _directory.Fields.Addresses) {
                        CContactInfo address = new CContactInfo();
                        address.Key = sourceAddress.Key;
                        address.Value = getFieldValue(sourceAddress.Value, "Addresses_" + address.Key, newContact);
                        address.RawValue = getFieldValue(sourceAddress.Value, "Addresses_" + address.Key, newContact, true);
                        address.Label = getFieldValue(sourceAddress.Value, "Addresses_" + address.Key, newContact, false, true);

                        if (!string.IsNullOrEmpty(address.RawValue)) {
                            newContact.Addresses.Add(address);
                        }
                    }
                }

                newContact.Urls = new List<CContactInfo>();
                if (_directory.Fields.Urls != null) {
                    foreach (CContactInfo sourceUrl in _directory.Fields.Urls) {
                        CContactInfo url = new CContactInfo();
                        url.Key = sourceUrl.Key;
                        url.Value = getFieldValue(sourceUrl.Value, "Urls_" + url.Key, newContact);
                        url.RawValue = getFieldValue(sourceUrl.Value, "Urls_" + url.Key, newContact, true);
                        url.Label = getFieldValue(sourceUrl.Value, "Urls_" + url.Key, newContact, false, true);
                        // Value and RawValue are each cut to their first 2048 characters.
                        if (!string.IsNullOrEmpty(url.Value) && url.Value.Length > 2048) {
                            url.Value = url.Value.Substring(0, 2048);
                        }
                        if (!string.IsNullOrEmpty(url.RawValue) && url.RawValue.Length > 2048) {
                            url.RawValue = url.RawValue.Substring(0, 2048);
                        }
                        if (!string.IsNullOrEmpty(url.RawValue)) {
                            newContact.Urls.Add(url);
                        }
                    }
                }

                newContact.Customs = new List<CContactInfo>();
                if (_directory.Fields.Customs != null) {
                    foreach (CContactInfo sourceCustom in _directory.Fields.Customs) {
                        CContactInfo custom = new CContactInfo();
                        // Custom entries capture the type chosen by an 'a' or 'i' option through
                        // the ref overload. They get no Label.
                        EContactInfoType type = EContactInfoType.Undefinded;
                        custom.Key = sourceCustom.Key;
                        custom.Value = getFieldValue(sourceCustom.Value, "Customs_" + custom.Key, newContact, ref type);
                        custom.RawValue = getFieldValue(sourceCustom.Value, "Customs_" + custom.Key, newContact, true);
                        custom.Type = type;

                        if (!string.IsNullOrEmpty(custom.RawValue)) {
                            newContact.Customs.Add(custom);
                        }
                    }
                }

                // A picture URL longer than 2048 characters is dropped. For GenericQuery
                // directories, a URL that does not already contain "/pictures/" is fetched over
                // http or https only; the bytes are stored unchanged as "<guid>.jpg" and the URL
                // is replaced by the local one. Any failure leaves an empty string.
                string urlPicture = getFieldValue(_directory.Fields.Picture, "Picture", newContact);
                if (!string.IsNullOrEmpty(urlPicture)) {
                    if (urlPicture.Length > 2048) {
                        urlPicture = "";
                    }
                    if (_directory.ServerType == EDirectoryServerType.GenericQuery && urlPicture.IndexOf(URL_PICTURE_PREFIX) < 0) {
                        try {
                            Uri pictureUri;
                            if (!Uri.TryCreate(urlPicture, UriKind.Absolute, out pictureUri) ||
                                (pictureUri.Scheme != Uri.UriSchemeHttp && pictureUri.Scheme != Uri.UriSchemeHttps)) {
                                throw new ArgumentException("Unsupported picture URL scheme");
                            }

                            byte[] data = null;
                            using (WebClient wc = new WebClient()) {
                                data = wc.DownloadData(pictureUri);
                            }

                            string filePicture = FILE_PICTURE_PREFIX + newContact.Guid + ".jpg";

                            urlPicture = URL_PICTURE_PREFIX + newContact.Guid + "?v=" + DateTime.UtcNow.Ticks;

                            File.WriteAllBytes(filePicture, data);
                        }
                        catch (Exception) {
                            urlPicture = "";
                        }
                    }
                }
                // Company directories keep the matched stored picture unless it is blank. Other
                // directory types always take the source picture, even when it is empty or null.
                if (string.IsNullOrWhiteSpace(newContact.Picture) || _directory.Type != EDirectoryType.PrivateCompany) {
                    newContact.Picture = urlPicture;
                }

                CLogger.Info(newContact.Firstname + " " + newContact.Lastname + " (" + newContact.Phones.Count + ")");

                // Empty entry lists are replaced by null, so callers see null rather than an empty
                // list.
                if (newContact.Phones.Count == 0) {
                    newContact.Phones = null;
                }
                if (newContact.Emails.Count == 0) {
                    newContact.Emails = null;
                }
                if (newContact.Addresses.Count == 0) {
                    newContact.Addresses = null;
                }
                if (newContact.Urls.Count == 0) {
                    newContact.Urls = null;
                }
                if (newContact.Customs.Count == 0) {
                    newContact.Customs = null;
                }

                return newContact;
            }
            catch (Exception e) {
                CLogger.Error(e);
            }

            return result;
        }

        /// <summary>
        /// Rules come from the INTERNAL_NUMBER_RULES parameter as '|'-separated
        /// "operation:pattern:replacement" items applied in order. "match" concatenates every regex
        /// match, and "replace" runs Regex.Replace. For example, "match:\d:x|replace:^41:0" turns
        /// "+41 21 555" into "4121555" and then "021555". Every rule needs three ':' parts, even
        /// "match", whose third part is ignored; unknown operations are skipped.
        /// </summary>
        private string applyInternalNumberRules(string number) {
            string rules = CContext.Controllers.Parameters.GetValue("INTERNAL_NUMBER_RULES", "", null, null);

            if (!string.IsNullOrWhiteSpace(rules)) {
                string result = number;

                foreach (string rule in rules.Split('|')) {
                    string[] ruleParts = rule.Split(':');
                    string operation = ruleParts[0];
                    string pattern = ruleParts[1];
                    string replacement = ruleParts[2];

                    if (operation == "match") {
                        string matched = string.Empty;
                        foreach (Match match in Regex.Matches(result, pattern)) {
                            matched += match.Value;
                        }
                        result = matched;
                    }
                    else if (operation == "replace") {
                        result = Regex.Replace(result, pattern, replacement);
                    }
                }

                number = result;
            }
            else {
                // With no rules configured, the last InternalLength characters are kept. Callers
                // invoke this only for numbers longer than that length.
                number = number.Substring(number.Length - _dialingPlan.InternalLength);
            }

            return number;
        }

        /// <summary>
        /// Default template with priority 1; subclasses override it with source-specific defaults.
        /// </summary>
        public virtual CDirectory Template => new CDirectory() {
                                                                   Priority = 1
                                                               };

        /// <summary>
        /// Defaults to the same template as Template unless a subclass overrides it.
        /// </summary>
        public virtual CDirectory TemplatePrivate => Template;

        #region factory

        /// <summary>
        /// Maps the directory's server type to a reader subclass and assigns the directory, which
        /// also loads the dialing plan. Server types not listed here return null.
        /// </summary>
        public static IContactsReader FromDirectory(CDirectory directory) {
            IContactsReader contactReader = null;

            switch (directory.ServerType) {
                case EDirectoryServerType.SQLServer:
                    contactReader = new CContactsReaderSqlServer();
                    break;

                case EDirectoryServerType.ODBC:
                    contactReader = new CContactsReaderOdbc();
                    break;

                case EDirectoryServerType.Exchange2010:
                    contactReader = new CContactsReaderExchange2010();
                    break;

                case EDirectoryServerType.TWSM:
                    contactReader = new CContactsReaderSeldarex();
                    break;

                case EDirectoryServerType.Exchange:
                    contactReader = new CContactsReaderExchange();
                    break;

                case EDirectoryServerType.LDAP:
                    contactReader = new CContactsReaderLdap();
                    break;

                case EDirectoryServerType.ActiveDirectory:
                    contactReader = new CContactsReaderActiveDirectory();
                    break;

                case EDirectoryServerType.A5000Int:
                    contactReader = new CContactsReaderA5000Int();
                    break;

                case EDirectoryServerType.A5000Ext:
                    contactReader = new CContactsReaderA5000Ext();
                    break;

                case EDirectoryServerType.LotusDomino:
                    // Only Private and Public directories get a reader here; any other directory
                    // type returns null. The same holds for the Salesforce case below.
                    if (directory.Type == EDirectoryType.Private) {
                        contactReader = new CContactsReaderLotusPrivate();
                    }
                    else if (directory.Type == EDirectoryType.Public) {
                        contactReader = new CContactsReaderLotusPublic();
                    }
                    break;

                case EDirectoryServerType.GoogleApps:
                    contactReader = new CContactsReaderGoogleApps();
                    break;

                case EDirectoryServerType.Office365:
                    contactReader = new CContactsOffice365Reader();
                    break;

                case EDirectoryServerType.Gsuite:
                    contactReader = new CContactsGSuiteReader();
                    break;

                case EDirectoryServerType.DasTelefonbuch:
                    contactReader = new CContactsReaderDasTelefonBuch();
                    break;
                case EDirectoryServerType.CardDav:
                    contactReader = new CContactsReaderCardDav();
                    break;
                
                case EDirectoryServerType.Salesforce:
                    if (directory.Type == EDirectoryType.Public) {
                        contactReader = new CContactsReaderSalesforcePublic();
                    }
                    else if (directory.Type == EDirectoryType.Private) {
                        contactReader = new CContactsReaderSalesforcePrivate();
                    }
                    break;

                case EDirectoryServerType.GenericQuery:
                    contactReader = new CContactsReaderGeneric();
                    break;
            }

            if (contactReader != null) {
                contactReader.Directory = directory;
            }

            return contactReader;
        }
        #endregion
    }
}
