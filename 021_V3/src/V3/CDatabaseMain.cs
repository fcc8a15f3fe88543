/*
 * Empty abstract serializable base from which the contacts list, app announcement, app rule and
 * rules-contacts classes derive.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace V3
{
	[Serializable]
	/// <summary>
	/// Summary description for CDatabaseMain.
	/// </summary>
	public abstract class CDatabaseMain
	{
		protected CDatabaseMain() {}
	}
}
