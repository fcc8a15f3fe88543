// Stand-in for the ASN.1 types of the VTI "TelCom" event (PopcV3.MODULEPOPC), outside code that cannot be had:
// plain values built by whoever plays the PBX's part, with the members the VTI device handler calls, in the
// property and the method form it uses. Codes (as the handler reads them):
//   telComType   0 update of a known call, 1 new call, 2 two calls of the device, 3 pickup, 128/129 supervision
//   telComStatus 0 cleared, 1 offering, 2 and 3 active, 8 pre-offering
//   Call.Status  0 released, 1 alerting, 2 active, 3 held, 4 rejected
//   RemoteUser.Status 0 none, 1 alerting, 2 answered, 3 holding, 4 forwarded
using System.Text;
using Daltatia.Asn1RT.Type;

namespace PopcV3.MODULEPOPC
{
    public class TelComArgument
    {
        readonly Com m_com1, m_com2;
        readonly Asn1EnumeratedType m_type, m_status, m_factel;
        readonly Asn1IntegerType m_refCCO;
        readonly DirectoryNumber m_directoryNumber;

        /// <param name="factelAction">The facility action the event reports done, if any.</param>
        public TelComArgument(int telComType, int telComStatus, int refCCO, string directoryNumber, Com com1, Com com2 = null, int? factelAction = null)
        {
            m_type = new Asn1EnumeratedType(telComType);
            m_status = new Asn1EnumeratedType(telComStatus);
            m_refCCO = new Asn1IntegerType(refCCO);
            m_directoryNumber = new DirectoryNumber(directoryNumber);
            m_com1 = com1;
            m_com2 = com2;
            m_factel = factelAction == null ? null : new Asn1EnumeratedType(factelAction.Value);
        }

        public Com Com1 => m_com1;
        public Com com1() => m_com1;
        public Com Com2 => m_com2;
        public Com com2() => m_com2;
        public bool HasCom2() => m_com2 != null;
        public object telComType() => m_type;
        public object telComStatus() => m_status;
        public Asn1IntegerType refCCO() => m_refCCO;
        public DirectoryNumber directoryNumber() => m_directoryNumber;
        public Asn1EnumeratedType factelAction() => m_factel;
    }

    /// <summary>
    /// A communication of the event: a call (or nothing).
    /// </summary>
    public class Com
    {
        readonly Call m_call;

        public Com(Call call) { m_call = call; }

        public bool IsComCall() => m_call != null;
        public object ComCall => m_call;
        public object comCall() => m_call;
    }

    public class Call
    {
        readonly RemoteUser m_remoteUser, m_remoteUser2;

        public Call(int status, RemoteUser remoteUser, RemoteUser remoteUser2 = null)
        {
            Status = status;
            m_remoteUser = remoteUser;
            m_remoteUser2 = remoteUser2;
        }

        public int Status { get; }
        public object remoteUser() => m_remoteUser;
        public object RemoteUser2 => m_remoteUser2;
        public RemoteUser remoteUser2() => m_remoteUser2;
    }

    public class RemoteUser
    {
        readonly DirectoryNumber m_directoryNumber;

        public RemoteUser(int status, string number)
        {
            Status = status;
            m_directoryNumber = new DirectoryNumber(number);
        }

        public int Status { get; }
        public int status() => Status;
        public DirectoryNumber directoryNumber() => m_directoryNumber;
    }

    public class DirectoryNumber
    {
        readonly Asn1OctetStringType m_internalNumber;

        public DirectoryNumber(string number) { m_internalNumber = new Asn1OctetStringType(number == null ? null : Encoding.ASCII.GetBytes(number)); }

        public object internalNumber() => m_internalNumber;
    }
}
