/*
 * Exposes an ASMX web service for call statistics and for files in the site's Database folder. The
 * statistics methods build a CStatsManager from the shared connection string, sometimes with a
 * token, pass the caller's arguments through and return its arrays. Every method catches any
 * exception, logs it through CLogger and returns null or -10 instead of faulting.
 * TWS_GetStatsInFile and TWS_DeleteFile both resolve names through GetPathInFolder, so writes and
 * deletes stop at paths that resolve inside the mapped Database folder.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.Services;
using TWS_Logger;
using TWS_Context;
using ObbeLia;

namespace ObbeLiaWebSvc
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class ObbeLia : System.Web.Services.WebService
    {
        /// <summary>
        /// Read from CContext.Settings each time a service instance is constructed. Every
        /// statistics method passes it to CStatsManager, and TWS_GetUsers also passes it again to
        /// ReadMyUsers.
        /// </summary>
        public string connectionString = CContext.Settings["StatsConnectionString"];

        [WebMethod]
        public CUsers[] TWS_GetUsers()
        {
            // An exception from construction or from the read is logged and becomes a null reply
            // for the caller.
            try
            {
                CStatsManager lobjStatsManager = new CStatsManager(connectionString);
                return lobjStatsManager.ReadMyUsers(connectionString);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public CStatsData[] TWS_GetStats(string tokenGuid, string timeStart, string timeEnd, string usersGuid,
                                         string groupGuid, int callType, int userType, string contactGuid,
                                         string groupBy, string domainGuid , string userGuid)
        {
            try
            {
                CLogger.Info("start");
                // This constructor takes the caller's token as well as the connection string;
                // getUsersStatsV4 calls it with an empty token.
                CStatsManager lobjStatsManager = new CStatsManager(tokenGuid, connectionString);
                CStatsData[] larrayStats = null;
                // Arguments go through unchanged, in the same order as this web method's
                // parameters.
                larrayStats = lobjStatsManager.getStats(timeStart,
                                                        timeEnd,
                                                        usersGuid,
                                                        groupGuid, callType,
                                                        userType,
                                                        contactGuid,
                                                        groupBy,
                                                        domainGuid,
                                                        userGuid);
                CLogger.Info("end");
                return larrayStats;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public string TWS_GetStatsInFile(string fileName, string content)
        {
            try
            {
                // This is the physical Database folder. TWS_DeleteFile maps the same name, so a
                // file written here can later be deleted there.
                string baseDirectory = Server.MapPath("Database");
                string vlocalProjectPath = HttpContext.Current.Request.ApplicationPath;
                // With true, GetPreamble returns the three-byte UTF-8 byte order mark, which is
                // written ahead of the content.
                UTF8Encoding lobjUTF8 = new UTF8Encoding(true);
                byte[] preamble = lobjUTF8.GetPreamble();
                // GetPathInFolder throws for a name that resolves outside the folder, and it does
                // so before the extension check runs.
                string lstrFilePath = GetPathInFolder(baseDirectory, fileName);
                string lstrExtension = System.IO.Path.GetExtension(lstrFilePath).ToLowerInvariant();
                string[] larrayBlocked = new string[] { ".aspx", ".asmx", ".ashx", ".asax", ".ascx", ".asp", ".axd", ".config", ".cshtml", ".vbhtml", ".svc", ".master", ".cer", ".shtml", ".shtm", ".stm", ".php", ".exe", ".dll", ".bat", ".cmd", ".rem", ".soap", ".xamlx", ".cs", ".vb" };
                // The extension of the resolved path is lowercased before the lookup, so
                // "Report.ASPX" is rejected as ".aspx". A name with no extension gives "" and
                // passes.
                if (Array.IndexOf(larrayBlocked, lstrExtension) >= 0)
                {
                    throw new ArgumentException("File type is not allowed in the Database folder.", "fileName");
                }
                // File.Create overwrites an existing file of the same name. The second argument is
                // only a buffer size built from the character count, not from the byte count.
                using (System.IO.FileStream fs = System.IO.File.Create(lstrFilePath, content.Length + preamble.Length))
                {
                    // GetBytes does not emit the preamble, so the list joins the preamble and the
                    // body. For example, content "ab" writes five bytes.
                    byte[] info = new UTF8Encoding(true).GetBytes(content);
                    
                    System.Collections.Generic.List<byte> lobjContent = new System.Collections.Generic.List<byte>();
                    lobjContent.AddRange(preamble);
                    lobjContent.AddRange(info);

                    fs.Write(lobjContent.ToArray(), 0, lobjContent.Count);
                }
                string lstrRelativePath = @"http://[-ServerName-]/" + vlocalProjectPath + "/Database/" + fileName;

                CLogger.Info("url = " + lstrRelativePath);

                return lstrRelativePath;
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one calls Error without the second argument.
                CLogger.Error(ex);
                return null;
            }
        }

        [WebMethod]
        public int TWS_DeleteFile(string fileName)
        {
            try
            {
                string baseDirectory = Server.MapPath("Database");
                // File.Delete does not throw when the file is absent, so a missing name still
                // returns 0. A name outside the folder throws and returns -10.
                System.IO.File.Delete(GetPathInFolder(baseDirectory, fileName));
                return 0;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return -10;
            }
        }

        /// <summary>
        /// Returns the full path of fileName under baseDirectory or throws ArgumentException. The
        /// base always gets exactly one trailing separator, so "C:\site\Database" becomes
        /// "C:\site\Database\" and a sibling such as "C:\site\DatabaseOld\x" fails the prefix test.
        /// GetFullPath collapses ".." first, so "..\web.config" resolves to "C:\site\web.config"
        /// and is rejected. A rooted fileName replaces the base in Combine and fails the same way.
        /// An empty name resolves to the base without its separator and is rejected too.
        /// </summary>
        private static string GetPathInFolder(string baseDirectory, string fileName)
        {
            string lstrBase = System.IO.Path.GetFullPath(baseDirectory).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string lstrPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDirectory, fileName));
            // The comparison ignores case, so "c:\SITE\database\x" still matches the base.
            if (!lstrPath.StartsWith(lstrBase, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("File name must refer to a file inside the Database folder.", "fileName");
            }
            return lstrPath;
        }

        [WebMethod]
        public CStatsContact[] TWS_GetContactsStats(string userGuid)
        {
            try
            {
                // Only the connection string is passed here, with no token.
                CStatsManager lobjStatsManager = new CStatsManager(connectionString);
                return lobjStatsManager.getStatsContacts(userGuid);
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public CStatsData[] getUsersStatsV4(string userGuid, string timeStart, string timeEnd, int callType,
                                            int userType, string contactGuid, string groupBy)
        {
            try
            {
                // The token, group and domain are all empty. userGuid fills both the users list
                // and the final single-user argument.
                CStatsManager lobjStatsManager = new CStatsManager(string.Empty, connectionString);
                CStatsData[] larrayStats = null;
                larrayStats = lobjStatsManager.getStats(timeStart, timeEnd, userGuid, string.Empty, callType, userType,
                                                        contactGuid, groupBy, string.Empty, userGuid);
                
                return larrayStats;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }


        // FOR TESTING
        [WebMethod]
        public CStatsData[] getStatSample(string tokenGuid, string timeStart, string timeEnd, string usersGuid,
                                          string groupGuid, int callType, int userType, string contactGuid,
                                          string groupBy)
        {
            try
            {
                CStatsManager lobjStatsManager = new CStatsManager(tokenGuid, connectionString);
                CStatsData[] larrayStats = null;

                // The time, users and group arguments are ignored here. The call queries a fixed
                // 2007 range for three fixed user GUIDs joined with ";", through the shorter
                // getStats overload that has no domain or user arguments.
                larrayStats = lobjStatsManager.getStats("1/1/2007",
                                                        "31/12/2007",
                                                        "e96e1b5a-6eaa-48e1-95e4-704e7950b6df" + ";" +
                                                        "2F8080D7-9406-45dc-93A3-0B9904554242" + ";" +
                                                        "D5BCD418-6878-49d8-8B02-28798F90AE69",
                                                        string.Empty, callType, userType, contactGuid, groupBy);

                return larrayStats;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        // FOR TESTING
        [WebMethod]
        public CUsersData[] getUsersStatSample(string tokenGuid, string timeStart, string timeEnd, string usersGuid,
                                               string groupGuid, int callType, int userType, string contactGuid,
                                               string groupBy)
        {
            try
            {
                string strServerMapPath = Server.MapPath("Database");

                CStatsManager lobjStatsManager = new CStatsManager(tokenGuid, connectionString);

                CUsersData[] larrayStats = null;

                // Uses the same fixed range and user list as getStatSample, but calls
                // getStatsByUsers and returns CUsersData.
                larrayStats = lobjStatsManager.getStatsByUsers("1/1/2007",
                                                               "31/12/2007",
                                                               "e96e1b5a-6eaa-48e1-95e4-704e7950b6df" + ";" +
                                                               "2F8080D7-9406-45dc-93A3-0B9904554242" + ";" +
                                                               "D5BCD418-6878-49d8-8B02-28798F90AE69",
                                                               string.Empty, callType, userType, contactGuid, groupBy);

                return larrayStats;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

    }
}
