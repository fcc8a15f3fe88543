/*
 * Holds one queued device request: an id, the target device, an optional action, an AutoResetEvent
 * for signalling completion, and a field for an untyped response.
 */
namespace Telvirex.TWS.Server
{
    public class CRequestQueue
    {
        public long id;
        public System.Threading.AutoResetEvent CompletionEvent;
        public Telvirex.TWS.GenericClass.CGenericDevice device;
        public TWS_Constants.EDeviceAction action;
        public bool waitResponse;
        public object response;
        /// <summary>
        /// Leaves action at its enum default value and response null, and sets waitResponse to
        /// false.
        /// </summary>
        public CRequestQueue(long _id, Telvirex.TWS.GenericClass.CGenericDevice _device, System.Threading.AutoResetEvent _evt)
        {
            id = _id;
            CompletionEvent = _evt;
            device = _device;
            waitResponse = false;
        }
        /// <summary>
        /// This is the only constructor that can set waitResponse to true, and action keeps its
        /// default.
        /// </summary>
        public CRequestQueue(long _id, Telvirex.TWS.GenericClass.CGenericDevice _device, System.Threading.AutoResetEvent _evt, bool _waitResponse)
        {
            id = _id;
            CompletionEvent = _evt;
            device = _device;
            waitResponse = _waitResponse;
        }
        /// <summary>
        /// This is the only constructor that sets action.
        /// </summary>
        public CRequestQueue(long _id, Telvirex.TWS.GenericClass.CGenericDevice _device, System.Threading.AutoResetEvent _evt, TWS_Constants.EDeviceAction _action)
        {
            id = _id;
            CompletionEvent = _evt;
            device = _device;
            action = _action;
            waitResponse = false;
        }
    }
}
