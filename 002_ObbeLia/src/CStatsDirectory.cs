namespace ObbeLia
{
	/// <summary>
	/// This class represents a Directory Contact Directory.
	/// </summary>
	public class CStatsDirectory
	{
		private string m_sDirectoryGuid;
		private string m_sDirectoryName;

		public string DirectoryGuid
		{
			get { return m_sDirectoryGuid; }
			set { m_sDirectoryGuid = value; }
		}

		public string DirectoryName
		{
			get { return m_sDirectoryName; }
			set { m_sDirectoryName = value; }
		}

		/// <summary>
		/// Both values start null until the caller sets them; neither is checked.
		/// </summary>
		public CStatsDirectory()
		{
		}
	}
}
