/*
 * Describes one entity type known to the grid: its table or stored procedure, the full entity type
 * name, the key columns and the display settings that AttEntidad otherwise carries as a class
 * attribute. It also holds child lists of columns and operations. AttEntidad maps it to
 * DG_Cat_tipo_gral keyed by id_tipo_gral. Most scalar properties pair an AttPropiedad for the
 * editor with an AttrParametro sent on Guardar, and the key and tipoEntidad are also sent on the
 * lookup queries.
 */
using System;
using System.Collections.Generic;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
using System.Data;

namespace Delta_entidad.EntidadesControl
{
    /// <summary>
    /// Unlike Cat_editor and ItemGral, this catalogue also lists Configurar among its allowed
    /// operations.
    /// </summary>
    [AttEntidad("DG_Cat_tipo_gral", "id_tipo_gral", false, 0, true, true, TIPO_OPERACION_GRID.Editar, 
        TIPO_OPERACION_GRID.Eliminar, TIPO_OPERACION_GRID.Lista, TIPO_OPERACION_GRID.Configurar)]
    [Serializable]
    public class Cat_tipo_gral : Base.TipoBase, Base.ITipo
    {
        public Cat_tipo_gral()
        {
            // As in the other control catalogues, the class attribute leaves esEntidadControl
            // false, so the control flag is set here.
            this.EsEntidadControl = true;
        }



        private Int32 _id_tipo_gral;
        /// <summary>
        /// Direction is Input only, not InputOutput as on Cat_editor's key, so no value comes back
        /// through this parameter.
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt, 4, null, ParameterDirection.Input, TIPO_QUERY.Guardar, TIPO_QUERY.Consultar, TIPO_QUERY.Eliminar, TIPO_QUERY.Lista)]
        [AttPropiedad("Clave", true, false, false, false, TIPO_EDITOR.Numero, null, 1)]
        public Int32 id_tipo_gral
        {
            get { return _id_tipo_gral; }
            set { _id_tipo_gral = value; }
        }

        private String _nombre;
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Nombre", true, false, true, true, TIPO_EDITOR.Numero, "Nombre identificador de la configuración del tipo", 2)]
        public String nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        /// <summary>
        /// Counterpart of AttEntidad.TablaBase for entities configured through this catalogue
        /// rather than through a class attribute.
        /// </summary>
        private String _tabla;
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Tabla", true, false, true, true, TIPO_EDITOR.Numero, "Nombre de la tabla a la que hace referencia la entidad, si la tabla es general, el nombre debe ser diferente a las<br/> tablas que se encuentran en la BD", 3)]
        public String tabla
        {
            get { return _tabla; }
            set { _tabla = value; }
        }

        /// <summary>
        /// tipoEntidad is the only non-key property that is also sent on Consultar and Lista, not
        /// just on Guardar.
        /// </summary>
        private String _tipoEntidad;
        /// <summary>
        /// Nombre completo de la entidad
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 200, null, ParameterDirection.Input, TIPO_QUERY.Guardar, TIPO_QUERY.Consultar, TIPO_QUERY.Lista)]
        [AttPropiedad("Tipo entidad", true, false, false, true, TIPO_EDITOR.Numero, "Nombre completo del tipo de entidad a usar, dejar en blanco si es tabla general", 4)]
        public String tipoEntidad
        {
            get { return _tipoEntidad; }
            set { _tipoEntidad = value; }
        }

        private Boolean _es_general;
        /// <summary>
        /// Indica si la tabla es general o no
        /// </summary>
        [AttrParametro(SqlDbType.Bit, 1, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Es general", true, false, false, true, TIPO_EDITOR.Verdadero_falso, "Indica si la tabla no se encuentra fisica en la BD", 5)]
        public Boolean es_general
        {
            get { return _es_general; }
            set { _es_general = value; }
        }

        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Consulta", true, false, false, true, TIPO_EDITOR.Numero, "Nombre del procedimiento almacenado a ejecutar, ingrese dato solo si la tabla es de consulta", 6)]
        public String consulta { get; set; }

        /// <summary>
        /// A comma-separated list, the counterpart of AttEntidad.keys. The 50-character parameter
        /// limits the whole list: for example, two 20-character column names plus the comma take
        /// 41.
        /// </summary>
        private String _llaves_tabla;
        /// <summary>
        /// Lista de llaves en la tabla
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 50, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Columnas claves", true, false, false, true, TIPO_EDITOR.Numero, "Nombre de las columnas que son llaves primarias en la tabla, puede separarlas con coma(,)", 7)]
        public String llaves_tabla
        {
            get { return _llaves_tabla; }
            set { _llaves_tabla = value; }
        }

        /// <summary>
        /// Counterpart of AttEntidad.manejarDataUsers, the flag for dynamic user fields in the
        /// grid.
        /// </summary>
        private Boolean _manejar_users;
        /// <summary>
        /// Indica si la tabla usa datos dinamicos en el delta grid
        /// </summary>
        [AttPropiedad("Manejar campos users", true, false, false, true, TIPO_EDITOR.Verdadero_falso, "Indica si la tabla maneja campos dinamicos", 8)]
        [AttrParametro(SqlDbType.Bit, 4, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        public Boolean manejar_users
        {
            get { return _manejar_users; }
            set { _manejar_users = value; }
        }


        [AttPropiedad("Aplicar configuracion WEB", true, false, false, true, TIPO_EDITOR.Verdadero_falso, "Indica al Delta Grid y al Editor, si debe tomar la configuración de los atributos <br/>de la entidad o tomar la configuración web", 9)]
        [AttrParametro(SqlDbType.Bit, 4, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        public Boolean configuracion_web { get; set; }

        /// <summary>
        /// Counterpart of AttEntidad.registros. It is held as Int16 here, against int on the
        /// attribute, so page sizes above 32767 cannot be stored.
        /// </summary>
        private Int16 _registros_por_pag;
        /// <summary>
        /// Determina la cantidad de registros por página a mostrar en el delta grid
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt, 4, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Registros por página", true, false, false, true, TIPO_EDITOR.Numero, null, 10)]
        public Int16 registros_por_pag
        {
            get { return _registros_por_pag; }
            set { _registros_por_pag = value; }
        }

        /// <summary>
        /// Titulo para el cuadro de diálogo que muestra el editor
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 200, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Titulo", true, false, false, true, TIPO_EDITOR.Numero, null, 12)]
        public String titulo { get; set; }

        /// <summary>
        /// This property and upanel_en_edicion are the counterparts of
        /// AttEntidad.guardarListaEnCache and usarUpdatePanelEdicion. As auto-properties they start
        /// false, whereas the attribute defaults both to true.
        /// </summary>
        [AttrParametro(SqlDbType.Bit, 1, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Guardar lista en cache", true, false, false, true, TIPO_EDITOR.Verdadero_falso, null, 13)]
        public Boolean guardar_lista_en_cache { get; set; }

        [AttrParametro(SqlDbType.Bit, 1, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Actualizar al filtrar", true, false, false, true, TIPO_EDITOR.Verdadero_falso, null, 14)]
        public Boolean actualizar_al_filtrar { get; set; }

        [AttrParametro(SqlDbType.Bit, 1, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Usar update panel en el editor", true, false, false, true, TIPO_EDITOR.Verdadero_falso, null, 15)]
        public Boolean upanel_en_edicion { get; set; }

        /// <summary>
        /// campos and operaciones carry neither AttPropiedad nor AttrParametro, so unlike the
        /// scalar properties they are not declared as editor fields or query parameters. Both stay
        /// null until assigned.
        /// </summary>
        private List<Cat_campo_tecnico> _campos;
        public List<Cat_campo_tecnico> campos
        {
            get { return _campos; }
            set { _campos = value; }
        }


        public List<Operaciones_tipo> operaciones { get; set; }

    }
}
