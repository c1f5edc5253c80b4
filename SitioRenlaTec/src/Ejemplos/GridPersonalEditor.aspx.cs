/*
 * Code-behind of a page holding the Delta_grid dlPersonas; its load handler is empty and does no
 * setup.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using static Fenvimex.Estaticos.Enumerados;
using Delta_control.Base;
using Delta_webControl.DynamicData;
using SitioRenlaTec.Entidades;

namespace SitioRenlaTec.Ejemplos
{
	public partial class GridPersonalEditor : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
