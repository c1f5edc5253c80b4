/*
 * Code-behind for the page that holds ScriptManager1 and the Delta_grid dlPersonas; it sets
 * nothing on either control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SitioRenlaTec.Entidades;
using Delta_entidad;

using Fenvimex.Estaticos;
using static Fenvimex.Estaticos.Enumerados;
using Newtonsoft.Json;
namespace SitioRenlaTec.Ejemplos
{
    public partial class GrdFiltro   : System.Web.UI.Page
    {
        /// <summary>
        /// Empty, so the page adds no load-time logic of its own.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
     
        }
        
    }
}
