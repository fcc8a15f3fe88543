/*
 * Runs the web API service either in a console, started directly and stopped when a line is
 * entered, or under the Windows service control manager. An exception from either path is logged,
 * printed and held until a line is read, so the console stays open.
 */
using System;
using System.ServiceProcess;
using TWS_Logger;
using System.Runtime.InteropServices;

namespace DranoNex
{
    static class Program
    {
        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                if (Environment.UserInteractive)
                {
                    WebApiService testService = new WebApiService();
                    testService.TestStartup(args);

                    // Blocks here while the started hosts serve requests; pressing Enter triggers
                    // shutdown.
                    Console.ReadLine();
                    testService.TestStop();
                }
                else
                {
                    ServiceBase[] ServicesToRun;
                    ServicesToRun = new ServiceBase[]
                    {
                    new WebApiService()
                    };
                    ServiceBase.Run(ServicesToRun);
                }
            }
            catch (Exception e)
            {

                CLogger.Error(e);
                Console.WriteLine(e);
                Console.ReadLine();
            }



        }
    }
}
