/*
 * Code-behind of a page holding the grid dlPersonas; its load handler is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SitioRenlaTec.Handler
{
	public partial class FrmImagenes : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
