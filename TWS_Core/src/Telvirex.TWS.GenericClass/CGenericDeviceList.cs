using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Telvirex.TWS.GenericClass
{
    /// <summary>
    /// The devices of a provider.
    /// </summary>
    public interface IGenericDeviceList
    {
        void Add(object newDev);

        bool AddSupervisor(string szApp, string szDevice, string szIpClient, int iPort, int iAlertType);
    }

    /// <summary>
    /// The devices of a provider (each entry's key and value are the device, so two devices may have the same
    /// number), and the supervisors that follow them: applications of clients (address, port) told of a
    /// device's calls with an alert type.
    /// </summary>
    [Serializable]
    public class CGenericDeviceList : Hashtable
    {
        public readonly List<(string App, string Device, string IpClient, int Port, int AlertType)> Supervisors = new List<(string, string, string, int, int)>();

        public CGenericDeviceList()
        {
        }

        protected CGenericDeviceList(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public void Add(object newDev)
        {
            lock (this)
                this[newDev] = newDev;
        }

        /// <summary>
        /// Adds a supervisor of the device; false when no device of that number is in the list.
        /// </summary>
        public bool AddSupervisor(string szApp, string szDevice, string szIpClient, int iPort, int iAlertType)
        {
            lock (this)
            {
                if (!Values.OfType<CGenericDevice>().Any(device => device.m_Device == szDevice))
                    return false;
                Supervisors.Add((szApp, szDevice, szIpClient, iPort, iAlertType));
                return true;
            }
        }
    }
}
