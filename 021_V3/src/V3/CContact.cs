namespace V3
{
	using System;
	using TWS_Constants;

	/// <summary>
	/// La classe CContact représente un contact enregistré dans la base de données.
	/// </summary>
	[Serializable]
	public class CContact : CDatabaseMain
	{
		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		private string _guid;
		/// <summary>
		/// Guid de l'utilisateur propriétaire du contact.
		/// </summary>
		private string _userGuid;
		/// <summary>
		/// Nom du contact.
		/// </summary>
		private string _contactLastName;
		/// <summary>
		/// Prénom du contact.
		/// </summary>
		private string _contactFirstName;
		/// <summary>
		/// Société du contact.
		/// </summary>
		private string _company;
		/// <summary>
		/// Prononciation du nom.
		/// </summary>
		private string _soundexContactLastName;
		/// <summary>
		/// Prononciation du prénom.
		/// </summary>
		private string _soundexContactFirstName;
		/// <summary>
		/// Prononciation de la société.
		/// </summary>
		private string _soundexCompany;
		/// <summary>
		/// DTMF du nom
		/// </summary>
		private string _dTMFContactLastName;
		/// <summary>
		/// DTMF du prénom
		/// </summary>
		private string _dTMFContactFirstName;
		/// <summary>
		/// Numéro de téléphone de l'assistant.
		/// </summary>
		private string _assistantPhone;
		/// <summary>
		/// Numéro de téléphone du poste dédié de l'utilisateur.
		/// </summary>
		private string _standardPhone;
		/// <summary>
		/// Numéro de téléphone professionnel 2
		/// </summary>
		private string _professionalPhone;
		/// <summary>
		/// Numéro de téléphone mobile.
		/// </summary>
		private string _gsmPhone;
		/// <summary>
		/// Numéro de téléphone personnel.
		/// </summary>
		private string _personalPhone;
		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		private bool _assistantRedList;
		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		private bool _standardRedList;
		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		private bool _professionalRedList;
		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		private bool _gsmRedList;
		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		private bool _personalRedList;
		/// <summary>
		/// Adresse e-mail 1.
		/// </summary>
		private string _mail1;
		/// <summary>
		/// Adresse e-mail 2.
		/// </summary>
		private string _mail2;
		/// <summary>
		/// Url.
		/// </summary>
		private string _url;
		/// <summary>
		/// Type d'accès à l'annuaire.
		/// </summary>
		private EDirectoryServerType _directoryServerType;
		/// <summary>
		/// Identifiant de l'annuaire.
		/// </summary>
		private string _directoryGuid;
		/// <summary>
		/// Modalité d'action sur l'annuaire.
		/// </summary>
		private EDirectoryType _directoryType;
		/// <summary>
		/// Nom de l'annuaire.
		/// </summary>
		private string _directoryName;
		/// <summary>
		/// Priorité de la source.
		/// </summary>
		private int _directoryPriority;
		/// <summary>
		/// Clé externe.
		/// </summary>
		private string _externalKey;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private0;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private1;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private2;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private3;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private4;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private5;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private6;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private7;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private8;
		/// <summary>
		/// Champ privé
		/// </summary>
		private string _private9;
		/// <summary>
		/// Action 0.
		/// </summary>
		private string _actionType0;
		/// <summary>
		/// Action 1.
		/// </summary>
		private string _actionType1;
		/// <summary>
		/// Action 2.
		/// </summary>
		private string _actionType2;
		/// <summary>
		/// Action 3.
		/// </summary>
		private string _actionType3;
		/// <summary>
		/// Action 4.
		/// </summary>
		private string _actionType4;
		/// <summary>
		/// Action 5.
		/// </summary>
		private string _actionType5;
		/// <summary>
		/// Action 6.
		/// </summary>
		private string _actionType6;
		/// <summary>
		/// Action 7.
		/// </summary>
		private string _actionType7;
		/// <summary>
		/// Action 8.
		/// </summary>
		private string _actionType8;
		/// <summary>
		/// Action 9.
		/// </summary>
		private string _actionType9;
		/// <summary>
		/// Action 0.
		/// </summary>
		private string _action0;
		/// <summary>
		/// Action 1.
		/// </summary>
		private string _action1;
		/// <summary>
		/// Action 2.
		/// </summary>
		private string _action2;
		/// <summary>
		/// Action 3.
		/// </summary>
		private string _action3;
		/// <summary>
		/// Action 4.
		/// </summary>
		private string _action4;
		/// <summary>
		/// Action 5.
		/// </summary>
		private string _action5;
		/// <summary>
		/// Action 6.
		/// </summary>
		private string _action6;
		/// <summary>
		/// Action 7.
		/// </summary>
		private string _action7;
		/// <summary>
		/// Action 8.
		/// </summary>
		private string _action8;
		/// <summary>
		/// Action 9.
		/// </summary>
		private string _action9;
		/// <summary>
		/// Option 1
		/// </summary>
		private string _opt1;
		/// <summary>
		/// Option 2
		/// </summary>
		private string _opt2;
		/// <summary>
		/// Option 3
		/// </summary>
		private string _opt3;
		/// <summary>
		/// Option 4
		/// </summary>
		private string _opt4;
		/// <summary>
		/// Option 5
		/// </summary>
		private string _opt5;
		/// <summary>
		/// Dernier enregistrement.
		/// </summary>
		private string _updated;
		/// <summary>
		/// Nombre de resultats
		/// </summary>
		private int _resultCount;
		/// <summary>
		/// External key (sert pour la modification uniquement)
		/// </summary>
		public string ExternalKeyOld;

		/// <summary>
		/// Guid de l'enregistrement.
		/// </summary>
		public virtual string Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		/// <summary>
		/// Guid de l'utilisateur propriétaire du contact.
		/// </summary>
		public virtual string UserGuid
		{
			get { return _userGuid; }
			set { _userGuid = value; }
		}

		/// <summary>
		/// Nom du contact.
		/// </summary>
		public virtual string ContactLastName
		{
			get { return _contactLastName; }
			// Null or empty input is stored as an empty string and other values are trimmed, so
			// this property never returns null after being set. Example: " Dupont " is stored as
			// "Dupont".
			set { _contactLastName = !string.IsNullOrEmpty(value) ? value.Trim() : ""; }
		}

		/// <summary>
		/// Prénom du contact.
		/// </summary>
		public virtual string ContactFirstName
		{
			get { return _contactFirstName; }
			// Same rule as the last name: null or empty gives "", otherwise the value is trimmed.
			set { _contactFirstName = !string.IsNullOrEmpty(value) ? value.Trim() : ""; }
		}

		/// <summary>
		/// Société du contact.
		/// </summary>
		public virtual string Company
		{
			get { return _company; }
			// Null or empty gives "", otherwise the value is trimmed.
			set { _company = !string.IsNullOrEmpty(value) ? value.Trim() : ""; }
		}

		/// <summary>
		/// Prononciation du nom du contact.
		/// </summary>
		public virtual string SoundexContactLastName
		{
			get { return _soundexContactLastName; }
			// Stored as given; this class does not compute it from ContactLastName, so it can fall
			// out of step with the name.
			set { _soundexContactLastName = value; }
		}

		/// <summary>
		/// Soundex du prenom du contact.
		/// </summary>
		public virtual string SoundexContactFirstName
		{
			get { return _soundexContactFirstName; }
			set { _soundexContactFirstName = value; }
		}

		/// <summary>
		/// Soundex de la société.
		/// </summary>
		public virtual string SoundexCompany
		{
			get { return _soundexCompany; }
			set { _soundexCompany = value; }
		}

		/// <summary>
		/// DTMF du nom
		/// </summary>
		public virtual string DTMFContactLastName
		{
			get { return _dTMFContactLastName; }
			// Stored as given and not derived from the name here; a caller must keep it in step
			// with the name.
			set { _dTMFContactLastName = value; }
		}

		/// <summary>
		/// DTMF du prénom
		/// </summary>
		public virtual string DTMFContactFirstName
		{
			get { return _dTMFContactFirstName; }
			set { _dTMFContactFirstName = value; }
		}

		/// <summary>
		/// Numéro de téléphone de l'assistant.
		/// </summary>
		public virtual string AssistantPhone
		{
			get { return _assistantPhone; }
			// Null or empty gives "", otherwise the value is trimmed, so " 0123 " is stored as
			// "0123".
			set { _assistantPhone = !string.IsNullOrEmpty(value) ? value.Trim() : ""; }
		}

		/// <summary>
		/// Numéro de téléphone du poste dédié de l'utilisateur.
		/// </summary>
		public string StandardPhone
		{
			// Unlike most properties here this one is not virtual, so a subclass or proxy cannot
			// override it.
			get { return _standardPhone; }
			// Null or empty gives "", otherwise the value is trimmed.
			set { _standardPhone = !string.IsNullOrEmpty(value) ? value.Trim() : ""; }
		}

		/// <summary>
		/// Numéro de téléphone professionnel 2
		/// </summary>
		public virtual string ProfessionalPhone
		{
			get { return _professionalPhone; }
			// Unlike the other phone setters, this one neither trims nor turns null into "", so it
			// can hold null or surrounding spaces.
			set { _professionalPhone = value; }
		}

		/// <summary>
		/// Numéro de téléphone mobile.
		/// </summary>
		public virtual string GsmPhone
		{
			get { return _gsmPhone; }
			// Null or empty gives "", otherwise the value is trimmed.
			set { _gsmPhone = !string.IsNullOrEmpty(value) ? value.Trim() : ""; }
		}

		/// <summary>
		/// Numéro de téléphone personnel.
		/// </summary>
		public virtual string PersonalPhone
		{
			get { return _personalPhone; }
			// Null or empty gives "", otherwise the value is trimmed.
			set { _personalPhone = !string.IsNullOrEmpty(value) ? value.Trim() : ""; }
		}

		/// <summary>
		/// Adresse e-mail 1.
		/// </summary>
		public virtual string Mail1
		{
			get { return _mail1; }
			set { _mail1 = value; }
		}

		/// <summary>
		/// Adresse e-mail 2.
		/// </summary>
		public virtual string Mail2
		{
			get { return _mail2; }
			set { _mail2 = value; }
		}

		/// <summary>
		/// Url.
		/// </summary>
		public virtual string Url
		{
			get { return _url; }
			set { _url = value; }
		}

		/// <summary>
		/// Type d'accès à l'annuaire.
		/// </summary>
		public virtual EDirectoryServerType DirectoryServerType
		{
			// An unset enum is the value 0 of EDirectoryServerType.
			get { return _directoryServerType; }
			set { _directoryServerType = value; }
		}

		/// <summary>
		/// Identifiant de l'annuaire.
		/// </summary>
		public virtual string DirectoryGuid
		{
			get { return _directoryGuid; }
			set { _directoryGuid = value; }
		}

		/// <summary>
		/// Modalité d'action sur l'annuaire.
		/// </summary>
		public virtual EDirectoryType DirectoryType
		{
			get { return _directoryType; }
			set { _directoryType = value; }
		}

		/// <summary>
		/// Nom de l'annuaire.
		/// </summary>
		public virtual string DirectoryName
		{
			get { return _directoryName; }
			set { _directoryName = value; }
		}

		/// <summary>
		/// Priorité de la source.
		/// </summary>
		public virtual int DirectoryPriority
		{
			// Plain int with no range check; it is 0 when unset.
			get { return _directoryPriority; }
			set { _directoryPriority = value; }
		}

		/// <summary>
		/// Clé externe.
		/// </summary>
		public virtual string ExternalKey
		{
			// Stored as given. The public field ExternalKeyOld is separate and is not updated when
			// this value changes.
			get { return _externalKey; }
			set { _externalKey = value; }
		}

		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private0
		{
			// Private0 to Private9 are untyped string slots stored as given, with no trimming.
			get { return _private0; }
			set { _private0 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private1
		{
			get { return _private1; }
			set { _private1 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private2
		{
			get { return _private2; }
			set { _private2 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private3
		{
			get { return _private3; }
			set { _private3 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private4
		{
			get { return _private4; }
			set { _private4 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private5
		{
			get { return _private5; }
			set { _private5 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private6
		{
			get { return _private6; }
			set { _private6 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private7
		{
			get { return _private7; }
			set { _private7 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private8
		{
			get { return _private8; }
			set { _private8 = value; }
		}
		/// <summary>
		/// Champ privé
		/// </summary>
		public virtual string Private9
		{
			get { return _private9; }
			set { _private9 = value; }
		}


		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType0
		{
			// ActionTypeN and ActionN are used in pairs by index, 0 to 9. Nothing here checks that
			// both are set together.
			get { return _actionType0; }
			set { _actionType0 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType1
		{
			get { return _actionType1; }
			set { _actionType1 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType2
		{
			get { return _actionType2; }
			set { _actionType2 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType3
		{
			get { return _actionType3; }
			set { _actionType3 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType4
		{
			get { return _actionType4; }
			set { _actionType4 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType5
		{
			get { return _actionType5; }
			set { _actionType5 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType6
		{
			get { return _actionType6; }
			set { _actionType6 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType7
		{
			get { return _actionType7; }
			set { _actionType7 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType8
		{
			get { return _actionType8; }
			set { _actionType8 = value; }
		}

		/// <summary>
		/// Type d'action.
		/// </summary>
		public virtual string ActionType9
		{
			get { return _actionType9; }
			set { _actionType9 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 0.
		/// </summary>
		public virtual string Action0
		{
			// Value paired with ActionType0, stored as given.
			get { return _action0; }
			set { _action0 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 1.
		/// </summary>
		public virtual string Action1
		{
			get { return _action1; }
			set { _action1 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 2.
		/// </summary>
		public virtual string Action2
		{
			get { return _action2; }
			set { _action2 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 3.
		/// </summary>
		public virtual string Action3
		{
			get { return _action3; }
			set { _action3 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 4.
		/// </summary>
		public virtual string Action4
		{
			get { return _action4; }
			set { _action4 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 5.
		/// </summary>
		public virtual string Action5
		{
			get { return _action5; }
			set { _action5 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 6.
		/// </summary>
		public virtual string Action6
		{
			get { return _action6; }
			set { _action6 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 7.
		/// </summary>
		public virtual string Action7
		{
			get { return _action7; }
			set { _action7 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 8.
		/// </summary>
		public virtual string Action8
		{
			get { return _action8; }
			set { _action8 = value; }
		}

		/// <summary>
		/// Valeur pour l'action 9.
		/// </summary>
		public virtual string Action9
		{
			get { return _action9; }
			set { _action9 = value; }
		}

		/// <summary>
		/// Option1
		/// </summary>
		public virtual string Opt1
		{
			// Opt1 to Opt5 are free string slots stored without processing.
			get { return _opt1; }
			set { _opt1 = value; }
		}

		/// <summary>
		/// Option2
		/// </summary>
		public virtual string Opt2
		{
			get { return _opt2; }
			set { _opt2 = value; }
		}

		/// <summary>
		/// Option3
		/// </summary>
		public virtual string Opt3
		{
			get { return _opt3; }
			set { _opt3 = value; }
		}

		/// <summary>
		/// Option4
		/// </summary>
		public virtual string Opt4
		{
			get { return _opt4; }
			set { _opt4 = value; }
		}

		/// <summary>
		/// Option5
		/// </summary>
		public virtual string Opt5
		{
			get { return _opt5; }
			set { _opt5 = value; }
		}

		/// <summary>
		/// Dernier enregistrement.
		/// </summary>
		public virtual string Updated
		{
			// Kept as a string, not a DateTime, so its format is set by whoever writes it.
			get { return _updated; }
			set { _updated = value; }
		}

		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		public bool AssistantRedList
		{
			// Each red-list flag goes with the phone of the same name. These flags and the phone
			// properties are not virtual, so proxies cannot override them.
			get { return _assistantRedList; }
			set { _assistantRedList = value; }
		}

		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		public bool StandardRedList
		{
			get { return _standardRedList; }
			set { _standardRedList = value; }
		}

		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		public bool ProfessionalRedList
		{
			get { return _professionalRedList; }
			set { _professionalRedList = value; }
		}

		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		public bool GsmRedList
		{
			get { return _gsmRedList; }
			set { _gsmRedList = value; }
		}

		/// <summary>
		/// Le numéro est-il sur liste rouge ?
		/// </summary>
		public bool PersonalRedList
		{
			get { return _personalRedList; }
			set { _personalRedList = value; }
		}

		/// <summary>
		/// Nombre de resultats
		/// </summary>
		public int ResultCount
		{
			// Not virtual, unlike most properties here; it defaults to 0 when unset.
			get { return _resultCount; }
			set { _resultCount = value; }
		}
	}
}
