using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using TWS_Database;
using TWS_Logger;

namespace EvlaNex
{
    /// <summary>
    /// Reads an LDAP directory: the entries under Server (LDAP://host:port/base DN) that match Query, bound
    /// as Username (a DN) with the directory's password, or anonymously without Username. Under Mono,
    /// System.DirectoryServices gives binary attributes (jpegPhoto) as text, so their pictures are not stored.
    /// </summary>
    public class CContactsReaderLdap : CContactsReader
    {
        protected virtual string DefaultFilter => "(objectClass=person)";

        protected override IEnumerable<IDictionary<string, object>> ReadRecords()
        {
            var records = new List<IDictionary<string, object>>();
            try
            {
                using (var entry = new DirectoryEntry(_directory.Server, _directory.Username, _directory.Password.Uncrypt(), AuthenticationTypes.None))
                {
                    var searcher = new DirectorySearcher(entry, string.IsNullOrEmpty(_directory.Query) ? DefaultFilter : _directory.Query, GetFields().Distinct().ToArray());
                    using (var results = searcher.FindAll())
                    {
                        foreach (SearchResult result in results)
                        {
                            var record = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                            foreach (string name in result.Properties.PropertyNames)
                                record[name] = result.Properties[name].Count > 0 ? result.Properties[name][0] : null;
                            records.Add(record);
                        }
                    }
                    // The search is done: Mono's LDAP disconnect (DirectorySearcher.Dispose) now and then throws a
                    // NullReferenceException in its connection shutdown, which does not make the read fail.
                    try { searcher.Dispose(); }
                    catch (NullReferenceException e) { CLogger.Warn("{0} LDAP disconnect: {1}", filename, e.Message); }
                }
            }
            catch (Exception e)
            {
                CLogger.ErrorLog(filename, e);
                _lastError.ErrorMessage = e.Message;
            }
            return records;
        }
    }

    /// <summary>
    /// Reads an Active Directory over LDAP, as CContactsReaderLdap, its users by default.
    /// </summary>
    public class CContactsReaderActiveDirectory : CContactsReaderLdap
    {
        protected override string DefaultFilter => "(&(objectCategory=person)(objectClass=user))";
    }
}
