namespace V3
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using TWS_Constants;
	using TWS_Logger;

	/// <summary>
	/// La classe CCallbackGroup représente un groupe de callback enregistré dans la base de données du service.
	/// </summary>
	public class CCallbackGroup : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Nom du groupe de callback.
		/// </summary>
		private string _name;
		/// <summary>
		/// Domaine auquel appartient le groupe de callback.
		/// </summary>
		private CDomain _domain;
		/// <summary>
		/// Liste des devices associés au groupe de callback.
		/// </summary>
		private IList<CDevice> _devices;
		/// <summary>
		/// Liste des règles associées au groupe de callback.
		/// </summary>
		private IList<CCallbackGroupRule> _rules;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Nom du groupe de callback.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Domaine auquel appartient le groupe de callback.
		/// </summary>
		public CDomain Domain
		{
			get { return _domain; }
			set { _domain = value; }
		}

		/// <summary>
		/// Liste des devices associés au groupe de callback.
		/// </summary>
		[XmlIgnore]
		public IList<CDevice> Devices
		{
			get { return _devices; }
			set { _devices = value; }
		}

		/// <summary>
		/// Liste des règles associées au groupe de callback.
		/// </summary>
		[XmlIgnore]
		public IList<CCallbackGroupRule> Rules
		{
			get { return _rules; }
			set { _rules = value; }
		}

		/// <summary>
		/// Liste des devices associés au groupe de callback.
		/// </summary>
		public CDevice[] DevicesList
		{
			// Returns a copy, so edits to the array are not reflected in Devices; a null list
			// gives null.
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

			// Devices is XmlIgnore, so the serializer sets it through this array, building a new
			// list.
			set
			{
				try
				{
					Devices = new List<CDevice>(value);
				}
				catch (Exception e)
				{
					// On a null array the exception is logged and Devices is left unchanged.
					CLogger.Error(e, true);
				}
			}
		}

		/// <summary>
		/// Liste des règles associées au groupe de callback.
		/// </summary>
		public CCallbackGroupRule[] RulesList
		{
			// Rules is XmlIgnore, so this copy is what gets serialized; a null list gives null.
			get
			{
				if (Rules != null)
				{
					CCallbackGroupRule[] arr = new CCallbackGroupRule[Rules.Count];
					Rules.CopyTo(arr, 0);
					return arr;
				}
				else
				{
					return null;
				}
			}

			// Each rule's CallbackGroup is XmlIgnore and is not restored here, so rules rebuilt
			// from XML have no parent set.
			set
			{
				try
				{
					Rules = new List<CCallbackGroupRule>(value);
				}
				catch (Exception e)
				{
					// On a null array the exception is logged and Rules keeps its previous value.
					CLogger.Error(e, true);
				}
			}
		}
	}
}
