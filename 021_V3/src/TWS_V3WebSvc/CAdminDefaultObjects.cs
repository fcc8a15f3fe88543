/*
 * Builds pre-filled objects for an administration form. Given a class name, an option string and a
 * domain identifier, it returns a new instance of that class with starting values, or null when
 * anything fails. Get creates the instance by reflection from the name and sets per-type fields in
 * a switch. For two types it hands off to helpers that pick either a hard-coded connector template
 * or a template fetched from the contacts controller and converted. Device objects also take their
 * protocol from the first PBX link stored for the domain, and every failure is logged and turned
 * into a null return.
 */
using System;
using System.Linq;
using TWS_Constants;
using TWS_Database;
using TWS_Logger;
using V3;
using TWS_Context;
using CBotsGroup = V3.CBotsGroup;
using CCollaborationServer = V3.CCollaborationServer;
using CDevice = V3.CDevice;
using CDirectoryServerA5000 = V3.CDirectoryServerA5000;
using CDirectoryServerIntelligate = V3.CDirectoryServerIntelligate;
using CIntercomGroup = V3.CIntercomGroup;
using CSmsProvider = V3.CSmsProvider;
using CPbxLink = TWS_Database.CPbxLink;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// It has no fields, so each call to Get starts from nothing and no call depends on an earlier
    /// one or needs any setup.
    /// </summary>
    internal class CAdminDefaultObjects
    {
        // type = Name of the class. Typically, CUser
        // parameter : an Option from the drop-down menu. Typically something like EXCHANGE, FIRSTNAME, or RootBranch
        public static object Get(string typeName, string parameter, string guidDomain)
        {
            // The whole body is wrapped so that any exception ends in the catch below and becomes
            // a null return instead of reaching the caller. This includes exceptions thrown inside
            // the two helper methods, which have no handling of their own.
            try
            {
                // The three raw inputs are logged before anything can throw, so a failed call
                // still leaves its arguments in the log next to the error written in the catch.
                CLogger.Info("typeName=" + typeName + ", parameter=" + parameter + ", guidDomain=" + guidDomain);

                // The name is namespace-qualified but not assembly-qualified, built as "V3." plus
                // typeName, so "CUser" becomes "V3.CUser". If it does not resolve, GetType returns
                // null, Activator.CreateInstance throws, and the method returns null. The type
                // also needs a public parameterless constructor. This instance is created even for
                // the connector and server cases, where it is then replaced.
                object defaultObject = Activator.CreateInstance(Type.GetType("V3." + typeName));

                // Dispatch is on the raw typeName string, so it is case-sensitive and must match
                // the class name exactly. Names with no case keep the freshly constructed object
                // with its constructor defaults.
                switch (typeName)
                {
                    // Only Enabled is set for users; guidDomain is read only for devices, after
                    // the switch.
                    case "CUser":
                        (defaultObject as CUser).Enabled = true;
                        break;

                    // The Protocole set here is provisional, because the block after the switch
                    // may overwrite it from the domain's PBX link. The other device values set
                    // here are kept either way.
                    case "CDevice":
                        (defaultObject as CDevice).Cco = 3;
                        (defaultObject as CDevice).Protocole = EProtocol.SIP;
                        (defaultObject as CDevice).MediaProtocole = EMediaProtocol.RTP;
                        (defaultObject as CDevice).ProxyPort = 5060;
                        (defaultObject as CDevice).UseH264 = true;
                        (defaultObject as CDevice).ExpireInterval = 120;
                        (defaultObject as CDevice).IsMonitoredByServer = true;
                        break;

                    case "CPbxLinkVtiXml":
                        (defaultObject as CPbxLinkVtiXml).Ip = "0.0.0.0";
                        (defaultObject as CPbxLinkVtiXml).SiteGrappe = "0.0";
                        (defaultObject as CPbxLinkVtiXml).Port = 3199;
                        (defaultObject as CPbxLinkVtiXml).PbxType = EPbxType.MitelOpenInterface;
                        (defaultObject as CPbxLinkVtiXml).Capacity = 500;
                        (defaultObject as CPbxLinkVtiXml).Audit = 5000;
                        break;

                    // Same pattern as the previous link but without SiteGrappe, which only the
                    // VtiXml case sets.
                    case "CPbxLinkCsta":
                        (defaultObject as CPbxLinkCsta).Ip = "0.0.0.0";
                        (defaultObject as CPbxLinkCsta).Port = 3211;
                        (defaultObject as CPbxLinkCsta).PbxType = EPbxType.MitelOpenInterface;
                        (defaultObject as CPbxLinkCsta).Capacity = 500;
                        (defaultObject as CPbxLinkCsta).Audit = 5000;
                        break;

                    // Unlike the other three link cases, this one uses the MicroSip PBX type. A
                    // stored link of that type makes new devices in its domain use IAX2, as mapped
                    // after the switch.
                    case "CPbxLinkAscotel":
                        (defaultObject as CPbxLinkAscotel).Ip = "0.0.0.0";
                        (defaultObject as CPbxLinkAscotel).Port = 1074;
                        (defaultObject as CPbxLinkAscotel).PbxType = EPbxType.MicroSip;
                        (defaultObject as CPbxLinkAscotel).Capacity = 500;
                        (defaultObject as CPbxLinkAscotel).Audit = 5000;
                        break;

                    // The only link case that sets a transport Protocol, UDP, on port 5060, the
                    // same number given to devices as ProxyPort.
                    case "CPbxLinkSip":
                        (defaultObject as CPbxLinkSip).Ip = "0.0.0.0";
                        (defaultObject as CPbxLinkSip).PbxType = EPbxType.MitelOpenInterface;
                        (defaultObject as CPbxLinkSip).Protocol = EProtocol.UDP;
                        (defaultObject as CPbxLinkSip).Port = 5060;
                        (defaultObject as CPbxLinkSip).Capacity = 500;
                        (defaultObject as CPbxLinkSip).Audit = 5000;
                        break;

                    // Both directory server types only get an address; every other field keeps its
                    // constructor default.
                    case "CDirectoryServerIntelligate":
                        (defaultObject as CDirectoryServerIntelligate).Ip = "0.0.0.0";
                        break;

                    case "CDirectoryServerA5000":
                        (defaultObject as CDirectoryServerA5000).Ip = "0.0.0.0";
                        break;

                    // Only the port is given; the other provider fields keep their constructor
                    // defaults.
                    case "CSmsProvider":
                        (defaultObject as CSmsProvider).Port = 2775;
                        break;
                    // Bots groups start with the G711 codec and intercom groups with the name
                    // Intercom; nothing else is set for either.
                    case "CBotsGroup":
                        (defaultObject as CBotsGroup).Codec = ECodec.G711;
                        break;
                    case "CIntercomGroup":
                        (defaultObject as CIntercomGroup).Name = "Intercom";
                        break;

                    // For connectors the reflected instance is discarded, and the result depends
                    // entirely on the option string. An unknown option yields null, which Get
                    // returns without logging any error.
                    case "CDirectoryConnector":
                        defaultObject = getDefaultDirectoryConnector(parameter);
                        break;

                    // Collaboration servers are also replaced, but that helper always returns an
                    // object. An unknown option therefore still produces a server with default
                    // values.
                    case "CCollaborationServer":
                        defaultObject = getDefaultCollaborationServer(parameter);
                        break;

                    default:
                        break;
                }

                // This runs after the switch so that a PBX-derived protocol overrides the SIP set
                // in the CDevice case. The null test guards the casts below.
                if (defaultObject != null && typeName == "CDevice")
                {
                    // Takes the first link whose DomainGuid equals guidDomain, in whatever order
                    // the query returns them, so with several links only that one decides. A
                    // database failure here throws into the catch, and the whole call returns null
                    // rather than a device with partial defaults.
                    var pbxLink = CContext.Database.Queryable<CPbxLink>().Where(p => p.DomainGuid == guidDomain).FirstOrDefault();
                    // When the domain has no link, the SIP value from the switch is kept.
                    if (pbxLink != null)
                    {
                        // MitelOpenInterface gives SIP, MicroSip gives IAX2, and any other type
                        // gives None. For example, a domain whose first link is MicroSip returns a
                        // device with Protocole IAX2, while ProxyPort stays 5060 and the other
                        // switch defaults are unchanged.
                        switch (pbxLink.PbxType)
                        {
                            case EPbxType.MitelOpenInterface:
                                (defaultObject as CDevice).Protocole = EProtocol.SIP;
                                break;
                            case EPbxType.MicroSip:
                                (defaultObject as CDevice).Protocole = EProtocol.IAX2;
                                break;
                            // Any PBX type not listed above clears the protocol to None instead of
                            // keeping SIP.
                            default:
                                (defaultObject as CDevice).Protocole = EProtocol.None;
                                break;
                        }
                    }
                }

                // The result is returned as object, so callers must cast it to the class they
                // named and check for null. Null covers unresolved type names, unknown connector
                // options and any thrown exception.
                return defaultObject;
            }
            catch (Exception ex)
            {
                // The exception is only logged, so the caller cannot tell a failure from an
                // unknown connector option; both give null.
                CLogger.Error(ex);
                return null;
            }
        }
        /// <summary>
        /// Builds the default directory connector for an option shaped as SOURCE plus a suffix of
        /// TWS, PRIVATE or SAMPLE. Every hard-coded template is constructed on each call before the
        /// switch picks one, so the work done does not depend on the option. Other sources are
        /// fetched from the contacts controller and converted to this class, and the method returns
        /// null when no case matches.
        /// </summary>
        private static object getDefaultDirectoryConnector(string parameter)
        {
            // Used only by the branches that fetch a template from the contacts controller. It
            // converts that template with FromV4ToV3 into the CDirectoryConnector this service
            // returns.
            var dataConverter = new CDataConverter();

            // Prepare all templates
            var contactsFieldEx2007 = new CContactsField
            {
                Guid = "id",
                ContactLastName = "sn",
                ContactFirstName = "givenname",
                Company = "o",
                AssistantPhone = "secretaryphone",
                StandardPhone = "organizationmainphone",
                ProfessionalPhone = "telephoneNumber",
                GsmPhone = "mobile",
                PersonalPhone = "homePhone",
                Mail1 = "email1originaldisplayname",
                Mail2 = "email2originaldisplayname",
                Url = "href",
                PrivateDisplay0 = "Private0",
                PrivateDisplay1 = "Private1",
                PrivateDisplay2 = "Private2",
                PrivateDisplay3 = "Private3",
                PrivateDisplay4 = "Private4",
                PrivateDisplay5 = "Private5",
                PrivateDisplay6 = "Private6",
                PrivateDisplay7 = "Private7",
                PrivateDisplay8 = "Private8",
                PrivateDisplay9 = "Private9",
            };
            // This connector and the next reference the same CContactsField instance,
            // contactsFieldEx2007, rather than separate objects. A change made to ContactField
            // through either one, such as the flag set at the end of this method, is seen through
            // both.
            var dirExchangePublic = new CDirectoryConnector
            {
                ConnectionString = "http://server/public/",
                ContactField = contactsFieldEx2007
            };
            // Differs from the public connector only in its ConnectionString path.
            var dirExchangePrivate = new CDirectoryConnector
            {
                ConnectionString = "http://server/exchange/",
                ContactField = contactsFieldEx2007
            };

            // Sets only a Port and the ten PrivateDisplay mappings; name, phone and mail fields in
            // this ContactField keep their defaults.
            var dirAscotel = new CDirectoryConnector
            {
                // <IpServer>127.0.0.1</IpServer><PortServer>1116</PortServer>
                // Record Id,Nom,Prenom,Fonction(nom du poste),Email,Status(Status phonemate:2:available,01:in call Normal,03:online meeting,11:dnd,21:offline,21:out of office,22:away from desk?)
                // 002903,agent,002903,2-poste standard,,</PortServer>1</StatusLig>
                Port = 1116,
                ContactField = new CContactsField
                {
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",
                    PrivateDisplay4 = "Private4",
                    PrivateDisplay5 = "Private5",
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9"
                }
            };
            // Used only for the LOTUS_PRIVATE option, and unlike dirLotusPublic it maps no Guid.
            // Its attribute names are mixed-case, where the public template uses lower-case LDAP
            // names.
            var dirLotus = new CDirectoryConnector
            {
                // Private : Download extract FROM LDAP (address book) => LDIF file
                // Notes.ini:Directory=Names.nsf,DIRCAT.NSF,LOTUSLDAP.NSF
                // LOTUSLDAP.NSF => LDAP express sans fonction
                Port = 63148,
                ContactField = new CContactsField
                {
                    ContactLastName = "LastName",
                    ContactFirstName = "FirstName",
                    Company = "CompanyName",
                    ProfessionalPhone = "OfficePhoneNumber",
                    PersonalPhone = "PhoneNumber",
                    GsmPhone = "CellPhoneNumber",
                    Mail1 = "MailAddress",
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",    // Desk Location
                    PrivateDisplay4 = "Private4",    // Title
                    PrivateDisplay5 = "Private5",    // Location/Nationality/State
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9",
                }
            };
            // Chosen for LOTUS_TWS and LOTUS_SAMPLE, with port 389 and a Guid read from uid.
            var dirLotusPublic = new CDirectoryConnector
            {
                // =>  Public : Download tout le folder depuis LDAP
                Port = 389,
                ContactField = new CContactsField
                {
                    Guid = "uid",
                    ContactLastName = "sn",
                    ContactFirstName = "givenname",
                    Company = "companyname",
                    StandardPhone = "facsimiletelephonenumber",
                    ProfessionalPhone = "telephonenumber",
                    GsmPhone = "mobile",
                    Mail1 = "mail",
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",    // Desk Location
                    PrivateDisplay4 = "Private4",    // Title
                    PrivateDisplay5 = "Private5",    // Location/Nationality/State
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9",
                }
            };

            // The only hard-coded template that sets Host instead of ConnectionString.
            // StandardPhone is an empty string rather than left unset, and Company reads the
            // dotted path Account.Name.
            var dirSalesforce = new CDirectoryConnector
            {
                Host = "https://www.salesforce.com/services/Soap/u/17.0",
                ContactField = new CContactsField
                {
                    Guid = "Id",
                    ContactLastName = "LastName",
                    ContactFirstName = "FirstName",
                    Company = "Account.Name",
                    AssistantPhone = "AssistantPhone",
                    StandardPhone = "",
                    ProfessionalPhone = "Phone",
                    GsmPhone = "MobilePhone",
                    Mail1 = "Email",
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",
                    PrivateDisplay4 = "Private4",
                    PrivateDisplay5 = "Private5",
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9",
                }
            };

            // The %HOST% token in the connection string is kept literally; nothing in this method
            // replaces it.
            var dirUc500 = new CDirectoryConnector
            {
                ConnectionString = "https://%HOST%/level/15/exec/-/show/running-config/CR",
                ContactField = new CContactsField
                {
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",
                    PrivateDisplay4 = "Private4",
                    PrivateDisplay5 = "Private5",
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9",
                }
            };

            // Selected by the three MDE options. Besides its relative connection string, it is the
            // only hard-coded template with IsAllContacts set to true.
            var dirMx1CmgIntercom = new CDirectoryConnector
            {
                ConnectionString = "/cgi/com/addrbook?Method=GetDirectory&format=xml",
                ContactField = new CContactsField
                {
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",
                    PrivateDisplay4 = "Private4",
                    PrivateDisplay5 = "Private5",
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9",
                },
                IsAllContacts = true
            };
            // Chosen for all three MXONECMG options. It sets no ConnectionString, Host or Port, so
            // those keep their defaults.
            var dirMxOneCMG = new CDirectoryConnector
            {
                // Export from Collaboration Management Gateway = Export entire LDAP (CMG)  https://{cmg server}:15000/cgi/com/addrbook?Method=GetDirectory&format=xml
                // Installed on Mitel PBX 3300 and on a Management Server 6730
                // This is normally available on HTTPS, unless it has been force to HTTP through the CMG configuration page.
                //            <Id>297f5487-e2c7-4231-b5d0-6309e3345755</Id>
                //            <LastName>Ressource Tiers 1</LastName>
                //            <FirstName />
                //            <Telno>22283</Telno>
                //            <Cordless />
                //            <Icp1 />
                //            <OrgId>c5755777-3baa-49cd-bbe2-6177d4f78745</OrgId>
                //            <OrgName>Tiers</OrgName>
                ContactField = new CContactsField
                {
                    Guid = "CMGId", //Can't use ECSID because this field will be uploaded to CMG
                    ContactLastName = "LastName",
                    ContactFirstName = "FirstName",
                    ProfessionalPhone = "Telno",
                    GsmPhone = "Cordless",
                    PersonalPhone = "Icp1",
                    Company = "OrgName",
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",
                    PrivateDisplay4 = "Private4",
                    PrivateDisplay5 = "Private5",
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9"
                }
            };

            // Shared by MXONEMP_TWS and MXONEMP_SAMPLE; MXONEMP_PRIVATE uses the reduced template
            // below instead.
            var dirMxOneMiVoice = new CDirectoryConnector
            {
                // Export from MiVoice - Database ASP.NET_SqlProvider
                // Database isn't available on HTTPS connections.
                // Download from HTTPS only export XML from MiVoice address book
                ContactField = new CContactsField
                {
                    Guid = "Id",
                    ContactLastName = "LastName",
                    ContactFirstName = "FirstName",
                    ProfessionalPhone = "Office",
                    GsmPhone = "Mobile",
                    PersonalPhone = "Home",
                    Company = "Company",
                    Mail1 = "Email",
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",
                    PrivateDisplay4 = "Private4",
                    PrivateDisplay5 = "Private5",
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9"
                }
            };

            // Maps only Guid, last name and office phone plus the private displays. It is the only
            // template here that sets User, to owner.
            var dirMxOneMiVoicePersonal = new CDirectoryConnector
            {
                ContactField = new CContactsField
                {
                    Guid = "Id",
                    ContactLastName = "LastName",
                    ProfessionalPhone = "Office",
                    PrivateDisplay0 = "Private0",
                    PrivateDisplay1 = "Private1",
                    PrivateDisplay2 = "Private2",
                    PrivateDisplay3 = "Private3",
                    PrivateDisplay4 = "Private4",
                    PrivateDisplay5 = "Private5",
                    PrivateDisplay6 = "Private6",
                    PrivateDisplay7 = "Private7",
                    PrivateDisplay8 = "Private8",
                    PrivateDisplay9 = "Private9",
                    User = "owner"
                }
            };

            // Stays null when the option matches no case, which makes the final flag step a no-op
            // and the method return null.
            CDirectoryConnector defaultObject = null;

            // Matching is exact and case-sensitive. Options that share one template still get a
            // fresh object on each call, because every template is rebuilt above.
            switch (parameter)
            {
                // EXCHANGE_TWS and EXCHANGE_SAMPLE both give the public connector; only
                // EXCHANGE_PRIVATE gives the other path.
                case "EXCHANGE_TWS":
                    defaultObject = dirExchangePublic;
                    break;
                case "EXCHANGE_PRIVATE":
                    defaultObject = dirExchangePrivate;
                    break;
                case "EXCHANGE_SAMPLE":
                    defaultObject = dirExchangePublic;
                    break;

                // Fetches the template for this server type from the contacts controller and
                // converts it. The three options receive the same template and differ only by the
                // DirectoryType set next.
                case "EXCHANGE2010_TWS":
                case "EXCHANGE2010_PRIVATE":
                case "EXCHANGE2010_SAMPLE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.EXCHANGE2010O365RELAY));
                    // EXCHANGE2010_PRIVATE gives Private, while EXCHANGE2010_TWS and
                    // EXCHANGE2010_SAMPLE give Public. Every other fetched template, and every
                    // hard-coded one, keeps whatever DirectoryType it already has.
                    defaultObject.DirectoryType = parameter == "EXCHANGE2010_PRIVATE" ? EDirectoryType.Private : EDirectoryType.Public;
                    break;

                // For this and each later group of fetched templates, the suffix has no effect;
                // all options in one case get the same template.
                case "LDAP_PRIVATE":
                case "LDAP_TWS":
                case "LDAP_SAMPLE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.LDAP));
                    break;

                case "ODBC_PRIVATE":
                case "ODBC_TWS":
                case "ODBC_SAMPLE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.ODBC));
                    break;

                case "SQL_PRIVATE":
                case "SQL_TWS":
                case "SQL_SAMPLE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.SQL));
                    break;

                // The three ASCOTEL options are written as separate cases but all return the same
                // template.
                case "ASCOTEL_TWS":
                    defaultObject = dirAscotel;
                    break;
                case "ASCOTEL_PRIVATE":
                    defaultObject = dirAscotel;
                    break;                
                case "ASCOTEL_SAMPLE":
                    defaultObject = dirAscotel;
                    break;

                // Here the suffix matters: the TWS and SAMPLE options get dirLotusPublic on port
                // 389, while PRIVATE gets dirLotus on port 63148.
                case "LOTUS_TWS":
                    defaultObject = dirLotusPublic;
                    break;
                case "LOTUS_PRIVATE":
                    defaultObject = dirLotus;
                    break;
                case "LOTUS_SAMPLE":
                    defaultObject = dirLotusPublic;
                    break;

                case "A5000_INT_SAMPLE":
                case "A5000_INT_TWS":
                case "A5000_INT_PRIVATE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.A5000_INT));
                    break;

                case "A5000_EXT_SAMPLE":
                case "A5000_EXT_TWS":
                case "A5000_EXT_PRIVATE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.A5000_EXT));
                    break;

                // The AD options map to the DomainUsers server type.
                case "AD_PRIVATE":
                case "AD_SAMPLE":
                case "AD_TWS":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.DomainUsers));
                    break;

                case "SALESFORCE_TWS":
                    defaultObject = dirSalesforce;
                    break;
                case "SALESFORCE_PRIVATE":
                    defaultObject = dirSalesforce;
                    break;
                case "SALESFORCE_SAMPLE":
                    defaultObject = dirSalesforce;
                    break;

                case "UC500_TWS":
                    defaultObject = dirUc500;
                    break;
                case "UC500_PRIVATE":
                    defaultObject = dirUc500;
                    break;
                case "UC500_SAMPLE":
                    defaultObject = dirUc500;
                    break;

                case "MDE_TWS":
                    defaultObject = dirMx1CmgIntercom;
                    break;
                case "MDE_PRIVATE":
                    defaultObject = dirMx1CmgIntercom;
                    break;
                case "MDE_SAMPLE":
                    defaultObject = dirMx1CmgIntercom;
                    break;

                case "MXONECMG_TWS":
                    defaultObject = dirMxOneCMG;
                    break;
                case "MXONECMG_PRIVATE":
                    defaultObject = dirMxOneCMG;
                    break;
                case "MXONECMG_SAMPLE":
                    defaultObject = dirMxOneCMG;
                    break;

                // The second source where the suffix matters: PRIVATE gets
                // dirMxOneMiVoicePersonal, and the other two get dirMxOneMiVoice.
                case "MXONEMP_TWS":
                    defaultObject = dirMxOneMiVoice;
                    break;
                case "MXONEMP_PRIVATE":
                    defaultObject = dirMxOneMiVoicePersonal;
                    break;
                case "MXONEMP_SAMPLE":
                    defaultObject = dirMxOneMiVoice;
                    break;

                case "GOOGLEAPPS_TWS":
                case "GOOGLEAPPS_SAMPLE":
                case "GOOGLEAPPS_PRIVATE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.Google));
                    break;

                case "ZIMBRA_TWS":
                case "ZIMBRA_PRIVATE":
                case "ZIMBRA_SAMPLE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.Zimbra));
                    break;

                case "OUTLOOK_PRIVATE":
                case "OUTLOOK_TWS":
                case "OUTLOOK_SAMPLE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.Outlook));
                    break;

                case "CARDDAV_PRIVATE":
                case "CARDDAV_TWS":
                case "CARDDAV_SAMPLE":
                    defaultObject = dataConverter.FromV4ToV3<CDirectoryConnector>(CContext.Controllers.Contacts.GetDiretoryTemplate(EDirectoryServerType.CardDav));
                    break;

                // Unknown options, including an empty string, fall through with defaultObject
                // still null. A null parameter also lands here, since a C# switch on a null string
                // selects the default case.
                default:
                    break;
            }

            // A null ContactField skips the flag, and the connector is returned without it.
            if ((defaultObject != null) && (defaultObject.ContactField != null))
            {
                // Marks the contact field mapping with the string "True". For the two Exchange
                // connectors this writes to the shared contactsFieldEx2007 instance, so both
                // connectors built in this call carry the flag.
                defaultObject.ContactField.AssociatedDirectoryGuid = "True";
            }

            // Returned as object so Get can assign it directly; a null here passes through Get
            // unchanged.
            return defaultObject;
        }

        /// <summary>
        /// Builds a collaboration server for an option that must equal the ToString name of an
        /// EServerType member. Each recognised option sets ServerName, ServerType and MsDomain
        /// together, and only the ExchangeEwsServer branch sets a non-empty MsDomain.
        /// </summary>
        private static object getDefaultCollaborationServer(string parameter)
        {
            // Created up front, so an option matching none of the branches still returns an
            // instance. That instance has ServerType and the other fields at their constructor
            // defaults rather than being null.
            object defaultObject = new CCollaborationServer();

            // Comparison is against the enum member name, so the option "Zimbra" equals
            // EServerType.Zimbra.ToString() and selects the last branch, while "zimbra" matches
            // nothing. The Salesforce branch leaves ServerName empty, whereas SalesforceV2 uses
            // the same URL as the Host in dirSalesforce.
            if (parameter == EServerType.ExchangeEwsServer.ToString())
            {
                (defaultObject as CCollaborationServer).ServerName = "http://ExchangeServer/exchange/";  // wwws pour mode secure.
                (defaultObject as CCollaborationServer).ServerType = EServerType.ExchangeEwsServer;
                (defaultObject as CCollaborationServer).MsDomain = "domain.local";
            }
            else if (parameter == EServerType.ExchangeWebServices.ToString())
            {
                (defaultObject as CCollaborationServer).ServerName = "https://ExchangeServer/ews/Exchange.asmx";
                (defaultObject as CCollaborationServer).ServerType = EServerType.ExchangeWebServices;
                (defaultObject as CCollaborationServer).MsDomain = String.Empty;
            }
            else if (parameter == EServerType.Salesforce.ToString())
            {
                (defaultObject as CCollaborationServer).ServerName = String.Empty;
                (defaultObject as CCollaborationServer).ServerType = EServerType.Salesforce;
                (defaultObject as CCollaborationServer).MsDomain = String.Empty;
            }
            else if (parameter == EServerType.SalesforceV2.ToString())
            {
                (defaultObject as CCollaborationServer).ServerName = "https://www.salesforce.com/services/Soap/u/17.0";
                (defaultObject as CCollaborationServer).ServerType = EServerType.SalesforceV2;
                (defaultObject as CCollaborationServer).MsDomain = String.Empty;
            }
            else if (parameter == EServerType.Zimbra.ToString())
            {
                (defaultObject as CCollaborationServer).ServerName = "https://zimbraserver/home";
                (defaultObject as CCollaborationServer).ServerType = EServerType.Zimbra;
                (defaultObject as CCollaborationServer).MsDomain = String.Empty;
            }

            // Never null here, so a null from Get for this type comes only from an exception or an
            // unresolved type name.
            return defaultObject;
        }
    }
}
