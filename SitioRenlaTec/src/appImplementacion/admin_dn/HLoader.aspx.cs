using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_entidad;
using Delta_entidad.Base;
using Newtonsoft.Json;
using SitioRenlaTec.Entidades;

namespace appImplementacion.admin_dn
{
    public partial class HLoader : Delta_webControl.Handlers.HLoader
    {
    }
}
