namespace SitioRenlaTec.Ejemplos
{
    public partial class GridEnlaceBasico
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::Delta_webControl.DynamicData.Delta_grid dlCompra;

        protected global::Delta_webControl.DynamicData.Delta_grid dlCompraDetalle;
    }
}
