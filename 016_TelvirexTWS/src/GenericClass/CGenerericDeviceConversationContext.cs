/*
 * Groups one generic device with one generic connection. Both public fields are set once, in the
 * constructor.
 */
namespace Telvirex.TWS.GenericClass
{  
    public class CGenerericDeviceConversationContext
    {
        public CGenericDevice m_genericDevice;
        public CGenericConnection m_genericConnexion;

        /// <summary>
        /// The ref parameters are only read, so later reassigning the caller's variables leaves the
        /// stored fields unchanged.
        /// </summary>
        public CGenerericDeviceConversationContext(ref CGenericDevice genericDevice, ref CGenericConnection genericConnexion)
        {
            m_genericDevice = genericDevice;
            m_genericConnexion = genericConnexion;
        }
    }
}
