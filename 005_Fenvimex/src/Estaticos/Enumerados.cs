namespace Fenvimex.Estaticos
{
    public static class Enumerados
    {
        /// <summary>
        /// Numbers are permission codes that are likely persisted, so existing values must keep
        /// their numbers and new ones go after 23.
        /// </summary>
        public enum PERMISOS_GLOBALES 
        {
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
        };


        public enum TIPO_EDITOR
        { 
            LISTA = 1,
            TEXBOX = 2,
            CHECK = 3,
            HIDDEN = 4,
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
            OBTENER_TODOS = 3,
        }
    }
}
