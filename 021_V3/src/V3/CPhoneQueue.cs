/*
 * Holds a named queue with its own guid, referring to a CDevice and a CDomain. Every property only
 * reads and writes its field.
 */
using System;
using TWS_Database;

namespace V3
{
    public class CPhoneQueue : CDatabaseEmbedded
    {
        private string _guid;
        private string _name;

        private CDevice _device;
        private CDomain _domain;

        /// <summary>
        /// Device_Guid is kept separately from the Device reference. Setting one does not update
        /// the other, so they can disagree.
        /// </summary>
        private string _device_Guid;

        #region Prop
        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public CDevice Device
        {
            get { return _device; }
            set { _device = value; }
        }
        public CDomain Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        public string Device_Guid
        {
            get { return _device_Guid; }
            set { _device_Guid = value; }
        }

        #endregion
    }
}
