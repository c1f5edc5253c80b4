namespace SitioRenlaTec.Ejemplos
{
	public partial class GridTBDinamica
	{
		protected global::System.Web.UI.ScriptManager ScriptManager1;
		protected global::Delta_webControl.DynamicData.Delta_grid dlPersonas;
		protected global::Delta_webControl.DynamicData.Delta_grid dlPersonas2;
	}
}
