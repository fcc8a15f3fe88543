/*
 * Computes call statistics and user presence statistics. For call statistics, getStats first
 * filters the requested user and group guids against what the given admin may see
 * (getArrayOfContains). It then pulls matching call history from the shared MongoDB collection
 * (getRawData) and writes those rows into a per-instance VistaDB temp file (fillLocalTable). An
 * aggregate GROUP BY query runs over that file, missing time buckets are padded in, and the file
 * is deleted. The static presence methods keep one real-time entry per domain and one history
 * record per session, and they serialize their writes through PRESENCE_LOCK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.ComponentModel;

using TWS_Constants;
using TWS_Database;
using TWS_Logger;

using MongoDB.Bson;
using MongoDB.Driver;

using VistaDB;
using VistaDB.Provider;
using VistaDB.DDA;

using TWS_Context;
using TWS_Factory;

namespace ObbeLia
{
  public class CStatsManager
  {
    #region Private members
    
    /// <summary>
    /// SQL Server connection string used only by getMyConnection; getStats reads the temp file
    /// through its own VistaDB connection string instead.
    /// </summary>
    private string m_connectionString;
    private string m_query                = "";
    private string m_resultKeyName        = "//result";
    /// <summary>
    /// Name of the table inside the temp file: fillLocalTable creates it, the aggregate SQL selects
    /// from it, and checkGroupBy accepts it as a column prefix.
    /// </summary>
    private string m_localTableName       = "RawTable";
    /// <summary>
    /// Per-instance token embedded in the temp file name, so instances built with different tokens
    /// write to different files.
    /// </summary>
    private string m_tokenGuid;
    private string m_localPath;
    /// <summary>
    /// Set only by the token constructor; getStats creates, fills, queries and finally deletes the
    /// file at this path.
    /// </summary>
    private string m_databaseFileFullPath;

    /// <summary>
    /// Static, so one database object serves every instance; it is assigned once in the static
    /// constructor.
    /// </summary>
    private static CDatabaseMongo m_database;
    /// <summary>
    /// Call history collection read by getRawData and getStatsContacts; shared by all instances
    /// like m_database.
    /// </summary>
    private static IMongoCollection<CCallHistory> m_databaseCallHistory;

    /// <summary>
    /// Lock for the presence entries
    /// </summary>
    private static object PRESENCE_LOCK = new object(); 

    #endregion


    #region Public members 

    public string ConnectionString
    {
      get { return m_connectionString; }
      set { m_connectionString = value; }
    }
    public string Query
    {
      get { return m_query; }
      set { m_query = value; }
    }
    #endregion


    public CUsers[] ReadMyUsers(string myConnString)
    {
      List<CUsers> result = new List<CUsers>();
      return result.ToArray();
    }

    #region Constructeur(s) 
    /// <summary>
    /// Runs once, before the first use of the type. The factory is initialised before the Mongo
    /// wrapper is built. If anything here throws, every later use of CStatsManager fails with a
    /// TypeInitializationException.
    /// </summary>
    static CStatsManager()
    {
      // Init Factory
      CFactory.Init();

      // Get access to database
      m_database = new CDatabaseMongo();
      
      m_databaseCallHistory = m_database.getCollection<CCallHistory>();
    }

    /// <summary>
    /// Sets no token, local path or temp file path, so those stay null; only members that do not
    /// touch the temp file, such as getDataTest or getRawAggregateData, are meant for instances
    /// built this way.
    /// </summary>
    public CStatsManager(string _connectionString)
    {
      this.m_resultKeyName      = "//result";
      this.m_localTableName     = "RawTable";
      ConnectionString          = _connectionString;
    }

    public CStatsManager(string _tokenGuid, string _connectionString)
    {
      this.m_resultKeyName      = "//result";
      this.m_localTableName     = "RawTable";
      // Only the empty string is replaced with a fresh guid; a null token is stored as it is.
      if(_tokenGuid == string.Empty)
      {
        _tokenGuid = Guid.NewGuid().ToString();
      }

      this.m_tokenGuid         = _tokenGuid;
      ConnectionString         = _connectionString;
      this.m_localPath         = Path.Combine(CContext.DataPath, "THE_Statistics");
      if(!Directory.Exists(m_localPath))
      {
        Directory.CreateDirectory(m_localPath);
      }
      CLogger.Warn($"Work directory: {m_localPath}");
      // With token abc the file is tempDataabc.vdb5 in <DataPath>/THE_Statistics.
      this.m_databaseFileFullPath = Path.Combine(m_localPath, "tempData" + this.m_tokenGuid + ".vdb5");
    }
    #endregion

    #region Public Method

    /// <summary>
    /// Each call returns a new, unopened SqlConnection; the caller opens it and is responsible for
    /// closing it.
    /// </summary>
    public IDbConnection getMyConnection()
    {
      return new SqlConnection(ConnectionString);
    }

    public IDbCommand getMyCommand()
    {
      return new SqlCommand();
    }

    public IDbDataAdapter getMyAdapter()
    {
      return new SqlDataAdapter();
    }

    /// <summary>
    /// Returns the DbType that matches the Type supplied
    /// </summary>
    /// <param name="colFieldType">The Type we want to convert into a DbType</param>
    /// <returns>A DbType</returns>
    static private DbType convertToDbType(Type colFieldType)
    {
      // A new SqlParameter reports DbType.String, so this instance supplies the fallback returned
      // whenever conversion fails.
      SqlParameter p1 = new SqlParameter();
      // This is the converter for the DbType enum, which turns enum member names given as strings
      // into values; the type name is passed as that string.
      TypeConverter tc = TypeDescriptor.GetConverter(p1.DbType);

      //Here we check whether the type supplied can be converted, if it can't 
      //we return the default value, String
      if (tc.CanConvertFrom(colFieldType))
        p1.DbType = (DbType)tc.ConvertFrom(colFieldType.Name);
      else
      {
        // Trace: typeof(DateTime) has Name "DateTime", which parses to DbType.DateTime;
        // typeof(Int32) gives DbType.Int32. A type whose name matches no DbType member throws
        // here, and the exception is swallowed so DbType stays String.
        try 
        {
          //We try to perform the conversion anyway, in case the type has a
          //TypeConverter defined for converting into a DbType
          p1.DbType = (DbType)tc.ConvertFrom(colFieldType.Name);
        }
        catch (Exception)
        {
          //The conversion failed, we return the default, String
        }
      }

      return p1.DbType;
    }

    /// <summary>
    /// Returns an IDataParameter of the underlying Type
    /// </summary>
    /// <param name="Name">A name to give to the parameter</param>
    /// <param name="value">A .NET Framework Type</param>
    /// <returns>A Data parameter</returns>
    private static IDbDataParameter ConvertTypeToDataType(string Name, object value)
    {
      // The value must be non-null because its runtime type chooses the parameter type;
      // getRawAggregateData overrides DbType right after calling this.
      return new SqlParameter(Name, (SqlDbType)convertToDbType(value.GetType()));
    }

    /// <summary>
    /// Checks that every entry of a group by list names a column of the local table
    /// </summary>
    /// <param name="groupBy">Comma separated list of columns</param>
    private void checkGroupBy(string groupBy)
    {
      // Whitelist equal to the columns fillLocalTable creates, so every accepted name refers to a
      // real column of the local table.
      string[] columns = { "UserGuid", "GroupGuid", "Success", "IncomingCall", "InternalCall", "DirectionCall", "TimeStart", "TimeStart1", "TimeEnd",
                           "TotalCallTime", "TotalPickupTime", "TotalSpeakingTime", "CallYear", "CallMonth", "CallDay", "CallDayOfWeek", "CallHour", "N" };
      // Accepted qualifiers before a dot; getStats later strips every "cdi." from its SQL, and the
      // others name the local table itself.
      string[] prefixes = { "cdi", "RawTable", this.m_localTableName };
      // A null list becomes one empty entry and throws, as does any empty entry such as the one
      // after a trailing comma. Example: cdi."UserGuid", CallHour passes, while x.CallHour and
      // CallMinute both throw ArgumentException.
      foreach (string item in (groupBy ?? string.Empty).Split(','))
      {
        string name = item.Trim();
        // Everything before the last dot is treated as the qualifier and everything after it as
        // the column name.
        int dot = name.LastIndexOf('.');
        if (dot >= 0)
        {
          // Quotes and square brackets are trimmed from both parts, so "cdi"."CallYear" and
          // [RawTable].[CallYear] pass the check the same way as cdi.CallYear.
          string prefix = name.Substring(0, dot).Trim().Trim('"', '[', ']');
          if (!prefixes.Contains(prefix, StringComparer.OrdinalIgnoreCase))
            throw new ArgumentException($"Invalid group by column '{item.Trim()}'", nameof(groupBy));
          name = name.Substring(dot + 1).Trim();
        }
        name = name.Trim('"', '[', ']');
        if (!columns.Contains(name, StringComparer.OrdinalIgnoreCase))
          throw new ArgumentException($"Invalid group by column '{item.Trim()}'", nameof(groupBy));
      }
    }

    public CStatsTest[] getDataTest(IDbConnection iConnection, IDbCommand iCommand)
    {
      // count(srccause) counts only non-null values. The row for a null srccause therefore comes
      // back as name '' with number 0, and only 100 cause groups are returned.
      string query = "SELECT top 100 isnull(srccause,'') as name, count(srccause) as number";
      query += " FROM cclog";
      query += " GROUP BY srccause";
        
        
      iCommand.CommandText = query;
      iCommand.Connection  = iConnection;
      // Opens the connection passed in; the finally block closes it again, so the caller gets it
      // back closed.
      iConnection.Open();
      IDataReader reader = iCommand.ExecuteReader();
      List<CStatsTest> results = new List<CStatsTest>();
      try 
      {
        while (reader.Read())
        {
          CStatsTest cs = new CStatsTest();
          cs.name = reader["name"].ToString();
          cs.number = Convert.ToInt32(reader["number"]);
          results.Add(cs);
        }
      }
      finally 
      {
        reader.Close();
        iConnection.Close();
      }
      return results.ToArray();
    }

    public static DataTable ToDataTable<T>(List<T> items)
    {
      // The table is named after T, with one column per public instance property.
      DataTable dataTable = new DataTable(typeof(T).Name);

      //Get all the properties
      PropertyInfo[] Props = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
      foreach (PropertyInfo prop in Props)
      {
        //Setting column names as Property names
        dataTable.Columns.Add(prop.Name);
      }
      foreach (T item in items)
      {
        // values[i] lines up with column i because both come from the same Props array in the same
        // order.
        var values = new object[Props.Length];
        for (int i = 0; i < Props.Length; i++)
        {
          //inserting property values to datatable rows
          values[i] = Props[i].GetValue(item, null);
        }
        // Items are added in list order, one row each.
        dataTable.Rows.Add(values);
      }
      return dataTable;
    }

    public List<TWS_Database.CCallHistory> getRawData(string timeStart, string timeEnd, string usersListGuid, int callType, int userType, string contactGuid) 
    {
      // Entry and exit are traced with the declaring type and method name.
      CLogger.Trace($"{MethodInfo.GetCurrentMethod().DeclaringType.Name}::{MethodInfo.GetCurrentMethod().Name}-Entering");

      // The string is split on every character of SPLIT_STR, and each piece becomes one guid in
      // the $in filter, empty pieces included.
      var usersGuidList = usersListGuid.Split(CConstantValues.SPLIT_STR.ToCharArray());

      // An empty BsonDocument matches every document; each following And narrows it.
      FilterDefinition<CCallHistory> termsFilter = new BsonDocument();

      DateTime dateStart = DateTime.Parse(timeStart);
      // One day is added, so calls on any time of the end date still pass the inclusive Lte bound.
      // Example: an end date at midnight of day D gives an upper bound of midnight of day D+1.
      DateTime dateEnd = DateTime.Parse(timeEnd).AddDays(1);

      // SpecifyKind only relabels the values as UTC and does not shift their clock time, so the
      // parsed wall-clock value is compared as UTC.
      dateStart = DateTime.SpecifyKind(dateStart,DateTimeKind.Utc);
      dateEnd = DateTime.SpecifyKind(dateEnd,DateTimeKind.Utc);

      // Filter by list of user guid
      termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.In(CCallHistory.ConstPropertyName.USER, new BsonArray(usersGuidList)));

      // Filter by start time 
      termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Gte(CCallHistory.ConstPropertyName.TIMESTART, new BsonDateTime(dateStart)));

      // Filter by end time
      termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Lte(CCallHistory.ConstPropertyName.TIMESTART, new BsonDateTime(dateEnd)));

      // Filter by user type
      if (userType == 1) { termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Eq(CCallHistory.ConstPropertyName.INTERNALCALL, new BsonInt32(0))); } // no internal call
      else if (userType == 2) { termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Eq(CCallHistory.ConstPropertyName.INTERNALCALL, new BsonInt32(1))); } // internal call
      else if (userType == 3) { termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Eq(CCallHistory.ConstPropertyName.CONTACTGUID, contactGuid)); } // contact or internal
      else if (userType == 4) { termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Eq(CCallHistory.ConstPropertyName.CONTACTGUID, contactGuid)); } // external
      
      // Filter by call type
      if (callType == 1) { termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Eq(CCallHistory.ConstPropertyName.INCOMINGCALL, new BsonInt32(0))); } // Outgoing call
      else if (callType == 2) { termsFilter = Builders<CCallHistory>.Filter.And(termsFilter, Builders<CCallHistory>.Filter.Eq(CCallHistory.ConstPropertyName.INCOMINGCALL, new BsonInt32(1))); } // Incoming call

      // The query runs here and every match is loaded into memory. A userType or callType value
      // outside the handled ones adds no filter, so callType 0 returns incoming and outgoing calls
      // alike.
      var rawData = m_databaseCallHistory.Find(termsFilter).ToList();

      CLogger.Trace($"{MethodInfo.GetCurrentMethod().DeclaringType.Name}::{MethodInfo.GetCurrentMethod().Name}-Leaving");

      return rawData;
    }
    
    /// <summary>
    /// Writes the calls into a VistaDB file. With append false, the table is rebuilt, in a new file
    /// or in an existing file after dropping RawTable. With append true, rows are added to the
    /// existing RawTable. Any exception is logged and turns the result into false; the table and
    /// database are closed either way.
    /// </summary>
    public bool fillLocalTable(string databaseFile, string tableName, List<TWS_Database.CCallHistory> calls, string groupGuid, bool append)
    {
      CLogger.Trace($"{MethodInfo.GetCurrentMethod().DeclaringType.Name}::{MethodInfo.GetCurrentMethod().Name}-Entering");

      bool result = true;

      IVistaDBDatabase database  = null;
      IVistaDBTableSchema schema = null;
      IVistaDBTable       table  = null;

      try
      {
        TimeSpan diff;
        // A DDA connection works on files and tables directly, without SQL.
        IVistaDBDDA dda = VistaDBEngine.Connections.OpenDDA();

        if(append == false)
        {
          if(!File.Exists(databaseFile))
          {
            database = dda.CreateDatabase(databaseFile, true);
          }
          else
          {
            database = dda.OpenDatabase(databaseFile, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
            // The table dropped is always the one named RawTable, whatever tableName is passed; it
            // must exist in the reopened file.
            database.DropTable("RawTable");
          }
          
          
          // To create a new data table
          schema  = database.NewTable(tableName);
          // 36 characters fits a guid in its standard hyphenated text form.
          schema.AddColumn("UserGuid",      VistaDBType.NChar,     36);
          schema.AddColumn("GroupGuid",     VistaDBType.NChar,     36);
          schema.AddColumn("Success",       VistaDBType.Int,       0);
          schema.AddColumn("IncomingCall",  VistaDBType.Int,       0);
          schema.AddColumn("InternalCall",  VistaDBType.Int,       0);
          // Holds DirectionCall.ToString(), so that text must fit in 4 characters.
          schema.AddColumn("DirectionCall", VistaDBType.NVarChar,  4);
          schema.AddColumn("TimeStart",     VistaDBType.DateTime,  0);
          schema.AddColumn("TimeStart1",    VistaDBType.DateTime,  0);
          schema.AddColumn("TimeEnd",       VistaDBType.DateTime,  0);
          schema.AddColumn("TotalCallTime", VistaDBType.Int,       0);
          schema.AddColumn("TotalPickupTime", VistaDBType.Int,     0 );
          schema.AddColumn("TotalSpeakingTime", VistaDBType.Int,   0 );
          schema.AddColumn("CallYear", VistaDBType.Int,            0 );
          schema.AddColumn("CallMonth", VistaDBType.Int,           0 );
          schema.AddColumn("CallDay", VistaDBType.Int,             0 );
          schema.AddColumn("CallDayOfWeek", VistaDBType.Int,       0 );
          schema.AddColumn("CallHour", VistaDBType.Int,            0 );
          schema.AddColumn("N", VistaDBType.Int,                   0 );
          table   = database.CreateTable(schema, false, false);
        }
        else
        {
          // Append mode needs the file and its RawTable to already exist; otherwise the open
          // throws and the method returns false.
          database = dda.OpenDatabase(databaseFile, VistaDBDatabaseOpenMode.ExclusiveReadWrite, null);
          table = database.OpenTable("RawTable", false, false);
        }
        foreach (TWS_Database.CCallHistory call in calls) 
        {
          // Converts the times in place on the caller's CCallHistory objects, so the list passed
          // in is changed too; all columns below use these local times.
          call.TimeStart  = call.TimeStart.ToLocalTime();
          call.TimeStart1 = call.TimeStart1.ToLocalTime();
          call.TimeEnd    = call.TimeEnd.ToLocalTime();

          // Insert starts a new row, the Put calls fill it, and Post at the end of the loop body
          // stores it.
          table.Insert();
          table.PutString("UserGuid", call.UserGuid);
          table.PutString("GroupGuid", groupGuid);
          table.PutInt32("Success", call.Success);
          table.PutInt32("IncomingCall", call.IncomingCall);
          table.PutInt32("InternalCall", call.InternalCall);
          table.PutString("DirectionCall", call.DirectionCall.ToString());
          table.PutDateTime("TimeStart", call.TimeStart);
          table.PutDateTime("TimeStart1", call.TimeStart1);
          table.PutDateTime("TimeEnd", call.TimeEnd);
          
          // ==============================================
          // Compute some additional values for graphs. 
          // ==============================================
          diff = call.TimeStart1 - call.TimeStart;
          // Whole seconds from days, hours, minutes and seconds, with milliseconds dropped.
          // Example: a span of 1 day 2 h 3 min 4 s gives 4 + 180 + 7200 + 86400 = 93784. A
          // negative span gives a negative sum.
          table.PutInt32("TotalCallTime", diff.Seconds + (diff.Minutes * 60) + (diff.Hours * 3600) + (diff.Days * 24 * 3600));

          diff = call.TimeEnd - call.TimeStart1;
          // Same conversion to seconds, for the interval from TimeStart1 to TimeEnd.
          table.PutInt32("TotalPickupTime", diff.Seconds + (diff.Minutes * 60) + (diff.Hours * 3600) + (diff.Days * 24 * 3600));

          diff = call.TimeEnd - call.TimeStart;
          // Same conversion to seconds, for the whole interval from TimeStart to TimeEnd.
          table.PutInt32("TotalSpeakingTime", diff.Seconds + (diff.Minutes * 60) + (diff.Hours * 3600) + (diff.Days * 24 * 3600));

          // These calendar fields come from the local TimeStart, so they are the values that GROUP
          // BY CallYear, CallMonth and so on bucket on.
          table.PutInt32("CallYear", call.TimeStart.Year);
          table.PutInt32("CallMonth", call.TimeStart.Month);
          table.PutInt32("CallDay", call.TimeStart.Day);
          // DayOfWeek numbers run from Sunday = 0 to Saturday = 6, which is the 0..6 range that
          // getStats pads.
          table.PutInt32("CallDayOfWeek", (int)call.TimeStart.DayOfWeek);
          table.PutInt32("CallHour", call.TimeStart.Hour);

          // Every row carries 1, so Sum(N) in the aggregate query counts the calls in each group.
          table.PutInt32("N", 1);
         
          // ==============================================
          // End compute
          // ==============================================

          table.Post();
        }
      }
      catch(Exception e)
      {
        result = false;
        
        TWS_Logger.CLogger.Error(e);
      }
      finally
      {
        
        // The table is closed before its database; each is set to null after closing.
        if(table != null)
        {
          table.Close();
          table.Dispose();
          table = null;
        }

        if(database != null)
        {
          database.Close();
          database = null;
        }
      } 
      CLogger.Trace($"{MethodInfo.GetCurrentMethod().DeclaringType.Name}::{MethodInfo.GetCurrentMethod().Name}-Leaving");

      return result;
    }

    /// <summary>
    /// Returns the entries of guids that the admin userGuid may see in domainGuid, plus userGuid
    /// itself if it is listed. A null or empty guids string returns an empty array without any
    /// authorization lookup.
    /// </summary>
    private string[] getArrayOfContains(string guids, string domainGuid, string userGuid)
    {
      TWS_Logger.ClTrace.WriteLine("getArrayOfContains--guids=" + guids + "--domainGuid=" + domainGuid + "--userGuid=" + userGuid);
      List<string> wishedGuids    = new List<string>();
      List<string> myGuids        = new List<string>();
      if(!String.IsNullOrEmpty(guids))
      {
        string[] arGuids            = guids.Split(CConstantValues.SPLIT_STR.ToCharArray());
        CMiniData[] data;
        // Fetches every user, group and contact the admin is authorized for.
        data = TWS_Context.CContext.Controllers.Authorizations.GetAuthorizedMiniDataBySomething(EGuidType.ADMIN, userGuid, new[] { EGuidType.USER, EGuidType.GROUP, EGuidType.CONTACT }, domainGuid);
        foreach (CMiniData _data in data)
        {
          // Groups are expanded into their member user guids; the group guid itself is not added
          // to myGuids.
          if(_data.Type == EGuidType.GROUP)
          {
            var usersOfGroup = TWS_Context.CContext.Controllers.Admin.GetUsersGuidsByGroup(_data.Guid);
            foreach (string guid in usersOfGroup)
            {
              // Contains checks keep myGuids free of duplicates when one user belongs to several
              // groups.
              if(!myGuids.Contains(guid))
                myGuids.Add(guid);
            }
          }
          else
          {
            if(!myGuids.Contains(_data.Guid))
              myGuids.Add(_data.Guid);
          }
        }
        // Input order is kept, and a guid repeated in the input is kept each time it appears.
        // Example: with myGuids {u1, u2} and userGuid u9, the input u3,u1,u9 returns [u1, u9].
        foreach (string gui in arGuids) 
        {
          if(myGuids.Contains(gui) || gui == userGuid)
          {
            wishedGuids.Add(gui);
          }
        }
      }
      TWS_Logger.ClTrace.WriteLine("getArrayOfUserContact--domainGuid=" + domainGuid + "--userGuid=" + userGuid + " = " + wishedGuids?.Count);
      return wishedGuids.ToArray();
    }

    /// <summary>
    /// Maps each phone queue guid to the contact guid whose phone number matches the queue's device
    /// number. Unknown queues and failed lookups are left out; a guid repeated in the input that
    /// resolves twice makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, string> GetUsersGuidByPhoneQueues(string[] guids, string domainGuid)
    {
      Dictionary<string, string> dict = new Dictionary<string, string>();
      foreach (string guid in guids)
      {
        CPhoneQueue phoneQueue = TWS_Context.CContext.Database.Queryable<CPhoneQueue>().FirstOrDefault(p => p.Guid == guid );
        if(phoneQueue != null)
        {
          CResult<CContact> result = TWS_Context.CContext.Database.QueriesContacts.GetUserByPhoneNumber( domainGuid, phoneQueue.Device.Number );
          if(result.Ok)
            dict.Add(guid, result.Result.Guid);
        }
      }
      return dict;
    }

    public CStatsData[] getStats(string timeStart, string timeEnd, string usersGuid, string groupsGuid, int callType, int userType, string contactGuid, string groupBy)
    {
      // Passes empty domain and admin guids, so getArrayOfContains keeps only the guids authorized
      // for an empty admin guid.
      return getStats(timeStart, timeEnd, usersGuid, groupsGuid, callType, userType, contactGuid, groupBy, "", "");
    }
    public CStatsData[] getStats(string timeStart, string timeEnd, string usersGuid, string groupsGuid, int callType, int userType, string contactGuid, string groupBy, string domainGuid, string userGuid)
    {
      TWS_Logger.ClTrace.WriteLine($"CStatsManager::getStats filterStart: '{timeStart}'; filterEnd: '{timeEnd}'; usersGuid: '{usersGuid}'; groupsGuid: '{groupsGuid}'; callType: '{callType}'; userType: '{userType}'; contactGuid: '{contactGuid}'; groupBy: '{groupBy}'; domainGuid: '{domainGuid}'; userGuid: '{userGuid}'");
      // Validates the grouping list before it is pasted into the SQL text below.
      checkGroupBy(groupBy);
      CStatsData cs;
      List<CStatsData> results      = new List<CStatsData>();
      List<CStatsData> resultsFinal = new List<CStatsData>();
      bool file_exist = false;
      string[] arrayOfUsers;
      string[] arrayOfGroups;
      string users  = string.Empty;
      arrayOfUsers              = getArrayOfContains(usersGuid, domainGuid, userGuid);
      if(arrayOfUsers.Length > 0)
      {
        users                     = string.Join(CConstantValues.SPLIT_STR, arrayOfUsers);
        var testResult            = getRawData(timeStart, timeEnd, users, callType, userType, contactGuid);
        // The first fill runs with append false, which creates or rebuilds the table; file_exist
        // then makes every later fill append to it.
        fillLocalTable(this.m_databaseFileFullPath, this.m_localTableName, testResult, string.Empty, file_exist);
        file_exist = true;
      }


      arrayOfGroups               = getArrayOfContains(groupsGuid, domainGuid, userGuid);

      CLogger.Warn("users ok ");
      for (int i = 0; i < arrayOfGroups.Length; i++)
      {
        // For each group, the call history of its member users is fetched and written with the
        // group guid in GroupGuid, while direct users above got an empty GroupGuid.
        var testResult            = getRawData(timeStart, timeEnd, string.Join(CConstantValues.SPLIT_STR, CContext.Controllers.Admin.GetUsersGuidsByGroup(arrayOfGroups[i])), callType, userType, contactGuid);
        fillLocalTable(this.m_databaseFileFullPath, this.m_localTableName, testResult, arrayOfGroups[i], file_exist);
        if(file_exist == false)
        {
          file_exist              = true;
        }
      }

      CLogger.Warn("groups ok ");
      // When neither list survives authorization, no file has been written, and a single row whose
      // Message is "No data" is returned.
      if((arrayOfUsers.Length == 0) && (arrayOfGroups.Length == 0))
      {
        CStatsData csReturnedMessage    = new CStatsData();
        csReturnedMessage.Message       = "No data";
        resultsFinal.Add(csReturnedMessage);
        return resultsFinal.ToArray();
      }

      CLogger.Warn("no data no ");

      CLogger.Warn(" DONE!!-- file created: " + m_databaseFileFullPath);

      string connectionString = string.Empty;
      // The VistaDB provider opens the temp file written above.
      connectionString = string.Format(@"Data Source={0}",m_databaseFileFullPath);
      CLogger.Warn("connectionString --------=" + connectionString);

      using (var myCon = new VistaDBConnection(connectionString))
      {
        myCon.Open();
        CLogger.Warn("myCon.Open ok ");
        using (var myCommand = myCon.CreateCommand() as VistaDBCommand)
        {
          CLogger.Warn(" myCommand ok ");
          // Example with groupBy CallYear, CallMonth: the query selects CallYear, CallMonth and
          // the five sums from RawTable, grouped and ordered ascending by CallYear, CallMonth,
          // giving one row per month.
          myCommand.CommandText         = @" select " + groupBy + @", 
            Sum(" + this.m_localTableName + @".N) as N, 
            Sum(" + this.m_localTableName + @".Success) as Success, 
            Sum(" + this.m_localTableName + @".TotalCallTime) as TotalCallTime, 
            Sum(" + this.m_localTableName + @".TotalPickupTime) as TotalPickupTime, 
            Sum(" + this.m_localTableName + @".TotalSpeakingTime) as TotalSpeakingTime 
            from " + this.m_localTableName + @" 
            group by " + groupBy + @"
            order by " + groupBy + @" asc";
          myCommand.CommandText         = myCommand.CommandText.Replace("RawTable", this.m_localTableName);
          // Removes every "cdi." qualifier that checkGroupBy allowed, so the qualified names
          // become plain local column names.
          myCommand.CommandText         = myCommand.CommandText.Replace("cdi.", "");
          CLogger.Warn(" myCommand.CommandText=" + myCommand.CommandText);

          using (var reader = myCommand.ExecuteReader())
          {
            CLogger.Warn(" ok ");
            while (reader.Read())
            {
              CLogger.Warn(" ok2 ");
              cs                        = new CStatsData();
              // Grouping fields are read only when their name appears in groupBy (case-sensitive
              // search); fields that are not grouped keep the defaults of CStatsData.
              if(groupBy.IndexOf("UserGuid") >= 0)
              {
                cs.UserGuid             = reader["UserGuid"].ToString();
              }
              if(groupBy.IndexOf("GroupGuid") >= 0)
              {
                cs.GroupGuid            = reader["GroupGuid"].ToString();
              }
              if(groupBy.IndexOf("CallYear") >= 0)
              {
                cs.CallYear             = Convert.ToInt32(reader["CallYear"]);
              }
              if(groupBy.IndexOf("CallMonth") >= 0)
              {
                cs.CallMonth            = Convert.ToInt32(reader["CallMonth"]);
              }
              if(groupBy.IndexOf("CallDayOfWeek") >= 0)
              {
                // CallDayOfWeek is tested before CallDay because "CallDay" is also found inside
                // "CallDayOfWeek". Only one of day of week and day is read per row.
                cs.CallDayOfWeek        = Convert.ToInt32(reader["CallDayOfWeek"]);
              }
              else if(groupBy.IndexOf("CallDay") >= 0)
              {
                cs.CallDay              = Convert.ToInt32(reader["CallDay"]);
              }
              if(groupBy.IndexOf("CallHour") >= 0)
              {
                cs.CallHour             = Convert.ToInt32(reader["CallHour"]);
              }
              CLogger.Warn(" ok3 ");
              cs.TotalCalls               = Convert.ToInt32(reader["N"]);
              cs.Success                  = Convert.ToInt32(reader["Success"]);
              // Calls without success are the total minus the successful ones, e.g. N 10 and
              // Success 7 give 3.
              cs.UnSuccess                = cs.TotalCalls - cs.Success;
              cs.TotalCallTime            = Convert.ToInt32(reader["TotalCallTime"]);
              cs.TotalPickupTime          = Convert.ToInt32(reader["TotalPickupTime"]);
              cs.TotalSpeakingTime        = Convert.ToInt32(reader["TotalSpeakingTime"]);

              CLogger.Warn(" ok4 ");
              // Integer division over successful calls only, with 0 when there are none. Example:
              // TotalSpeakingTime 125 s over 2 successes gives 62.
              if(cs.Success > 0)
              {
                cs.AvgCallTime          = cs.TotalSpeakingTime / cs.Success;
              }
              else
              {
                cs.AvgCallTime          = 0;
              }
              if(cs.TotalCalls > 0)
              {
                // Pickup average is taken over all calls, not only successful ones, and truncates
                // the same way.
                cs.AvgPickupTime        = cs.TotalPickupTime / cs.TotalCalls;
              }
              else
              {
                cs.AvgPickupTime        = 0;
              }
              CLogger.Warn(" ok5 ");

              // Float division keeps fractions, e.g. 90 s gives 1.5 minutes and 0.025 hours.
              cs.TotalCallTimeInMinute        = cs.TotalCallTime / 60.0f;
              cs.TotalPickupTimeInMinute      = cs.TotalPickupTime / 60.0f;
              cs.TotalSpeakingTimeInMinute    = cs.TotalSpeakingTime / 60.0f;
              cs.AvgCallTimeInMinute          = cs.AvgCallTime / 60.0f;
              cs.AvgPickupTimeInMinute        = cs.AvgPickupTime / 60.0f;
              
              cs.TotalCallTimeInHour          = cs.TotalCallTime / (60.0f * 60.0f);
              cs.TotalPickupTimeInHour        = cs.TotalPickupTime / (60.0f * 60.0f);
              cs.TotalSpeakingTimeInHour      = cs.TotalSpeakingTime / (60.0f * 60.0f);
              cs.AvgCallTimeInHour            = cs.AvgCallTime / (60.0f * 60.0f);
              cs.AvgPickupTimeInHour          = cs.AvgPickupTime / (60.0f * 60.0f);

              CLogger.Warn(" ok6 ");
              results.Add(cs);
            }
          }
        }
      }

      CLogger.Warn("ok7");
      // Pads missing buckets of the last grouping column so that charts get a continuous axis.
      // Hours run 0..23 and weekdays 0..6; days, months and years run between the parsed start and
      // end dates.
      if(results.Count > 0)
      {
        DateTime dt1          = DateTime.Parse(timeStart);
        DateTime dt2          = DateTime.Parse(timeEnd);

        int minHour           = 0;
        int maxHour           = 23;

        int minDay            = dt1.Day;
        int maxDay            = dt2.Day;

        int minDayOfWeek      = 0;
        int maxDayOfWeek      = 6;

        int minMonth          = dt1.Month;
        int maxMonth          = dt2.Month;

        int minYear           = dt1.Year;
        int maxYear           = dt2.Year;

        // Only the last entry of groupBy decides the padding, and only when that entry is exactly
        // one bare column name (case-insensitive) such as CallHour.
        string[] gpString     = groupBy.Split(CConstantValues.SPLIT_STR.ToCharArray());
        string gpLast         = gpString[gpString.Length - 1];

        CStatsData cs2        = null;
        CStatsData cs3        = null;

        for( int i = 0; i < results.Count; i++)
        {
          cs2                 = results[i];
          // Trace for rows with hours 2 and 5: before hour 2, fillers 0 and 1 are added and
          // minHour becomes 3. Before hour 5, fillers 3 and 4 are added and minHour becomes 6.
          // After the loop, fillers 6..23 follow.
          if(gpLast.Trim().ToLower() == "callhour")
          {
            while( minHour < cs2.CallHour )
            {
              // A filler is built by passing the current row to the CStatsData constructor; only
              // its bucket field is then overwritten.
              cs3             = new CStatsData(cs2);
              cs3.CallHour    = minHour++;
              resultsFinal.Add(cs3);
            }
            // Moves past the bucket that the real row covers, so that bucket gets no filler.
            minHour++;
          }
          else if(gpLast.Trim().ToLower() == "callday")
          {
            while( minDay < cs2.CallDay )
            {
              cs3             = new CStatsData(cs2);
              cs3.CallDay     = minDay++;
              resultsFinal.Add(cs3);
            }
            minDay++;
          }
          else if(gpLast.Trim().ToLower() == "calldayofweek")
          {
            while( minDayOfWeek < cs2.CallDayOfWeek )
            {
              cs3                 = new CStatsData(cs2);
              cs3.CallDayOfWeek   = minDayOfWeek++;
              resultsFinal.Add(cs3);
            }
            minDayOfWeek++;
          }
          else if(gpLast.Trim().ToLower() == "callmonth")
          {
            while( minMonth < cs2.CallMonth )
            {
              cs3             = new CStatsData(cs2);
              cs3.CallMonth   = minMonth++;
              resultsFinal.Add(cs3);
            }
            minMonth++;
          }
          else if(gpLast.Trim().ToLower() == "callyear")
          {
            while( minYear < cs2.CallYear )
            {
              cs3             = new CStatsData(cs2);
              cs3.CallYear    = minYear++;
              resultsFinal.Add(cs3);
            }
            minYear++;
          }
          // The real row is appended after its fillers, so the output stays in ascending bucket
          // order.
          resultsFinal.Add(cs2);
        }


        // Tail padding up to the maximum; fillers here are built from cs2, the last real row.
        if(gpLast.Trim().ToLower() == "callhour")
        {
          while( minHour <= maxHour )
          {
            cs3               = new CStatsData(cs2);
            cs3.CallHour      = minHour++;
            resultsFinal.Add(cs3);
          }
        }
        else if(gpLast.Trim().ToLower() == "callday")
        {
          // The day range comes from the day numbers of the parsed start and end dates only, not
          // from their months.
          while( minDay <= maxDay )
          {
            cs3               = new CStatsData(cs2);
            cs3.CallDay       = minDay++;
            resultsFinal.Add(cs3);
          }
        }
        else if(gpLast.Trim().ToLower() == "calldayofweek")
        {
          while( minDayOfWeek <= maxDayOfWeek )
          {
            cs3                 = new CStatsData(cs2);
            cs3.CallDayOfWeek   = minDayOfWeek++;
            resultsFinal.Add(cs3);
          }
        }
        else if(gpLast.Trim().ToLower() == "callmonth")
        {
          while( minMonth <= maxMonth )
          {
            cs3             = new CStatsData(cs2);
            cs3.CallMonth   = minMonth++;
            resultsFinal.Add(cs3);
          }
        }
        else if(gpLast.Trim().ToLower() == "callyear")
        {
          while( minYear <= maxYear )
          {
            cs3             = new CStatsData(cs2);
            cs3.CallYear    = minYear++;
            resultsFinal.Add(cs3);
          }
        }
      }

      TWS_Logger.CLogger.Debug($"CStatsManager::getStats - File exist: {File.Exists(this.m_databaseFileFullPath)}");
      // The temp file is removed on the normal return path. If an earlier step threw, the file
      // remains; a later fillLocalTable run with append false reopens it and rebuilds its table.
      if(File.Exists(this.m_databaseFileFullPath) == true)
      {
        File.Delete(m_databaseFileFullPath);
      }
      
      return resultsFinal.ToArray();
    }

    /// <summary>
    /// Runs the same aggregation directly against the SQL Server connection, with the dates, guids
    /// and contact passed as parameters. Unlike getRawData, the end time is used as given, without
    /// adding a day, and userType 4 adds no condition.
    /// </summary>
    public DataSet getRawAggregateData(string timeStart, string timeEnd, string usersGuid, int callType, int userType, string contactGuid, string groupBy)
    {
      IDbConnection iConnection = getMyConnection();
      IDbCommand iCommand       = getMyCommand();
      IDbDataAdapter myAdapter  = getMyAdapter();

      DateTime startTime        = DateTime.Parse(timeStart);
      DateTime endTime          = DateTime.Parse(timeEnd);

      checkGroupBy(groupBy);
      // A null list becomes one empty guid, which still produces a single parameter.
      string[] userGuids        = (usersGuid ?? string.Empty).Split(CConstantValues.SPLIT_STR.ToCharArray());

      StringBuilder bld         = new StringBuilder();
      bld.Append("select ");
      bld.Append(groupBy);
      bld.Append(", ");
      bld.Append("Sum(" + this.m_localTableName + ".N) as N, ");
      bld.Append("Sum(" + this.m_localTableName + ".Success) as Success, ");
      bld.Append("Sum(" + this.m_localTableName + ".TotalCallTime) as TotalCallTime, ");
      bld.Append("Sum(" + this.m_localTableName + ".TotalPickupTime) as TotalPickupTime, ");
      bld.Append("Sum(" + this.m_localTableName + ".TotalSpeakingTime) as TotalSpeakingTime");
      bld.Append(" from " + this.m_localTableName);
      bld.Append(" where TimeStart >= @TimeStart and TimeStart <= @TimeEnd");
      bld.Append(" and UserGuid in (");
      // Each guid gets its own placeholder; for example, two guids give in (@UserGuid0,
      // @UserGuid1), and the loop at the parameters adds values under matching names.
      for (int i = 0; i < userGuids.Length; i++)
      {
        if (i > 0)
        {
          bld.Append(", ");
        }
        bld.Append("@UserGuid" + i);
      }
      bld.Append(")");
      if(userType == 1)
      {
        bld.Append(" and InternalCall = 0");
      }
      else if(userType == 2)
      {
        bld.Append(" and InternalCall = 1");
      }
      else if(userType == 3)
      {
        // The ContactGuid parameter is added only in this case; it carries DBNull when contactGuid
        // is null.
        bld.Append(" and ContactGuid = @ContactGuid");
      }
      if(callType == 1)
      {
        bld.Append(" and IncomingCall = 0");
      }
      else if(callType == 2)
      {
        bld.Append(" and IncomingCall = 1");
      }
      iCommand.CommandText      = bld.ToString();
      iCommand.Connection       = iConnection;

      iCommand.Parameters.Clear();
      IDataParameter p;
      p                         = ConvertTypeToDataType("TimeStart", startTime);
      p.Value                   = startTime;
      // DbType is forced to DateTime after construction, so the converted type from
      // ConvertTypeToDataType does not decide the final parameter type.
      p.DbType                  = System.Data.DbType.DateTime;
      iCommand.Parameters.Add(p);
      p                         = ConvertTypeToDataType("TimeEnd", endTime);
      p.Value                   = endTime;
      p.DbType                  = System.Data.DbType.DateTime;
      iCommand.Parameters.Add(p);
      for (int i = 0; i < userGuids.Length; i++)
      {
        iCommand.Parameters.Add(new SqlParameter("UserGuid" + i, userGuids[i]));
      }
      if(userType == 3)
      {
        iCommand.Parameters.Add(new SqlParameter("ContactGuid", (object)contactGuid ?? DBNull.Value));
      }

      iConnection.Open();
      // Prepare is called on an open connection.
      iCommand.Prepare();

      myAdapter.SelectCommand   = iCommand;
      DataSet ds                = new DataSet();
      // The adapter runs the select and loads the result into a new table inside the DataSet.
      myAdapter.Fill(ds);

      // Parameters are cleared and the connection is closed after the fill.
      iCommand.Parameters.Clear();
      iConnection.Close();
      return ds;
    }

    /// <summary>
    /// When grouping by user, getStats runs once per listed user with that user alone; otherwise it
    /// runs once for all users under the label allUsers.
    /// </summary>
    public CUsersData[] getStatsByUsers(string timeStart, string timeEnd, string usersGuid, string groupsGuid, int callType, int userType, string contactGuid, string groupBy)
    {
      CUsersData cs;
      List<CUsersData> results   = new List<CUsersData>();

      if(groupBy.IndexOf("UserGuid") >= 0)
      {
        string[] arrayOfUsers   = usersGuid.Split(CConstantValues.SPLIT_STR.ToCharArray());
        // Only the exact text cdi."UserGuid", followed by a comma is removed; any other spelling
        // of the column stays in groupBy.
        groupBy                 = groupBy.Replace("cdi.\"UserGuid\",", "");

        foreach (string user in arrayOfUsers)
        {
          // Each call builds, fills and deletes the same temp file in turn, because every call on
          // this instance uses the same path.
          cs                    = new CUsersData(user, getStats(timeStart, timeEnd, user, groupsGuid, callType, userType, contactGuid, groupBy));
          results.Add(cs);
        }
      }
      else
      {
        cs                      = new CUsersData("allUsers", getStats(timeStart, timeEnd, usersGuid, groupsGuid, callType, userType, contactGuid, groupBy));
        results.Add(cs);
      }

      return results.ToArray();
    }

    /// <summary>
    /// Lists the distinct contacts found in the call history of the given users.
    /// </summary>
    public CStatsContact[] getStatsContacts(string userGuid)
    {
      List<CStatsContact> results = new List<CStatsContact>();
      string[] guids              = userGuid.Split(CConstantValues.SPLIT_STR.ToCharArray());

      FilterDefinition<CCallHistory> termFilter = Builders<CCallHistory>.Filter.In(CCallHistory.ConstPropertyName.USER, new BsonArray(guids));

      foreach (var currentRecord in m_databaseCallHistory.Find(termFilter).ToList())
      {
        // If the contact is already present, do not add it to the list again
        if(results.Exists((CStatsContact sc) => { return (sc.ContactGuid == currentRecord.ContactGuid) && (sc.ContactPhoneNumber == currentRecord.ContactPhoneNumber); }))
          continue;

        CStatsContact statsContact = new CStatsContact 
        { 
          ContactGuid = currentRecord.ContactGuid, 
          ContactFirstName = currentRecord.ContactFirstName, 
          ContactLastName = currentRecord.ContactLastName, 
          ContactCompanyName = currentRecord.ContactCompanyName, 
          ContactPhoneNumber = currentRecord.ContactPhoneNumber 
        };

        results.Add(statsContact);
      }

      return results.ToArray();
    }
    #endregion
    #region Presence history

    /// <summary>
    /// An unknown userGuid does nothing. For a known contact, the real-time update and the history
    /// update are started on the thread pool and not awaited.
    /// </summary>
    public static void SetStatsPresenceHistory(string userGuid, bool connected, EApplication application, string appVersion = "")
    {
      // Find contact
      var contact = TWS_Context.CContext.Database.Queryable<CContact>().FirstOrDefault(c => c.Guid == userGuid);
      if (contact != null)
      {
        // To the background to improve performance
        Task.Factory.StartNew(() => SetStatsPressenceRealTime(contact, connected, application));
        // Both tasks take PRESENCE_LOCK, so they run one after the other in an order that is not
        // fixed; their errors are logged inside them.
        Task.Factory.StartNew(() => SetStatsPresenceHistory(contact, connected, application, appVersion));
      }
    }

    /// <summary>
    /// A connect creates a new open session record. A disconnect closes the most recent session of
    /// that user and application. The saved result is returned, or an error result if anything
    /// throws.
    /// </summary>
    private static CResult<CPresenceHistory> SetStatsPresenceHistory(CContact contact, bool connected, EApplication application, string appVersion = "")
    {
      CResult<CPresenceHistory> result = new CResult<CPresenceHistory>();

      lock (PRESENCE_LOCK)
        try
        {
          CPresenceHistory dbEntry = null;

          // Get last presence history
          if (connected == false)
          {
            // The latest session is picked by ConnectedTime. If none exists, the next line
            // dereferences null and the catch returns the message as an error result.
            dbEntry = TWS_Context.CContext.Database.Queryable<CPresenceHistory>()
              .Where(c =>
                c.DomainGuid == contact.DomainGuid &&
                c.UserGuid == contact.Guid &&
                c.Application == application)
              .OrderBy(c => c.ConnectedTime).ToArray().LastOrDefault();

            dbEntry.DisconnectedTime = DateTime.Now;
            dbEntry.Connected = false;
          }
          else
          {
            dbEntry = new CPresenceHistory()
            {
              DomainGuid = contact.DomainGuid,
              UserGuid = contact.Guid,
              Application = application,
              AppVersion = appVersion,
              ConnectedTime = DateTime.Now,
              Connected = true
            };
          }

          // Returns the database Save result directly; the local result object is returned only
          // after an exception.
          return TWS_Context.CContext.Database.Save(dbEntry);
        }
        catch (Exception ex)
        {
          CLogger.Error(ex);
          result.ErrorMessage = ex.Message;
        }

      return result;
    }

    private static CResult<CPresenceRealTime> SetStatsPressenceRealTime(CContact contact, bool connected, EApplication application)
    {
      // Updates one user; the domain is taken from the contact.
      return SetStatsPressenceRealTime(contact, contact.DomainGuid, connected, application);
    }
    private static CResult<CPresenceRealTime> SetStatsPressenceRealTime(string domainGuid, EApplication application)
    {
      // Passing no user and no state only makes sure the domain entry exists, creating it if
      // needed.
      return SetStatsPressenceRealTime(null, domainGuid, null, application);
    }

    /// <summary>
    /// All presence writes run under PRESENCE_LOCK. The entry is looked up by domain alone, and
    /// application is only set when the entry is first created.
    /// </summary>
    private static CResult<CPresenceRealTime> SetStatsPressenceRealTime(CContact user, string domainGuid, bool? connected, EApplication application)
    {
      CResult<CPresenceRealTime> result = new CResult<CPresenceRealTime>();

      lock (PRESENCE_LOCK)
        try
        {
          // Available users of the domain
          var domainUsers = TWS_Context.CContext.Database.Queryable<CContact>()
            .Where(c => c.DomainGuid == domainGuid && c.IsUser == true && c.Type == EContactType.USER);

          var entry = TWS_Context.CContext.Database.Queryable<CPresenceRealTime>().FirstOrDefault(c => c.DomainGuid == domainGuid);

          // If not existing, it is the first entry for this domain, so we create all default users with connected = null
          if (entry == null)
          {
            // First call for a domain: every current user of the domain is seeded with Connected
            // null, which means no state has been seen yet.
            entry = new CPresenceRealTime() { DomainGuid = domainGuid, Application = application };

            // Select then create all contacts at null connected time
            var Users = domainUsers
              .Select(u => new CPresenceRealTimeUser { UserGuid = u.Guid, Connected = null, Time = DateTime.Now });

            entry.Users = new List<CPresenceRealTimeUser>(Users);
          }

          // Guids of the domain's current users, used to spot stale entries.
          var guids = domainUsers.Select(u => u.Guid).ToArray();

          // Entries of users that are no longer available
          var removedUsers = entry.Users.Where(u => guids.Contains(u.UserGuid) == false).ToList();

          // Connect user
          if (user != null)
          {
            // Stale entries are removed only when a user is being updated; an ensure-only call
            // leaves them in place.
            removedUsers.ForEach(u => entry.Users.Remove(u));
            var currentUser = entry.Users.FirstOrDefault(u => u.UserGuid == user.Guid);
            if (currentUser != null)
            {
              currentUser.Connected = connected;
              currentUser.Time = DateTime.Now;
            }
            else
            {
              // A user missing from the entry, for example one added after seeding, is appended
              // with the new state.
              entry.Users.Add(new CPresenceRealTimeUser() { UserGuid = user.Guid, Connected = connected, Time = DateTime.Now });
            }
          }

          return TWS_Context.CContext.Database.Save(entry);
        }
        catch (Exception ex)
        {
          CLogger.Error(ex);
          result.ErrorMessage = ex.Message;
        }

      return result;
    }

    /// <summary>
    /// Two independent steps, each with its own error handling. Real-time entries mark every
    /// connected user as disconnected. History records that are still open get a disconnect time of
    /// now.
    /// </summary>
    public static void ResetStatsPresenceHistory()
    {
      // Remove all field
      try
      {
        var entries = TWS_Context.CContext.Database.Queryable<CPresenceRealTime>().ToArray();
        foreach (var entry in entries)
        {
          // A failure on one domain entry is logged and does not stop the remaining entries.
          try
          {
            entry.Users.Where(u => u.Connected == true).ToList().ForEach(u =>
            {
              u.Connected = false;
              u.Time = DateTime.Now;
            });

            TWS_Context.CContext.Database.Save(entry);
          }
          catch (Exception ex)
          {
            CLogger.Error(ex);
          }
        }
      }
      catch (Exception ex)
      {
        CLogger.Error(ex);
      }

      // Update disconnected field 
      try
      {
        var collection = m_database.getCollection<CPresenceHistory>();
        var filterDef = Builders<CPresenceHistory>.Filter.Eq(u => u.Connected, true);
        var updateDef = Builders<CPresenceHistory>.Update.Set(u => u.DisconnectedTime, DateTime.Now).Set(u => u.Connected, false);

        // A write that is not acknowledged is turned into an exception, which the catch below
        // logs.
        if (collection.UpdateMany(filterDef, updateDef).IsAcknowledged == false)
          throw new Exception("MongoDb: Failed to reset history presences !");
      }
      catch (Exception ex)
      {
        CLogger.Error(ex);
      }
    }

    public static CPresenceHistory GetStatsLastPresenceOfApp(string guid, DateTime end)
    {
      // The whole history collection is loaded into memory before filtering. The newest session
      // across every application that started before end (converted to local time) is returned, or
      // null if there is none.
      var list = m_database.getCollection<CPresenceHistory>().AsQueryable().ToList();
      return list.Where(c => c.UserGuid == guid && c.ConnectedTime < end.ToLocalTime()).OrderByDescending(c => c.ConnectedTime).ToList().FirstOrDefault();
    }

    /// <summary>
    /// Counts distinct users connected per bucket of the chosen period. Throws when the end comes
    /// before the start or when the filter type or period is unsupported.
    /// </summary>
    public static List<CPresenceHistoryResult> GetStatsPresenceHistory(string guid, EGuidType guidType, DateTime dateStart, DateTime dateEnd, EStatsPeriode periode)
    {
      if (dateEnd < dateStart)
        throw new Exception("Start Date is greater than the EndDate");

      // Keeps MAIN sessions that overlap the window: started before the end, and either ended
      // after the start or still open. A DisconnectedTime of DateTime.MinValue marks an open
      // session.
      IEnumerable<CPresenceHistory> history = m_database.getCollection<CPresenceHistory>().AsQueryable().ToList()
        .Where(c =>
            c.ConnectedTime < dateEnd.ToLocalTime() &&
            (c.DisconnectedTime >= dateStart.ToLocalTime() || c.DisconnectedTime == DateTime.MinValue) &&
            c.Application == EApplication.MAIN);


      // Limit the search to a user guid or a domain guid
      if (!string.IsNullOrWhiteSpace(guid))
      {
        // With a blank guid no narrowing happens, so sessions of every domain are counted.
        if (guidType == EGuidType.DOMAIN)
          history = history.Where(u => u.DomainGuid == guid);
        else if (guidType == EGuidType.USER)
          history = history.Where(u => u.UserGuid == guid);
        else
          throw new Exception($"Invalid filtering type '{guidType.ToString()}' !");
      }

      var search = history.ToArray();

      List<CPresenceHistoryResult> results = new List<CPresenceHistoryResult>();

      // To render groups by hour and map results on it
      if (periode == EStatsPeriode.HOUR)
      {
        // Buckets start exactly at dateStart, and the loop keeps going while the bucket start is
        // at or before dateEnd. Example: a start at 08:00 and an end at 10:00 give three buckets,
        // 08, 09 and 10.
        for (var currentTime = new DateTime(dateStart.Ticks); currentTime <= dateEnd; )
        {
          DateTime endTime = currentTime.AddHours(1);
          // A user with several overlapping sessions in one bucket is counted once because of the
          // GroupBy on UserGuid.
          int count = search.Where(u => u.ConnectedTime < endTime.ToLocalTime() && (u.DisconnectedTime >= currentTime.ToLocalTime() || u.DisconnectedTime == DateTime.MinValue)).GroupBy(u => u.UserGuid).Count();

          CPresenceHistoryResult presenceHistoryResult = new CPresenceHistoryResult
          {
            DateStart = currentTime,
            DateEnd = endTime,
            Connected = count,
            Periode = periode
          };

          results.Add(presenceHistoryResult);
          currentTime = endTime;
        }
      }
      // To render groups by day and map results on it
      else if (periode == EStatsPeriode.DAY)
      {
        // Day buckets are aligned to midnight of the start date, so the first bucket can begin
        // before dateStart.
        for (var currentTime = new DateTime(dateStart.Year, dateStart.Month, dateStart.Day, 0, 0, 0); currentTime <= dateEnd; )
        {
          DateTime endTime = currentTime.AddDays(1);
          int count = search.Where(u => u.ConnectedTime < endTime.ToLocalTime() && (u.DisconnectedTime >= currentTime.ToLocalTime() || u.DisconnectedTime == DateTime.MinValue)).GroupBy(u => u.UserGuid).Count();

          CPresenceHistoryResult presenceHistoryResult = new CPresenceHistoryResult
          {
            DateStart = currentTime,
            DateEnd = endTime,
            Connected = count,
            Periode = periode
          };

          results.Add(presenceHistoryResult);
          currentTime = endTime;
        }
      }
      // To render groups by day of week and map results on it
      else if (periode == EStatsPeriode.DAY_OF_WEEK)
      {
        // Always seven results, Sunday through Saturday. A session counts on the weekday it
        // started, whatever its length.
        foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
        {
          int count = search.Where(u => u.ConnectedTime.DayOfWeek == day).GroupBy(u => u.UserGuid).Count();

          CPresenceHistoryResult presenceHistoryResult = new CPresenceHistoryResult
          {
            DayOfWeek = day,
            Connected = count,
            Periode = periode
          };

          results.Add(presenceHistoryResult);
        }
      }
      // To render by month and map results on it
      else if (periode == EStatsPeriode.MONTH)
      {
        // Month buckets start on the first of the start month.
        for (var currentTime = new DateTime(dateStart.Year, dateStart.Month, 1, 0, 0, 0); currentTime <= dateEnd; )
        {
          DateTime endTime = currentTime.AddMonths(1);
          int count = search.Where(u => u.ConnectedTime < endTime.ToLocalTime() && (u.DisconnectedTime >= currentTime.ToLocalTime() || u.DisconnectedTime == DateTime.MinValue)).GroupBy(u => u.UserGuid).Count();

          CPresenceHistoryResult presenceHistoryResult = new CPresenceHistoryResult
          {
            DateStart = currentTime,
            DateEnd = endTime,
            Connected = count,
            Periode = periode
          };

          results.Add(presenceHistoryResult);
          currentTime = endTime;
        }
      }
      // To render by years and map results on it
      else if (periode == EStatsPeriode.YEAR)
      {

        // Year buckets start on the first of January of the start year.
        for (var currentTime = new DateTime(dateStart.Year, 1, 1, 0, 0, 0); currentTime <= dateEnd; )
        {
          DateTime endTime = currentTime.AddYears(1);
          int count = search.Where(u => u.ConnectedTime < endTime.ToLocalTime() && (u.DisconnectedTime >= currentTime.ToLocalTime() || u.DisconnectedTime == DateTime.MinValue)).GroupBy(u => u.UserGuid).Count();

          CPresenceHistoryResult presenceHistoryResult = new CPresenceHistoryResult
          {
            DateStart = currentTime,
            DateEnd = endTime,
            Connected = count,
            Periode = periode
          };

          results.Add(presenceHistoryResult);
          currentTime = endTime;
        }

      }
      else
      {
        throw new Exception("Entered periode is not valid !");
      }

      return results;
    }

    /// <summary>
    /// Returns the MAIN real-time entry of the domain, creating it if missing, after syncing its
    /// user list with the domain's current users. The sync is saved only when the list changed.
    /// </summary>
    public static CPresenceRealTime GetStatsPresence(string domainGuid)
    {
      lock (PRESENCE_LOCK)
      {
        var default_entry = TWS_Context.CContext.Database.Queryable<CPresenceRealTime>().FirstOrDefault(p => p.DomainGuid == domainGuid && p.Application == EApplication.MAIN);
        // The inner call takes PRESENCE_LOCK again on the same thread; C# locks are reentrant, so
        // this does not block.
        if (default_entry == null)
          default_entry = SetStatsPressenceRealTime(domainGuid, EApplication.MAIN).Result; // Sync, blocking

        var guids = default_entry.Users.Select(u => u.UserGuid).ToArray();

        var users = TWS_Context.CContext.Database.Queryable<CContact>().Where(u => u.DomainGuid == domainGuid && u.IsUser == true && u.Type == EContactType.USER); // Only available users
        bool modified = false;

        // Add new contacts
        if (users.Count() > 0)
        {
          // modified becomes true whenever the domain has any user, so the entry is saved on those
          // calls even if nothing was added.
          modified = true;
          foreach (var user in users.ToArray().Where(u => guids.Contains(u.Guid) == false))
          {
            default_entry.Users.Add(new CPresenceRealTimeUser() { UserGuid = user.Guid, Connected = null, Time = DateTime.Now });
          }
        }

        var new_guids = users.Select(u => u.Guid).ToArray();
        // RemoveAll returns how many entries it dropped; a positive count marks the entry as
        // changed.
        if (default_entry.Users.RemoveAll(u => new_guids.Contains(u.UserGuid) == false) > 0) // Remove entries of disabled or deleted users
          modified = true;

        if (modified)
          TWS_Context.CContext.Database.Save(default_entry);

        return default_entry;
      }
    }

    /// <summary>
    /// Reads without taking PRESENCE_LOCK. Returns null when the user has no entry in the domain's
    /// MAIN record.
    /// </summary>
    public static CPresenceRealTimeUser GetStatsPresenceUser(string domainGuid, string userGuid)
    {
      CPresenceRealTimeUser result = null;

      var rt_default = TWS_Context.CContext.Database.Queryable<CPresenceRealTime>().Where(p => p.DomainGuid == domainGuid && p.Application == EApplication.MAIN);
      // A missing domain record is created first, through the same method GetStatsPresence uses.
      if (rt_default.FirstOrDefault() == null)
        result = SetStatsPressenceRealTime(domainGuid, EApplication.MAIN).Result.Users.FirstOrDefault(u => u.UserGuid == userGuid); // Sync, blocking
      else
        result = rt_default.First().Users.FirstOrDefault(u => u.UserGuid == userGuid);

      return result;
    }
    #endregion

    /// <summary>
    /// Lists what the admin may see in statistics. Non-group items come first, followed by each
    /// authorized group's member users that are flagged IsUser. If the admin lacks access to the
    /// application, an error result is returned.
    /// </summary>
    public CResult<CMiniData[]> GetStatsAdminAuthorizations(string domainGuid, string userGuid)
    {
      CResult<CMiniData[]> result = new CResult<CMiniData[]>();

      try
      {
        // The application is found by its short name; its guid is then used for the authorization
        // check.
        var app = CContext.Controllers.Admin.GetApplicationByShortName(TWS_Constants.CConstantValues.SHORT_NAME);

        // Check if admin can access to stats
        if (CContext.Controllers.Authorizations.IsUserAuthorizedToApplication(app.Guid, userGuid) == false)
          throw new Exception($"Operation not allowed for user guid '{userGuid}' !");

        var all = TWS_Context.CContext.Controllers.Authorizations.GetAuthorizedMiniDataBySomething(EGuidType.ADMIN, userGuid, new[] { EGuidType.GROUP, EGuidType.USER, EGuidType.CONTACT }, domainGuid);
        // Users and contacts are kept as they are; groups are replaced below by their members.
        var data = new List<CMiniData>(all.Where(u => u.Type != EGuidType.GROUP));

        foreach(var group in all.Where(u => u.Type == EGuidType.GROUP))
        {
          var usersInGroups = CContext.Controllers.Admin.GetUsersGuidsByGroup(group.Guid);

          var users = TWS_Context.CContext.Database.Queryable<CContact>().Where(u => usersInGroups.Contains(u.Guid) && u.IsUser).ToArray();
          // Members become USER items labelled with their username; a user in several authorized
          // groups appears once per group.
          data.AddRange(users.Select(u => new CMiniData { Type = EGuidType.USER, Guid = u.Guid, Label = u.UserInfos.Username }));
        }
          
        result.Result = data.ToArray();
      }
      catch (Exception ex)
      {
        CLogger.Error(ex);
        result.ErrorMessage = ex.Message;
      }
      return result;
    }
  }
}
