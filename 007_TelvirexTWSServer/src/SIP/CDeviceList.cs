using System;
using System.Collections;
using Telvirex.TWS.GenericClass;
using TWS_Constants;

namespace Telvirex.TWS.Server.SIP
{
	/// <summary>
	/// Summary description for DeviceList.
	/// </summary>
	[Serializable]
	public class CDeviceList : CGenericDeviceList, IGenericDeviceList
	{

		#region Constructor
		public CDeviceList()
		{
		}
		#endregion

		public void Add(Device newDev)
		{
			base.Add(newDev);
		}


		#region IGenericDeviceList Members

		void IGenericDeviceList.Add(object newDev)
		{
			// This overload accepts any object, unlike the typed Add, so nothing here stops a
			// non-Device from entering the list.
			base.Add(newDev);
		}

		bool IGenericDeviceList.AddSupervisor(string szApp, string szDevice, string szIpClient, int iPort, int iAlertType)
		{
			return base.AddSupervisor(szApp, szDevice, szIpClient, iPort, iAlertType);
		}

		/// <summary>
		/// createDevice création device par numéro
		/// </summary>
		/// <param name="szDevice">The sz device.</param>
		/// <param name="genericApplication">Application with manage device creation by application.</param>
		public IGenericDevice createDevice(
			string szDevice, 
			TWS_Database.CDomain domain, 
			EServiceDeviceType deviceType, 
			ref CGenericApplication genericApplication)
		{
			IGenericDevice device = new Device(szDevice, domain, deviceType, ref genericApplication);
			// Each factory adds the new device before returning it, so callers must not add the
			// result again.
			base.Add(device);
			return device;
		}


		/// <summary>
		/// createDevice création device par numéro
		/// </summary>
		/// <param name="phoneQueue">The phone queue.</param>
		/// <param name="genericApplication">Application with manage device creation by application.</param>
		public IGenericDevice createDevice(
			TWS_Database.CPhoneQueue phoneQueue,
			TWS_Database.CDomain domain, 
			ref CGenericApplication genericApplication)
		{
			IGenericDevice device = new Device(phoneQueue,domain, ref genericApplication);
			base.Add(device);
			return device;
		}


		/// <summary>
		/// createDevice création device par numéro
		/// </summary>
		/// <param name="user">The contact.</param>
		/// <param name="device">The device.</param>
		/// <param name="genericApplication">Application with manage device creation by application.</param>
		public IGenericDevice createDevice(
			TWS_Database.CContact user,
			TWS_Database.CDevice device,
		TWS_Database.CDomain domain, 
			ref CGenericApplication genericApplication)
		{
			IGenericDevice newDevice = new Device(user, device, domain, ref genericApplication);
			base.Add(newDevice);
			return newDevice;
		}


		/// <summary>
		/// Gets the genericdevice.
		/// </summary>
		/// <param name="deviceNumber">The device number.</param>
		public IGenericDevice GetByDeviceNumber(string deviceNumber)
		{
			IGenericDevice genericDevice = null;
			// The lock is on this instance, so writers must lock the same object for the scan to
			// see a consistent list.
			lock (this)
			{
				// Every entry is scanned and the last match wins, so with duplicate numbers the
				// most recently enumerated device is returned; null comes back when nothing
				// matches.
				foreach (DictionaryEntry entry in this)
				{
					// The cast assumes every stored value is a Device; an entry of another type
					// added through the object overload would throw InvalidCastException here.
					if (((Device)entry.Value).m_Device == deviceNumber)
						genericDevice = ((Device)entry.Value);
				}
			}
			return genericDevice;
		}
		#endregion

	}
}
