/*
 * Serializable entity whose properties are described by attributes: AttEntidad names cat_persona
 * with id_persona as its key. AttrParametro gives each property a SQL type, a size and the query
 * kinds it takes part in, and AttPropiedad gives a label and a position from 0 to 6. id_persona is
 * the only property used for CONSULTAR and ELIMINAR; every other property takes part in GUARDAR
 * only.
 */
using System;
using System.Data.SqlTypes;
using System.Data;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

namespace SitioRenlaTec.Entidades {
	/// <summary>
	/// The table name given here differs from the class name; the FILTRO operation listed here goes
	/// with the AttFiltro markers on nombre and sexo.
	/// </summary>
	[AttEntidad("cat_persona", "id_persona", false, 3,true,true, new TIPO_OPERACION_GRID[] { TIPO_OPERACION_GRID.ALTA_ELIMINACION,TIPO_OPERACION_GRID.CARGA_DADO_ALTA,TIPO_OPERACION_GRID.EDICION,TIPO_OPERACION_GRID.FILTRO})]
	[global::System.Serializable()]
	public class cat_persona_filtro : TipoBase, ITipo
	{
		[AttrParametro(SqlDbType.Int, 10,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR , TIPO_QUERY.CONSULTAR , TIPO_QUERY.ELIMINAR })]
		[AttPropiedad("Clave de persona", true, false, false, false, TIPO_EDITOR.DropDownList, null, 0)]
		public int id_persona
			{get{return _id_persona;} set{_id_persona = value;}}	
		private int _id_persona;
		// FiltroNombre and FiltroSexo both use the "=" operator; they differ only in the third
		// argument, which is false here and true on sexo.
		[AttFiltro("FiltroNombre", "=", false)]
		[AttrParametro(SqlDbType.VarChar, 50,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Nombre", true, false, true, true, TIPO_EDITOR.DropDownList, null, 1)]
		public string nombre
			{get{return _nombre;} set{_nombre = value;}}	
		private string _nombre;
		[AttrParametro(SqlDbType.VarChar, 100,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Apellidos", true, false, false, true, TIPO_EDITOR.DropDownList, null, 2)]
		public string apellidos
			{get{return _apellidos;} set{_apellidos = value;}}	
		private string _apellidos;
		// The only property with a non-null hint text, which gives the expected dd/mm/yyyy format;
		// being nullable, a missing date stays null rather than DateTime.MinValue.
		[AttrParametro(SqlDbType.DateTime, 23,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Fecha de nacimiento", true, false, false, true, TIPO_EDITOR.DropDownList, "Formato de la fecha es dd/mm/yyyy", 3)]
		public DateTime? fecha_nacimiento
			{get{return _fecha_nacimiento;} set{_fecha_nacimiento = value;}}	
		private DateTime? _fecha_nacimiento;
		// Byte? limits edad to 0–255 in code, matching the TinyInt parameter type.
		[AttrParametro(SqlDbType.TinyInt, 3,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Edad", true, false, false, true, TIPO_EDITOR.DropDownList, null, 4)]
		public Byte? edad
			{get{return _edad;} set{_edad = value;}}	
		private Byte? _edad;
		[AttrParametro(SqlDbType.VarChar, 20,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Sexo", true, false, false, true, TIPO_EDITOR.DropDownList, null, 5)]
		[AttFiltro("FiltroSexo", "=", true)]
		public string sexo
			{get{return _sexo;} set{_sexo = value;}}	
		private string _sexo;
		[AttrParametro(SqlDbType.VarChar, 4000,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Dirección", true, false, false, true, TIPO_EDITOR.DropDownList, null, 6)]
		public string direccion
			{get{return _direccion;} set{_direccion = value;}}	
		private string _direccion;
	}
}
