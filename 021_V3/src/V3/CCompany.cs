namespace V3
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using TWS_Logger;

	/// <summary>
	/// La classe CCompany représente une entreprise enregistrée dans la base de données du service.
	/// </summary>
	public class CCompany : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Nom de l'entreprise.
		/// </summary>
		private string _name;
		/// <summary>
		/// Ensemble des domaines associées à l'entreprise.
		/// </summary>
		private IList<CDomain> _domains;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			// Stored as given, with no format check.
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Nom de l'entreprise.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Ensemble des domaines associées à l'entreprise.
		/// </summary>
		[XmlIgnore]
		public IList<CDomain> Domains
		{
			// XmlIgnore with no array counterpart here, so domains are never part of the
			// serialized company.
			get { return _domains; }
			set { _domains = value; }
		}
	}
}
