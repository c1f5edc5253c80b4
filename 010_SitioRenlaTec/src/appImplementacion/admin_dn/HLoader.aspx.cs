using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_entidad;
using Fenvimex.DynamicData;
using Fenvimex.EJSScript;
using Delta_entidad.Base;
using Fenvimex.Excepciones;
using Newtonsoft.Json;
using SitioRenlaTec.Entidades;

namespace appImplementacion.admin_dn
{
    public partial class HLoader : System.Web.UI.Page
    {
        /// <summary>
        /// Intentionally empty; no server setup at load.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
