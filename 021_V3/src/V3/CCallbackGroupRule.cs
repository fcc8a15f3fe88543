namespace V3
{
	using System;
	using System.Xml.Serialization;
	using TWS_Constants;

	/// <summary>
	/// La classe CCallbackGroupRule représente une règle de callback enregistrée dans la base de données du service.
	/// </summary>
	public class CCallbackGroupRule : CDatabaseEmbedded
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Groupe de callback à laquelle appartient la règle.
		/// </summary>
		private CCallbackGroup _callbackGroup;
		/// <summary>
		/// Type de numéro de callback associé à la règle.
		/// </summary>
		private TWS_Constants.ECallbackNumberType _numberType;
		/// <summary>
		/// Liste des numéros associés à la règle.
		/// </summary>
		private string _authorizedNumbers;
		/// <summary>
		/// Priorité associée à la règle.
		/// </summary>
		private int _priority;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public string Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Groupe de callback à laquelle appartient la règle.
		/// </summary>
		[XmlIgnore]
		public CCallbackGroup CallbackGroup
		{
			// Excluded from XML because the group also lists its rules, which would make the
			// serialized graph circular.
			get { return _callbackGroup; }
			set { _callbackGroup = value; }
		}

		/// <summary>
		/// Type de numéro de callback associé à la règle.
		/// </summary>
		public TWS_Constants.ECallbackNumberType NumberType
		{
			get { return _numberType; }
			set { _numberType = value; }
		}

		/// <summary>
		/// Liste des numéros associés à la règle.
		/// </summary>
		public string AuthorizedNumbers
		{
			// Kept as a single string; this class does not split or validate the numbers.
			get { return _authorizedNumbers; }
			set { _authorizedNumbers = value; }
		}

		/// <summary>
		/// Priorité associée à la règle.
		/// </summary>
		public int Priority
		{
			// Plain int with no range check; it defaults to 0 when unset.
			get { return _priority; }
			set { _priority = value; }
		}
	}
}
