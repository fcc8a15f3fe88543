using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using Telvirex.TWS.GenericClass;
using TWS_Database;
using TWS_Models.Interfaces;

namespace TWS_Models
{
    /// <summary>
    /// A contact as the client shows it: the stored contact it wraps.
    /// </summary>
    public class CContactBase : ObservableObject
    {
        public CContact Contact { get; set; }

        public string Guid => Contact?.Guid;

        public CContact GetContact() => Contact;
    }

    /// <summary>
    /// A history entry: a stored document (a call, a message) with the contact it is with.
    /// </summary>
    public class CDocumentExt : ITwsDisplay
    {
        public CContact Contact { get; set; }
        public CDocument Document { get; set; }
        public bool IsFold { get; set; }
    }

    /// <summary>
    /// The header of one of the client's lists.
    /// </summary>
    public class CHeaderList : ITwsDisplay
    {
        public string Name { get; set; }
        public bool IsFold { get; set; }
    }

    /// <summary>
    /// A call queue as the client shows it, with the calls waiting in it.
    /// </summary>
    public class CPhoneQueueExt
    {
        public CPhoneQueue PhoneQueue { get; set; }
        public ObservableCollection<CQueueWaitingContacts> WaitingContacts { get; set; } = new ObservableCollection<CQueueWaitingContacts>();
    }

    /// <summary>
    /// A call waiting in a queue.
    /// </summary>
    public class CQueueWaitingContacts
    {
        public CGenericQueueConnection Connection { get; set; }
    }

    /// <summary>
    /// The client's built-in sounds.
    /// </summary>
    public enum DefaultSound
    {
        DTMF_0, DTMF_1, DTMF_2, DTMF_3, DTMF_4, DTMF_5, DTMF_6, DTMF_7, DTMF_8, DTMF_9, DTMF_Star, DTMF_Sharp
    }

    /// <summary>
    /// An audio output or input device of the computer.
    /// </summary>
    public class CSoundDeviceInfo
    {
        public string Guid { get; set; }
    }
}

namespace TWS_Models.Structs
{
    /// <summary>
    /// A DTMF key: the character it sends.
    /// </summary>
    public struct SDtmf
    {
        public char Key { get; }

        public SDtmf(char key) { Key = key; }

        public static readonly SDtmf DTMF_0 = new SDtmf('0');
        public static readonly SDtmf DTMF_1 = new SDtmf('1');
        public static readonly SDtmf DTMF_2 = new SDtmf('2');
        public static readonly SDtmf DTMF_3 = new SDtmf('3');
        public static readonly SDtmf DTMF_4 = new SDtmf('4');
        public static readonly SDtmf DTMF_5 = new SDtmf('5');
        public static readonly SDtmf DTMF_6 = new SDtmf('6');
        public static readonly SDtmf DTMF_7 = new SDtmf('7');
        public static readonly SDtmf DTMF_8 = new SDtmf('8');
        public static readonly SDtmf DTMF_9 = new SDtmf('9');
        public static readonly SDtmf DTMF_Star = new SDtmf('*');
        public static readonly SDtmf DTMF_Sharp = new SDtmf('#');
    }
}
