/*
 * A grid column that draws a progress bar per row. Each row gets a LiteralControl that, on data
 * binding, reads DataField from the row item, writes a div with a row-specific id and registers a
 * script calling progress with the value and that div.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Fenvimex.Clases;

namespace Delta_editoresWeb.GridColumns
{
    public class ColumnaBarraProgreso: TemplateField
    {
        public string DataField { get; set; }

        public ColumnaBarraProgreso()
        {
          ItemTemplate = new ItemBarraProgresoTemplate(this);
        }

    }

    public class ItemBarraProgresoTemplate : ITemplate
    {
        protected ColumnaBarraProgreso datos;
        /// <summary>
        /// Overwritten on each row's binding, so it holds only the name of the most recently bound
        /// row.
        /// </summary>
        string nombre = "";
        public ItemBarraProgresoTemplate(ColumnaBarraProgreso padre)
        {
            datos = padre;
        }


        public void InstantiateIn(Control container)
        {
            LiteralControl ltBarra = new LiteralControl();
            ltBarra.DataBinding += new EventHandler(ltBarra_DataBinding);
            container.Controls.Add(ltBarra);
        }

        private void ltBarra_DataBinding(object sender, System.EventArgs e)
        {
            LiteralControl ltBarra = (LiteralControl)sender;
            IDataItemContainer container = (IDataItemContainer)ltBarra.NamingContainer;
            
                // Adds the stylesheet link to the page header once per bound row.
                ltBarra.Page.Header.Controls.Add(Utilerias.CrearLinkCSS(ltBarra.Page, GetType(), "Delta_editoresWeb.Plugins.css.gral.css"));

                object Porciento = DataBinder.Eval(container.DataItem, datos.DataField);
                // With DataField "Avance", row 3 and value 75, the id is progressBar_Avance_3 and
                // the script is progress(75, $('#progressBar_Avance_3')). A null value throws at
                // Porciento.ToString().
                nombre = datos.DataField + "_" + container.DataItemIndex;
                ltBarra.Text = "<div id='progressBar_" + nombre + "' class='default'><div></div></div>";

                // One key per row and value: a later binding of the grid (another page) registers its own values.
                Utilerias.ExecScript(ltBarra.Page, "progress(" + Porciento.ToString() + ", $('#progressBar_" + nombre + "'));", "fijar_valor_" + nombre + "_" + Porciento, true);            

        }


    }
}
