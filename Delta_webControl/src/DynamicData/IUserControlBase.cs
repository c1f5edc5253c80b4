/*
 * Declares one method taking any control as an object plus a TipoBase entity; implementations
 * decide how the two relate.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Fenvimex.Clases;
using Delta_entidad.Base;

namespace Delta_webControl.DynamicData{
    public interface IUserControlBase{        
        void GuardandoDatoControl(Object control, TipoBase entidad);        
    }

}
