/*
 * Entity that AttEntidad maps to DG_Cat_tipo_columna, with id_tipo_columna as its key. Each row
 * describes one kind of column: its name, the data type in code and in the database, a regex with
 * its message, a CSS style, where a list's items come from, and which editor edits it.
 * AttrParametro on each field sets the SQL type and length used when the field is sent.
 * AttPropiedad sets the label, help text and display Order. Most fields are strings, and their
 * lengths range from 20 for estilo to 1000 for data_source. The constructor marks instances as
 * control entities.
 */
using System;
using Delta_entidad.Base;
using Fenvimex.Estaticos;
using System.Data;
using Delta_entidad.Atributos;




namespace Delta_entidad.EntidadesControl
{
    [Serializable]
    [AttEntidad("DG_Cat_tipo_columna",      Clave: "id_tipo_columna",         
        EsEntidadControl: true,
        Operaciones: 
        new [] {Enumerados.TIPO_OPERACION_GRID.Agregable, Enumerados.TIPO_OPERACION_GRID.Actualizable, Enumerados.TIPO_OPERACION_GRID.Borrable})]
    public class Cat_tipo_columna : TipoBase, ITipo
    {


        #region variable / propiedades


        // The key is a plain short, so it defaults to 0 when unset. It is the only field that
        // joins query, filter, update and delete as well as save, and it is InputOutput so the
        // procedure can return a value in it.
        private short _id_tipo_columna;
        [AttrParametro(SqlDbType.SmallInt, DireccionParametro: ParameterDirection.InputOutput,
            OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable, Enumerados.TIPO_QUERY.Actualizable, Enumerados.TIPO_QUERY.Borrable, Enumerados.TIPO_QUERY.Consultable, Enumerados.TIPO_QUERY.Filtro })]
        [AttPropiedad("Clave", true, false, false, false, Order: 1)]
        public short id_tipo_columna
        {
            get { return _id_tipo_columna; }
            set { _id_tipo_columna = value; }
        }

        private string _nombre_tipo;
        // Like the remaining data fields, this one is sent on save (Agregable), which both inserts
        // and updates through the same _IU procedure.
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Nombre", true, false, false, true, Order: 2)]
        public string nombre_tipo
        {
            get { return _nombre_tipo; }
            set { _nombre_tipo = value; }
        }

        
        // This holds the type the field becomes inside the entity. tipo_bd holds the type used in
        // the table's view, so one row can pair a code type with a database type.
        private string _tipo_codigo;
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Tipo de Dato", true, false, false, true, Help: "Tipo de dato al cual se convertira en la entidad", Order: 3)]
        public string tipo_codigo
        {
            get { return _tipo_codigo; }
            set { _tipo_codigo = value; }
        }


        private string _tipo_bd;
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Tipo de Dato BD", true, false, false, true, Help: "Tipo de dato que se convertirá el campo en la vista de la tabla", Order: 4)]
        public string tipo_bd
        {
            get { return _tipo_bd; }
            set { _tipo_bd = value; }
        }


        // The regex is edited in a MEMO editor rather than a single-line box, but its parameter is
        // still capped at VarChar 100.
        private string _regex_validacion;
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Validación Regex", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.MEMO, Help: "Validación regex del campo", Order: 5)]
        public string regex_validacion
        {
            get { return _regex_validacion; }
            set { _regex_validacion = value; }
        }

        // The help says this message can contain {0}, which stands for the field's title. For
        // example, "{0} no es válido" for a field titled Edad would refer to Edad.
        private string _texto_regex;
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Texto Validación", true, false, false, true, Help: "Puede hacer referencia al titulo del campo colocando {0}.", Order: 6)]
        public string texto_regex
        {
            get { return _texto_regex; }
            set { _texto_regex = value; }
        }


        // At VarChar 20 this is the shortest string parameter here. Per the help, leaving it blank
        // means the grid editor's default style is used.
        private string _estilo;
        [AttrParametro(SqlDbType.VarChar, 20, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Estilo", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.NORMAL, Order:7,
        Help: "Estilo Css del control, dejar en blanco para usar el estilo de Delta Grid Editor")]
        public string estilo
        {
            get { return _estilo; }
            set { _estilo = value; }
        }

        // This is VarChar 1000, the longest field, because it holds either of two formats. One is
        // a fixed list such as "texto1|valor,texto2". The other is an assembly, a class with
        // optional generic types, a method and an optional list property, all separated by pipes.
        private string _data_source;
        [AttrParametro(SqlDbType.VarChar, 1000, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("DataSource (Lista)", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.MEMO, Order: 8,
        Help: "Si es lista fija escriba:(texto1|valor,texto2,.....), si no escribir (Dll|FullNameClase[=[DllTipo-]TiposGenericos,....]|NombreMetodo[|PropiedadListado]) ")]
        public string data_source
        {
            get { return _data_source; }
            set { _data_source = value; }

        }

        // This says which of the two data_source formats applies. Per the help, a fixed list needs
        // neither campo_valor nor campo_texto.
        private bool _listado_fijo;
        [AttrParametro(SqlDbType.Bit, 4, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Lista Fija", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.BOOLEAN, Order: 9,
        Help: "Una lista fija es aquella que contiene un rango de valores, por ejemplo, los meses, edo. civil, entreo otro")]
        public bool listado_fijo
        {
            get { return _listado_fijo; }
            set { _listado_fijo = value; }

        }

       

        // Order 11 is declared before parametros, which carries 10, so the Order values, not the
        // position in the source, number these list fields.
        private string _campo_valor;
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Campo Valor(Lista)", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.NORMAL, Order: 11,
       Help: "Nombre del campo de la entidad la cual se va a tomar como valor,(Cuando la lista es fija no es necesario indicar el campo)")]
        public string campo_valor
        {
            get { return _campo_valor; }
            set { _campo_valor = value; }
        }


        // Per the help, several parameters are written in one comma-separated string.
        private string _parametros;
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Parametros(Lista)", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.NORMAL, Order: 10,
        Help: "Parametros para rellenar la lista, debe separarlo por coma(,)")]
        public string parametros
        {
            get { return _parametros; }
            set { _parametros = value; }
        }

        private string _campo_texto;
        [AttrParametro(SqlDbType.VarChar, 100, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [AttPropiedad("Campo Texto(Lista)", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.NORMAL, Order: 12,
       Help: "Nombre del campo de la entidad la cual se va a mostrar en la lista,(Cuando la lista es fija no es necesario indicar el campo)")]
        public string campo_texto
        {
            get { return _campo_texto; }
            set { _campo_texto = value; }
        }


        // This is the same Cat_editor dropdown as in Cat_filtro_campo: items come from
        // ObtenerListado|Lista, with id_editor as the value and nombre as the text.
        private int _id_editor;
        [AttrParametro(SqlDbType.SmallInt, 4, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
        [
        AttPropiedad("Tipo Editor", false, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.DROP, Order: 13,
           DllObjeto: "Delta_control",
           ClaseObjeto: "Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_editor",
           ItemsObjeto: "ObtenerListado|Lista",
           ItemsId: "id_editor", ItemsDesc: "nombre"
           )]
        public int id_editor
        {
            get { return _id_editor; }
            set { _id_editor = value; }
        }

        // This property has no AttrParametro, so no operation sends it. It appears only in the
        // grid through the LinkTemplateTEdit column template.
        private string _nombre_editor;
        [AttPropiedad("Tipo Editor", true, true, false, false, Order: 14)]
        [AttEditor(DllEditor: null, TipoEditor: null, PropiedadValor: null, DLLColumnaGrid: "Delta_webControl", TipoColumnaGrid: "Delta_webControl.Templates.LinkTemplateTEdit")]
        public string nombre_editor
        {
            get { return _nombre_editor; }
            set { _nombre_editor = value; }
        }
        
        #endregion

        #region Constructores
        // The flag is set on every new instance, which matches EsEntidadControl in the class
        // attribute.
        public Cat_tipo_columna()
        {
            EsEntidadControl = true;
        }
        #endregion 

    }
}
