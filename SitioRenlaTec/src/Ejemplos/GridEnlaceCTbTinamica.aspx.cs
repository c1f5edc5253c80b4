/*
 * Code-behind for a parent/child grid page: dlPagosCompra is linked to dlCompra as its parent and
 * gets all global permissions. On the first request only, the child's list filter is seeded with
 * id_compra 0. On every request the child shows a footer and subscribes a row handler that sums
 * the payments column and writes the total into the footer.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Fenvimex.Clases;
using System.Collections.Generic;

namespace SitioRenlaTec.Ejemplos
{
   public class GridEnlaceCTbTinamica : System.Web.UI.Page
   {
      /// <summary>
      /// Running total for one request; each request gets a new page object, so the total starts at
      /// 0 and counts only rows bound during that request.
      /// </summary>
      double sumaPagos;

      protected ScriptManager ScriptManager1;
      protected Delta_webControl.DynamicData.Delta_grid dlCompra;
      protected Delta_webControl.DynamicData.Delta_grid dlPagosCompra;

      protected void Page_Load(object sender, EventArgs e)
      {
         if (!IsPostBack)
         {
            // Le asignamos a la propiedad ParametrosFiltroLista del grid hijo 
            dlPagosCompra.ParametrosFiltroLista = new Dictionary<string, object> { { "id_compra", 0 } };
         }

         // Mostramos el pie
         dlPagosCompra.TablaDatos.ShowFooter = true;
         // Iniciamos el evento para recalcular el pie
         dlPagosCompra.CreacionFila += new Delta_webControl.DynamicData.Delta_grid.del_Grid_DataBound(dlPagosCompra_CreacionFila);
         // Le asignamos la ref del padre
         dlPagosCompra.DeltaPadre = dlCompra;

         // Asignamos los permisos del padre
         dlPagosCompra.AsignarTodosLosEstatusGlobales(true, this.Page);

      }

      void dlPagosCompra_CreacionFila(object sender, GridViewRowEventArgs ev)
      {
         if (ev.Row.RowType == DataControlRowType.DataRow)
         {
            // Reads column 2 of the row's DataRowView, so rows must be bound from a DataTable or
            // DataView. For example, payments of 100 and 250.5 put "$ 350.50" in footer cell 3
            // under an en-US culture.
            sumaPagos += Comun.Convertir<double>((ev.Row.DataItem as System.Data.DataRowView)[2]);
         }

         if (ev.Row.RowType == DataControlRowType.Footer)
            ev.Row.Cells[3].Text = sumaPagos.ToString("$ #,##0.00");
      }
   }
}
