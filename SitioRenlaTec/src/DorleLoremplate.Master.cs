/*
 * Code-behind of the master page Plantilla; its load handler does nothing.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Fenvimex.Clases;

namespace SitioRenlaTec
{
	public partial class Plantilla : System.Web.UI.MasterPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
