namespace SitioRenlaTec.Componentes
{
	public partial class editorFecha
	{
		protected global::System.Web.UI.WebControls.TextBox txt_fecha;
	}
}
