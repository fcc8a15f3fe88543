/*
 * Writes one call-history record into an external reporting database reached over ODBC, with
 * settings looked up per domain. saveToExternalDB reads the connection string, table name and two
 * field-group switches from the parameter controller using the connection's domain GUID. It then
 * walks the call record and the connection, appending a column name and a matching positional
 * parameter for each value that is set. Optional groups add a contact's custom fields and the
 * user's first and last name. The column and placeholder lists are closed and run as one INSERT;
 * any failure is logged and swallowed, and the connection is closed afterwards.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

using TWS_Constants;
using TWS_Database;
using TWS_Interfaces;
using TWS_Logger;
using TWS_Context;

using System.Diagnostics;

namespace Telvirex.TWS.GenericClass
{
    public partial class CGenericConnection : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so it works from any connection. genericConnection supplies the domain for
        /// configuration plus the device, line and config-set values, and ci supplies the call
        /// data. Nothing is returned and errors are reported only through the trace and event log,
        /// so a caller cannot tell whether the row was written.
        /// </summary>
        public static void saveToExternalDB( CGenericConnection genericConnection, CCallHistory ci)
        {
            // Holds the monitor on the call record for the whole build and insert. Two threads
            // saving the same CCallHistory object at once therefore run one after the other.
            lock (ci)
            {
                // Declared outside the try so the catch block can still log the partly built
                // statement and value text when a later step throws.
                string l_strInsert = string.Empty;
                string l_strValue = string.Empty;
                // Kept null until created so the finally block can tell which objects exist. An
                // early return or an exception before they are built leaves nothing to release.
                OdbcCommand l_odbcCommand = null;
                OdbcConnection l_odbcConnection = null;
                OdbcParameter l_odbcParameter;

                // Counts the parameters added so far. The placeholder loop later emits exactly
                // this many question marks, so every block that adds a parameter must increment it
                // once.
                int l_intIndex = 0;
                int l_intNumParam = 0;

                try
                {
                    // Reporting Database
                    string l_strReportingDBConnectString = CContext.Controllers.Parameters.GetValue<string>(DataControllerConstants.m_strReportingDBConnectString, "", genericConnection.m_domainGuid);
                    // An empty or whitespace table name falls back to call_history below. The two
                    // boolean switches default to false, which leaves both optional field groups
                    // out.
                    string l_strReportingDBCallHistoryTable = CContext.Controllers.Parameters.GetValue<string>(DataControllerConstants.m_strReportingDBCallHistoryTable, "", genericConnection.m_domainGuid);
                    bool l_blnReportingCustomFields = CContext.Controllers.Parameters.GetValue<bool>(DataControllerConstants.m_strReportingDBCustomFields, false, genericConnection.m_domainGuid);
                    bool l_blnReportingStdFields = CContext.Controllers.Parameters.GetValue<bool>(DataControllerConstants.m_strReportingDBStandardFields, false, genericConnection.m_domainGuid);
                    // Trim is used only for the test; a name with padding around real content is
                    // kept with its spaces.
                    l_strReportingDBCallHistoryTable = string.IsNullOrEmpty(l_strReportingDBCallHistoryTable.Trim()) ? "call_history" : l_strReportingDBCallHistoryTable;
                    // With no connection string the method returns before tracing or opening
                    // anything. The finally block still runs but finds both objects null.
                    if (!string.IsNullOrWhiteSpace(l_strReportingDBConnectString))
                        l_odbcConnection = new OdbcConnection(l_strReportingDBConnectString);
                    else
                        return;

                    // Traced before the connection is opened, so this trace line alone does not
                    // mean the insert happened.
                    ClTrace.WriteLine("Reporting Database call :{0},{1},{2}", ci.Guid, ci.UserGuid, ci.Success);
                    // Open throws if the string is invalid or the server cannot be reached. The
                    // catch then logs the error and the insert is skipped.
                    l_odbcConnection.Open();
                    l_odbcCommand = new OdbcCommand();
                    l_odbcCommand.Connection = l_odbcConnection;
                    l_intNumParam = 0;
                    // The table name is placed straight into the statement text, because ODBC
                    // placeholders can stand only for values. Each later block appends "name,"
                    // here and the matching value text to l_strValue.
                    l_strInsert = "INSERT INTO " + l_strReportingDBCallHistoryTable + "(";
                    // l_strValue is never sent to the database. It builds a readable copy of the
                    // values that is written to the event log only if the insert fails.
                    l_strValue = "VALUES(";

                    // Callid is the call identifier
                    if (ci.Guid != string.Empty)
                    {
                        // ODBC text commands bind "?" markers by position, not by parameter name.
                        // Each block must therefore append its column and add its parameter in the
                        // same order; the names given to OdbcParameter are labels only.
                        l_strInsert += "uui,";
                        l_strValue += ci.Guid + ",";
                        // Text fields are bound as OdbcType.Char, counters and flags as
                        // OdbcType.Int, and times as OdbcType.DateTime.
                        l_odbcParameter = new OdbcParameter("Guid", OdbcType.Char);
                        l_odbcParameter.Value = ci.Guid;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // This value and the call GUID above are compared with string.Empty only.
                    // Whitespace-only text is therefore still written, unlike the string fields
                    // further down that use IsNullOrWhiteSpace.
                    if (genericConnection.m_deviceNumber != string.Empty)
                    {
                        l_strInsert += "device,";
                        l_strValue += genericConnection.m_deviceNumber + ",";
                        l_odbcParameter = new OdbcParameter("Device", OdbcType.Char);
                        l_odbcParameter.Value = genericConnection.m_deviceNumber;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    if (genericConnection.m_connectionId != string.Empty)
                    {
                        l_strInsert += "line,";
                        l_strValue += genericConnection.m_connectionId + ",";
                        l_odbcParameter = new OdbcParameter("LineIdentifier", OdbcType.Char);
                        l_odbcParameter.Value = genericConnection.m_connectionId;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // connectionRoot is tested with IsNullOrEmpty, so null skips the column here
                    // while a whitespace-only value is still written.
                    if (!String.IsNullOrEmpty(genericConnection.connectionRoot))
                    {
                        l_strInsert += "config,";
                        l_strValue += genericConnection.connectionRoot + ",";
                        l_odbcParameter = new OdbcParameter("ConfigurationSet", OdbcType.Char);
                        l_odbcParameter.Value = genericConnection.connectionRoot;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // Success is the result of the call
                    if (ci.Success != int.MaxValue)
                    {
                        // Numeric fields use int.MaxValue to mean "not set". Such a field gets
                        // neither a column nor a parameter, so the row takes the table's default
                        // for that column.
                        l_strInsert += "success,";
                        l_strValue += ci.Success.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("Success", OdbcType.Int);
                        l_odbcParameter.Value = ci.Success;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // IncomingCall
                    if (ci.IncomingCall != int.MaxValue)
                    {
                        l_strInsert += "incoming,";
                        l_strValue += ci.IncomingCall.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("ExternalCall", OdbcType.Int);
                        l_odbcParameter.Value = ci.IncomingCall;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // InternalCall
                    if (ci.InternalCall != int.MaxValue)
                    {
                        l_strInsert += "internal,";
                        l_strValue += ci.InternalCall.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("InternalCall", OdbcType.Int);
                        l_odbcParameter.Value = ci.InternalCall;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // TimeStart is the communication starting time
                    if (ci.TimeStart != DateTime.MaxValue)
                    {
                        l_strInsert += "time_start,";
                        // Date fields use DateTime.MaxValue to mean "not set". Truncate with a
                        // one-second span is applied twice, once for the logged text and once for
                        // the bound value. The parameter carries the DateTime itself, not its
                        // text.
                        l_strValue += genericConnection.Truncate(ci.TimeStart, TimeSpan.FromSeconds(1)).ToString() + ",";
                        l_odbcParameter = new OdbcParameter("TimeStart", OdbcType.DateTime);
                        l_odbcParameter.Value = genericConnection.Truncate(ci.TimeStart, TimeSpan.FromSeconds(1));
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // TimeStart1
                    if (ci.TimeStart1 != DateTime.MaxValue)
                    {
                        l_strInsert += "time_start1,";
                        l_strValue += genericConnection.Truncate(ci.TimeStart1, TimeSpan.FromSeconds(1)).ToString() + ",";
                        l_odbcParameter = new OdbcParameter("TimeStart1", OdbcType.DateTime);
                        l_odbcParameter.Value = genericConnection.Truncate(ci.TimeStart1, TimeSpan.FromSeconds(1));
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // TimeEnd is the communication ending time
                    if (ci.TimeEnd != DateTime.MaxValue)
                    {
                        l_strInsert += "time_end,";
                        l_strValue += genericConnection.Truncate(ci.TimeEnd, TimeSpan.FromSeconds(1)).ToString() + ",";
                        l_odbcParameter = new OdbcParameter("TimeEnd", OdbcType.DateTime);
                        l_odbcParameter.Value = genericConnection.Truncate(ci.TimeEnd, TimeSpan.FromSeconds(1));
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // timetotal is the communication total time
                    if (ci.TimeTotal != int.MaxValue)
                    {
                        // Duration fields are bound as OdbcType.Int like the other integers and
                        // are skipped when they equal int.MaxValue.
                        l_strInsert += "timetotal,";
                        l_strValue += ci.TimeTotal.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("TimeTotal", OdbcType.Int);
                        l_odbcParameter.Value = ci.TimeTotal;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // Timeringing is the communication ringtime
                    if (ci.TimeRinging != int.MaxValue)
                    {
                        l_strInsert += "timeringing,";
                        l_strValue += ci.TimeRinging.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("TimeRinging", OdbcType.Int);
                        l_odbcParameter.Value = ci.TimeRinging;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // TimeSpeaking is the communication speaking time
                    if (ci.TimeSpeaking != int.MaxValue)
                    {
                        l_strInsert += "timespeaking,";
                        l_strValue += ci.TimeSpeaking.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("TimeSpeaking", OdbcType.Int);
                        l_odbcParameter.Value = ci.TimeSpeaking;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // CallYear
                    if (ci.CallYear != int.MaxValue)
                    {
                        // The date parts are stored as separate integer columns taken straight
                        // from the call record. Nothing here checks that they agree with
                        // time_start.
                        l_strInsert += "year,";
                        l_strValue += ci.CallYear.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("CallYear", OdbcType.Int);
                        l_odbcParameter.Value = ci.CallYear;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // CallMonth
                    if (ci.CallMonth != int.MaxValue)
                    {
                        l_strInsert += "month,";
                        l_strValue += ci.CallMonth.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("CallMonth", OdbcType.Int);
                        l_odbcParameter.Value = ci.CallMonth;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // CallDay
                    if (ci.CallDay != int.MaxValue)
                    {
                        l_strInsert += "day,";
                        l_strValue += ci.CallDay.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("CallDay", OdbcType.Int);
                        l_odbcParameter.Value = ci.CallDay;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // CallDayOfMonth
                    if (ci.CallDayOfMonth != int.MaxValue)
                    {
                        l_strInsert += "dayofmonth,";
                        l_strValue += ci.CallDayOfMonth.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("CallDayOfMonth", OdbcType.Int);
                        l_odbcParameter.Value = ci.CallDayOfMonth;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // CallHour
                    if (ci.CallHour != int.MaxValue)
                    {
                        l_strInsert += "hour,";
                        l_strValue += ci.CallHour.ToString() + ",";
                        l_odbcParameter = new OdbcParameter("CallHour", OdbcType.Int);
                        l_odbcParameter.Value = ci.CallHour;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // user
                    if (!string.IsNullOrWhiteSpace(ci.UserGuid))
                    {
                        // From here on, string fields are skipped when null, empty or whitespace
                        // only.
                        l_strInsert += "user,";
                        l_strValue += ci.UserGuid + ",";
                        l_odbcParameter = new OdbcParameter("User", OdbcType.Char);
                        l_odbcParameter.Value = ci.UserGuid;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }


                    // contact
                    if (!string.IsNullOrWhiteSpace(ci.ContactGuid))
                    {
                        l_strInsert += "contact,";
                        l_strValue += ci.ContactGuid + ",";
                        l_odbcParameter = new OdbcParameter("Contact", OdbcType.Char);
                        l_odbcParameter.Value = ci.ContactGuid;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // contactLN
                    if (!string.IsNullOrWhiteSpace(ci.ContactLastName))
                    {
                        l_strInsert += "contactLN,";
                        l_strValue += ci.ContactLastName + ",";
                        l_odbcParameter = new OdbcParameter("ContactLN", OdbcType.Char);
                        l_odbcParameter.Value = ci.ContactLastName;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // contactFN
                    if (!string.IsNullOrWhiteSpace(ci.ContactFirstName))
                    {
                        l_strInsert += "contactFN,";
                        l_strValue += ci.ContactFirstName + ",";
                        l_odbcParameter = new OdbcParameter("ContactFN", OdbcType.Char);
                        l_odbcParameter.Value = ci.ContactFirstName;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // contactCN
                    if (!string.IsNullOrWhiteSpace(ci.ContactCompanyName))
                    {
                        l_strInsert += "contactCN,";
                        l_strValue += ci.ContactCompanyName + ",";
                        l_odbcParameter = new OdbcParameter("ContactCN", OdbcType.Char);
                        l_odbcParameter.Value = ci.ContactCompanyName;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // contactPN
                    if (!string.IsNullOrWhiteSpace(ci.ContactPhoneNumber))
                    {
                        l_strInsert += "contactPN,";
                        l_strValue += ci.ContactPhoneNumber + ",";
                        l_odbcParameter = new OdbcParameter("ContactPN", OdbcType.Char);
                        l_odbcParameter.Value = ci.ContactPhoneNumber;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // alertingDevice
                    if (!string.IsNullOrWhiteSpace(ci.AlertingDevice))
                    {
                        l_strInsert += "AlertingDevice,";
                        l_strValue += ci.AlertingDevice + ",";
                        l_odbcParameter = new OdbcParameter("AlertingDevice", OdbcType.Char);
                        l_odbcParameter.Value = ci.AlertingDevice;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // calledDevice
                    if (!string.IsNullOrWhiteSpace(ci.CalledDevice))
                    {
                        l_strInsert += "CalledDevice,";
                        l_strValue += ci.CalledDevice + ",";
                        l_odbcParameter = new OdbcParameter("CalledDevice", OdbcType.Char);
                        l_odbcParameter.Value = ci.CalledDevice;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // callingDevice
                    if (!string.IsNullOrWhiteSpace(ci.CallingDevice))
                    {
                        l_strInsert += "CallingDevice,";
                        l_strValue += ci.CallingDevice + ",";
                        l_odbcParameter = new OdbcParameter("CallingDevice", OdbcType.Char);
                        l_odbcParameter.Value = ci.CallingDevice;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // answeringDevice
                    if (!string.IsNullOrWhiteSpace(ci.AnsweringDevice))
                    {
                        l_strInsert += "AnsweringDevice,";
                        l_strValue += ci.AnsweringDevice + ",";
                        l_odbcParameter = new OdbcParameter("AnsweringDevice", OdbcType.Char);
                        l_odbcParameter.Value = ci.AnsweringDevice;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }
                    // lastRedirectionDevice
                    if (!string.IsNullOrWhiteSpace(ci.LastRedirectionDevice))
                    {
                        l_strInsert += "LastRedirectionDevice,";
                        l_strValue += ci.LastRedirectionDevice + ",";
                        l_odbcParameter = new OdbcParameter("LastRedirectionDevice", OdbcType.Char);
                        l_odbcParameter.Value = ci.LastRedirectionDevice;
                        l_odbcCommand.Parameters.Add(l_odbcParameter);
                        l_intNumParam++;
                    }

                    // Custom fields are appended after all the fixed columns and before the
                    // optional name fields. Their parameters therefore take those positions in the
                    // placeholder list.
                    if (l_blnReportingCustomFields == true)
                    {
                        // The lookup uses both the user and contact GUIDs, and only the first
                        // contact returned is used. A null or empty result skips the whole group.
                        CContact[] l_contacts = CContext.Controllers.Contacts.GetByPerson(ci.UserGuid
                                                                                       , ci.ContactGuid);
                        CContact l_contact = (l_contacts != null && l_contacts.Length != 0) ? l_contacts[0] : null;
                        if (l_contact != null
                           && l_contact.Customs != null
                           && l_contact.Customs.Count > 0)
                        {

                            // Each custom entry becomes its own column named after its key. The
                            // reporting table needs a column for every key that reaches the
                            // statement; otherwise the insert throws and is logged.
                            foreach (CContactInfo l_pair in l_contact.Customs)
                            {
                                // si le nom du parametre ou sa valeur est null
                                // on le supprime de la requete
                                if (!string.IsNullOrWhiteSpace(l_pair.Value) && !string.IsNullOrWhiteSpace(l_pair.Key))
                                {
                                    string l_strPairKeyName = ToUpperCaseFirst(l_pair.Key);
                                    // The key rewritten by ToUpperCaseFirst must look like a plain
                                    // identifier: a letter or underscore, then letters, digits or
                                    // underscores. For example, Region_1 passes, but 2nd field
                                    // fails on its leading digit and its space. Failing keys and a
                                    // null result add neither a column nor a parameter, so the
                                    // count stays in step.
                                    if (l_strPairKeyName == null || !Regex.IsMatch(l_strPairKeyName, "^[A-Za-z_][A-Za-z0-9_]*$"))
                                        continue;
                                    // The checked key goes into the statement text as the column
                                    // name, while the entry's value is bound as a Char parameter.
                                    l_strInsert += l_strPairKeyName + ",";
                                    l_strValue += l_pair.Value + ",";

                                    l_odbcParameter = new OdbcParameter(l_strPairKeyName, OdbcType.Char);
                                    l_odbcParameter.Value = l_pair.Value;
                                    l_odbcCommand.Parameters.Add(l_odbcParameter);
                                    l_intNumParam++;
                                }
                            }
                        }
                    }

                    // The standard fields come from a separate lookup. Both switches can be on,
                    // which adds the custom columns first and then Firstname and Lastname.
                    if (l_blnReportingStdFields == true)
                    {
                        // This matches a contact whose own Guid equals the call's user GUID, so it
                        // reads the user's names, not the called contact's. FirstOrDefault yields
                        // null when nothing matches, and the group is skipped.
                        CContact l_contact = CContext.Database.Queryable<CContact>().Where(c => c.Guid == ci.UserGuid).FirstOrDefault();
                        if (l_contact != null)
                        {
                            if (!string.IsNullOrWhiteSpace(l_contact.Firstname))
                            {
                                l_strInsert += "Firstname,";
                                l_strValue += l_contact.Firstname + ",";
                                l_odbcParameter = new OdbcParameter("Firstname", OdbcType.Char);
                                l_odbcParameter.Value = l_contact.Firstname;
                                l_odbcCommand.Parameters.Add(l_odbcParameter);
                                l_intNumParam++;
                            }
                            if (!string.IsNullOrWhiteSpace(l_contact.Lastname))
                            {
                                l_strInsert += "Lastname,";
                                l_strValue += l_contact.Lastname + ",";
                                l_odbcParameter = new OdbcParameter("Lastname", OdbcType.Char);
                                l_odbcParameter.Value = l_contact.Lastname;
                                l_odbcCommand.Parameters.Add(l_odbcParameter);
                                l_intNumParam++;
                            }
                        }
                    }

                    // Clean l_strInsert, l_strValue
                    l_strInsert = l_strInsert.Substring(0, l_strInsert.Length - 1);
                    // The column list is closed after its trailing comma is cut off. Example: with
                    // only uui, device and success set, "INSERT INTO
                    // call_history(uui,device,success," becomes "INSERT INTO
                    // call_history(uui,device,success) VALUES(".
                    l_strInsert += ")";
                    l_strInsert += " VALUES(";
                    // One "?" per counted parameter keeps the placeholders equal in number to the
                    // columns and the parameters. In the example, three passes append "?,?,?,".
                    for (l_intIndex = 0; l_intIndex < l_intNumParam; l_intIndex++)
                    {
                        l_strInsert += "?,";
                    }
                    // Cutting the last comma and closing the list gives "INSERT INTO
                    // call_history(uui,device,success) VALUES(?,?,?)" for the example.
                    l_strInsert = l_strInsert.Substring(0, l_strInsert.Length - 1);
                    l_strInsert += ")";
                    // The value text is closed the same way, giving "VALUES(g,d,1)" in the
                    // example, with the actual GUID and device text in place of g and d. It is
                    // used only by the error log.
                    l_strValue = l_strValue.Substring(0, l_strValue.Length - 1);
                    l_strValue += ")";

                    // The statement holds only placeholders for values; the values reach the
                    // server through the Parameters collection built alongside it.
                    l_odbcCommand.CommandText = l_strInsert;

                    // The returned row count is ignored. A column or constraint error throws into
                    // the catch.
                    l_odbcCommand.ExecuteNonQuery();

                }
                catch (Exception l_exp)
                {
                    // The error goes both to the trace and to the event log. The statement and
                    // value text follow, so the failing column set can be seen; the exception is
                    // not rethrown.
                    ClTrace.WriteLine("ERROR  : {0}:{1}{2}", l_exp.Message, l_exp.Source, l_exp.StackTrace);
                    ClTraceEvt.WriteEvt("ERROR  : {0}:{1}{2}", EventLogEntryType.Error, l_exp.Message, l_exp.Source, l_exp.StackTrace);
                    ClTraceEvt.WriteEvt("Bad SQL ({0}) ({1})", EventLogEntryType.Error, l_strInsert, l_strValue);
                }
                finally
                {
                    // Runs after success, failure and the early return alike, so the command is
                    // disposed and the connection closed whenever they were created. Close is also
                    // reached when Open threw, which DbConnection allows on a closed connection.
                    if (l_odbcCommand != null)
                        l_odbcCommand.Dispose();
                    if (l_odbcConnection != null)
                        l_odbcConnection.Close();
                }
            }
        }
    }
}
