/*
 * Empty abstract serializable base from which the device, device type, dialing plan and dialing
 * plan rule classes derive.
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
	/// Summary description for CDatabaseEmbedded.
	/// </summary>
	public abstract class CDatabaseEmbedded
	{
		protected CDatabaseEmbedded() {}
	}
}
