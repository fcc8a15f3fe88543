using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using TWS_Database;

namespace V3
{
    /// <summary>
    /// Summary description for CContactsList.
    /// </summary>
    public class CContactsList : CDatabaseMain
    {
        #region Fields
        /// <summary>
        /// _guid variable
        /// </summary>
        private string _guid = default;

        /// <summary>
        /// _userGuid variable
        /// </summary>
        private string _userGuid = default;

        /// <summary>
        /// _name variable
        /// </summary>
        private string _name = default;

        /// <summary>
        /// _position variable
        /// </summary>
        private int _position = default;

        /// <summary>
        /// Null until it is assigned, either directly or through PersonalContactsList.
        /// </summary>
        private IList<CPersonalContact> _personalContacts = default;

        /// <summary>
        /// _publicIdentifier variable
        /// Store the guid of master contacts list if the list is public or empty string
        /// </summary>
        private string _publicIdentifier = default;

        /// <summary>
        /// _applicationGuid variable
        /// </summary>
        private string _applicationGuid = default;

        /// <summary>
        /// _isPublicStill variable
        /// </summary>
        private bool _isPublicStill = default;

        /// <summary>
        /// _isPublicExist variable
        /// </summary>
        private bool _isPublicExist = default;
        #endregion

        /// <summary>
        /// Primary Key
        /// </summary>
        public string Guid
        {
            set { _guid = value; }
            get { return _guid; }
        }

        public string UserGuid
        {
            set { _userGuid = value; }
            get { return _userGuid; }
        }

        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }

        public int Position
        {
            set { _position = value; }
            get { return _position; }
        }

        /// <summary>
        /// The list itself is excluded from XML. PersonalContactsList below carries the same
        /// contents as an array, which the serializer can handle.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public IList<CPersonalContact> PersonalContacts
        {
            set { _personalContacts = value; }
            get { return _personalContacts; }
        }

        public CPersonalContact[] PersonalContactsList
        {
            // This returns null, not an empty array, when there is no list. The array is a
            // snapshot: changes to it do not reach PersonalContacts.
            get
            {
                CPersonalContact[] tl = null;
                if (PersonalContacts != null)
                {
                    // The array is sized from Count, so CopyTo fills it exactly, starting at index
                    // 0.
                    tl = new CPersonalContact[PersonalContacts.Count];
                    PersonalContacts.CopyTo(tl, 0);
                }
                return tl;
            }
            set
            {
                // Passing null makes the List constructor throw. The exception is logged and
                // PersonalContacts keeps its previous value.
                try
                {
                    // The incoming array is copied into a new list, so later changes to the array
                    // are not seen here.
                    PersonalContacts = new List<CPersonalContact>(value);
                }
                catch (Exception er)
                {
                    TWS_Logger.CLogger.Error(er, true);
                }
            }
        }

        /// <summary>
        /// PublicIdentifier property
        /// Store the guid of master contacts list if the list is public or empty string
        /// </summary>
        public string PublicIdentifier
        {
            //V4Compliant
            set
            { _publicIdentifier = value; }
            get { return _publicIdentifier; }
        }

        /// <summary>
        /// ApplicationGuid property
        /// </summary>
        public string ApplicationGuid
        {
            //V4Compliant
            set
            { _applicationGuid = value; }
            get { return _applicationGuid; }
        }

        /// <summary>
        /// IsPublic property
        /// true if list is public and not a copy of public contact list
        /// </summary>
        public bool IsPublic
        {
            //V4Compliant
            set { }
            // The setter does nothing, so a value received over XML is dropped. The result is
            // always recomputed from PublicIdentifier.
            get
            {
                // A null or empty PublicIdentifier means the list is private.
                return PublicIdentifier != null && PublicIdentifier != string.Empty;
            }
        }

        /// <summary>
        /// IsPublicMaster property
        /// true if the document is source of the list
        /// </summary>
        public bool IsPublicMaster
        {
            //V4Compliant
            set { }
            // A public list whose own Guid equals PublicIdentifier is the master. Other public
            // lists only point to it.
            get { return IsPublic && Guid == PublicIdentifier; }
        }

        /// <summary>
        /// CanBeModified property
        /// true if list can be modified
        /// </summary>
        public bool CanBeModified
        {
            // This is an empty setter, so the property still serializes, but incoming values have
            // no effect.
            set { }
            // This reduces to: a private list, or the public master. Copies of a public list
            // cannot be modified.
            get { return !IsPublic || (IsPublic && IsPublicMaster); }
        }

        /// <summary>
        /// IsPublicStill property
        /// true if public has not moved
        /// </summary>
        public bool IsPublicStill
        {
            //V4Compliant
            set
            { _isPublicStill = value; }
            get { return _isPublicStill; }
        }

        /// <summary>
        /// IsPublicExist property
        /// true if public still exists
        /// </summary>
        public bool IsPublicExist
        {
            //V4Compliant
            set
            { _isPublicExist = value; }
            get { return _isPublicExist; }
        }
    }
}
