/*
 * Describes one person record for the cat_persona table, keyed by id_persona, purely through
 * attributes on plain get/set properties. AttrParametro gives each property's SQL type, size and
 * the query kinds that send it. AttPropiedad gives its label and display position. AttColumna ties
 * it to a lettered column.
 */
#region userespace utilizado
using System;
using System.Data;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
#endregion

namespace SitioRenlaTec.Entidades
{
    /// <summary>
    /// Serializable lets the runtime serializer copy instances through their private backing
    /// fields, so renaming those fields changes the serialized shape.
    /// </summary>
    [Serializable()]
    [AttEntidad("cat_persona", "id_persona", false, 3, true, true, TIPO_OPERACION_GRID.actualizar, TIPO_OPERACION_GRID.agregar, TIPO_OPERACION_GRID.eliminar, TIPO_OPERACION_GRID.usuario)]
    public class cat_persona_exportar : Delta_entidad.Base.TipoBase, Delta_entidad.Base.ITipo
    {
        /// <summary>
        /// A public parameterless constructor lets code create an empty instance and fill it
        /// through the setters.
        /// </summary>
        public cat_persona_exportar() { }

        private int _id_persona;
        /// <summary>
        /// The key is sent to read one row and to delete as well as to add; every other field is
        /// sent only when adding, that is to the insert-or-update procedure (_IU).
        /// </summary>
        [AttrParametro(SqlDbType.Int, 10, null, ParameterDirection.Input, TIPO_QUERY.agregando, TIPO_QUERY.modificar, TIPO_QUERY.eliminar)]
        [AttPropiedad("Clave de persona", true, false, false, false, TIPO_EDITOR.lblInt)]
        public int id_persona { get { return _id_persona; } set { _id_persona = value; } }

        private string _nombre;
        /// <summary>
        /// The position numbers 1 to 6 in AttPropiedad run in step with column letters A to F, so a
        /// new field should extend both sequences together.
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 50, null, ParameterDirection.Input, TIPO_QUERY.agregando)]
        [AttPropiedad("Nombre", true, false, true, true, TIPO_EDITOR.lblInt, null, 1)]
	[AttColumna("A")]
        public string nombre { get { return _nombre; } set { _nombre = value; } }

        private string _apellidos;
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.agregando)]
        [AttPropiedad("Apellidos", true, false, false, true, TIPO_EDITOR.lblInt, null, 2)]
	[AttColumna("B")]
        public string apellidos { get { return _apellidos; } set { _apellidos = value; } }

        private DateTime? _fecha_nacimiento;
        /// <summary>
        /// The editor mask follows .NET custom format strings, where MM is month; the value is
        /// nullable, so a missing date stays null.
        /// </summary>
        [AttrParametro(SqlDbType.DateTime, 23, null, ParameterDirection.Input, TIPO_QUERY.agregando)]
        [AttPropiedad("Fecha de nacimiento", true, false, false, true, TIPO_EDITOR.lblInt, "Formato de la fecha es dd/mm/yyyy", 3)]
	[AttColumna("C")]
	[AttEditor(null, null, null, null, null, "~dd/MM/yyyy", null)]
        public DateTime? fecha_nacimiento { get { return _fecha_nacimiento; } set { _fecha_nacimiento = value; } }

        /// <summary>
        /// A byte holds 0 to 255, exactly the range of SQL tinyint, so any age the property accepts
        /// fits the parameter.
        /// </summary>
        private byte? _edad;
        [AttrParametro(SqlDbType.TinyInt, 3, null, ParameterDirection.Input, TIPO_QUERY.agregando)]
        [AttPropiedad("Edad", true, false, false, true, TIPO_EDITOR.lblInt, null, 4)]
	[AttColumna("D")]
        public byte? edad { get { return _edad; } set { _edad = value; } }

        private string _sexo;
        [AttrParametro(SqlDbType.VarChar, 20, null, ParameterDirection.Input, TIPO_QUERY.agregando)]
        [AttPropiedad("Sexo", true, false, false, true, TIPO_EDITOR.lblInt, null, 5)]
	[AttColumna("E")]
        public string sexo { get { return _sexo; } set { _sexo = value; } }

        private string _direccion;
        /// <summary>
        /// Attribute order carries no meaning in C#, so AttrParametro applies here as on the other
        /// fields even though it is written last.
        /// </summary>
        [AttPropiedad("Dirección", true, false, false, true, TIPO_EDITOR.lblInt, null, 6)]
	[AttColumna("F")]
	[AttrParametro(SqlDbType.VarChar, 4000, null, ParameterDirection.Input, TIPO_QUERY.agregando)]
        public string direccion { get { return _direccion; } set { _direccion = value; } }

    }
}
