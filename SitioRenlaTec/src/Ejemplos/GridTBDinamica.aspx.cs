/*
 * Page with two grids, dlPersonas and dlPersonas2. On every load, postbacks included, each grid
 * gets the same AsignarTodosLosEstatusGlobales(true, Page) call.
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
	public partial class GridTBDinamica : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			dlPersonas.AsignarTodosLosEstatusGlobales(true,this.Page);
			dlPersonas2.AsignarTodosLosEstatusGlobales(true,this.Page);
		}
	}
}
