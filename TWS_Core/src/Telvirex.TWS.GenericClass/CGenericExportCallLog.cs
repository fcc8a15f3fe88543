using System;
using System.Collections.Generic;
using System.IO;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// Hands each saved call log to the export plug-ins: the assemblies in the ExportCallLog folder of
    /// the configuration path, each loaded once (through a Loader) when the first call log is exported.
    /// </summary>
    public class CGenericExportCallLog
    {
        public static CGenericExportCallLog Instance { get; } = new CGenericExportCallLog();

        readonly Lazy<List<Loader>> m_loaders = new Lazy<List<Loader>>(LoadPlugins);

        static List<Loader> LoadPlugins()
        {
            var loaders = new List<Loader>();
            string folder = Path.Combine(CContext.ConfigPath, "ExportCallLog");
            if (!Directory.Exists(folder))
                return loaders;
            foreach (string path in Directory.GetFiles(folder, "*.dll"))
            {
                try
                {
                    var loader = new Loader();
                    loader.LoadAssembly(path);
                    loaders.Add(loader);
                }
                catch (Exception e)
                {
                    CLogger.ErrorLog(path, e);
                }
            }
            return loaders;
        }

        public void Export(CCallHistory callHistory, object element)
        {
            foreach (Loader loader in m_loaders.Value)
                loader.Export(callHistory, element);
        }
    }
}
