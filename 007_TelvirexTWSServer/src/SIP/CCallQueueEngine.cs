/*
 * Stores the SIP provider it is given and, on construction, looks up one phone queue record in the
 * context database. Start and End each hand an async delegate to the thread pool and return at
 * once without waiting for it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using TWS_Constants;
using TWS_Context;
using TWS_Database;
using TWS_Logger;

namespace Telvirex.TWS.Server.SIP
{
    public class CCallQueueEngine {
        private CSIPProvider m_provider = null;
        private string m_queueId = null;
        private CPhoneQueue m_queue = null;

        public CCallQueueEngine(CSIPProvider myProvider) {
            m_provider = myProvider;
            // FirstOrDefault leaves m_queue null when no CPhoneQueue row has a Guid equal to
            // m_queueId at this moment.
            m_queue = TWS_Context.CContext.Database.Queryable<CPhoneQueue>().Where(q=>q.Guid == m_queueId).FirstOrDefault();
        }

        public  void Start() {
            Task.Run(async () =>
            {
                return;
            });
        }

        public void End() {
            Task.Run(async () =>
            {
                return;
            });
        }
    }
}
