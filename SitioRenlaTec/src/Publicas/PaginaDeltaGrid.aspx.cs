/*
 * Page code-behind with no behaviour of its own, because Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Delta_entidad;
using Delta_entidad.Base;
using SitioRenlaTec.Entidades;
using Newtonsoft.Json;
using Fenvimex.Estaticos;
using static Fenvimex.Estaticos.Enumerados;

namespace SitioRenlaTec.Publicas
{
    public partial class PaginaDeltaGrid   : System.Web.UI.Page
    {
        /// <summary>
        /// Nothing runs at load, whether on a postback or not.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
         
        }
     }
}
