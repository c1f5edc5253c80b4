using System;
using static Fenvimex.Estaticos.Enumerados;

namespace Delta_entidad.Atributos
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false), Serializable]
    /// <summary>
    /// Atributo de clase, que sirve para rellenar propiedades segun el valor que el atributo contenga
    /// </summary>
    public class AttEntidad : Attribute
    {
        /// <summary>
        /// Can be null, as in Tabla_consulta, when the entity is backed by a query rather than a
        /// table.
        /// </summary>
        private string _tablaBase;
        /// <summary>
        /// Almacena el nombre de la tabla principal que mapea la entidad
        /// </summary>
        public string TablaBase
        {
            get { return _tablaBase; }
            set { _tablaBase = value; }
        }

        /// <summary>
        /// A single string that may hold several comma-separated column names, matching the format
        /// of llaves_tabla.
        /// </summary>
        private string _keys;
        /// <summary>
        /// Contiene el nombre de los campos que conforman la llave primaria de la tabla asociada a la entidad
        /// </summary>
        public string keys
        {
            get { return _keys; }
            set { _keys = value; }
        }

        private TIPO_OPERACION_GRID[] _operaciones;
        /// <summary>
        /// Determina que operaciones seran validas sobre la tabla de la entidad
        /// </summary>
        public TIPO_OPERACION_GRID[] operaciones
        {
            get { return _operaciones; }
            set { _operaciones = value; }
        }

        private int _registros;
        /// <summary>
        /// Cantidad de registros a mostrar por página en el delta grid
        /// </summary>
        public int registros
        {
            get { return _registros; }
            set { _registros = value; }
        }

        /// <summary>
        /// The field initializer is always overwritten by the constructor, so the effective default
        /// is the constructor's parameter default.
        /// </summary>
        private Boolean _guardarListaEnCache = true;
        /// <summary>
        /// Almacenar la lista de resultados en la caché del servidor
        /// </summary>
        public Boolean guardarListaEnCache
        {
            get { return _guardarListaEnCache; }
            set { _guardarListaEnCache = value; }
        }

        /// <summary>
        /// Usar update Panel para actualizar el editor al filtrar
        /// </summary>
        public Boolean usarUpdatePanelEdicion { get; set; }

        private Boolean _manejarDataUsers;
        /// <summary>
        /// Indica si la tabla administrada en la entidad maneja campos dinamicos en el delta grid
        /// </summary>
        public Boolean manejarDataUsers
        {
            get { return _manejarDataUsers; }
            set { _manejarDataUsers = value; }
        }


        /// <summary>
        /// RegistrosPorPagina defaults to 0, and both GuardarListaEnCache and UpdatePanelEnEdicion
        /// default to true. Because OperacionesPermitidas is a params array, leaving it out gives
        /// an empty array rather than null. An empty array means no grid operations are allowed.
        /// </summary>
        public AttEntidad(string Tabla, string CamposPrimarios, Boolean ManejarDatosDinamicos, int RegistrosPorPagina = 0, Boolean GuardarListaEnCache = true, Boolean UpdatePanelEnEdicion = true,  params TIPO_OPERACION_GRID[] OperacionesPermitidas)
        {
            this.guardarListaEnCache = GuardarListaEnCache;
            this.TablaBase = Tabla;
            this.registros = RegistrosPorPagina;
            this.keys = CamposPrimarios;
            this.operaciones = OperacionesPermitidas;
            this.manejarDataUsers = ManejarDatosDinamicos;
            this.usarUpdatePanelEdicion = UpdatePanelEnEdicion;
        }

        /// <summary>
        /// Named-argument form (Clave:, EsEntidadControl:, Operaciones:), without user fields.
        /// </summary>
        public AttEntidad(string Tabla, string Clave, Boolean EsEntidadControl, TIPO_OPERACION_GRID[] Operaciones)
            : this(Tabla, Clave, false, 0, true, true, Operaciones)
        {
            this.esEntidadControl = EsEntidadControl;
        }

        /// <summary>
        /// Named-property form (Ruta = ..., LlavePrimaria = ...), with the same defaults as the
        /// constructor above.
        /// </summary>
        public AttEntidad()
            : this(null, null, false)
        {
        }

        /// <summary>
        /// Marks a catalogue of the grid itself; the entity's own constructor sets
        /// TipoBase.EsEntidadControl as well.
        /// </summary>
        public Boolean esEntidadControl { get; set; }

        #region Propiedades con nombre
        public string Ruta { get { return TablaBase; } set { TablaBase = value; } }
        public string LlavePrimaria { get { return keys; } set { keys = value; } }
        public int RegistrosPagina { get { return registros; } set { registros = value; } }
        public Boolean CacheResultados { get { return guardarListaEnCache; } set { guardarListaEnCache = value; } }
        public TIPO_OPERACION_GRID[] TipoOperacion { get { return operaciones; } set { operaciones = value; } }
        // Sin equivalente en la configuración: se guardan tal cual.
        public Boolean SesionPaginador { get; set; }
        public Boolean EsGenerica { get; set; }
        #endregion
    }
}
