/*
 * Public start page. Its load writes the string from Utilerias.ObtenerSerieDD straight to the
 * response.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Fenvimex.Clases;

namespace SitioRenlaTec.Publicas
{
	public partial class Inicio : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
            Response.Write(Utilerias.ObtenerSerieDD());
		}
	}
}
