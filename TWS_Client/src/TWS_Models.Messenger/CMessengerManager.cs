using System;
using GalaSoft.MvvmLight.Messaging;
using Telvirex.TWS.GenericClass;
using TWS_Constants;
using TWS_Database;
using TWS_Models;

namespace TWS_Models.Messenger
{
    /// <summary>
    /// A channel of the client's messages, carried by MVVM Light's default messenger: each channel is
    /// its token, so receivers of one channel get none of another's messages.
    /// </summary>
    public abstract class CMessenger
    {
        public string Name { get; }

        protected CMessenger(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// A channel whose messages carry a T. The notification text of a message is the key it is sent
    /// under (a parameter name for PREFERENCECHANGED), null when there is none.
    /// </summary>
    public class CMessenger<T> : CMessenger
    {
        public CMessenger(string name) : base(name) { }

        public void Send() => Send(default(T));

        public void Send(T content, string notification = null)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new NotificationMessage<T>(content, notification), Name);
        }

        /// <summary>
        /// The receiver gets the notification text of each message.
        /// </summary>
        public void Receive(object recipient, Action<string> action)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<NotificationMessage<T>>(recipient, Name, m => action(m.Notification));
        }

        public void Receive(object recipient, Action<NotificationMessage<T>> action)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<NotificationMessage<T>>(recipient, Name, action);
        }

        /// <summary>
        /// The receiver gets only the messages sent under that key.
        /// </summary>
        public void Receive(object recipient, string notification, Action<NotificationMessage<T>> action)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<NotificationMessage<T>>(recipient, Name, m =>
            {
                if (m.Notification == notification)
                    action(m);
            });
        }

        /// <summary>
        /// Drops every receipt of this channel by the recipient.
        /// </summary>
        public void Unreceive(object recipient, Action<string> action)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister<NotificationMessage<T>>(recipient, Name);
        }
    }

    /// <summary>
    /// An event the servers sent the client: its message (a state, a text) and its kind.
    /// </summary>
    public class CServerEvent
    {
        public CServerEvent() { }

        public CServerEvent(string message, string type)
        {
            Message = message;
            Type = type;
        }

        public string Message { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// The client's message channels.
    /// </summary>
    public static class CMessengerManager
    {
        public static readonly CMessenger<string> CALLER_OPEN = new CMessenger<string>(nameof(CALLER_OPEN));
        public static readonly CMessenger<string> APPLICATIONS_FORCE_CLOSE_ALL = new CMessenger<string>(nameof(APPLICATIONS_FORCE_CLOSE_ALL));
        public static readonly CMessenger<string> LANGUAGECHANGED = new CMessenger<string>(nameof(LANGUAGECHANGED));
        public static readonly CMessenger<CServerEvent> GENERICEVENT_SERVER = new CMessenger<CServerEvent>(nameof(GENERICEVENT_SERVER));
        public static readonly CMessenger<object> STATS_OPEN = new CMessenger<object>(nameof(STATS_OPEN));
        public static readonly CMessenger PRATTLEWINDOW_OPEN = new CMessenger<object>(nameof(PRATTLEWINDOW_OPEN));
        public static readonly CMessenger<CMiniParameter> PREFERENCECHANGED = new CMessenger<CMiniParameter>(nameof(PREFERENCECHANGED));
        public static readonly CMessenger<EComputerDeviceType> COMPUTERDEVICE_CHANGED = new CMessenger<EComputerDeviceType>(nameof(COMPUTERDEVICE_CHANGED));
        public static readonly CMessenger<string> SEND_SOUND_FILE = new CMessenger<string>(nameof(SEND_SOUND_FILE));
        public static readonly CMessenger<CGenericQueueConnection> RELATIONCALL_SEARCHONCALLINCALLQUEUE = new CMessenger<CGenericQueueConnection>(nameof(RELATIONCALL_SEARCHONCALLINCALLQUEUE));
        public static readonly CMessenger<string> OUTLOOKCONTACTOPEN = new CMessenger<string>(nameof(OUTLOOKCONTACTOPEN));
        public static readonly CMessenger<CResult> SOFTPHONE_STATES = new CMessenger<CResult>(nameof(SOFTPHONE_STATES));
        public static readonly CMessenger<string> INIT_SOFTPHONE = new CMessenger<string>(nameof(INIT_SOFTPHONE));
        public static readonly CMessenger<CGenericCCo[]> GENERICEVENT_CALL = new CMessenger<CGenericCCo[]>(nameof(GENERICEVENT_CALL));
        public static readonly CMessenger<string> SOFTPHONE_PLAINMESSAGE = new CMessenger<string>(nameof(SOFTPHONE_PLAINMESSAGE));
        public static readonly CMessenger<string> SOFTPHONE_MUTED_EVENT = new CMessenger<string>(nameof(SOFTPHONE_MUTED_EVENT));
        public static readonly CMessenger<string> SOFTPHONE_UNMUTED_EVENT = new CMessenger<string>(nameof(SOFTPHONE_UNMUTED_EVENT));
        public static readonly CMessenger<CHeadsetEvent> HEADSET_EVENT = new CMessenger<CHeadsetEvent>(nameof(HEADSET_EVENT));
    }
}
