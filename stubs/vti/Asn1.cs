// Stand-in for the ASN.1 run-time types (Daltatia.Asn1RT) of the VTI protocol stack, outside code that cannot be
// had: plain values with the members the VTI device handler reads.
namespace Daltatia.Asn1RT.Type
{
    public class Asn1EnumeratedType
    {
        public Asn1EnumeratedType(int value) { IntValue = value; }

        public int IntValue { get; }
    }

    public class Asn1IntegerType
    {
        public Asn1IntegerType(int value) { IntValue = value; }

        public int IntValue { get; }

        public string PrintableValue => IntValue.ToString();
    }

    public class Asn1OctetStringType
    {
        public Asn1OctetStringType(byte[] value) { ByteArrayValue = value; }

        public byte[] ByteArrayValue { get; }
    }
}
