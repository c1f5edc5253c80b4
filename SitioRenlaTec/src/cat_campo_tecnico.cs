/*
 * Serializable entity, declared in the global namespace, that describes one field through
 * attributes: AttEntidad names cat_campo_tecnico with id_campo as its key. Each property carries
 * an AttrParametro with its SQL type and size, plus an AttPropiedad whose label is the property
 * name itself and whose position runs from 0 to 16. id_campo is the only property used for
 * CONSULTAR and ELIMINAR; all others take part in GUARDAR only. Boolean flags use the CheckBox
 * editor, and every other property uses DropDownList.
 */
using System;
using System.Data.SqlTypes;
using System.Data;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

/// <summary>
/// Unlike the other two entity attributes shown, the third argument here is true. The operations
/// include both EDICION and CARGA_LISTA, and no property carries AttFiltro.
/// </summary>
[AttEntidad("cat_campo_tecnico", "id_campo", true, 100,true,true, new TIPO_OPERACION_GRID[] { TIPO_OPERACION_GRID.ALTA_ELIMINACION,TIPO_OPERACION_GRID.CARGA_DADO_ALTA,TIPO_OPERACION_GRID.EDICION,TIPO_OPERACION_GRID.CARGA_LISTA})]
[global::System.Serializable()]
public class cat_campo_tecnico : TipoBase, ITipo
{
	// Non-nullable, so an unset value reads 0 rather than null. The size argument here is the byte
	// width (1 for TinyInt, 2 for SmallInt, 4 for Int), whereas cat_persona_filtro passes digit
	// counts such as 3 and 10.
	[AttrParametro(SqlDbType.TinyInt, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("id_tipo_columna", true, false, false, true, TIPO_EDITOR.DropDownList, null, 0)]
	public Byte id_tipo_columna
		{get{return _id_tipo_columna;} set{_id_tipo_columna = value;}}	
	private Byte _id_tipo_columna;
	// Also a non-nullable value type, so it never holds null and reads 0 until set; the SmallInt
	// properties after it are nullable.
	[AttrParametro(SqlDbType.SmallInt, 2,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("id_tipo_gral", true, false, false, true, TIPO_EDITOR.DropDownList, null, 1)]
	public Int16 id_tipo_gral
		{get{return _id_tipo_gral;} set{_id_tipo_gral = value;}}	
	private Int16 _id_tipo_gral;
	[AttrParametro(SqlDbType.SmallInt, 2,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("tamanio", true, false, false, true, TIPO_EDITOR.DropDownList, null, 2)]
	public Int16? tamanio
		{get{return _tamanio;} set{_tamanio = value;}}	
	private Int16? _tamanio;
	[AttrParametro(SqlDbType.SmallInt, 2,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("orden", true, false, false, true, TIPO_EDITOR.DropDownList, null, 3)]
	public Int16? orden
		{get{return _orden;} set{_orden = value;}}	
	private Int16? _orden;
	[AttrParametro(SqlDbType.SmallInt, 2,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("id_cat_filtro_campo", true, false, false, true, TIPO_EDITOR.DropDownList, null, 4)]
	public Int16? id_cat_filtro_campo
		{get{return _id_cat_filtro_campo;} set{_id_cat_filtro_campo = value;}}	
	private Int16? _id_cat_filtro_campo;
	// Key property: an int that reads 0 on a new object, and the only member listed for CONSULTAR
	// and ELIMINAR as well as GUARDAR.
	[AttrParametro(SqlDbType.Int, 4,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR , TIPO_QUERY.CONSULTAR , TIPO_QUERY.ELIMINAR })]
	[AttPropiedad("id_campo", true, false, false, true, TIPO_EDITOR.DropDownList, null, 5)]
	public int id_campo
		{get{return _id_campo;} set{_id_campo = value;}}	
	private int _id_campo;
	// The six bool? flags from here to es_virtual use positions 6 to 11 and the CheckBox editor;
	// null is a third state, separate from true and false.
	[AttrParametro(SqlDbType.Bit, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("mostrar_tabla", true, false, false, true, TIPO_EDITOR.CheckBox, null, 6)]
	public bool? mostrar_tabla
		{get{return _mostrar_tabla;} set{_mostrar_tabla = value;}}	
	private bool? _mostrar_tabla;
	[AttrParametro(SqlDbType.Bit, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("editable", true, false, false, true, TIPO_EDITOR.CheckBox, null, 7)]
	public bool? editable
		{get{return _editable;} set{_editable = value;}}	
	private bool? _editable;
	[AttrParametro(SqlDbType.Bit, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("solo_lectura", true, false, false, true, TIPO_EDITOR.CheckBox, null, 8)]
	public bool? solo_lectura
		{get{return _solo_lectura;} set{_solo_lectura = value;}}	
	private bool? _solo_lectura;
	[AttrParametro(SqlDbType.Bit, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("es_dinamico", true, false, false, true, TIPO_EDITOR.CheckBox, null, 9)]
	public bool? es_dinamico
		{get{return _es_dinamico;} set{_es_dinamico = value;}}	
	private bool? _es_dinamico;
	[AttrParametro(SqlDbType.Bit, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("requerido", true, false, false, true, TIPO_EDITOR.CheckBox, null, 10)]
	public bool? requerido
		{get{return _requerido;} set{_requerido = value;}}	
	private bool? _requerido;
	[AttrParametro(SqlDbType.Bit, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("es_virtual", true, false, false, true, TIPO_EDITOR.CheckBox, null, 11)]
	public bool? es_virtual
		{get{return _es_virtual;} set{_es_virtual = value;}}	
	private bool? _es_virtual;
	// The five string properties from here to comentario share VarChar size 8000 and positions 12
	// to 16; the setters do not check length against that size.
	[AttrParametro(SqlDbType.VarChar, 8000,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("nombre", true, false, false, true, TIPO_EDITOR.DropDownList, null, 12)]
	public string nombre
		{get{return _nombre;} set{_nombre = value;}}	
	private string _nombre;
	[AttrParametro(SqlDbType.VarChar, 8000,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("titulo", true, false, false, true, TIPO_EDITOR.DropDownList, null, 13)]
	public string titulo
		{get{return _titulo;} set{_titulo = value;}}	
	private string _titulo;
	[AttrParametro(SqlDbType.VarChar, 8000,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("columna_doc", true, false, false, true, TIPO_EDITOR.DropDownList, null, 14)]
	public string columna_doc
		{get{return _columna_doc;} set{_columna_doc = value;}}	
	private string _columna_doc;
	[AttrParametro(SqlDbType.VarChar, 8000,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("dependencia", true, false, false, true, TIPO_EDITOR.DropDownList, null, 15)]
	public string dependencia
		{get{return _dependencia;} set{_dependencia = value;}}	
	private string _dependencia;
	[AttrParametro(SqlDbType.VarChar, 8000,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
	[AttPropiedad("comentario", true, false, false, true, TIPO_EDITOR.DropDownList, null, 16)]
	public string comentario
		{get{return _comentario;} set{_comentario = value;}}	
	private string _comentario;
}
