using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// An event queued for a toolkit client (long polling): the head of a CGenericEvent, the payload in the
    /// subclass.
    /// </summary>
    [XmlInclude(typeof(CTLKCallEvent))]
    [XmlInclude(typeof(CTLKPresenceEvent))]
    [XmlInclude(typeof(CTLKConnectionSupervisionEvent))]
    [KnownType(typeof(CTLKCallEvent))]
    [KnownType(typeof(CTLKPresenceEvent))]
    [KnownType(typeof(CTLKConnectionSupervisionEvent))]
    public class CTLKGenericEvent
    {
        public string objectGuid;

        public string objectName;

        public string userGuid;

        public string eventType;
    }

    /// <summary>
    /// The calls of a call event.
    /// </summary>
    public class CTLKCallEvent : CTLKGenericEvent
    {
        public CGenericCCo[] genericCCOs;
    }

    /// <summary>
    /// The presences of a presence event.
    /// </summary>
    public class CTLKPresenceEvent : CTLKGenericEvent
    {
        public CGenericPresence[] genericPresences;
    }

    /// <summary>
    /// The connection of a call supervision event.
    /// </summary>
    public class CTLKConnectionSupervisionEvent : CTLKGenericEvent
    {
        public CGenericConnectionSupervision genericConnectionSupervision;
    }
}
