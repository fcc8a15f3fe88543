namespace V3
{
	/// <summary>
	/// La classe CApplicationParameters représente les paramètres associés à une application enregistrée dans la base de données du service.
	/// </summary>
	public class CApplicationParameters
	{
		/// <summary>
		/// Application.
		/// </summary>
		private CApplication _application;
		/// <summary>
		/// Ensemble des paramètres d'une application.
		/// </summary>
		private CMiniParameter[] _miniParameters;

		/// <summary>
		/// Application.
		/// </summary>
		public CApplication Application
		{
			// The application and its parameters travel together; either may be null, since
			// nothing here requires them to be set.
			get { return _application; }
			set { _application = value; }
		}

		/// <summary>
		/// Ensemble des paramètres d'une application.
		/// </summary>
		public CMiniParameter[] MiniParameters
		{
			// The array is handed out and stored by reference, not copied.
			get { return _miniParameters; }
			set { _miniParameters = value; }
		}
	}
}
