/*
 * Code-behind of a page holding the Delta_grid dlDevolucion; its load handler is empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using static Fenvimex.Estaticos.Enumerados;
using SitioRenlaTec.Entidades;

namespace SitioRenlaTec.Ejemplos
{
	public partial class GridColVirtuales : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
