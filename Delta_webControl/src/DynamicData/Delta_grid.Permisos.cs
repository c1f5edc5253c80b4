/*
 * Fills placeholder codes written into a control property with values read from this grid, and
 * keeps per-session permission flags for the grid. RellenarVariablesCodigo finds each distinct
 * {DP-...} code, walks the dotted property path after it starting from the grid, and writes the
 * substituted text back to the same property. The permission flags live in a Hashtable of
 * PERMISOS_GLOBALES to bool, stored in Session under "DDG_Estatus_Globales_" plus a tag. Readers
 * fall back to the "vdefEstatus" app setting, or true, when a flag is absent. The serializable
 * state classes create their Licencia and EstatusUI on first read.
 */
namespace Delta_webControl.DynamicData
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.ComponentModel;
   
   
    
    using System.Web.UI.HtmlControls;
    using System.Linq;
    using System.Text.RegularExpressions;
  

    using Fenvimex;
    using Fenvimex.Clases;
    using Fenvimex.Estaticos;
    using static Fenvimex.Estaticos.Enumerados;

    using Delta_entidad.EntidadesControl;
    using Delta_entidad.Base;


    using Delta_webrender;
    using Delta_webrender.Dynamic;
    using Delta_webControl.Seguridad;
    
    public partial class Delta_grid : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer
    {
        //TRAE EL VALOR 
        public bool RellenarVariablesCodigo(System.Web.UI.Control objEnlace, string propiedad_campo)
        {
            if(objEnlace == null) return false;

            string variable;
  
            // The property text is read once; every substitution below works on this copy, and the
            // result is stored back only at the end.
            variable = Comun.ObtenerValorPropiedad(objEnlace, propiedad_campo).ToString();

            // Matches codes such as "{DP-V-Filtro.Fecha}" or "{DP-P+-Dato}": a type of P, V, P+ or
            // V+, then a path of letters, underscores and dots.
            Regex regex = new Regex("{DP-(P|V|P\\+|V\\+)-[a-zA-Z_.]*}");
            ArrayList ListaCodigo = new ArrayList();
            foreach (Match match in regex.Matches(variable))
            {
                // Each distinct code is kept once, since a single Replace below already swaps
                // every occurrence of it.
                if(!ListaCodigo.Contains(match.Value))
                    ListaCodigo.Add(match.Value);
            }

            foreach (string v in ListaCodigo)
            {
                // "{DP-V-Filtro.Fecha}" becomes "DP-V-Filtro.Fecha" and splits into ["DP", "V",
                // "Filtro.Fecha"]. The path cannot contain '-', so index 2 always holds the whole
                // path.
                string[] codigo = v.Replace("{", "").Replace("}", "").Split('-');

                string objOrigen = codigo[2];//El origen en este caso es la propiedad, dejando en el origen el objeto PADRE
                string tipoOrigen = codigo[1];
                object valorObjeto = this;                

                // For "Filtro.Fecha" this reads Filtro from the grid, then Fecha from that value.
                // A null at any step stops the walk.
                foreach (string p in objOrigen.Split('.'))
                {
                    valorObjeto = Comun.ObtenerDato(valorObjeto, p);
                    if (valorObjeto == null) break;
                }

                // When the path resolves to null, the code is left in the text unchanged rather
                // than replaced with an empty string.
                if (valorObjeto != null)
                {
                    if (valorObjeto is DateTime)
                    {
                        // Dates are written as day/month/year, for example 05/03/2024, instead of
                        // the culture's default DateTime text.
                        valorObjeto = Comun.Convertir<DateTime>(valorObjeto).ToString("dd/MM/yyyy");
                    }
                    variable = variable.Replace(v, valorObjeto.ToString());
                }
            }

            Comun.FijarValorObjeto(objEnlace, variable, propiedad_campo, true); 

            return true;
        }

        public bool RegistrarPropiedadDinamica(System.Web.UI.Control ctrl, string propiedad)
        {
            return RellenarVariablesCodigo(ctrl, propiedad);
        }

        public static Hashtable ObtenerEstadosGlobales(System.Web.UI.Page pagina, string tag = null)
        {
            if (tag == null) tag = "GENERAL";
            if (pagina.Session["DDG_Estatus_Globales_" + tag] != null)
            {
                return (Hashtable)pagina.Session["DDG_Estatus_Globales_" + tag];
            }
            else
            {
                return new Hashtable();
            }
        }
        public static bool ObtenerEstatusGlobales(PERMISOS_GLOBALES permiso, Hashtable estatus)
        {
            // The app setting gives the answer for flags that were never set; when it yields no
            // value, flags count as allowed (true).
            bool? defEstatus = Comun.Convertir<bool?>(System.Configuration.ConfigurationManager.AppSettings["vdefEstatus"]);
            if (!defEstatus.HasValue) defEstatus = true;

            if (estatus != null)
            {
                // A permission missing from the table takes the default rather than false.
                if (estatus[permiso] == null) return defEstatus.Value;
                return (bool)estatus[permiso];
            }
            else
            {
                return defEstatus.Value;
            }            
        }
        public static bool ObtenerEstatusGlobales(PERMISOS_GLOBALES permiso, System.Web.UI.Page pagina, string tag = null)
        {
            bool? defEstatus = Comun.Convertir<bool?>(System.Configuration.ConfigurationManager.AppSettings["vdefEstatus"]);
            if (!defEstatus.HasValue) defEstatus = true;

            Hashtable estatus = null;

            if (tag == null) tag = "GENERAL";

            if (pagina != null)
            {
                // The session key is "DDG_Estatus_Globales_" plus the tag, so each tag has its own
                // table; with no tag given, "GENERAL" is used.
                estatus = (Hashtable)pagina.Session["DDG_Estatus_Globales_" + tag];
                if (estatus == null || estatus[permiso] == null) return defEstatus.Value;
                return (bool)estatus[permiso];
            }
            else
            {
                return defEstatus.Value;
            }
        }
        public void AsignarEstatusGlobales(PERMISOS_GLOBALES permiso, bool valor, System.Web.UI.Page pagina)
        {
            Hashtable estatus = null;

            if (pagina != null)
            {
                // Writers key the table by this.Tag, not by a tag parameter.
                estatus = (Hashtable)pagina.Session["DDG_Estatus_Globales_" + this.Tag];
                if (estatus == null) estatus = new Hashtable();
                estatus[permiso] = valor;

                // The table is written back so that a newly created one is stored in Session;
                // later reads then find it.
                pagina.Session["DDG_Estatus_Globales_" + this.Tag] = estatus;
            }
        }
        public void AsignarTodosLosEstatusGlobales(bool valor, System.Web.UI.Page pagina)
        {
            // Sets every PERMISOS_GLOBALES value to the same flag. Each call reads the session
            // table again and writes it back.
            foreach (var ent in Enum.GetValues(typeof(PERMISOS_GLOBALES)))
            {
                AsignarEstatusGlobales((PERMISOS_GLOBALES)ent, valor, pagina);
            }
        }
        public delegate void del_Grid_DataBound(object sender, System.Web.UI.WebControls.GridViewRowEventArgs ev);
        public delegate void del_Grid_SelectedIndexChanged(object sender, EventArgs e);
        /// <summary>
        /// Deletion handlers receive the current entity and its parent entity as well as the
        /// GridView arguments.
        /// </summary>
        public delegate void del_Grid_Eliminar(object sender, System.Web.UI.WebControls.GridViewDeleteEventArgs e, TipoBase entidadActual, TipoBase entidadPadre);
    }


    // Además, puede asociar un plantilla de diseño y diseñar el control en la vista de diseño.
    public class PlantillaDisenio : System.Web.UI.Design.ControlDesigner
    {

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);

        }
        /// <summary>
        /// Shows fixed placeholder HTML at design time instead of rendering the control.
        /// </summary>
        public override string GetDesignTimeHtml()
        {
            return "<br/><span style=\"color: #FFF;width:100px;height:100px;background: #A7C88E;font-family: 'Droid Sans', Arial, Helvetica, sans-serif;\">Edite el componente en la ficha de código</span>";
        }
    }

    
    /// <summary>
    /// Marked Serializable so the whole state object can go through .NET binary serialization.
    /// </summary>
    [Serializable]
    internal class StateDeltaEditor
    {
        public Cat_tipo_gral DatosConfiguracionDinamica
        {
            get;
            set;
        }  

    }

    [Serializable]
    internal class StateDeltaGrid
    {
        //Propiedades Protegidas
        protected internal Hashtable _EstatusUI;
        protected internal Seguridad.Licencia _Licencia;


        public Cat_tipo_gral DatosConfiguracionDinamica { get; set; }  
        public Dictionary<string, object> ParametrosConsultaGrid { get; set; }
        public Seguridad.Licencia Licencia
        {
            get 
            {
                // The getter creates a new Licencia on first read, or after null is assigned, so
                // callers never get null.
                if (_Licencia == null) _Licencia = new Seguridad.Licencia();
                return _Licencia; 
            }
            set { _Licencia = value; }
        }
        public Hashtable EstatusUI
        {
            get
            {
                // Created on demand in the same way, so callers can index EstatusUI without
                // checking for null.
                if (_EstatusUI == null) _EstatusUI = new Hashtable();
                return _EstatusUI; 
            }
            set { _EstatusUI = value; }
        }
    }

}
