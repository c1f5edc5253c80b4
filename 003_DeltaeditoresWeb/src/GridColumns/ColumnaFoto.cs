using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;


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
        Image lblinfo;

        public ItemImagenTemplate(ColumnaFoto padre)
        {
            datos = padre;
        }

        Literal ltlink;

        public void InstantiateIn(Control container)
        {
            ltlink = new Literal() { Text = "" };
            Literal ltlink2 = new Literal() { Text = "</a>" };
            lblinfo = new Image() { Width = 100, Height = 100, ImageAlign = ImageAlign.Middle };
            
            lblinfo.DataBinding += new EventHandler(OnDataBinding);
            ltlink.DataBinding += new EventHandler(ltlink_DataBinding);

            container.Controls.Add(ltlink);
            container.Controls.Add(lblinfo);
            container.Controls.Add(ltlink2);
        }

        void ltlink_DataBinding(object sender, System.EventArgs e)
        {
            Literal imgEstatus = (Literal)sender;
        }

        private void OnDataBinding(object sender, System.EventArgs e)
        {
            Image imgEstatus = (Image)sender;
            String cssImg = "";
            object docPredeterminado = null;
            IDataItemContainer container = (IDataItemContainer)imgEstatus.NamingContainer;
            GridViewRow padre = container as GridViewRow;
            Control tabla = padre.Parent.Parent;

            docPredeterminado = DataBinder.Eval(container.DataItem, datos.DataField);

                imgEstatus.ImageUrl = Convert.ToString(docPredeterminado);
                cssImg = "img_css_" + datos.DataField + "_" + container.DataItemIndex;
                imgEstatus.Page.Header.Controls.Add(Fenvimex.Clases.Utilerias.CrearLinkCSS(imgEstatus.Page, GetType(), "Delta_editoresWeb.Plugins.css.colorbox.css"));
                imgEstatus.Page.ClientScript.RegisterClientScriptInclude(imgEstatus.Page.GetType(), "jcolorbox", imgEstatus.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_editoresWeb.Plugins.js.jquery.colorbox-min.js"));
                Fenvimex.Clases.Utilerias.ExecScript(imgEstatus.Page, "$('." + cssImg + "').colorbox({rel:'" + cssImg + "'});", "scriptcolumna" + cssImg, true);
                ltlink.Text = "<a class='" + cssImg + "' href='" + HttpUtility.HtmlEncode(imgEstatus.ImageUrl.Replace("~/", Fenvimex.Clases.Utilerias.ObtenerHttpServer(imgEstatus.Page))) + "'  >";
            
        }


    }
}
