/*
 * Keeps a server-side collection of Device objects on top of the generic device list. Each
 * createDevice overload builds a Device from a different source (a name with a service type, a
 * contact with its device record, or a phone queue), adds it to the base list and returns it.
 * Lookup by number walks the stored entries while locking the list itself. The explicit interface
 * members pass straight through to the base class.
 */
using System;
using System.Collections;

using Telvirex.TWS.GenericClass;
using TWS_Database;
using TWS_Constants;

namespace Telvirex.TWS.Server.AST
{
  [Serializable]
  public class CDeviceList : CGenericDeviceList, IGenericDeviceList
  {
    public CDeviceList()
      : base()
    {
    }

    public void Add(Device newDev)
    {
      base.Add(newDev);
    }

    /// <summary>
    /// Méthode pour ajouter un matériel à la liste.
    /// </summary>
    public IGenericDevice createDevice(string szDevice, CDomain domain, EServiceDeviceType deviceType, ref CGenericApplication genericApplication)
    {
      // genericApplication is passed by reference, so the Device constructor can reassign the
      // caller's variable.
      Device mynewDev = new Device(szDevice, domain, deviceType, ref genericApplication);
      //Ajoute le Device dans la Liste
      Add(mynewDev);
      
      return mynewDev;
    }

    /// <summary>
    /// Méthode pour ajouter un matériel à la liste.
    /// </summary>
    public IGenericDevice createDevice(CContact user, CDevice device, CDomain domain, ref CGenericApplication genericApplication)
    {
      IGenericDevice mynewDev = new Device(user, device, domain, ref genericApplication);
      base.Add(mynewDev);
      return mynewDev;
    }

    public IGenericDevice createDevice(CPhoneQueue phoneQueue, CDomain domain, ref CGenericApplication genericApplication)
    {
      IGenericDevice mynewDev = new Device(phoneQueue, domain, ref genericApplication);
      base.Add(mynewDev);
      return mynewDev;
    }

    public IGenericDevice GetByDeviceNumber(string deviceNumber)
    {
      IGenericDevice toCheck = null;
      lock (this)
      {
        foreach (DictionaryEntry memberEntry in this)
        {
          // Every stored value must be a Device, or this cast throws. The loop does not stop at a
          // match, so the last matching entry is returned, and null is returned when nothing
          // matches.
          if (((Device)memberEntry.Value).m_Device == deviceNumber)
          {
            toCheck = (Device)memberEntry.Value;
          }
        }
      }
      return toCheck;
    }

    void IGenericDeviceList.Add(object newDev)
    {
      base.Add(newDev);
    }


    bool IGenericDeviceList.AddSupervisor(string szApp, string szDevice, string szIpClient, Int32 iPort, Int32 iAlertType)
    {
      return base.AddSupervisor(szApp, szDevice, szIpClient, iPort, iAlertType);
    }
  }
}
