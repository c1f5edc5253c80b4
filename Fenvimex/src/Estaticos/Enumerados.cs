/*
 * Defines four integer enumerations for permission codes, editor control kinds, grid operations
 * and query kinds. Each one declares base numbers and then aliases that reuse them. An alias is
 * therefore the same value as its base member, and comparisons, casts and stored numbers cannot
 * tell them apart. Turning a number back into text yields only one of the names that share it, so
 * nothing should depend on which alias name comes out. None of the first three enumerations has a
 * member equal to zero, so a default-initialized value of those types matches no name.
 */
namespace Fenvimex.Estaticos
{
    /// <summary>
    /// A static class that only groups the nested enumerations, which are reached as
    /// Enumerados.PERMISOS_GLOBALES and so on.
    /// </summary>
    public static class Enumerados
    {
        /// <summary>
        /// Numbers are permission codes that are likely persisted, so existing values must keep
        /// their numbers and new ones go after 23.
        /// </summary>
        public enum PERMISOS_GLOBALES 
        {
            /// <summary>
            /// Base codes run from 1 to 23 with no gaps, and each group of related permissions
            /// takes consecutive numbers.
            /// </summary>
            CONFIGURAR_CAMPOS = 1,
            CONFIGURAR_CAMPOS_AGREGAR = 2,
            CONFIGURAR_CAMPOS_ELIMINAR = 3,
            CONFIGURAR_CAMPOS_EDITAR = 4,

            CONFIGURAR_COLUMNAS_AGREGAR = 5,
            CONFIGURAR_COLUMNAS_EDITAR = 6,
            CONFIGURAR_COLUMNAS_ELIMINAR = 7,
            CONFIGURAR_COLUMNAS_IMPORTAR = 8,

            CONFIGURAR_OPERACIONES_AGREGAR = 9,
            CONFIGURAR_OPERACIONES_EDITAR = 10,
            CONFIGURAR_OPERACIONES_ELIMINAR = 11,

            VER_EDITORES = 12,
            VER_EDITORES_AGREGAR = 13,
            VER_EDITORES_ELIMINAR = 14,
            VER_EDITORES_EDITAR = 15,

            VER_TIPOS_COLUMNAS = 16,
            VER_TIPOS_COLUMNAS_AGREGAR = 17,
            VER_TIPOS_COLUMNAS_ELIMINAR = 18,
            VER_TIPOS_COLUMNAS_EDITAR = 19,

            VER_FILTROS = 20,
            VER_FILTROS_AGREGAR = 21,
            VER_FILTROS_ELIMINAR = 22,

            VER_OPERACIONES = 23,

            // Nombres con que la UI pide los mismos permisos
            FRMCAMPOSTABLA_PERMISO_PAGINA = CONFIGURAR_CAMPOS,
            /// <summary>
            /// MOSTRAR_MENU_CAPTURA and FRMCAMPOSTABLA_PERMISO_PAGINA are both 1, so a check for
            /// either name is a check for CONFIGURAR_CAMPOS, and one grant of code 1 passes both.
            /// </summary>
            MOSTRAR_MENU_CAPTURA = CONFIGURAR_CAMPOS,
            FRMCAMPOSTABLA_TIPO_DATOS_AGREGAR = CONFIGURAR_CAMPOS_AGREGAR,
            FRMCAMPOSTABLA_TIPO_DATOS_BORRAR = CONFIGURAR_CAMPOS_ELIMINAR,
            FRMCAMPOSTABLA_TIPO_DATOS_EDITAR = CONFIGURAR_CAMPOS_EDITAR,
            FRMCAMPOSTABLA_COLUMNAS_AGREGAR = CONFIGURAR_COLUMNAS_AGREGAR,
            FRMCAMPOSTABLA_COLUMNAS_EDITAR = CONFIGURAR_COLUMNAS_EDITAR,
            FRMCAMPOSTABLA_COLUMNAS_BORRAR = CONFIGURAR_COLUMNAS_ELIMINAR,
            FRMCAMPOSTABLA_TIPO_DATOS_IMPORTAR = CONFIGURAR_COLUMNAS_IMPORTAR,
            FRMCAMPOSTABLA_OPERACIONES_AGREGAR = CONFIGURAR_OPERACIONES_AGREGAR,
            FRMCAMPOSTABLA_OPERACIONES_EDITAR = CONFIGURAR_OPERACIONES_EDITAR,
            FRMCAMPOSTABLA_OPERACIONES_BORRAR = CONFIGURAR_OPERACIONES_ELIMINAR,
            MOSTRAR_MENU_EDITORES = VER_EDITORES,
            LISTA_EDITORES_PERMISO_PAGINA = VER_EDITORES,
            LISTA_EDITORES_AGREGAR = VER_EDITORES_AGREGAR,
            LISTA_EDITORES_BORRAR = VER_EDITORES_ELIMINAR,
            LISTA_EDITORES_EDITAR = VER_EDITORES_EDITAR,
            MOSTRAR_MENU_TIPOS = VER_TIPOS_COLUMNAS,
            /// <summary>
            /// PERMITIR_ACCESO through PERMITIR_EDICION have generic names but are fixed to the
            /// column-type codes 16 to 19, so any page that tests them is testing column-type
            /// permissions.
            /// </summary>
            PERMITIR_ACCESO = VER_TIPOS_COLUMNAS,
            PERMITIR_INSERCION = VER_TIPOS_COLUMNAS_AGREGAR,
            PERMITIR_ELIMINACION = VER_TIPOS_COLUMNAS_ELIMINAR,
            PERMITIR_EDICION = VER_TIPOS_COLUMNAS_EDITAR,
            MOSTRAR_MENU_FILTROS = VER_FILTROS,
            UrActionFILTROS = VER_FILTROS,
            FILTROS_ACTION_PERMITIR_ADD = VER_FILTROS_AGREGAR,
            FILTROS_ACTION_PERMITIR_DELETE = VER_FILTROS_ELIMINAR,
            MOSTRAR_MENU_OPERACIONES = VER_OPERACIONES,
            UrActionOPERACIONES = VER_OPERACIONES,

            // Permisos de las páginas
            PERMITIRBUSQUEDA = 24,
            PUEDE_ALTA = 25,
            PUEDE_DETALLE = 26,
            EXPORTAR = 27,
            PUEDE_EDITAR = 28,
        };


        /// <summary>
        /// There are five editor kinds, numbered 1 to 5, and every alias below resolves to one of
        /// them. For example, Numero and lblInt both become 2 and cannot be told apart from TEXBOX
        /// once stored or compared.
        /// </summary>
        public enum TIPO_EDITOR
        { 
            LISTA = 1,
            TEXBOX = 2,
            CHECK = 3,
            HIDDEN = 4,
            MultilineaGrande = 5,

            /// <summary>
            /// Because aliases share values, a switch over TIPO_EDITOR can label each number only
            /// once: case LISTA and case DROP in the same switch fail to compile as duplicate
            /// labels.
            /// </summary>
            DropDownList = LISTA,
            DROP = LISTA,
            COMBO_BOX = LISTA,
            CONTROL_BASE = LISTA,
            BASICO = TEXBOX,
            NORMAL = TEXBOX,
            EditBox = TEXBOX,
            CajonTextoSinEspacios = TEXBOX,
            Numero = TEXBOX,
            lblInt = TEXBOX,
            CheckBox = CHECK,
            BOOLEAN = CHECK,
            Verdadero_falso = CHECK,
            Oculto = HIDDEN,
            Grande = MultilineaGrande,
            MEMO = MultilineaGrande,
        };

        /// <summary>
        /// Values are not declared in numeric order; code reads by number, so reordering lines is
        /// harmless but renumbering is not.
        /// </summary>
        public enum TIPO_OPERACION_GRID
        {
            INSERTAR = 1,
            IMPORTAR = 4,
            ELIMINAR = 3,
            ACTUALIZAR = 2,
            SELECCIONAR = 5,
            EDITAR_EXCEL = 6,
            FILTRO = 7,

            /// <summary>
            /// Aliases of one base value compare equal, so Modificar == UPDATE is true because both
            /// are 2.
            /// </summary>
            Agregar = INSERTAR,
            nuevo = INSERTAR,
            Agregable = INSERTAR,
            agregar = INSERTAR,
            INSERT = INSERTAR,
            CARGA_DADO_ALTA = INSERTAR,
            EDITAR = ACTUALIZAR,
            Modificar = ACTUALIZAR,
            Editar = ACTUALIZAR,
            Actualizable = ACTUALIZAR,
            Actualizar = ACTUALIZAR,
            actualizar = ACTUALIZAR,
            EDICION = ACTUALIZAR,
            UPDATE = ACTUALIZAR,
            Eliminar = ELIMINAR,
            eliminar = ELIMINAR,
            Borrable = ELIMINAR,
            BORRAR = ELIMINAR,
            DELETE = ELIMINAR,
            ALTA_ELIMINACION = ELIMINAR,
            Importar = IMPORTAR,
            importar = IMPORTAR,
            SELEECIONAR = SELECCIONAR,
            Consulta = SELECCIONAR,
            Lista = SELECCIONAR,
            CARGA_LISTA = SELECCIONAR,
            ExportarEditar = EDITAR_EXCEL,
            exportar = EDITAR_EXCEL,
            Exportar = EDITAR_EXCEL,
            FILTRAR = FILTRO,
            Filtrar = FILTRO,

            // Operaciones propias de la UI, que no están en la base de datos
            SIN_SELECCION = 8,
            BORRAR_TODO = 9,
            Configurar = 10,
            ActualizarDesdeGrid = 11,
            Renumerar = 12,
            usuario = 13,
        }

        /// <summary>
        /// Starts at zero, unlike the other enumerations here, so zero is INSERTAR rather than
        /// unset.
        /// </summary>
        public enum TIPO_QUERY
        {
            INSERTAR = 0,
            ELIMINAR = 1,
            OBTENER = 2,
            /// <summary>
            /// OBTENER_TODOS = 3 is the highest value here, so casting any int above 3, or any
            /// negative int, gives a value that matches no name.
            /// </summary>
            OBTENER_TODOS = 3,

            // Cada nombre lleva el parámetro a la llamada que lo necesita (ver las entidades)
            INSERTA = INSERTAR,
            Guardar = INSERTAR,
            GUARDAR = INSERTAR,
            Agregable = INSERTAR,
            Actualizable = INSERTAR,
            UpdateBy = INSERTAR,
            agregando = INSERTAR,
            DETALLE = INSERTAR,
            Consulta = INSERTAR,
            SELECT = INSERTAR,
            ELIMINA = ELIMINAR,
            Eliminar = ELIMINAR,
            eliminar = ELIMINAR,
            Borrable = ELIMINAR,
            DeleteWhere = ELIMINAR,
            UPDATE = ELIMINAR,
            OBTIENE = OBTENER,
            Consultar = OBTENER,
            CONSULTAR = OBTENER,
            Consultable = OBTENER,
            Select = OBTENER,
            Editar = OBTENER,
            modificar = OBTENER,
            INSERT = OBTENER,
            OBTIENE_VARIOS = OBTENER_TODOS,
            Lista = OBTENER_TODOS,
            SelectWhere = OBTENER_TODOS,
            Filtro = OBTENER_TODOS,
            DELETE = OBTENER_TODOS,
        }
    }
}
