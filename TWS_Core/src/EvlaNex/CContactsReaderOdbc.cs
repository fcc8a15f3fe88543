using System;
using System.Collections.Generic;
using System.Data.Odbc;
using TWS_Database;
using TWS_Logger;

namespace EvlaNex
{
    /// <summary>
    /// Reads a database through ODBC: the rows of Query on the connection string Server, with UID and PWD
    /// from the directory's Username and password when it has a Username.
    /// </summary>
    public class CContactsReaderOdbc : CContactsReader
    {
        protected override IEnumerable<IDictionary<string, object>> ReadRecords()
        {
            var records = new List<IDictionary<string, object>>();
            try
            {
                var connectionString = new OdbcConnectionStringBuilder(_directory.Server);
                if (!string.IsNullOrEmpty(_directory.Username))
                {
                    connectionString["UID"] = _directory.Username;
                    connectionString["PWD"] = _directory.Password.Uncrypt();
                }
                using (var connection = new OdbcConnection(connectionString.ConnectionString))
                using (var command = new OdbcCommand(_directory.Query, connection))
                {
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var record = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                            for (int i = 0; i < reader.FieldCount; i++)
                                record[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            records.Add(record);
                        }
                    }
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
    /// Reads the rows of a query of the directory's own (Query on Server), as CContactsReaderOdbc; the URLs
    /// its picture field gives are downloaded (CContactsReaderBase).
    /// </summary>
    public class CContactsReaderGeneric : CContactsReaderOdbc
    {
    }
}
