using Telvirex.TWS.GenericClass;

namespace EvlaNex
{
    public partial class CContactsController
    {
        /// <summary>
        /// Where the contacts' presence events go: the event server.
        /// </summary>
        public CEventsController GetEventsController()
        {
            return CEventsController.Instance;
        }
    }
}
