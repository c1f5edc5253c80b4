/*
 * Registers a client script on each load that restyles the grid's input buttons.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Fenvimex.Estaticos;
using SitioRenlaTec.Entidades;
using Newtonsoft.Json;
using static Fenvimex.Estaticos.Enumerados;
using Newtonsoft.Json.Linq;

namespace SitioRenlaTec.Ejemplos
{
    public partial class  GridPersonalizado : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every load, postbacks included; it adds btn btn-success to each input whose
            // tag attribute is delta_grid, under the script key EstiloBotones.
            Fenvimex.Clases.Utilerias.ExecScript(this.Page, "$(\"input[tag='delta_grid']\").addClass('btn btn-success');", "EstiloBotones", false);
        }

    }
}
