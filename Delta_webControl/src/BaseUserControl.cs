/*
 * A base for user controls whose markup is an embedded resource: during framework initialization
 * it reads that resource, parses it through the host page and adds the result as a child control.
 */
using System.Web.UI;
using System.Reflection;
using System.IO;
namespace Delta_webControl
{
    public class BaseUserControl : UserControl
    {
        protected internal Page paginahost=null;
        protected override void Construct()
        {
            base.Construct();
        }
        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            string markupPagina = string.Empty;
            // GetType() is the derived type, so FrmListaFiltros reads "FrmListaFiltros.ascx" from
            // that type's namespace in this assembly.
            Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType(), this.GetType().Name + ".ascx");
            using (StreamReader reader = new StreamReader(str))
            {
                markupPagina = reader.ReadToEnd();
            }
            // A host page set beforehand is kept; otherwise the control's own Page does the
            // parsing.
            if (paginahost == null)
            {
                paginahost = this.Page;
            }
            {
                Control c = paginahost.ParseControl(markupPagina);
                this.Controls.Add(c);
            }
        }
    }
}
