/*
 * Code-behind for a page that hosts one Delta_grid, dlPersonas. On every request, postbacks
 * included, Page_Load turns on four global permissions for it: add, detail, export and edit.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex.Clases;
using System.Data.SqlClient;
using SitioRenlaTec.Entidades;
using Delta_entidad.Base;

namespace SitioRenlaTec.Ejemplos
{
   public class GridDinamico : System.Web.UI.Page
   {
      protected ScriptManager ScriptManager1;
      protected Delta_webControl.DynamicData.Delta_grid dlPersonas;

      protected void Page_Load(object sender, EventArgs e)
      {
         // Each call passes one PERMISOS_GLOBALES flag, the value true and this page; only these
         // four flags are set by this code.
         dlPersonas.AsignarEstatusGlobales(PERMISOS_GLOBALES.PUEDE_ALTA, true, this);
         dlPersonas.AsignarEstatusGlobales(PERMISOS_GLOBALES.PUEDE_DETALLE, true, this);
         dlPersonas.AsignarEstatusGlobales(PERMISOS_GLOBALES.EXPORTAR, true, this);
         dlPersonas.AsignarEstatusGlobales(PERMISOS_GLOBALES.PUEDE_EDITAR, true, this);
      }
   }
}
