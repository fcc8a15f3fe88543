namespace V3
{
	using System;

	/// <summary>
	/// La classe CAuthenticationToken représente un jeton d'authentification enregistré dans la base de données du service.
	/// </summary>
	public class CAuthenticationToken : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Guid de l'utilisateur auquel appartient le jeton d'authentification.
		/// </summary>
		private string _userGuid;
		/// <summary>
		/// Nom de l'utilisateur auquel appartient le jeton d'authentification.
		/// </summary>
		private string _userName;
		/// <summary>
		/// Adresse du poste de travail.
		/// </summary>
		private string _hostName;
		/// <summary>
		/// Date limite de validité du jeton.
		/// </summary>
		private DateTime _deliveryTime;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Guid de l'utilisateur auquel appartient le jeton d'authentification.
		/// </summary>
		public string UserGuid
		{
			get { return _userGuid; }
			set { _userGuid = value; }
		}

		/// <summary>
		/// Nom de l'utilisateur auquel appartient le jeton d'authentification.
		/// </summary>
		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		/// <summary>
		/// Adresse du poste de travail.
		/// </summary>
		public string HostName
		{
			get { return _hostName; }
			set { _hostName = value; }
		}

		/// <summary>
		/// Date limite de validité du jeton.
		/// </summary>
		public DateTime DeliveryTime
		{
			// DateTime defaults to DateTime.MinValue when never set.
			get { return _deliveryTime; }
			set { _deliveryTime = value; }
		}

		#region Methods

		/// <summary>
		/// Compare l'égalité d'un objet CAuthenticationToken avec un objet quelconque.
		/// </summary>
		/// <param name="obj">Objet quelconque</param>
		/// <returns>true si les deux objets sont égaux, false sinon</returns>
		public override bool Equals(object obj)
		{
			// Any non-token object, including null, compares unequal.
			if (obj is CAuthenticationToken)
			{
				CAuthenticationToken a = obj as CAuthenticationToken;
				// Compares four fields case-insensitively with ToLower; DeliveryTime is not part
				// of equality. A null Guid, UserGuid, UserName or HostName on either side throws
				// NullReferenceException.
				return ((a.Guid.ToLower() == this.Guid.ToLower()) && (a.UserGuid.ToLower() == this.UserGuid.ToLower()) && (a.UserName.ToLower() == this.UserName.ToLower()) && (a.HostName.ToLower() == this.HostName.ToLower()));
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Sert de fonction de hachage pour un type particulier.
		/// </summary>
		/// <returns>Code de hachage pour l'instance actuelle.</returns>
		public override int GetHashCode()
		{
			// Hashes the lower-cased Guid, consistent with the case-insensitive Equals. A null Guid throws.
			return Guid.ToLower().GetHashCode();
		}

		#endregion
	}
}
