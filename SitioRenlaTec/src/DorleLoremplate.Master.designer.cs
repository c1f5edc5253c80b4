namespace SitioRenlaTec
{
	public partial class Plantilla
	{
		protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder contenidoMasOpciones;
		protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
	}
}
