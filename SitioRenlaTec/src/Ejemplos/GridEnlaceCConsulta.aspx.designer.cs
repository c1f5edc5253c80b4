namespace SitioRenlaTec.Ejemplos
{
	public partial class GridEnlaceCConsulta
	{
		protected global::System.Web.UI.ScriptManager ScriptManager1;
		protected global::Delta_webControl.DynamicData.Delta_grid dlProducto;
		protected global::Delta_webControl.DynamicData.Delta_grid dlVentas;
	}
}
