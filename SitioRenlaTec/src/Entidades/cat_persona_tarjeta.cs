using System;
using System.Web;
using Delta_entidad;
using Delta_entidad.Base;
using static Fenvimex.Estaticos.Enumerados;
using Delta_entidad.Atributos;
using System.Data;

namespace SitioRenlaTec.Entidades
{
    /// <summary>
    /// Same table and key as cat_persona, shown as cards; RegistrosPagina = 3 gives three cards per
    /// page. It adds urlFoto for the card image.
    /// </summary>
    [Serializable()]
    [AttEntidad(Ruta = "cat_persona", LlavePrimaria = "id_persona", SesionPaginador = false, RegistrosPagina = 3, EsGenerica = true, CacheResultados = true, TipoOperacion = new TIPO_OPERACION_GRID[] { TIPO_OPERACION_GRID.INSERT, TIPO_OPERACION_GRID.UPDATE, TIPO_OPERACION_GRID.DELETE })]
    public class cat_persona_tarjeta : TipoBase, ITipo
    {
        /// <summary>
        /// Descripción: Atributo de tipo int perteneciente a la tabla cat_persona
        /// </summary>
        private Int32 _id_persona;
        // Hidden primary key; the only parameter also sent on INSERT and UPDATE.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Clave de persona", Auto = true, Llave = false, Requerida = false, EsVisible = false, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 0)]
        [AttrParametro(SqlDbType.Int, 10, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.UPDATE })]
        public Int32 id_persona
        {
            get { return _id_persona; }
            set { _id_persona = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla cat_persona
        /// </summary>
        private String _nombre;
        // Required in the editor, max 50 characters.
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
        // Expected format is dd/mm/yyyy, per the help text.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Fecha de nacimiento", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Ayuda = "Formato de la fecha es dd/mm/yyyy", Orden = 3)]
        [AttrParametro(SqlDbType.DateTime, 23, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public Nullable<DateTime> fecha_nacimiento
        {
            get { return _fecha_nacimiento; }
            set { _fecha_nacimiento = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo tinyint perteneciente a la tabla cat_persona
        /// </summary>
        private Nullable<Byte> _edad;
        // tinyint column, so the range is 0-255 when a value is set.
        [AttrParametro(SqlDbType.TinyInt, 3, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Edad", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 4)]
        public Nullable<Byte> edad
        {
            get { return _edad; }
            set { _edad = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla cat_persona
        /// </summary>
        private String _sexo;
        // Drives urlFoto: the value is lowercased into the image file name, so each distinct sexo
        // value needs a matching image.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Sexo", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 5)]
        [AttrParametro(SqlDbType.VarChar, 20, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public String sexo
        {
            get { return _sexo; }
            set { _sexo = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla cat_persona
        /// </summary>
        private String _direccion;
        // Up to 4000 characters.
        [AttrParametro(SqlDbType.VarChar, 4000, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Dirección", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 6)]
        public String direccion
        {
            get { return _direccion; }
            set { _direccion = value; }
        }
        /// <summary>
        /// Ruta de la imagen de la tarjeta según el sexo de la persona
        /// </summary>
        public String urlFoto
        {
            // Read-only and derived, with no attributes, so it is not a table column.
            get
            {
                // With a null sexo the card gets an empty URL instead of a broken path.
                if (sexo != null)
                    return "../imagenes/usr_" + sexo.ToLower() + ".png";
                return "";
            }
        }

    }
}
