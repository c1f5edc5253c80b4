/*
 * Page code-behind that only declares a ScriptManager and a Delta_grid field, dlDevolucion;
 * Page_Load is empty, so this class configures nothing for the grid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Fenvimex.Clases;
using Delta_webControl.DynamicData;

namespace SitioRenlaTec.Ejemplos
{
   public class GridListaDependecias : System.Web.UI.Page
   {
      protected ScriptManager ScriptManager1;
      protected Delta_grid dlDevolucion;

      protected void Page_Load(object sender, EventArgs e)
      {
      }
   }
}
