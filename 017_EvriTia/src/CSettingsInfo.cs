/*
 * Holds four settings strings with no validation, so each stays null until set.
 */
using System;

namespace EvriTia
{
	public class CSettingsInfo
	{
		public CSettingsInfo()
		{
		}
		public String Servername { get; set; }
		public String Username { get; set; }
		public String UserGuid { get; set; }
		public String TokenGuid { get; set; }
	}
}
