// Stand-in for the VistaDB library (not served), handing the work to SQLite through Mono.Data.Sqlite.
// Only the types and members that 002_ObbeLia/src/CStatsManager.cs uses are here (this file: the
// direct data access, "DDA", part). The database file the caller names (its .vdb5 path) is the
// SQLite database file; a table built with NewTable/AddColumn/CreateTable is a SQLite table with the
// matching column types; Insert/Put*/Post on a table is an INSERT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace VistaDB
{
  /// <summary>Column types CStatsManager declares, and the SQLite type each becomes.</summary>
  public enum VistaDBType
  {
    /// <summary>NCHAR(n): TEXT affinity in SQLite. Values are stored as given (not padded).</summary>
    NChar,
    /// <summary>NVARCHAR(n): TEXT affinity in SQLite. The length is declared, not enforced.</summary>
    NVarChar,
    /// <summary>INT: INTEGER affinity in SQLite.</summary>
    Int,
    /// <summary>DATETIME: Mono.Data.Sqlite writes ISO 8601 text and reads it back as DateTime.</summary>
    DateTime,
  }

  /// <summary>How a database file is opened through the DDA.</summary>
  public enum VistaDBDatabaseOpenMode
  {
    /// <summary>Read-write. No exclusive lock is taken (each caller has a file of its own).</summary>
    ExclusiveReadWrite,
  }

  /// <summary>Shared SQLite plumbing of the stand-in.</summary>
  internal static class SqliteHelper
  {
    /// <summary>Opens the SQLite file at <paramref name="path"/>, exactly the path the caller names.</summary>
    internal static SqliteConnection Open(string path, bool failIfMissing)
    {
      if (string.IsNullOrEmpty(path))
        throw new ArgumentException("No database file given", nameof(path));
      // Enlist = false: the file takes no part in an ambient System.Transactions transaction, so Close commits as
      // VistaDB's does. Mono's WCF leaves one on a site thread (TransactionChannelListener.OnOpen, a TransactionScope
      // never disposed); a file written on it was rolled back on Close, and the next connection found no table.
      var builder = new SqliteConnectionStringBuilder { DataSource = path, FailIfMissing = failIfMissing, Pooling = false, Enlist = false };
      var connection = new SqliteConnection(builder.ToString());
      connection.Open();
      return connection;
    }

    internal static void Execute(SqliteConnection connection, SqliteTransaction transaction, string sql)
    {
      using (var command = connection.CreateCommand())
      {
        command.Transaction = transaction;
        command.CommandText = sql;
        command.ExecuteNonQuery();
      }
    }

    /// <summary>Quotes an identifier for SQLite ("name", with inner quotes doubled).</summary>
    internal static string Quote(string identifier)
    {
      if (string.IsNullOrEmpty(identifier))
        throw new ArgumentException("Empty identifier", nameof(identifier));
      return "\"" + identifier.Replace("\"", "\"\"") + "\"";
    }
  }
}

namespace VistaDB.DDA
{
  /// <summary>Entry point: <c>VistaDBEngine.Connections.OpenDDA()</c>.</summary>
  public sealed class VistaDBEngine
  {
    public static readonly VistaDBEngine Connections = new VistaDBEngine();

    private VistaDBEngine() { }

    public IVistaDBDDA OpenDDA() => new Dda();
  }

  public interface IVistaDBDDA
  {
    /// <summary>Creates a new database file (it must not exist yet) and returns it open. The file is not
    /// locked for <paramref name="exclusive"/> (each caller has a file of its own).</summary>
    IVistaDBDatabase CreateDatabase(string fileName, bool exclusive);

    /// <summary>Opens an existing database file; a missing file throws FileNotFoundException. Only a
    /// null password is supported (the SQLite file is not encrypted).</summary>
    IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string password);
  }

  public interface IVistaDBDatabase
  {
    IVistaDBTableSchema NewTable(string tableName);

    /// <summary>CREATE TABLE from the schema, then the table open for inserts.</summary>
    IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly);

    /// <summary>Opens an existing table; a missing table throws.</summary>
    IVistaDBTable OpenTable(string tableName, bool exclusive, bool readOnly);

    /// <summary>DROP TABLE; a missing table throws.</summary>
    void DropTable(string tableName);

    /// <summary>Closes the tables still open (their posted rows are committed) and the file.</summary>
    void Close();
  }

  public interface IVistaDBTableSchema
  {
    /// <summary>Adds a column; <paramref name="maxLength"/> is the declared length of NChar/NVarChar
    /// columns and is ignored (pass 0) for the others.</summary>
    void AddColumn(string columnName, VistaDBType type, int maxLength);
  }

  public interface IVistaDBTable : IDisposable
  {
    /// <summary>Starts a new row; a row started and not posted is dropped.</summary>
    void Insert();
    void PutString(string columnName, string value);
    void PutInt32(string columnName, int value);
    void PutDateTime(string columnName, DateTime value);
    /// <summary>Writes the started row (INSERT of the columns put; the others are NULL).</summary>
    void Post();
    /// <summary>Commits the rows posted and releases the table. Dispose does the same.</summary>
    void Close();
  }

  internal sealed class Dda : IVistaDBDDA
  {
    public IVistaDBDatabase CreateDatabase(string fileName, bool exclusive)
    {
      if (File.Exists(fileName))
        throw new IOException($"Database file already exists: {fileName}");
      return new Database(SqliteHelper.Open(fileName, false));
    }

    public IVistaDBDatabase OpenDatabase(string fileName, VistaDBDatabaseOpenMode mode, string password)
    {
      if (password != null)
        throw new NotSupportedException("The SQLite stand-in for VistaDB does not support encrypted databases");
      if (!File.Exists(fileName))
        throw new FileNotFoundException("Database file not found", fileName);
      return new Database(SqliteHelper.Open(fileName, true));
    }
  }

  internal sealed class Database : IVistaDBDatabase
  {
    private SqliteConnection m_connection;
    private readonly List<Table> m_openTables = new List<Table>();

    internal Database(SqliteConnection connection) { m_connection = connection; }

    private SqliteConnection Connection =>
      m_connection ?? throw new ObjectDisposedException(nameof(IVistaDBDatabase), "The database is closed");

    public IVistaDBTableSchema NewTable(string tableName) => new TableSchema(tableName);

    public IVistaDBTable CreateTable(IVistaDBTableSchema schema, bool exclusive, bool readOnly)
    {
      var tableSchema = schema as TableSchema ?? throw new ArgumentException("Schema not made by NewTable", nameof(schema));
      if (tableSchema.Columns.Count == 0)
        throw new InvalidOperationException($"Table {tableSchema.Name} has no columns");
      var sql = new StringBuilder("CREATE TABLE ").Append(SqliteHelper.Quote(tableSchema.Name)).Append(" (");
      for (int i = 0; i < tableSchema.Columns.Count; i++)
      {
        if (i > 0) sql.Append(", ");
        sql.Append(SqliteHelper.Quote(tableSchema.Columns[i].Key)).Append(' ').Append(tableSchema.Columns[i].Value);
      }
      sql.Append(')');
      SqliteHelper.Execute(Connection, null, sql.ToString());
      return OpenTable(tableSchema.Name, exclusive, readOnly);
    }

    public IVistaDBTable OpenTable(string tableName, bool exclusive, bool readOnly)
    {
      var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      using (var command = Connection.CreateCommand())
      {
        command.CommandText = "PRAGMA table_info(" + SqliteHelper.Quote(tableName) + ")";
        using (var reader = command.ExecuteReader())
          while (reader.Read())
            columns.Add(Convert.ToString(reader["name"]));
      }
      if (columns.Count == 0)
        throw new InvalidOperationException($"Table not found: {tableName}");
      var table = new Table(this, Connection, tableName, columns, readOnly);
      m_openTables.Add(table);
      return table;
    }

    public void DropTable(string tableName) =>
      SqliteHelper.Execute(Connection, null, "DROP TABLE " + SqliteHelper.Quote(tableName));

    internal void Forget(Table table) => m_openTables.Remove(table);

    public void Close()
    {
      if (m_connection == null) return;
      foreach (var table in m_openTables.ToArray())
        table.Close();
      m_connection.Dispose();
      m_connection = null;
    }
  }

  internal sealed class TableSchema : IVistaDBTableSchema
  {
    internal readonly string Name;
    /// <summary>Column name and its SQLite declared type, in the order added.</summary>
    internal readonly List<KeyValuePair<string, string>> Columns = new List<KeyValuePair<string, string>>();

    internal TableSchema(string name)
    {
      if (string.IsNullOrEmpty(name)) throw new ArgumentException("Empty table name", nameof(name));
      Name = name;
    }

    public void AddColumn(string columnName, VistaDBType type, int maxLength)
    {
      foreach (var column in Columns)
        if (string.Equals(column.Key, columnName, StringComparison.OrdinalIgnoreCase))
          throw new ArgumentException($"Column {columnName} added twice", nameof(columnName));
      string length = maxLength > 0 ? "(" + maxLength + ")" : string.Empty;
      string sqlType;
      switch (type)
      {
        case VistaDBType.NChar:    sqlType = "NCHAR" + length; break;
        case VistaDBType.NVarChar: sqlType = "NVARCHAR" + length; break;
        case VistaDBType.Int:      sqlType = "INT"; break;
        case VistaDBType.DateTime: sqlType = "DATETIME"; break;
        default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
      }
      Columns.Add(new KeyValuePair<string, string>(columnName, sqlType));
    }
  }

  /// <summary>
  /// Rows posted go into one SQLite transaction, begun at the first Post and committed by Close or
  /// Dispose (and by the database's Close), so posting many rows costs one disk sync, and rows posted
  /// before an error still reach the file when the caller closes in its finally block.
  /// </summary>
  internal sealed class Table : IVistaDBTable
  {
    private Database m_database;
    private readonly SqliteConnection m_connection;
    private readonly string m_name;
    private readonly HashSet<string> m_columns;
    private readonly bool m_readOnly;
    private SqliteTransaction m_transaction;
    private Dictionary<string, object> m_row;   // the row started by Insert, column -> value

    internal Table(Database database, SqliteConnection connection, string name, HashSet<string> columns, bool readOnly)
    {
      m_database = database;
      m_connection = connection;
      m_name = name;
      m_columns = columns;
      m_readOnly = readOnly;
    }

    private void CheckOpen()
    {
      if (m_database == null) throw new ObjectDisposedException(nameof(IVistaDBTable), $"Table {m_name} is closed");
    }

    public void Insert()
    {
      CheckOpen();
      if (m_readOnly) throw new InvalidOperationException($"Table {m_name} was opened read-only");
      m_row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }

    private void Put(string columnName, object value)
    {
      CheckOpen();
      if (m_row == null) throw new InvalidOperationException("Put before Insert");
      if (!m_columns.Contains(columnName)) throw new ArgumentException($"Table {m_name} has no column {columnName}", nameof(columnName));
      m_row[columnName] = value ?? DBNull.Value;
    }

    public void PutString(string columnName, string value) => Put(columnName, value);
    public void PutInt32(string columnName, int value) => Put(columnName, value);
    public void PutDateTime(string columnName, DateTime value) => Put(columnName, value);

    public void Post()
    {
      CheckOpen();
      if (m_row == null) throw new InvalidOperationException("Post without Insert");
      if (m_transaction == null) m_transaction = m_connection.BeginTransaction();
      using (var command = m_connection.CreateCommand())
      {
        command.Transaction = m_transaction;
        var names = new StringBuilder();
        var values = new StringBuilder();
        int i = 0;
        foreach (var pair in m_row)
        {
          if (i > 0) { names.Append(", "); values.Append(", "); }
          names.Append(SqliteHelper.Quote(pair.Key));
          values.Append("@p").Append(i);
          command.Parameters.Add(new SqliteParameter("@p" + i, pair.Value));
          i++;
        }
        command.CommandText = i == 0
          ? "INSERT INTO " + SqliteHelper.Quote(m_name) + " DEFAULT VALUES"
          : "INSERT INTO " + SqliteHelper.Quote(m_name) + " (" + names + ") VALUES (" + values + ")";
        command.ExecuteNonQuery();
      }
      m_row = null;
    }

    public void Close()
    {
      if (m_database == null) return;
      m_row = null;
      var transaction = m_transaction;
      m_transaction = null;
      m_database.Forget(this);
      m_database = null;
      if (transaction != null)
      {
        transaction.Commit();
        transaction.Dispose();
      }
    }

    public void Dispose() => Close();
  }
}
