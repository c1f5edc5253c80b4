/*
 * Maps the cat_persona table to a serializable entity that the Delta_entidad attributes describe.
 * Each property carries a SQL parameter description (AttrParametro) and a display description
 * (AttPropiedad). The class holds no logic: every property is a plain backing-field wrapper, so
 * column names, SQL types, sizes, labels, visibility and column order all live in the attributes.
 * Only id_persona is declared for INSERT and UPDATE as well as SELECT; the other six columns are
 * declared for SELECT only.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using Delta_entidad;
using Delta_entidad.Base;
using static Fenvimex.Estaticos.Enumerados;
using Delta_entidad.Atributos;
using System.Data;

namespace SitioRenlaTec.Entidades
{
    /// <summary>
    /// Route and primary key are cat_persona and id_persona. Pages hold 50 records, CacheResultados
    /// is on, and insert, update and delete are the listed grid operations.
    /// </summary>
    [Serializable()]
    [AttEntidad(Ruta = "cat_persona", LlavePrimaria = "id_persona", SesionPaginador = false, RegistrosPagina = 50, EsGenerica = true, CacheResultados = true, TipoOperacion = new TIPO_OPERACION_GRID[] { TIPO_OPERACION_GRID.INSERT, TIPO_OPERACION_GRID.UPDATE, TIPO_OPERACION_GRID.DELETE })]
    public class cat_persona : TipoBase, ITipo
    {
        /// <summary>
        /// Descripción: Atributo de tipo int perteneciente a la tabla cat_persona
        /// </summary>
        private Int32 _id_persona;
        // Size 10 is the digit count of an int, since 2147483647 has 10 digits. The key is hidden
        // (EsVisible false) and ordered first, and it is the only column also sent on INSERT and
        // UPDATE.
        [AttrParametro(SqlDbType.Int, 10, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.UPDATE })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Clave de persona", Auto = true, Llave = false, Requerida = false, EsVisible = false, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 0)]
        public Int32 id_persona
        {
            get { return _id_persona; }
            set { _id_persona = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla cat_persona
        /// </summary>
        private String _nombre;
        // nombre is the one column marked Requerida; its size of 50 matches a varchar(50) column.
        [AttrParametro(SqlDbType.VarChar, 50, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Nombre", Auto = true, Llave = false, Requerida = true, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 1)]
        public String nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla cat_persona
        /// </summary>
        private String _apellidos;
        // Apellidos are optional and allow up to 100 characters.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Apellidos", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 2)]
        [AttrParametro(SqlDbType.VarChar, 100, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public String apellidos
        {
            get { return _apellidos; }
            set { _apellidos = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo datetime perteneciente a la tabla cat_persona
        /// </summary>
        private Nullable<DateTime> _fecha_nacimiento;
        // Nullable, so a missing birth date stays null rather than DateTime.MinValue; the Ayuda
        // text tells users to type dd/mm/yyyy.
        [AttrParametro(SqlDbType.DateTime, 23, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Fecha de nacimiento", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Ayuda = "Formato de la fecha es dd/mm/yyyy", Orden = 3)]
        public Nullable<DateTime> fecha_nacimiento
        {
            get { return _fecha_nacimiento; }
            set { _fecha_nacimiento = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo tinyint perteneciente a la tabla cat_persona
        /// </summary>
        private Nullable<Byte> _edad;
        // TinyInt maps to Byte, so edad holds 0 to 255, and precision 3 is the digit count of 255;
        // null means no age is stored.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Edad", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 4)]
        [AttrParametro(SqlDbType.TinyInt, 3, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public Nullable<Byte> edad
        {
            get { return _edad; }
            set { _edad = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla cat_persona
        /// </summary>
        private String _sexo;
        // sexo is a free varchar(20) with a basic editor, and no fixed list of values is declared
        // for it.
        [AttrParametro(SqlDbType.VarChar, 20, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Sexo", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 5)]
        public String sexo
        {
            get { return _sexo; }
            set { _sexo = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla cat_persona
        /// </summary>
        private String _direccion;
        // The longest column, up to 4000 characters, and the last in display order (Orden 6).
        [AttrParametro(SqlDbType.VarChar, 4000, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Dirección", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 6)]
        public String direccion
        {
            get { return _direccion; }
            // Like every setter here, it stores the value as given; sizes and Requerida are
            // declared only in the attributes.
            set { _direccion = value; }
        }

    }
}
