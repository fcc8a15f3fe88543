namespace V3
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using TWS_Constants;
	using TWS_Logger;

	/// <summary>
	/// La classe CBotsGroup représente un groupe de bots enregistré dans la base de données du service.
	/// </summary>
	public class CBotsGroup : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Application à laquelle appartient le groupe de bots.
		/// </summary>
		private CApplication _application;
		/// <summary>
		/// Liste des devices associés au groupe de bots.
		/// </summary>
		private IList<CDevice> _devices;
		/// <summary>
		/// Codec audio utilisé par les bots associés au groupe de bots.
		/// </summary>
		private TWS_Constants.ECodec _codec;
		/// <summary>
		/// Domaine auquel appartient le groupe de bots.
		/// </summary>
		private CDomain _domain;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Application à laquelle appartient le groupe de bots.
		/// </summary>
		public CApplication Application
		{
			get { return _application; }
			set { _application = value; }
		}

		/// <summary>
		/// Liste des devices associés au groupe de bots.
		/// </summary>
		[XmlIgnore]
		public IList<CDevice> Devices
		{
			get { return _devices; }
			set { _devices = value; }
		}

		/// <summary>
		/// Codec audio utilisé par les bots associés au groupe de bots.
		/// </summary>
		public TWS_Constants.ECodec Codec
		{
			// An unset codec is the value 0 of ECodec.
			get { return _codec; }
			set { _codec = value; }
		}

		/// <summary>
		/// Domaine auquel appartient le groupe de bots.
		/// </summary>
		public CDomain Domain
		{
			get { return _domain; }
			set { _domain = value; }
		}

		/// <summary>
		/// Liste des devices associés au groupe de bots.
		/// </summary>
		public CDevice[] DevicesList
		{
			// Returns a copy of Devices as an array; a null list gives null.
			get
			{
				if (Devices != null)
				{
					CDevice[] arr = new CDevice[Devices.Count];
					Devices.CopyTo(arr, 0);
					return arr;
				}
				else
				{
					return null;
				}
			}

			// Devices is XmlIgnore, so serialization goes through this property and the list is
			// rebuilt from the array.
			set
			{
				try
				{
					Devices = new List<CDevice>(value);
				}
				catch (Exception e)
				{
					// A null array makes the List constructor throw; the error is logged and
					// Devices keeps its previous value.
					CLogger.Error(e, true);
				}
			}
		}
	}
}
