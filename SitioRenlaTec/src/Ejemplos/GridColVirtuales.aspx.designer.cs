namespace SitioRenlaTec.Ejemplos
{
	public partial class GridColVirtuales
	{
		protected global::System.Web.UI.ScriptManager ScriptManager1;
		protected global::Delta_webControl.DynamicData.Delta_grid dlDevolucion;
	}
}
