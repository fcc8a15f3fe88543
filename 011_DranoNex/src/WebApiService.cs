using System.ServiceProcess;
using TWS_Context;
using TWS_Logger;
using Microsoft.Owin.Hosting;
using System.Runtime.InteropServices;

namespace DranoNex
{
    public class WebApiService : ServiceBase
    {
        /// <summary>
        /// Holds the HTTP host started in OnStart; disposing it in OnStop shuts that listener down.
        /// </summary>
        private System.IDisposable server = null;
        private System.IDisposable https_server = null;
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// Placeholder defaults only; OnStart always overwrites both addresses from CContext.Ports
        /// before either host starts.
        /// </summary>
        private string baseAddress = "http://*:9005/";
        private string httpsAddress = "https://*:9015/";

        public WebApiService()
        {
            InitializeComponent();
        }

        [DllImport("kernel32.dll")]
        static extern bool AllocConsole();

        protected override void OnStart(string[] args)
        {
            // Ports come from shared configuration keyed by the enum member's name, so the key
            // text must match that name exactly.
            baseAddress = string.Format("http://*:{0}/", CContext.Ports[EPortsName.port_iisapi.ToString()]);
            httpsAddress = string.Format("https://*:{0}/", CContext.Ports[EPortsName.port_iisapi_ssl.ToString()]);

            // string.Format always yields a non-empty address, so as written this check passes and
            // both hosts are started.
            if (!string.IsNullOrWhiteSpace(baseAddress))
            {
                CLogger.Info("Service Started at: {0}", baseAddress);
                System.Console.WriteLine("Service Started at: {0}", baseAddress);
                // Both hosts use the same OwinStartUp, so HTTP and HTTPS serve the same API
                // pipeline.
                server = WebApp.Start<OwinStartUp>(url: baseAddress);
            }

            if (!string.IsNullOrWhiteSpace(httpsAddress))
            {
                CLogger.Info("Service Started at: {0}", httpsAddress);
                System.Console.WriteLine("Service Started at: {0}", httpsAddress);
                // If this start throws, the HTTP host above is already running and stays assigned
                // to server.
                https_server = WebApp.Start<OwinStartUp>(url: httpsAddress);
            }
        }

        protected override void OnStop()
        {
            // server is only set when OnStart reached its HTTP start, so OnStop relies on OnStart
            // having run first.
            server.Dispose();
            https_server?.Dispose();
        }

        /// <summary>
        /// This method allows your process to be started from Visual Studio for debugging. It is not
        /// intended for production use.
        /// </summary>
        internal void TestStartup(string[] args)
        {
            // Runs the same startup path as the service control manager, so console and service
            // modes share configuration and ports.
            OnStart(args);
        }

        /// <summary>
        /// This method allows Visual Studio to terminate your process gracefully when debugging.It is not
        /// intended for production use.  If you need to cleanup on process exit, please do so in the OnStop()
        /// method.
        /// </summary>
        internal void TestStop()
        {
            OnStop();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources
        /// should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

        #endregion
    }
}
