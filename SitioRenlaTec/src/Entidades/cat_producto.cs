/*
 * Serializable product entity mapped by attributes: AttEntidad names cat_producto with codigo as
 * its key. It lists add/delete, load-after-add and list-load operations, but not editing or
 * filtering. codigo, a string, is the only property used for CONSULTAR and ELIMINAR; the rest take
 * part in GUARDAR only.
 */
using System;
using System.Data.SqlTypes;
using System.Data;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
namespace SitioRenlaTec.Entidades {
	[AttEntidad("cat_producto", "codigo", false,100,true,true, new TIPO_OPERACION_GRID[]
	{ 
       TIPO_OPERACION_GRID.ALTA_ELIMINACION, TIPO_OPERACION_GRID.CARGA_DADO_ALTA, TIPO_OPERACION_GRID.CARGA_LISTA
	})]
	[global::System.Serializable()]
	public class cat_producto : TipoBase, ITipo
	{
		// Position 0 puts precio first, ahead of the key codigo at position 2; Float with size 53
		// corresponds to a double.
		[AttrParametro(SqlDbType.Float, 53,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Precio", true, false, false, true, TIPO_EDITOR.DropDownList, null, 0)]
		public double? precio
			{get{return _precio;} set{_precio = value;}}	
		private double? _precio;
		// activo is the only property here that uses the CheckBox editor.
		[AttrParametro(SqlDbType.Bit, 1,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Activo", true, false, false, true, TIPO_EDITOR.CheckBox, null, 1)]
		public bool? activo
			{get{return _activo;} set{_activo = value;}}	
		private bool? _activo;
		[AttrParametro(SqlDbType.VarChar, 50,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR , TIPO_QUERY.CONSULTAR , TIPO_QUERY.ELIMINAR })]
		[AttPropiedad("Código", true, false, false, true, TIPO_EDITOR.DropDownList, null, 2)]
		public string codigo
			{get{return _codigo;} set{_codigo = value;}}	
		private string _codigo;
		[AttrParametro(SqlDbType.VarChar, 500,null,ParameterDirection.Input, new TIPO_QUERY[] { TIPO_QUERY.GUARDAR })]
		[AttPropiedad("Descripción", true, false, false, true, TIPO_EDITOR.DropDownList, null, 3)]
		public string descripcion
			{get{return _descripcion;} set{_descripcion = value;}}	
		private string _descripcion;
	}
}
