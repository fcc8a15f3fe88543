/*
 * Returns configuration data read from the folder named by CContext.ConfigPath. It serves the path
 * itself, two fixed XML files as raw text, and any file inside the folder's TWS_Alerter subfolder.
 * The first three methods log errors and return null. The alerter method has no try, so its errors
 * reach the SOAP caller.
 */
using System;
using System.Web;
using System.Web.Services;
using TWS_Context;
using TWS_Logger;

namespace TWS_V3WebSvc
{
    /// <summary>
    /// Description résumée de TWS_Configuration
    /// </summary>
    [WebService(Namespace = "http://telvirex.fr/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class TWS_ConfigurationWebSvc : System.Web.Services.WebService
    {

        [WebMethod]
        public string TWS_GetConfigPath()
        {
            try
            {
                return CContext.ConfigPath;
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public string TWS_GetAdminMenu()
        {
            try
            {
                // The file is returned as raw text without parsing; a missing file throws, is
                // logged, and gives null.
                return System.IO.File.ReadAllText(CContext.ConfigPath + System.IO.Path.DirectorySeparatorChar + @"AdminMenu.xml");
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public string TWS_GetVersion()
        {
            try
            {
                return System.IO.File.ReadAllText(CContext.ConfigPath + System.IO.Path.DirectorySeparatorChar + @"version.xml");
            }
            catch (Exception ex)
            {
                CLogger.Error(ex, true);
                return null;
            }
        }

        [WebMethod]
        public string TWS_GetAlerterContent(string xmlFile)
        {
            // GetFullPath keeps the trailing separator, so the prefix test below cannot match a
            // sibling folder whose name merely starts with TWS_Alerter.
            var alerterFolder = System.IO.Path.GetFullPath(CContext.ConfigPath + System.IO.Path.DirectorySeparatorChar + "TWS_Alerter" + System.IO.Path.DirectorySeparatorChar);
            // Resolving the combined path removes any ".." segments before the check.
            var filePath = System.IO.Path.GetFullPath(alerterFolder + xmlFile);
            // A name such as ..\version.xml resolves above the folder and is refused. The
            // comparison ignores case.
            if (!filePath.StartsWith(alerterFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("The requested file is outside the alerter folder.");
            }
            // Reached only for paths inside the alerter folder; a missing file throws straight to
            // the caller.
            return System.IO.File.ReadAllText(filePath);
        }
    }
}
