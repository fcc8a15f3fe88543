/*
 * Keeps the SIP provider it was built with and a thread-safe map from string keys to call queue
 * engines. Exceptions go to the logger, prefixed with that provider's host. The constructor
 * catches any exception raised while setting these fields and logs it instead of rethrowing, so
 * construction itself does not fail.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_GenericClass;
using TWS_GenericServicesClass;
using TWS_Interfaces;
using TWS_Logger;
using TWS_Sockets;
using Newtonsoft.Json;

namespace Telvirex.TWS.Server.SIP
{
    public class CQueuesProvider
    {
        private CSIPProvider m_provider;
        /// <summary>
        /// ConcurrentDictionary lets several threads add or remove engines without an outer lock.
        /// </summary>
        private ConcurrentDictionary<string, CCallQueueEngine> CallInQueues = null;

        public CQueuesProvider(CSIPProvider myProvider)
        {
            try
            {
                m_provider = myProvider;
                CallInQueues = new ConcurrentDictionary<string, CCallQueueEngine>();
            }
            catch (Exception ex)
            {
                CLogger.Error(ex);
                // The null-conditional m_provider?.host lets logging proceed with a null host
                // instead of throwing when no provider was assigned.
                CLogger.ErrorLog("", ex, "({0})->Exception : \n{1}\n{2}\n{3}", true, m_provider?.host, ex.Message, ex.Source, ex.StackTrace);
            }
        }

        /// <summary>
        /// Records each failure twice: a short entry with the host, source and message, and an
        /// ErrorLog entry that also carries the exception's source and stack trace.
        /// </summary>
        void writeException(Exception ex, string source)
        {
            CLogger.Error(ex, "({0})->" + source + "->Exception: {1}", m_provider?.host, ex.Message);
            CLogger.ErrorLog("", ex, "({0})->" + source + "->Exception: {1}\n{2}\n{3}", true, m_provider?.host, ex.Message, ex.Source, ex.StackTrace);
        }

        //############################################################
        public void Login()
        {

        }

        public void Stop()
        {

        }
        //############################################################
        public void Start()
        {
        }


        //############################################################
        public async Task<EError> ASTARIQueueDivertCall(string connectionId, String device, string szTo)
        {
            return EError.SUCCESS;
        }


    }
}
