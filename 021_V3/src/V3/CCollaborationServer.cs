namespace V3
{
	using System;
	using TWS_Constants;

	/// <summary>
	/// La classe CCollaborationServer représente un serveur de collaboration enregistré dans la base de données du service.
	/// </summary>
	public class CCollaborationServer : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Domaine auquel appartient le serveur de collaboration.
		/// </summary>
		private CDomain _domain;
		/// <summary>
		/// Nom du serveur de collaboration.
		/// </summary>
		private string _serverName;
		/// <summary>
		/// Type du serveur de collaboration.
		/// </summary>
		private TWS_Constants.EServerType _serverType;
		/// <summary>
		/// Port du serveur de collaboration.
		/// </summary>
		private int _port;
		/// <summary>
		/// Domaine Windows du compte de connexion au serveur de collaboration.
		/// </summary>
		private string _msDomain;
		/// <summary>
		/// Identifiant de connexion au serveur de collaboration.
		/// </summary>
		private string _login;
		/// <summary>
		/// Mot de passe de connexion au serveur de collaboration.
		/// </summary>
		private string _pwd;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Domaine auquel appartient le serveur de collaboration.
		/// </summary>
		public CDomain Domain
		{
			// Reference to the owning domain; it may be null when unset.
			get { return _domain; }
			set { _domain = value; }
		}

		/// <summary>
		/// Nom du serveur de collaboration.
		/// </summary>
		public string ServerName
		{
			get { return _serverName; }
			set { _serverName = value; }
		}

		/// <summary>
		/// Type du serveur de collaboration.
		/// </summary>
		public TWS_Constants.EServerType ServerType
		{
			get { return _serverType; }
			set { _serverType = value; }
		}

		/// <summary>
		/// Port du serveur de collaboration.
		/// </summary>
		public int Port
		{
			// No range check is made here; an unset port is 0.
			get { return _port; }
			set { _port = value; }
		}

		/// <summary>
		/// Domaine Windows du compte de connexion au serveur de collaboration.
		/// </summary>
		public string MsDomain
		{
			// MsDomain, Login and Pwd form the account used to connect to the server and are
			// stored as given, with no trimming.
			get { return _msDomain; }
			set { _msDomain = value; }
		}

		/// <summary>
		/// Identifiant de connexion au serveur de collaboration.
		/// </summary>
		public string Login
		{
			get { return _login; }
			set { _login = value; }
		}

		/// <summary>
		/// Mot de passe de connexion au serveur de collaboration.
		/// </summary>
		public string Pwd
		{
			// The password is a plain string property and is serialized with the rest of the
			// object.
			get { return _pwd; }
			set { _pwd = value; }
		}
	}
}
