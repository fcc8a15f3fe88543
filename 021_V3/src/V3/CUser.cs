/*
 * Holds a domain user's account fields and devices for storage. Devices is a list view of the
 * DevicesList array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace V3
{
    /// <summary>
    /// A user of a domain: its account and its devices.
    /// </summary>
    public class CUser : CDatabaseEmbedded
    {
        public string Guid { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Email { get; set; }
        public bool Enabled { get; set; }
        public CDomain Domain { get; set; }
        public CDevice[] DevicesList { get; set; }

        /// <summary>
        /// Kept out of XML so devices are written only once, as DevicesList. The setter copies the
        /// list into a new array, and null clears it.
        /// </summary>
        [XmlIgnore]
        public IList<CDevice> Devices
        {
            get { return DevicesList; }
            set { DevicesList = value?.ToArray(); }
        }
    }
}
