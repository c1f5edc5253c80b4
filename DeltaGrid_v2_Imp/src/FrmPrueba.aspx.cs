/*
 * Test page code-behind that sets up two Delta_grid controls on load. dldatos gets dlCampos as its
 * parent, deletion is turned off in both, and dldatos' global permissions are set. The other
 * handlers are empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Delta_entidad.Base;
namespace DeltaGrid_v2_Imp
{
    public partial class FrmPrueba : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // There is no IsPostBack check, so this setup repeats on every request, postbacks
            // included.
            dldatos.DeltaPadre = dlCampos;
            dldatos.PermitirEliminar = false;
            dlCampos.PermitirEliminar = false;
            dldatos.AsignarEstatusGlobales(Fenvimex.Estaticos.Enumerados.PERMISOS_GLOBALES.PERMITIRBUSQUEDA, false, this);
            // This runs after the PERMITIRBUSQUEDA call. If it also covers that flag, its true
            // value is the one kept.
            dldatos.AsignarTodosLosEstatusGlobales(true, this);
        }

        protected void dldatos_Antes_Eliminar_Grid(object sender, GridViewDeleteEventArgs e, TipoBase entidadActual, TipoBase entidadPadre)
        {

        }

        protected void dldatos_Despues_Eliminar_Grid(object sender, GridViewDeleteEventArgs e, TipoBase entidadActual, TipoBase entidadPadre)
        {

        }

        protected void dldatos_SeleccionFila(object sender, EventArgs e)
        {
            
        }

        protected void dldatos_CreacionFila(object sender, GridViewRowEventArgs ev)
        {
        }
    }
}
