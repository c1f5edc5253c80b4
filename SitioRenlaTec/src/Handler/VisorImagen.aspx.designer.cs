namespace SitioRenlaTec.Handler
{
	public partial class VisorImagen
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.WebControls.Literal ltImagenes;
	}
}
