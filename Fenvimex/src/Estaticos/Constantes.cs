/*
 * Holds the string constants shared across the program: name patterns, event names, cookie and
 * session keys, combo field names, and a family of keys prefixed with DDG_. Nothing here is
 * computed. Callers read the values directly and, for the patterns, fill in the {0} slot.
 */
namespace Fenvimex.Estaticos
{
    public static class Constantes
    {
        /// <summary>
        /// These are composite format patterns. Passed to string.Format with the argument Pedido,
        /// this one yields Pedido_IU.
        /// </summary>
        public const string defInsertar = "{0}_IU";
        public const string defEliminar = "{0}_Eliminar";
        public const string defObtener = "{0}_Obtener";
        public const string defObtenerVarios = "{0}_Obtener";

        public const string NombreEventoControlAntes = "GuardandoDatoControlAntes";
        public const string NombreEventoControl = "GuardandoDatoControl";
        public const string cookieUsr = "cookUsr";

        /// <summary>
        /// Field names that carry the key and the display text of each combo item.
        /// </summary>
        public const string defClaveCombo = "clave";
        public const string defTextoCombo = "texto";

        public const string claveEntidad = "entidad";
        public const string claveControl = "control";

        public const string claveSesionUsuario = "_usr_";

        public const string claveVisualizarMC = "MenuContextual";
        public const string claveActualizarFiltrar = "ActualizarFiltrar";

        public const string claveVisualizarMF = "PanelFiltro";

        /// <summary>
        /// These keys all share the DDG_ prefix, which sets them apart from the unprefixed keys
        /// above.
        /// </summary>
        public const string claveDeltaDinamico = "DDG_Dinamico";
        public const string claveDeltaEntFiltro = "DDG_DatoFiltro";
        public const string claveDeltaEntFiltroPanel = "DDG_DatoFiltroPanel";
        public const string claveDeltaEntTablaUI = "DDG_DatoTablaUI";
        public const string claveDeltaPanelFiltro = "DDG_PanelFiltro";
        public const string claveDeltaListadoEnt = "DDG_ListadoEntidad";
        public const string claveDeltaParametrosDef = "DDG_ParametrosDef";
        public const string claveDeltaEntidadMaster = "DDG_EntidadMaster";
        public const string claveDeltaEntidadActual = "DDG_EntidadActualSel";
        public const string claveDeltaEstatus = "DDG_EstatusControl";

        public const string claveEstatusGlobales = "DDG_Estatus_Globales";

        /// <summary>
        /// Tag values, kept separate from the DDG_ keys above.
        /// </summary>
        public const string claveTagEstatusGlobales = "GENERAL";
        public const string claveTagDeltaGrid = "Tag_DG";
    }
}
