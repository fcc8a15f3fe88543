using System;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// A connection as a supervisor sees it, sent in supervision events.
    /// </summary>
    public class CGenericConnectionSupervision : CGenericConnection
    {
        public CGenericConnectionSupervision() { }

        public CGenericConnectionSupervision(ref CGenericConnection genericConnection) : base(ref genericConnection) { }
    }
}
