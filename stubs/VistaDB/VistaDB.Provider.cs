// Stand-in for the VistaDB library (not served), handing the work to SQLite through Mono.Data.Sqlite.
// This file: the ADO.NET provider part, only what 002_ObbeLia/src/CStatsManager.cs uses. A
// VistaDBConnection opens the SQLite file named by "Data Source" in its connection string (the file
// the DDA part wrote); a VistaDBCommand runs its CommandText on it and returns Mono.Data.Sqlite's
// data reader as is.
//
// SQL: CStatsManager sends one statement here, "select <groupBy>, Sum(RawTable.N) as N, ... from
// RawTable group by <groupBy> order by <groupBy> asc", where checkGroupBy limits <groupBy> to local
// table columns, optionally prefixed by the table name and optionally in "..." or [...]. SQLite
// accepts all of it (Sum, table-qualified columns, AS aliases, GROUP BY/ORDER BY lists, ASC, "..."
// and [...] identifiers), so the text is handed on unchanged: no function is registered and
// nothing is rewritten.
using System;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace VistaDB.Provider
{
  public sealed class VistaDBConnection : IDisposable
  {
    private readonly string m_dataSource;
    private SqliteConnection m_connection;

    /// <summary>Takes a connection string such as <c>Data Source=path</c>; only the data source is
    /// used, and the file must exist.</summary>
    public VistaDBConnection(string connectionString)
    {
      var builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
      object dataSource;
      if (!builder.TryGetValue("Data Source", out dataSource) && !builder.TryGetValue("DataSource", out dataSource))
        throw new ArgumentException("The connection string has no Data Source", nameof(connectionString));
      m_dataSource = Convert.ToString(dataSource);
    }

    public void Open()
    {
      if (m_connection != null) throw new InvalidOperationException("The connection is already open");
      m_connection = VistaDB.SqliteHelper.Open(m_dataSource, true);
    }

    public VistaDBCommand CreateCommand()
    {
      if (m_connection == null) throw new InvalidOperationException("The connection is not open");
      return new VistaDBCommand(m_connection.CreateCommand());
    }

    public void Dispose()
    {
      if (m_connection == null) return;
      m_connection.Dispose();
      m_connection = null;
    }
  }

  public sealed class VistaDBCommand : IDisposable
  {
    private readonly SqliteCommand m_command;

    internal VistaDBCommand(SqliteCommand command) { m_command = command; }

    public string CommandText
    {
      get => m_command.CommandText;
      set => m_command.CommandText = value;
    }

    /// <summary>Runs CommandText on the SQLite file; the reader is Mono.Data.Sqlite's.</summary>
    public DbDataReader ExecuteReader() => m_command.ExecuteReader();

    public void Dispose() => m_command.Dispose();
  }
}
