/*
 * A plain mutable record of one contact's names, company, phone number and phone type, plus the
 * guid and name of the directory holding it. Each property reads or writes its own private field
 * directly, with no validation or conversion, so whatever a caller stores, including null, comes
 * back unchanged.
 */
namespace ObbeLia
{
	/// <summary>
	/// This class represents a Directory Contact Phone Number.
	/// </summary>
	public class CStatsContact
	{
		private string m_sContactGuid;
		private string m_sContactLastName;
		private string m_sContactFirstName;
		private string m_sContactCompanyName;
		private string m_sContactPhoneNumber;
		/// <summary>
		/// The constructor does not set this, so it holds the enum's zero value until assigned.
		/// </summary>
		private TWS_Constants.EDirectoryPhoneType m_ContactPhoneType;
		private string m_sDirectoryGuid;
		private string m_sDirectoryName;

		public string ContactGuid
		{
			get { return m_sContactGuid; }
			set { m_sContactGuid = value; }
		}

		public string ContactLastName
		{
			get { return m_sContactLastName; }
			set { m_sContactLastName = value; }
		}

		public string ContactFirstName
		{
			get { return m_sContactFirstName; }
			set { m_sContactFirstName = value; }
		}

		public string ContactCompanyName
		{
			get { return m_sContactCompanyName; }
			set { m_sContactCompanyName = value; }
		}

		public string ContactPhoneNumber
		{
			get { return m_sContactPhoneNumber; }
			set { m_sContactPhoneNumber = value; }
		}

		public TWS_Constants.EDirectoryPhoneType ContactPhoneType
		{
			get { return m_ContactPhoneType; }
			set { m_ContactPhoneType = value; }
		}

		public string ContactDirectoryGuid
		{
			get { return m_sDirectoryGuid; }
			set { m_sDirectoryGuid = value; }
		}

		public string ContactDirectoryName
		{
			get { return m_sDirectoryName; }
			set { m_sDirectoryName = value; }
		}

		/// <summary>
		/// Sets nothing, so the string properties stay null until the caller assigns them.
		/// </summary>
		public CStatsContact()
		{
		}
	}
}
