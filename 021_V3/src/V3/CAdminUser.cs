namespace V3
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using TWS_Logger;

	/// <summary>
	/// La classe CAdminUser représente un utilisateur IHM enregistré dans la base de données du service.
	/// </summary>
	public class CAdminUser : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Identifiant de l'utilisateur.
		/// </summary>
		private string _username;
		/// <summary>
		/// Mot de passe de l'utilisateur.
		/// </summary>
		private string _password;
		/// <summary>
		/// Indique si l'utilisateur est un super utilisateur.
		/// </summary>
		private bool _isSuperUser;
		/// <summary>
		/// Entreprises associées à l'utilisateur.
		/// </summary>
		private IList<CCompany> _companies;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			// Stored as given; nothing here checks that the string is a well-formed GUID.
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Identifiant de l'utilisateur.
		/// </summary>
		public string Username
		{
			get { return _username; }
			set { _username = value; }
		}

		/// <summary>
		/// Mot de passe de l'utilisateur.
		/// </summary>
		public string Password
		{
			get { return _password; }
			set { _password = value; }
		}

		/// <summary>
		/// Indique si l'utilisateur est un super utilisateur.
		/// </summary>
		public bool IsSuperUser
		{
			get { return _isSuperUser; }
			set { _isSuperUser = value; }
		}

		/// <summary>
		/// Entreprises associées à l'utilisateur.
		/// </summary>
		[XmlIgnore]
		public IList<CCompany> Companies
		{
			get { return _companies; }
			set { _companies = value; }
		}

		/// <summary>
		/// Entreprises associées à l'utilisateur.
		/// </summary>
		public CCompany[] CompaniesList
		{
			// Returns a new array copied from Companies, so changing the array does not change the
			// list; a null list gives null, not an empty array.
			get
			{
				if (Companies != null)
				{
					CCompany[] arr = new CCompany[Companies.Count];
					Companies.CopyTo(arr, 0);
					return arr;
				}
				else
				{
					return null;
				}
			}

			// The XML serializer fills this array property because Companies is XmlIgnore; the
			// list is rebuilt from the received array.
			set
			{
				try
				{
					Companies = new List<CCompany>(value);
				}
				catch (Exception e)
				{
					// A null value makes the List constructor throw; the error is logged and
					// Companies keeps its previous value instead of being cleared.
					CLogger.Error(e, true);
				}
			}
		}
	}
}
