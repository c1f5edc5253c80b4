/*
 * Code-behind of the master page PlantillaEditor; its load handler is empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Fenvimex.Clases;

namespace SitioRenlaTec
{
	public partial class PlantillaEditor : System.Web.UI.MasterPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
