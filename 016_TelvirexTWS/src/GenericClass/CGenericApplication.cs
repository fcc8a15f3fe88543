/*
 * Bundles a generic monitor and a generic event provider into one application object. The
 * constructor takes both and stores them in public fields for other code to use.
 */
using Telvirex.TWS.Database;
using Telvirex.TWS.GenericServicesClass;
using Telvirex.TWS.Logger;
using TWS.GenericClass;
using TWS_Constants;

namespace Telvirex.TWS.GenericClass
{
    public class CGenericApplication
    {
        public IGenericMonitor m_genericMonitor;
        public IGenericEventProvider m_genericEventProvider;

        public CGenericApplication(IGenericMonitor genericMonitor, IGenericEventProvider genericEventProvider)
        {
            m_genericMonitor = genericMonitor;
            m_genericEventProvider = genericEventProvider;
        }
    }
}
