namespace SitioRenlaTec.Handler
{
	public partial class FrmImagenes
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.ScriptManager ScriptManager1;
		protected global::Delta_webControl.DynamicData.Delta_grid dlPersonas;
	}
}
