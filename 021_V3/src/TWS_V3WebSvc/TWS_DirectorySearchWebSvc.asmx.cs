/*
 * Answers directory searches and lookups for V3 clients, using the V4 contact controller and
 * database. Both search methods pass the caller's filter to the controller and flatten the V4
 * result through convertSearchResultsFromV4ToV3. The flattening turns each contact into a header
 * row followed by its phone rows, all in one list. The directory list is projected straight from
 * the database. A single contact is fetched through the admin lookup and converted by
 * CDataConverter. Every public method logs an exception and returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Web;
using System.Web.Services;
using TWS_Context;
using TWS_Database;
using TWS_Factory;
using TWS_Logger;
using V3;
using System.ServiceModel;
using System.Dynamic;
using System.Linq.Expressions;
using System.ComponentModel.Design.Serialization;
using TWS_Constants;

namespace TWS_V3WebSvc
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public class TWS_DirectorySearchWebSvc : System.Web.Services.WebService
    {
        private CDataConverter _dataConverter;

        public TWS_DirectorySearchWebSvc()
        {
            CFactory.Init();
            // The converter is used only for the single-contact lookup; search results are
            // converted by hand below.
            _dataConverter = new CDataConverter();
        }


        /// <summary>
        /// Produces a flat row list. A null Results gives one placeholder row carrying only the
        /// total count; otherwise contacts without phones are left out entirely, even when
        /// onlyTwsUsers is set.
        /// </summary>
        private V3.CMiniContact[] convertSearchResultsFromV4ToV3(CSearchResult searchResults_V4, bool onlyTwsUsers)
        {
            List<V3.CMiniContact> searchResults_V3 = new List<V3.CMiniContact>();
            if (searchResults_V4.Results == null)
            {
                V3.CMiniContact emptyMiniContact = new V3.CMiniContact();
                emptyMiniContact.ResultCount = searchResults_V4.Count;
                searchResults_V3.Add(emptyMiniContact);
            }
            else
            {
                foreach (TWS_Database.CContact contactV4 in searchResults_V4.Results)
                {
                    if (contactV4.Phones != null && contactV4.Phones.Count > 0)
                    {
                        V3.CMiniContact miniContact = new V3.CMiniContact();
                        miniContact.IsHeader = true;
                        // The header's Guid is the person guid, while UserGuid below holds the
                        // contact's own Guid.
                        miniContact.Guid = contactV4.PersonGuid;
                        miniContact.Firstname = contactV4.Firstname;
                        miniContact.Lastname = contactV4.Lastname;
                        miniContact.CompanyName = contactV4.Company;
                        miniContact.PhoneType = EDirectoryPhoneType.HEADER;
                        // Directory names are joined with a comma and space, so two directories A
                        // and B give "A, B". Missing merge data gives an empty string.
                        miniContact.DirectoryName = contactV4.MergedInfos != null && contactV4.MergedInfos.DirectoriesNames != null ? String.Join(", ", contactV4.MergedInfos.DirectoriesNames) : String.Empty;
                        miniContact.UserGuid = contactV4.Guid;
                        searchResults_V3.Add(miniContact);
                        // For TWS users no phone rows are added. The header, already in the list
                        // as the same object, turns into a work-phone row showing the first device
                        // number. With no devices it stays a HEADER row with no phone.
                        if (onlyTwsUsers == true)
                        {
                            if (contactV4.Devices != null && contactV4.Devices.Count > 0)
                            {
                                miniContact.PhoneType = EDirectoryPhoneType.WorkPhone;
                                miniContact.Phone = contactV4.Devices[0].Number;
                            }
                        }
                        else
                        {
                            foreach (CContactInfo contactInfo in contactV4.Phones)
                            {
                                // Blank values are skipped, so a contact whose phones are all
                                // blank yields a header with no phone rows.
                                if (!string.IsNullOrWhiteSpace(contactInfo.Value))
                                {
                                    var subContactPhone = new V3.CMiniContact();
                                    subContactPhone.IsHeader = false;
                                    subContactPhone.Phone = contactInfo.Value;
                                    // Types come from the key prefix, tested in this order and
                                    // case-sensitively. For example, "mobile2" becomes
                                    // MobilePhone, while a null or unknown key such as "fax" falls
                                    // back to WorkPhone.
                                    if (contactInfo.Key != null && contactInfo.Key.StartsWith("work"))
                                    {
                                        subContactPhone.PhoneType = EDirectoryPhoneType.WorkPhone;
                                    }
                                    else if (contactInfo.Key != null && contactInfo.Key.StartsWith("home"))
                                    {
                                        subContactPhone.PhoneType = EDirectoryPhoneType.HomePhone;
                                    }
                                    else if (contactInfo.Key != null && contactInfo.Key.StartsWith("mobile"))
                                    {
                                        subContactPhone.PhoneType = EDirectoryPhoneType.MobilePhone;
                                    }
                                    else if (contactInfo.Key != null && contactInfo.Key.StartsWith("standard"))
                                    {
                                        subContactPhone.PhoneType = EDirectoryPhoneType.StandardPhone;
                                    }
                                    else if (contactInfo.Key != null && contactInfo.Key.StartsWith("assistant"))
                                    {
                                        subContactPhone.PhoneType = EDirectoryPhoneType.AssistantPhone;
                                    }
                                    else
                                    {
                                        subContactPhone.PhoneType = EDirectoryPhoneType.WorkPhone;
                                    }
                                    searchResults_V3.Add(subContactPhone);
                                }
                            }
                        }
                    }
                }
            }
            // Rows keep the controller's contact order, each header directly followed by its own
            // phones.
            return searchResults_V3.ToArray();
        }

        [WebMethod]
        public V3.CMiniContact[] TWS_GetContactsAutoComplete(string guidTokenOrGuidCompany, string search, bool onlyTwsUsers)
        {
            try
            {
                // onlyTwsUsers goes both to the controller and to the conversion, where it picks
                // the row layout.
                var result = CContext.Controllers.Contacts.SearchPeople(guidTokenOrGuidCompany, search, null, onlyTwsUsers);
                return convertSearchResultsFromV4ToV3(result, onlyTwsUsers);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        [WebMethod]
        public V3.CMiniContact[] TWS_GetContactsAutoCompleteForAdmin(string guidDomain, string search, bool onlyTwsUsers)
        {
            try
            {
                // Same flow as the user search, but scoped by domain through the controller's
                // admin search.
                var result = CContext.Controllers.Contacts.SearchPeopleForAdmin(guidDomain, search, null, onlyTwsUsers);
                return convertSearchResultsFromV4ToV3(result, onlyTwsUsers);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        [WebMethod]
        public V3.CMiniDirectory[] TWS_GetMiniDirectories(string guidDomain)
        {
            try
            {
                // Returns one CMiniDirectory per directory of the domain, copying name, guid,
                // server type and type. A domain with no directories gives an empty array.
                return CContext.Database.Queryable<TWS_Database.CDirectory>().Where(x => x.DomainGuid == guidDomain).Select(d => new V3.CMiniDirectory() { DirectoryName = d.Name, Guid = d.Guid, DirectoryServerType = d.ServerType, DirectoryType = d.Type }).ToArray();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }

        [WebMethod(Description = "get contact by guid")]
        public V3.CContact TWS_GetContactByGuid(string userGuid, string contactGuid)
        {
            try
            {
                
                // The admin lookup takes an array of guids. Only the first returned contact is
                // converted, and an empty or null result gives null.
                TWS_Database.CContact[] contactV4Array = CContext.Controllers.Contacts.GetPeopleForAdmin(userGuid, new string[] { contactGuid });
                if (contactV4Array != null && contactV4Array.Length > 0)
                {
                    return _dataConverter.FromV4ToV3<V3.CContact>(contactV4Array[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                return null;
            }
        }
    }
}
