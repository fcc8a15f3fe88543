// Stand-in for the monitor events of the VTI protocol stack, outside code that cannot be had.
using System;

namespace Telvirex.TWS.Server.VTI
{
    public class VTIMonitorEventArgs : EventArgs
    {
    }
}
