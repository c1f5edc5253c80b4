/*
 * A grid column that shows each row's document as an icon link. InstantiateIn adds an
 * opening-anchor literal, a 20x20 image and a closing "</a>" literal. On the image's data binding,
 * the row's DataField value picks the icon from an embedded resource named after the file
 * extension and fills in the anchor that opens the document in a new window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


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
        Image imgInfo;

        public ItemDocsTemplate(ColumnaDocs padre)
        {
            datos = padre;
        }

        /// <summary>
        /// Assigned in InstantiateIn and filled by OnDataBinding, so the anchor text goes into the
        /// most recently created literal.
        /// </summary>
        Literal ltlink;

        public void InstantiateIn(Control container)
        {
            ltlink = new Literal() { Text = "" };
            Literal ltlinkCierre = new Literal() { Text = "</a>" };
            imgInfo = new Image() { Width = 20, Height = 20, ImageAlign = ImageAlign.Middle };
            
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
            Image imgIcono = (Image)sender;
            object rutaDoc = null;
            IDataItemContainer container = (IDataItemContainer)imgIcono.NamingContainer;
            // Expects a GridViewRow; for any other container, as returns null and the next line
            // throws.
            GridViewRow padre = container as GridViewRow;
            Control tabla = padre.Parent.Parent;

            rutaDoc = DataBinder.Eval(container.DataItem, datos.DataField);

            if (rutaDoc != null && !String.IsNullOrWhiteSpace(rutaDoc.ToString()))
            {
                // "informe.Pdf" gives "pdf" and the resource "Delta_editoresWeb.Imagenes.pdf.png".
                // A value without a dot gives the whole string, because LastIndexOf returns -1 and
                // adding one gives 0.
                String extension = rutaDoc.ToString().Substring(rutaDoc.ToString().LastIndexOf('.') + 1).ToLower();
                imgIcono.ImageUrl = imgIcono.Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_editoresWeb.Imagenes." + extension + ".png");
                ltlink.Text = "<a href='" + HttpUtility.HtmlEncode(rutaDoc.ToString().Replace("~/", Fenvimex.Clases.Utilerias.ObtenerHttpServer(imgIcono.Page))) + "' target='_blank'>";

            }
            else
            {
                // The empty ltlink and the closing "</a>" still render for this row.
                imgIcono.Visible = false;
            }


        }


    }
}
