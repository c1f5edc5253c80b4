using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace SitioRenlaTec.Ejemplos
{
    public partial class GridEnlaceBasico  : System.Web.UI.Page
    {
        /// <summary>
        /// Links the detail grid to the master on each load, so purchase events reach the detail
        /// grid on postbacks as well.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            dlCompraDetalle.DeltaPadre = dlCompra; //Le informamos al control DeltaPadre en que control DeltaGrid de la pantalla estaremos capturando eventos
        }
    }
}
