/*
 * Code-behind of a page holding the Delta_grid dlPersonas; its load handler is empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using static Fenvimex.Estaticos.Enumerados;
using SitioRenlaTec.Entidades;

namespace SitioRenlaTec.Ejemplos
{
	public partial class GridBasico : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
