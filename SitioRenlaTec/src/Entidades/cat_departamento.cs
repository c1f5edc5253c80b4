/*
 * Describes the cat_departamento table to the Delta grid framework purely through attributes: the
 * class attribute names the table, its key column and the allowed grid operations, and each
 * property carries its SQL type, size and the query kinds it is sent in.
 */
using System;
using Delta_entidad.Base;
using System.Data;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

namespace SitioRenlaTec.Entidades
{
	/// <summary>
	/// Grid settings for cat_departamento keyed by id_departamento, with a page size argument of
	/// 50.
	/// </summary>
	[Serializable]
	[AttEntidad("cat_departamento", "id_departamento", true, 50, true, true, TIPO_OPERACION_GRID.Consulta, TIPO_OPERACION_GRID.Editar, TIPO_OPERACION_GRID.Eliminar)]
	public class cat_departamento : TipoBase, ITipo
	{
		#region ***** Atributos / Propiedades *****

		private Int16 _id_departamento;
		/// <summary>
		/// Only this key is sent on Editar and Eliminar queries, so edits and deletes find the row
		/// by it alone; SmallInt size 5 matches Int16's range up to 32767.
		/// </summary>
		[AttrParametro(SqlDbType.SmallInt, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta, TIPO_QUERY.Editar, TIPO_QUERY.Eliminar)]
		[AttPropiedad("Clave", true, false, false, false, TIPO_EDITOR.EditBox, null, 0)]
		public Int16 id_departamento
		{
			get { return _id_departamento; }
			set { _id_departamento = value; }
		}

		private String _nombre;
		[AttPropiedad("Nombre", true, false, false, true, TIPO_EDITOR.EditBox, null, 1)]
		[AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		public String nombre
		{
			get { return _nombre; }
			set { _nombre = value; }
		}

		private String _siglas;
		/// <summary>
		/// siglas holds at most five characters.
		/// </summary>
		[AttrParametro(SqlDbType.VarChar, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Siglas", true, false, false, true, TIPO_EDITOR.EditBox, null, 2)]
		public String siglas
		{
			get { return _siglas; }
			set { _siglas = value; }
		}		
		#endregion
	}
}
