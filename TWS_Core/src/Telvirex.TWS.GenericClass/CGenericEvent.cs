using System;
using TWS_Constants;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// An event of the event server: who it is for (userGuid), what it is about (objectGuid, objectName) and
    /// one payload: call (CCos), call supervision, presences, server state or message. On the wire it is the
    /// XML of CGenericEventSerializer, one message per frame. Receivers skip events whose objectName is null.
    /// </summary>
    public class CGenericEvent
    {
        /// <summary>The eventType of a CGenericMessageEvent (EEventType has no member for it).</summary>
        public const string MESSAGE_EVENT = "MessageEvent";

        /// <summary>The name of the object, such as a device number; "" when none.</summary>
        public string objectName;

        /// <summary>The guid of the object, such as a device, a contact or the token a message is for.</summary>
        public string objectGuid;

        /// <summary>The user the event is for.</summary>
        public string userGuid;

        /// <summary>An EEventType name, or MESSAGE_EVENT.</summary>
        public string eventType;

        public DateTime creationDate;

        public CGenericCCo[] genericCallEvent;

        public CGenericConnectionSupervision genericCallSupervisionEvent;

        public CGenericPresence[] genericPresenceEvent;

        public CGenericServerEvent genericServerEvent;

        public CGenericMessageEvent genericMessageEvent;

        public CGenericEvent()
        {
            creationDate = DateTime.Now;
        }

        /// <summary>
        /// A presence event (eventType PresenceEvent) for a user.
        /// </summary>
        public CGenericEvent(EEventType eventType, string objectGuid, string userGuid, string objectName, CGenericPresence[] presences) : this()
        {
            this.eventType = eventType.ToString();
            this.objectGuid = objectGuid;
            this.userGuid = userGuid;
            this.objectName = objectName;
            genericPresenceEvent = presences;
        }

        /// <summary>
        /// A message event (eventType MESSAGE_EVENT) for a user.
        /// </summary>
        public CGenericEvent(string userGuid, string objectGuid, string objectName, CGenericMessageEvent messageEvent) : this()
        {
            eventType = MESSAGE_EVENT;
            this.userGuid = userGuid;
            this.objectGuid = objectGuid;
            this.objectName = objectName;
            genericMessageEvent = messageEvent;
        }
    }
}
