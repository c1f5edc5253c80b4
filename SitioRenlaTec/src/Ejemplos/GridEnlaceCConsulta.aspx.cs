/*
 * A page with two linked grids, where dlVentas depends on dlProducto. As dlVentas builds its rows,
 * the fifth column of each data row is added to a running total, and the footer row shows that
 * total.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_webControl.DynamicData;
using Fenvimex.Clases;
using System.Data;

namespace SitioRenlaTec.Ejemplos
{
	public partial class GridEnlaceCConsulta : System.Web.UI.Page
	{
		/// <summary>
		/// Starts at 0 on every request, because each request gets a new page instance.
		/// </summary>
		double sumaPagos = 0;
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				dlVentas.AsignarTodosLosEstatusGlobales(true,this.Page);
			}
			dlVentas.TablaDatos.ShowFooter = true;
			// con esto habilitamos un grid dependiente del grid dlProducto
			dlVentas.DeltaPadre = dlProducto;
			// Subscribed on every load, postbacks included, because the event handler is not kept
			// between requests.
			dlVentas.CreacionFila += new Delta_grid.del_Grid_DataBound(dlVentas_CreacionFila);
		}

		void  dlVentas_CreacionFila(object sender, GridViewRowEventArgs ev)
		{
			if (ev.Row.RowType == DataControlRowType.DataRow)
			{
				sumaPagos += Comun.Convertir<double>((ev.Row.DataItem as DataRowView)[4]);

			}
			if (ev.Row.RowType == DataControlRowType.Footer)
			{
				// The footer is created after the data rows, so the total is complete here. For
				// example, rows of 10.5 and 20 show "$ 30.50".
				ev.Row.Cells[4].Text = sumaPagos.ToString("$ #,##0.00");
			}
		}

	}
}
