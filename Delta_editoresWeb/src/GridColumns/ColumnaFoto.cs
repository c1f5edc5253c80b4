/*
 * A grid column that shows each row's image as a 100x100 thumbnail linked through the colorbox
 * jQuery plugin. InstantiateIn adds an opening-anchor literal, the image and a closing "</a>". On
 * the image's data binding, the row's DataField value becomes the image URL and the anchor's href,
 * the plugin's stylesheet and script are registered, and a colorbox call is set up for a class
 * unique to the field and row.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Delta_editoresWeb.GridColumns
{
    public class ColumnaFoto : TemplateField
    {
        public string DataField { get; set; }

        public ColumnaFoto()
        {
            ItemTemplate = new ItemImagenTemplate(this);
        }

    }

    public class ItemImagenTemplate : ITemplate
    {
        protected ColumnaFoto datos;
        Image imgInfo;

        public ItemImagenTemplate(ColumnaFoto padre)
        {
            datos = padre;
        }

        Literal ltlink;

        public void InstantiateIn(Control container)
        {
            ltlink = new Literal() { Text = "" };
            Literal ltlinkCierre = new Literal() { Text = "</a>" };
            imgInfo = new Image() { Width = 100, Height = 100, ImageAlign = ImageAlign.Middle };
            
            imgInfo.DataBinding += new EventHandler(OnDataBinding);
            ltlink.DataBinding += new EventHandler(ltlink_DataBinding);

            container.Controls.Add(ltlink);
            container.Controls.Add(imgInfo);
            container.Controls.Add(ltlinkCierre);
        }

        void ltlink_DataBinding(object sender, System.EventArgs e)
        {
        }

        private void OnDataBinding(object sender, System.EventArgs e)
        {
            Image imgFoto = (Image)sender;
            String cssImg = "";
            object rutaFoto = null;
            IDataItemContainer container = (IDataItemContainer)imgFoto.NamingContainer;
            GridViewRow padre = container as GridViewRow;
            // Expects a GridViewRow; otherwise padre is null and this line throws.
            Control tabla = padre.Parent.Parent;

            rutaFoto = DataBinder.Eval(container.DataItem, datos.DataField);

                // There is no empty check: a null value becomes "" through Convert.ToString, and
                // the link and scripts are still set up.
                imgFoto.ImageUrl = Convert.ToString(rutaFoto);
                // "img_css_Foto_2" for field Foto in row 2, so each row's rel group holds only its
                // own link.
                cssImg = "img_css_" + datos.DataField + "_" + container.DataItemIndex;
                // A stylesheet link is added to the header for every bound row, while the script
                // include uses the fixed key "jcolorbox" under the page type.
                imgFoto.Page.Header.Controls.Add(Fenvimex.Clases.Utilerias.CrearLinkCSS(imgFoto.Page, GetType(), "Delta_editoresWeb.Plugins.css.colorbox.css"));
                imgFoto.Page.ClientScript.RegisterClientScriptInclude(imgFoto.Page.GetType(), "jcolorbox", imgFoto.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_editoresWeb.Plugins.js.jquery.colorbox-min.js"));
                Fenvimex.Clases.Utilerias.ExecScript(imgFoto.Page, "$('." + cssImg + "').colorbox({rel:'" + cssImg + "'});", "scriptcolumna" + cssImg, true);
                // The href is the image URL with "~/" replaced by the value of
                // Utilerias.ObtenerHttpServer, HTML-encoded for the attribute.
                ltlink.Text = "<a class='" + cssImg + "' href='" + HttpUtility.HtmlEncode(imgFoto.ImageUrl.Replace("~/", Fenvimex.Clases.Utilerias.ObtenerHttpServer(imgFoto.Page))) + "'  >";
            
        }


    }
}
