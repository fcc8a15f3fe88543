/*
 * Declares a two-value connection selector and two delegate types with the same
 * VTIMonitorEventArgs signature.
 */
namespace Telvirex.TWS.Server.VTI;

public enum EConnectionNumber
{
    Connection1,
    Connection2
}

public delegate void VTIMonitorEventCallBack(object sender, VTIMonitorEventArgs e);

public delegate void VTIMonitorEventHandler(object sender, VTIMonitorEventArgs e);
