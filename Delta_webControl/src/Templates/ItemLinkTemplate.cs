/*
 * Renders one GridView column value, chosen by LinkTemplate.DataField, as HTML-encoded text during
 * data binding. When appSettings holds rutaCargador, the text is wrapped in a span whose click
 * calls MostrarVentana with a loader URL carrying the encrypted FrmListaTipos type name, the row's
 * encrypted id_tipo_columna and the page's tag parameter.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Fenvimex.Clases;  
  
namespace Delta_webControl.Templates
{  
    public class ItemLinkTemplate : ITemplate
    {
        protected LinkTemplate datos; 
        public ItemLinkTemplate(LinkTemplate padre){ 
            datos = padre; 
        }

        public void InstantiateIn(System.Web.UI.Control container)
        {
            // The dash shows until data binding replaces it.
            var lc = new LiteralControl();
            lc.Text = "-";
            lc.DataBinding += new EventHandler(this.OnDataBinding);
            container.Controls.Add(lc);
        }

        private void OnDataBinding(object sender, EventArgs e)
        {           
            Control c = (Control)sender;
            var rutaCargador = System.Configuration.ConfigurationManager.AppSettings["rutaCargador"];           
            object dataValue = null;

            IDataItemContainer dataItemContainer = (IDataItemContainer)c.NamingContainer;
            // Assumes a GridViewRow container; its parent is the GridView's inner table, whose
            // parent is the GridView.
            var grid = (dataItemContainer as GridViewRow).Parent.Parent as GridView;
            var tag = Utilerias.ObtenerValorGET(grid.Page, "tag");

            if (rutaCargador != null){
                // Makes the loader path absolute by swapping ~/ for the server base.
                rutaCargador = rutaCargador.Replace("~/", Utilerias.ObtenerHttpServer(c.Page));
                var idcolumna = Utilerias.RellenarVariablesEntidad(dataItemContainer.DataItem, "{id_tipo_columna}");

                // tag is URL-encoded, then JavaScript-escaped, because it sits inside a quoted
                // script string in an onClick attribute.
                dataValue = DataBinder.Eval(dataItemContainer.DataItem, datos.DataField);                
                (sender as LiteralControl).Text = "<span style='cursor:pointer;' onClick=\"MostrarVentana('Tipo de datos','" + rutaCargador + "?url=" + Utilerias.Encriptar("Delta_webControl.Admin.FrmListaTipos", ConfigProy.claveKey) + "&cl=" + Utilerias.Encriptar(idcolumna, ConfigProy.claveKey) + "&tag=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(tag)) + "'); \" class='Enlace'>" + HttpUtility.HtmlEncode(Convert.ToString(dataValue)) + "</span>";
            }else{
                dataValue = DataBinder.Eval(dataItemContainer.DataItem, datos.DataField);
                (sender as LiteralControl).Text = HttpUtility.HtmlEncode(Convert.ToString(dataValue));
            }

        }
    }  
}  
