/*
 * Loads a plug-in assembly and calls into it as a remotable object. LoadAssembly must run first,
 * because ExecuteStaticMethod and Export both use the assembly it stores. Export creates one
 * IGenericExportCallLog from the assembly on first use, caches it and runs its export on a
 * background task.
 */
using System;
using System.Linq;
using System.Reflection;
using TWS_Database;
using TWS_Interfaces;
using TWS_Logger;

namespace Telvirex.TWS.GenericClass
{
    internal class Loader : MarshalByRefObject
    {
        private Assembly _assembly;
        private IGenericExportCallLog _genericExportCallLog;

        /// <summary>
        /// Returning null gives the remoting lease no expiry, so the proxy stays usable while the
        /// domain lives.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void LoadAssembly(string path)
        {
            // Reads the assembly identity from the file and loads by that identity.
            _assembly = Assembly.Load(AssemblyName.GetAssemblyName(path));
        }

        public object ExecuteStaticMethod(string typeName, string methodName, params object[] parameters)
        {
            return _assembly.GetType(typeName).GetMethod(methodName, BindingFlags.Static | BindingFlags.Public).Invoke(null, parameters);
        }

        private IGenericExportCallLog getGenericReader()
        {
            if(_genericExportCallLog == null)
            {
                // First throws if no exported type implements the interface; later exports reuse
                // this instance.
                Type type = _assembly.GetExportedTypes().First((Type u) => typeof(IGenericExportCallLog).IsAssignableFrom(u));
                _genericExportCallLog = (IGenericExportCallLog)Activator.CreateInstance(type);
            }
            return _genericExportCallLog;
        }

        public void Export(CCallHistory callHistory, object element)
        {
            try 
            {
                CLogger.Info("Export CallLog -> " + _assembly.GetName().Name);
                IGenericExportCallLog genericExportCallLog = getGenericReader();
                if(genericExportCallLog == null)
                {
                    CLogger.Warn("genericExportCallLog is null /!\\");
                }
                else
                {
                    CLogger.Info("Export CallLog -> Founded");
                    // Not awaited, so Export returns at once and task errors are only logged.
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            genericExportCallLog.Export(callHistory, element);
                        }
                        catch (Exception e)
                        {
                            CLogger.Error(e);
                        }
                    });
                }
            }
            catch(Exception exc)
            {
                CLogger.Error(exc);
            }
                
        }
    }
}
