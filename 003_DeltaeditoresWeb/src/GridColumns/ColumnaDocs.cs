using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;


namespace Delta_editoresWeb.GridColumns
{
    public class ColumnaDocs : TemplateField
    {
        public string DataField { get; set; }

        public ColumnaDocs()
        {
            ItemTemplate = new ItemDocsTemplate(this);
        }

    }

    public class ItemDocsTemplate : ITemplate
    {
        protected ColumnaDocs datos;
        Image lblinfo;

        public ItemDocsTemplate(ColumnaDocs padre)
        {
            datos = padre;
        }

        Literal ltlink;

        public void InstantiateIn(Control container)
        {
            ltlink = new Literal() { Text = "" };
            Literal ltlink2 = new Literal() { Text = "</a>" };
            lblinfo = new Image() { Width = 20, Height = 20, ImageAlign = ImageAlign.Middle };
            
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
            object docPredeterminado = null;
            IDataItemContainer container = (IDataItemContainer)imgEstatus.NamingContainer;
            GridViewRow padre = container as GridViewRow;
            Control tabla = padre.Parent.Parent;

            docPredeterminado = DataBinder.Eval(container.DataItem, datos.DataField);

            if (docPredeterminado != null && !String.IsNullOrWhiteSpace(docPredeterminado.ToString()))
            {
                String extension = docPredeterminado.ToString().Substring(docPredeterminado.ToString().LastIndexOf('.') + 1).ToLower();
                imgEstatus.ImageUrl = imgEstatus.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_editoresWeb.Imagenes." + extension + ".png");
                ltlink.Text = "<a href='" + HttpUtility.HtmlEncode(docPredeterminado.ToString().Replace("~/", Fenvimex.Clases.Utilerias.ObtenerHttpServer(imgEstatus.Page))) + "' target='_blank'>";

            }
            else
            {
                imgEstatus.Visible = false;
            }


        }


    }
}
