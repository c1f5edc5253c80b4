/*
 * Page showing the grid dlPersonas. On every load, postbacks included, it calls
 * AsignarTodosLosEstatusGlobales(true, Page) on the grid.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using static Fenvimex.Estaticos.Enumerados;
using SitioRenlaTec.Entidades;
using Delta_control.Base;
using Delta_webControl.DynamicData;

namespace SitioRenlaTec.Ejemplos
{
	public partial class GridTBConsulta : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			dlPersonas.AsignarTodosLosEstatusGlobales(true,this.Page);
		}
	}
}
