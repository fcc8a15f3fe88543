/*
 * Pairs a long id with an untyped response object, both passed to the constructor.
 */
namespace Telvirex.TWS.Server
{
    public class CResponseQueue
    {
        public long id;
        public object response;
        public CResponseQueue(long _id, object _response)
        {
            id = _id;
            response = _response;
        }
    }
}
