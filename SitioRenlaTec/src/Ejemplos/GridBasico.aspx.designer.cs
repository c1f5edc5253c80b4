namespace SitioRenlaTec.Ejemplos
{
	public partial class GridBasico
	{
		protected global::System.Web.UI.ScriptManager ScriptManager1;
		protected global::Delta_webControl.DynamicData.Delta_grid dlPersonas;
	}
}
