namespace V3
{
	using System;
	using TWS_Constants;

	/// <summary>
	/// La classe CAuthorization représente une autorisation entre deux entités enregistrée dans la base de données du Service
	/// </summary>
	public class CAuthorization : CDatabaseEmbedded
	{
		/// <summary>
		/// Identifiant de l'enregistrement.
		/// </summary>
		private int _id;
		/// <summary>
		/// Guid de l'entité autorisée.
		/// </summary>
		private string _guidWho;
		/// <summary>
		/// Type de l’entité autorisée
		/// </summary>
		private TWS_Constants.EGuidType _guidWhoType;
		/// <summary>
		/// Guid de l’entité sur laquelle porte l'autorisation
		/// </summary>
		private string _guidWhat;
		/// <summary>
		/// Type de l’entité sur laquelle porte l'autorisation
		/// </summary>
		private TWS_Constants.EGuidType _guidWhatType;

		/// <summary>
		/// Identifiant de l'enregistrement.
		/// </summary>
		public int Id
		{
			// The only key in this class that is an integer rather than a GUID string.
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// Guid de l'entité autorisée.
		/// </summary>
		public string GuidWho
		{
			// GuidWho and GuidWhat are plain strings; their meaning depends on GuidWhoType and
			// GuidWhatType, which must be kept consistent with them.
			get { return _guidWho; }
			set { _guidWho = value; }
		}

		/// <summary>
		/// Type de l'entité autorisée.
		/// </summary>
		public TWS_Constants.EGuidType GuidWhoType
		{
			// An enum field defaults to the value 0 of EGuidType when never set.
			get { return _guidWhoType; }
			set { _guidWhoType = value; }
		}

		/// <summary>
		/// Guid de l'entité sur laquelle porte l'autorisation.
		/// </summary>
		public string GuidWhat
		{
			get { return _guidWhat; }
			set { _guidWhat = value; }
		}

		/// <summary>
		/// Type de l'entité sur laquelle porte l'autorisation.
		/// </summary>
		public TWS_Constants.EGuidType GuidWhatType
		{
			get { return _guidWhatType; }
			set { _guidWhatType = value; }
		}
	}
}
