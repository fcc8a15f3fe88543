// Stand-ins for the directory readers whose servers cannot be had here (SQL Server, Exchange, Exchange 2010,
// Office 365, G Suite, Google Apps, Lotus Domino, Salesforce, Das Telefonbuch, CardDAV, A5000, TWSM): each
// reads nothing from its server and reports through LastError that the server is out of reach. Contacts
// pushed to them (SourceContacts, ImportContacts) are read as by any reader. Compiled into TWS_Core.
using System.Collections.Generic;

namespace EvlaNex
{
    public abstract class CContactsReaderOutOfReach : CContactsReader
    {
        protected override IEnumerable<IDictionary<string, object>> ReadRecords()
        {
            _lastError.ErrorMessage = "The " + _directory.ServerType + " server of directory '" + _directory.Name + "' is out of reach";
            return new IDictionary<string, object>[0];
        }
    }

    public class CContactsReaderSqlServer : CContactsReaderOutOfReach { }
    public class CContactsReaderExchange : CContactsReaderOutOfReach { }
    public class CContactsReaderExchange2010 : CContactsReaderOutOfReach { }
    public class CContactsOffice365Reader : CContactsReaderOutOfReach { }
    public class CContactsGSuiteReader : CContactsReaderOutOfReach { }
    public class CContactsReaderGoogleApps : CContactsReaderOutOfReach { }
    public class CContactsReaderLotusPublic : CContactsReaderOutOfReach { }
    public class CContactsReaderLotusPrivate : CContactsReaderOutOfReach { }
    public class CContactsReaderSalesforcePublic : CContactsReaderOutOfReach { }
    public class CContactsReaderSalesforcePrivate : CContactsReaderOutOfReach { }
    public class CContactsReaderDasTelefonBuch : CContactsReaderOutOfReach { }
    public class CContactsReaderCardDav : CContactsReaderOutOfReach { }
    public class CContactsReaderA5000Int : CContactsReaderOutOfReach { }
    public class CContactsReaderA5000Ext : CContactsReaderOutOfReach { }
    public class CContactsReaderSeldarex : CContactsReaderOutOfReach { }
}
