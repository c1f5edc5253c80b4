/*
 * Describes one technical field, keyed by id_campo together with id_tipo_gral. It holds the
 * field's name, title, column type, Excel column, filter, display flags, size, dependencies,
 * comment and order. Each stored property is tied to a parameter by AttrParametro and to a form or
 * grid by AttPropiedad. AttPropiedad also keeps an instance as datos_campo and writes titles,
 * flags, order and list settings into it, so the class serves both as a catalog row and as
 * attribute metadata. The tipo, tipo_editor, filtro and editorFiltro members are created empty on
 * first read and carry no AttrParametro.
 */
#region using
using System;
using System.Data;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex;using Fenvimex.Clases;
#endregion
namespace Delta_entidad.EntidadesControl
{
    /// <summary>
    /// The key list names id_campo and id_tipo_gral, the two properties below that are tagged
    /// DeleteWhere. The trailing TIPO_OPERACION_GRID values are Actualizar, Eliminar and Agregar.
    /// </summary>
    [Serializable]
    [AttEntidad("DG_Cat_campo_tecnico", "id_campo,id_tipo_gral"
        , false
            , 0
            , true, true
            , TIPO_OPERACION_GRID.Actualizar,TIPO_OPERACION_GRID.Eliminar,TIPO_OPERACION_GRID.Agregar
            )]
    public class Cat_campo_tecnico : TipoBase, ITipo
    {
        public Cat_campo_tecnico()
            : base()
        {
            // This is set after the base constructor has run, so the flag ends up true whatever
            // TipoBase assigns.
            EsEntidadControl = true;
        }
        #region Propiedades

        #region int id_campo
        /// <summary>
        /// The AttPropiedad arguments resolve to the overload taking comments and a short order.
        /// They give the title Clave, hidden from the grid, read-only, optional, left out of the
        /// edit form, order 1.
        /// </summary>
        private int _id_campo;
        /// <summary>
        /// Takes part in UpdateBy, SelectWhere, Select and DeleteWhere, so it is both a key and a
        /// filter when rows are read, and a delete removes only this field.
        /// </summary>
        [AttrParametro(SqlDbType.Int
            , 4
            , null
            , ParameterDirection.Input
            , TIPO_QUERY.UpdateBy
            , TIPO_QUERY.SelectWhere
            , TIPO_QUERY.Select
            , TIPO_QUERY.DeleteWhere
            )]
        [AttPropiedad("Clave", false, true, false, false, TIPO_EDITOR.CajonTextoSinEspacios, null, 1)]
        public int id_campo
        {
            get { return _id_campo; }
            set { _id_campo = value; }
        }
        #endregion
        #region string nombre
        private string _nombre;
        /// <summary>
        /// This is updated only through UpdateBy. CajonTextoSinEspacios matches no named case in
        /// ActualizarEditor, so its default branch gives a TextBox bound on Text.
        /// </summary>
        [AttrParametro(SqlDbType.VarChar
            , 100
            , null
            , ParameterDirection.Input
            , TIPO_QUERY.UpdateBy        
            )]
        [AttPropiedad("Nombre", true, false, false, true, TIPO_EDITOR.CajonTextoSinEspacios, "No colocar espacios.", 2)]
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
        #endregion
        #region string titulo
        private string _titulo;
        [AttrParametro(SqlDbType.VarChar
                , 100
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Titulo", true, false, false, true, Orden: 3)]
        public string titulo
        {
            get { return _titulo; }
            set { _titulo = value; }
        }
        #endregion
        #region short id_tipo_columna
        private short _id_tipo_columna;
        /// <summary>
        /// The long AttPropiedad overload turns this into tipo.data_source
        /// "Delta_control|Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_tipo_columna|ObtenerListado|Lista".
        /// It also sets campo_valor "id_tipo_columna" and campo_texto "nombre_tipo". Because
        /// ListaFija is false, that string is not replaced by the method name alone.
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Tipo", false, false, false, true, TIPO_EDITOR.DropDownList, null, "Delta_control", "Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_tipo_columna", "ObtenerListado|Lista"
            , "id_tipo_columna", "nombre_tipo", null, null, false, 4)]
        public short id_tipo_columna
        {
            get { return _id_tipo_columna; }
            set { _id_tipo_columna = value; }
        }
        #endregion
        #region string nombre_tipo_columna
        /// <summary>
        /// This is the display partner of id_tipo_columna, sharing the title "Tipo". It appears in
        /// the grid, is read-only, stays out of the edit form and has no AttrParametro.
        /// </summary>
        private string _nombre_tipo_columna;
        [AttPropiedad("Tipo", true, true, false, false, Orden: 5)]
        [AttEditor(null,null,null,"Delta_webControl","Delta_webControl.Templates.LinkTemplate")]
        public string nombre_tipo_columna
        {
            get { return _nombre_tipo_columna; }
            set { _nombre_tipo_columna = value; }
        }
        #endregion
        #region string columna_doc
        private string _columna_doc;
        [AttrParametro(SqlDbType.VarChar
                , 10
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Columna Excel", true, false, false, true, Orden: 6)]
        public string columna_doc
        {
            get { return _columna_doc; }
            set { _columna_doc = value; }
        }
        #endregion
        #region Nullable<short> id_cat_filtro_campo
        private Nullable<short> _id_cat_filtro_campo;
        /// <summary>
        /// The "-,1" parameters add the empty entry described on AttPropiedad.Combinados. That lets
        /// the field be left without a filter, which the nullable type can hold.
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Filtro", false, false, false, true, TIPO_EDITOR.DropDownList, null, "Delta_control", "Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_filtro_campo", "ObtenerListado|Lista"
            , "id_cat_filtro_campo", "nombre", "-,1", null, false, 7)]
        public Nullable<short> id_cat_filtro_campo
        {
            get { return _id_cat_filtro_campo; }
            set { _id_cat_filtro_campo = value; }
        }
        #endregion
        #region int id_tipo_gral
        private int _id_tipo_gral;
        /// <summary>
        /// Second half of the composite key; with id_campo it addresses the delete. The column is
        /// SmallInt although the property is an int.
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy,TIPO_QUERY.SelectWhere,TIPO_QUERY.DeleteWhere
                )]
        [AttPropiedad("id_tipo_gral", false, true, false, true, TIPO_EDITOR.DropDownList, null
            , "Delta_control", "Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_tipo_gral", "ObtenerListado|Lista"
            , "id_tipo_gral", "nombre", null, null, false, 8)]
        public int id_tipo_gral
        {
            get { return _id_tipo_gral; }
            set { _id_tipo_gral = value; }
        }
        #endregion
        #region string nombre_tipo_gral
        private string _nombre_tipo_gral;
        [AttPropiedad("Tipo Entidad", true, true, false, false, Orden: 9)]
        public string nombre_tipo_gral
        {
            get { return _nombre_tipo_gral; }
            set { _nombre_tipo_gral = value; }
        }
        /// <summary>
        /// This shares the title "Filtro" with id_cat_filtro_campo, which is left out of the grid.
        /// This property is in the grid, read-only, and out of the edit form.
        /// </summary>
        [AttEditor(null, null, null, "Delta_webControl", "Delta_webControl.Templates.LinkTemplateTFiltro")]
        [AttPropiedad("Filtro", true, true, false, false, Orden: 10)]
        public string nombre_filtro { get; set; }
        #endregion
        #region bool mostrar_tabla
        /// <summary>
        /// AttPropiedad.incluirGrid maps here. Every AttPropiedad constructor sets it, and it is
        /// true unless IncluirEnGrid is passed as false.
        /// </summary>
        private bool _mostrar_tabla;
        [AttrParametro(SqlDbType.Bit
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Ver en Tabla", true, false, false, true, TIPO_EDITOR.CheckBox, null, 11)]
        public bool mostrar_tabla
        {
            get { return _mostrar_tabla; }
            set { _mostrar_tabla = value; }
        }
        #endregion
        #region bool editable
        /// <summary>
        /// AttPropiedad.editable and EsVisible map here. The AttPropiedad overload taking title,
        /// comments and order never assigns it, so it stays false there.
        /// </summary>
        private bool _editable;
        [AttrParametro(SqlDbType.Bit
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Editable", true, false, false, true, TIPO_EDITOR.CheckBox, "Indica si el campo se debe mostrar en el formulario de edición.", 12)]
        public bool editable
        {
            get { return _editable; }
            set { _editable = value; }
        }
        #endregion
        #region bool es_dinamico
        /// <summary>
        /// Its AttrParametro lists no TIPO_QUERY values, unlike every other stored column in this
        /// class. AttPropiedad marks it read-only.
        /// </summary>
        private bool _es_dinamico;
        [AttrParametro(SqlDbType.Bit
                , 4
                , null
                , ParameterDirection.Input
                )]
        [AttPropiedad("Es dinamico", true, true, false, true, TIPO_EDITOR.CheckBox, null, 13)]
        public bool es_dinamico
        {
            get { return _es_dinamico; }
            set { _es_dinamico = value; }
        }
        #endregion
        #region bool requerido
        private bool _requerido;
        [AttrParametro(SqlDbType.Bit
                , 1
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Es requerido", true, false, false, true, TIPO_EDITOR.CheckBox, null, 14)]
        public bool requerido
        {
            get { return _requerido; }
            set { _requerido = value; }
        }
        #endregion
        #region bool solo_lectura
        /// <summary>
        /// This is set true on id_campo and id_tipo_gral in this class. It is independent of
        /// editable, which decides whether the field appears in the edit form.
        /// </summary>
        private bool _solo_lectura;
        [AttrParametro(SqlDbType.Bit
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Solo Lectura", true, false, false, true, TIPO_EDITOR.CheckBox, null, 15)]
        public bool solo_lectura
        {
            get { return _solo_lectura; }
            set { _solo_lectura = value; }
        }
        #endregion
        #region bool es_virtual
        [AttrParametro(SqlDbType.Bit
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy)]
        [AttPropiedad("Es virtual", true, false, false, true, TIPO_EDITOR.CheckBox, null, 16)]
        public bool es_virtual { get; set; }
        #endregion
        #region short tamanio
        /// <summary>
        /// SmallInt, so a size runs up to 32767; 0 is the no-limit value.
        /// </summary>
        private short _tamanio;
        [AttrParametro(SqlDbType.SmallInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Tamaño", true, false, false, true, TIPO_EDITOR.CajonTextoSinEspacios,"0 Para indicar que el campo no tiene limite.", 17)]
        public short tamanio
        {
            get { return _tamanio; }
            set { _tamanio = value; }
        }
        #endregion        
        #region string dependencia
        /// <summary>
        /// AttPropiedad.dependencias and ConfiguracionEspecial map here. The long constructor
        /// stores null for a blank CamposDependencias, so "" and " " both become null.
        /// </summary>
        private string _dependencia;
        [AttrParametro(SqlDbType.VarChar
                , 100
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Dependencias", true, false, false, true, TIPO_EDITOR.CajonTextoSinEspacios, "Nombre de los campos de los cuales depende este campo, separar con coma (,).<br />Las dependencias deben ir antes de este campo", 18)]
        public string dependencia
        {
            get { return _dependencia; }
            set { _dependencia = value; }
        }
        #endregion
        #region string comentario
        /// <summary>
        /// MultilineaGrande maps to a TextBox and adds "TextMode|1" to
        /// tipo_editor.valores_propiedades. If the field is blank it is set; otherwise the entry is
        /// appended after a comma.
        /// </summary>
        private string _comentario;
        [AttrParametro(SqlDbType.VarChar
                , 100
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Comentario", true, false, false, true, TIPO_EDITOR.MultilineaGrande, null, 19)]
        public string comentario
        {
            get { return _comentario; }
            set { _comentario = value; }
        }
        #endregion
        #region short orden
        /// <summary>
        /// The long AttPropiedad overload takes Orden as an int and casts it to short.
        /// </summary>
        private short _orden;
        [AttrParametro(SqlDbType.SmallInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Orden", true, false, false, true, TIPO_EDITOR.CajonTextoSinEspacios, null, 20)]
        public short orden
        {
            get { return _orden; }
            set { _orden = value; }
        }
        #endregion

        /// <summary>
        /// This is created empty on first read, and created again when read after being set to
        /// null. AttPropiedad writes data_source, listado_fijo, campo_valor, campo_texto and
        /// parametros into it.
        /// </summary>
        Cat_tipo_columna _tipo;
        public Cat_tipo_columna tipo
        {
            get
            {
                if (_tipo == null)
                {
                    _tipo = new Cat_tipo_columna();
                }
                return _tipo;
            }
            set { _tipo = value; }
        }

        /// <summary>
        /// This follows the same lazy pattern. ActualizarEditor refills it whenever tipoEditor is
        /// set; for example, CheckBox gives editor CheckBox, propiedad_valor Checked and
        /// grid_editor CheckBoxField.
        /// </summary>
        Cat_editor _tipo_editor;
        public Cat_editor tipo_editor
        {
            get
            {
                if (_tipo_editor == null)
                {
                    _tipo_editor = new Cat_editor();
                }
                return _tipo_editor;
            }
            set { _tipo_editor = value; }
        }


        Cat_filtro_campo _filtro;
        public Cat_filtro_campo filtro
        {
            get
            {
                if (_filtro == null)
                {
                    _filtro = new Cat_filtro_campo();
                }
                return _filtro;
            }
            set { _filtro = value; }
        }

        /// <summary>
        /// This is a second Cat_editor, separate from tipo_editor. It has the same type that
        /// AttEditorFiltro fills.
        /// </summary>
        Cat_editor _editorFiltro;
        public Cat_editor editorFiltro
        {
            get
            {
                if (_editorFiltro == null)
                {
                    _editorFiltro = new Cat_editor();
                }
                return _editorFiltro;
            }
            set
            {
                _editorFiltro = value;
            }
        }
        #endregion

    }
}
