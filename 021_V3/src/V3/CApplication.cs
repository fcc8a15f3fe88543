namespace V3
{
	using System;

	/// <summary>
	/// La classe CApplication représente une application enregistrée dans la base de données du service.
	/// </summary>
	public class CApplication : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Nom de l'application.
		/// </summary>
		private string _name;
		/// <summary>
		/// Nom court de l'application.
		/// </summary>
		private string _shortName;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Nom de l'application.
		/// </summary>
		public string Name
		{
			// Stored as given, with no trimming or null handling, unlike the name fields of
			// CContact.
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Nom court de l'application.
		/// </summary>
		public string ShortName
		{
			get { return _shortName; }
			set { _shortName = value; }
		}
	}
}
