/*
 * Provides GridView template columns whose cells are built when the grid binds. ColumnaGridDG
 * leaves cell creation to a caller-set dlDibujarControles and offers ConfigurarEnlace to evaluate
 * DataField during binding. The two link templates render DataField's value as a span that opens a
 * window on the page named by the rutaCargador setting. They pass an encrypted form name, an
 * encrypted row key and the page's tag. LinkTemplate sets an ItemLinkTemplate built with itself as
 * its item template.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using Fenvimex.Clases;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;

namespace Delta_webControl.Templates
{
    public class ColumnaGridDG : TemplateField
    {
        /// <summary>
        /// Builds a cell's controls; ItemColumnaGrid calls it with the cell container.
        /// </summary>
        public delegate void DibujarControles(Control contenedor);
        /// <summary>
        /// Callback for ConfigurarEnlace, given the evaluated DataField value, the page's tag query
        /// value, the grid, the row and its data item.
        /// </summary>
        public delegate void OperacionEnlace(object sender, EventArgs e, Object valorPropiedad, string tag, GridView grid, IDataItemContainer contenedor, Object item);

        public string DataField { get; set; }

        public DibujarControles dlDibujarControles;

        public ColumnaGridDG()
        {
            // The template keeps a reference to this column, so a dlDibujarControles set after
            // construction is still used when cells are built.
            ItemTemplate = new ItemColumnaGrid(this);
        }

        /// <summary>
        /// The binding handler evaluates DataField on the row's data item even when no operation is
        /// given, then passes the value to operacion if one exists.
        /// </summary>
        public void ConfigurarEnlace(Control control, OperacionEnlace operacion = null)
        {
            control.DataBinding += (object sender, EventArgs e) =>
                                    {
                                        Control c = (Control)sender;
                                        object valorPropiedad = null;

                                        IDataItemContainer db_container = (IDataItemContainer)c.NamingContainer;
                                        // A GridViewRow's parent is the grid's inner table, whose
                                        // parent is the GridView.
                                        GridView cpoGrid = (((GridViewRow)db_container).Parent.Parent as GridView);
                                        string _tag = Utilerias.ObtenerValorGET(cpoGrid.Page, "tag");

                                        valorPropiedad = DataBinder.Eval(db_container.DataItem, DataField);
                                        if (operacion != null)
                                        {
                                            operacion(sender, e, valorPropiedad, _tag, cpoGrid, db_container, db_container.DataItem);
                                        }
                                    };
        }        
    }

    public class ItemColumnaGrid : ITemplate
    {
        protected ColumnaGridDG datos;

        public ItemColumnaGrid(ColumnaGridDG padre)
        {
            datos = padre;
        }

        public void InstantiateIn(Control container)
        {
            // With no delegate set, the cell stays empty.
            if (datos.dlDibujarControles != null)
            {
                datos.dlDibujarControles(container);
            }
        }
    }

    /// <summary>
    /// Column whose cells link each value to the filter-type list; ItemLinkTemplateTFiltro reads
    /// DataField from this column at bind time.
    /// </summary>
    public class LinkTemplateTFiltro : TemplateField
    {
        public string DataField { get; set; }

        public LinkTemplateTFiltro()
        {
            ItemTemplate = new ItemLinkTemplateTFiltro(this);

        }
    }

    public class ItemLinkTemplateTFiltro : ITemplate
    {

        protected LinkTemplateTFiltro datos;

        public ItemLinkTemplateTFiltro(LinkTemplateTFiltro padre)
        {
            datos = padre;
        }


        #region ITemplate Members


        public void InstantiateIn(Control container)
        {
            // The dash shows until binding replaces the text.
            LiteralControl control = new LiteralControl()
            {
                Text = "-"

            };
            control.DataBinding += new EventHandler(OnDataBinding);
            container.Controls.Add(control);
        }
       


        #endregion

        private void OnDataBinding(object sender, EventArgs e)
        {

            // Get the Control object to be bound from the sender parameter.
            Control ctrl = (Control)sender;

            // Without rutaCargador, the cell shows only the HTML-encoded value.
            string _ruta = System.Configuration.ConfigurationManager.AppSettings["rutaCargador"];

            // Get a reference to the control that contains the output. 
            // This is an instance of the GridViewRow class.
            IDataItemContainer cont = (IDataItemContainer)ctrl.NamingContainer;
            GridView cpoGrid = (((GridViewRow)cont).Parent.Parent as GridView);
            string _tag = Utilerias.ObtenerValorGET(cpoGrid.Page, "tag");
            object o = null;
            if (_ruta != null)
            {
                // ~/ becomes the server address from ObtenerHttpServer, giving an absolute URL.
                _ruta = _ruta.Replace("~/",Utilerias.ObtenerHttpServer(ctrl.Page));
                // The key comes from filling the id_cat_filtro_campo placeholder from the row's
                // data item. The form name and key are encrypted with ConfigProy.claveKey. The tag
                // is URL-encoded and then JavaScript-string encoded, because it sits inside a
                // string within the onClick attribute.
                string clave = Utilerias.RellenarVariablesEntidad(cont.DataItem, "{id_cat_filtro_campo}");
                o = DataBinder.Eval(cont.DataItem, datos.DataField);
                (sender as LiteralControl).Text = "<span style='cursor:pointer;' onClick=\"MostrarVentana('Tipo de filtros','" + _ruta + "?url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmListaFiltros",ConfigProy.claveKey) + "&cl=" + Utilerias.Encriptar(clave,ConfigProy.claveKey) + "&tag=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(_tag)) + "'); \" class='Enlace'>" + HttpUtility.HtmlEncode(Convert.ToString(o)) + "</span>";
            }
            else
            {
                o = DataBinder.Eval(cont.DataItem, datos.DataField);
                (sender as LiteralControl).Text  = HttpUtility.HtmlEncode(Convert.ToString(o));    
            }                                        
        }
    }


     public class LinkTemplateTEdit : TemplateField
    {
        
        public string DataField { get; set; }

        public LinkTemplateTEdit()
        {
            ItemTemplate = new ItemLinkTemplateTEdit(this);

        }
    }

    public class ItemLinkTemplateTEdit : ITemplate
    {

        private LinkTemplateTEdit datos;

        public ItemLinkTemplateTEdit(LinkTemplateTEdit padre)
        {
            datos = padre;
        }
        #region ITemplate Members

        public void InstantiateIn(Control container)
        {
            LiteralControl control = new LiteralControl()
            {
                Text = "-"

            };
            control.DataBinding += new EventHandler(OnDataBinding);
            container.Controls.Add(control);
        }
        #endregion

        /// <summary>
        /// Renders like the filter link, but the key comes from id_editor and the window opens
        /// FrmListaEditores.
        /// </summary>
        private void OnDataBinding(object sender, EventArgs e)
        {

            // Get the Control object to be bound from the sender parameter.
            Control ctrl = (Control)sender;

            string _ruta = System.Configuration.ConfigurationManager.AppSettings["rutaCargador"];

            // Get a reference to the control that contains the output. 
            // This is an instance of the GridViewRow class.
            IDataItemContainer cont = (IDataItemContainer)ctrl.NamingContainer;
            GridView cpoGrid = (((GridViewRow)cont).Parent.Parent as GridView);
            string _tag = Utilerias.ObtenerValorGET(cpoGrid.Page, "tag");
            object o = null;
            if (_ruta != null)
            {
                _ruta = _ruta.Replace("~/",Utilerias.ObtenerHttpServer(ctrl.Page));
                string clave = Utilerias.RellenarVariablesEntidad(cont.DataItem, "{id_editor}");
                o = DataBinder.Eval(cont.DataItem, datos.DataField);
                (sender as LiteralControl).Text = "<span style='cursor:pointer;' onClick=\"MostrarVentana('Tipo de editores','" + _ruta + "?url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmListaEditores",ConfigProy.claveKey) + "&cl=" + Utilerias.Encriptar(clave,ConfigProy.claveKey) + "&tag=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(_tag)) + "'); \" class='Enlace'>" + HttpUtility.HtmlEncode(Convert.ToString(o)) + "</span>";
            }
            else
            {
                o = DataBinder.Eval(cont.DataItem, datos.DataField);
                (sender as LiteralControl).Text  = HttpUtility.HtmlEncode(Convert.ToString(o));    
            }                                        
        }
    }

    public class LinkTemplate : TemplateField
    {        
        public string DataField { get; set; }

        public LinkTemplate()
        {
            ItemTemplate = new ItemLinkTemplate(this);
        }
    }
}
