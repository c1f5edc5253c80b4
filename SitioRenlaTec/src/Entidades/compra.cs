/*
 * Describes a purchase record through attributes. AttEntidad names the table "compra" and the key
 * "id_compra", and allows Consulta, Editar and Exportar in the grid. Unlike cat_fotografias, no
 * property has an AttColumna. Positions run from 0 to 5 in the order the properties are declared.
 */
using System;
using Delta_entidad.Base;
using System.Data;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

namespace SitioRenlaTec.Entidades
{
	[Serializable]
	[AttEntidad("compra", "id_compra", false, 100, true, true, TIPO_OPERACION_GRID.Consulta, TIPO_OPERACION_GRID.Editar, TIPO_OPERACION_GRID.Exportar)]
	public class compra : TipoBase, ITipo
	{
		#region ***** Atributos / Propiedades *****

		/// <summary>
		/// Key of SmallInt size 5, held in an Int16 with a range up to 32767.
		/// </summary>
		private Int16   _id_compra;
		[AttPropiedad("Clave compra", true, false, false, false, TIPO_EDITOR.EditBox, null, 0)]
		[AttrParametro(SqlDbType.SmallInt, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta, TIPO_QUERY.Editar, TIPO_QUERY.Eliminar)]
		public Int16 id_compra
		{
			get { return _id_compra; }
			set { _id_compra = value; }
		}

		/// <summary>
		/// Nullable, like every property here except the key, so a record can leave it empty.
		/// </summary>
		private Int16?  _factura;
		[AttPropiedad("Factura", true, false, false, true, TIPO_EDITOR.EditBox, null, 1)]
		[AttrParametro(SqlDbType.SmallInt, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		public Int16? factura
		{
			get { return _factura; }
			set { _factura = value; }
		}

		private Int16?  _orden_compra;
		[AttrParametro(SqlDbType.SmallInt, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Orden de compra", true, false, false, true, TIPO_EDITOR.EditBox, null, 2)]
		public Int16? orden_compra
		{
			get { return _orden_compra; }
			set { _orden_compra = value; }
		}

		private DateTime?  _fecha;
		[AttPropiedad("Fecha", true, false, false, true, TIPO_EDITOR.EditBox, null, 3)]
		[AttrParametro(SqlDbType.DateTime, 23, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		public DateTime? fecha
		{
			get { return _fecha; }
			set { _fecha = value; }
		}

		/// <summary>
		/// The parameter allows only 5 characters.
		/// </summary>
		private String  _folio;
		[AttPropiedad("Folio", true, false, false, true, TIPO_EDITOR.EditBox, null, 4)]
		[AttrParametro(SqlDbType.VarChar, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		public String folio
		{
			get { return _folio; }
			set { _folio = value; }
		}

		/// <summary>
		/// The parameter allows 1000 characters.
		/// </summary>
		private String  _comentario;
		[AttrParametro(SqlDbType.VarChar, 1000, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Comentario", true, false, false, true, TIPO_EDITOR.EditBox, null, 5)]
		public String comentario
		{
			get { return _comentario; }
			set { _comentario = value; }
		}
		#endregion
	}
}
