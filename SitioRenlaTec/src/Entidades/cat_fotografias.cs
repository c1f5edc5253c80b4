/*
 * Describes a photo record through attributes alone. AttEntidad names the table "cat_fotografias",
 * its key "id_foto" and the grid operations allowed. On each property, AttPropiedad gives a label
 * and a position from 0 to 6, AttrParametro gives the SQL type, size and query kinds, and
 * AttColumna gives a letter from A to F. The image handlers set only grupo on a new instance
 * before calling ObtenerListado.
 */
using System;
using Delta_entidad.Base;
using System.Data;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

namespace SitioRenlaTec.Entidades
{
	[Serializable]
	[AttEntidad("cat_fotografias", "id_foto", true, 100, true, true, TIPO_OPERACION_GRID.Consulta, TIPO_OPERACION_GRID.Editar, TIPO_OPERACION_GRID.Eliminar, TIPO_OPERACION_GRID.ActualizarDesdeGrid, TIPO_OPERACION_GRID.Agregar, TIPO_OPERACION_GRID.Renumerar)]
	public class cat_fotografias : TipoBase, ITipo
	{
		#region ***** Atributos / Propiedades *****

		/// <summary>
		/// The key is a SmallInt of size 5, matching Int16, so the key cannot exceed 32767. It is
		/// the only property whose parameter is also listed for Editar and Eliminar.
		/// </summary>
		private Int16   _id_foto;
		[AttPropiedad("Clave", true, false, false, false, TIPO_EDITOR.EditBox, null, 0)]
		[AttrParametro(SqlDbType.SmallInt, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta, TIPO_QUERY.Editar, TIPO_QUERY.Eliminar)]
		public Int16 id_foto
		{
			get { return _id_foto; }
			set { _id_foto = value; }
		}

		/// <summary>
		/// Stored paths may begin with "~/", which the image handlers replace with the host. Both
		/// url and url_th allow 100 characters.
		/// </summary>
		private String _url;
		[AttPropiedad("Url", true, false, false, true, TIPO_EDITOR.EditBox, null, 1)]
		[AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttColumna("A")]
		public String url
		{
			get { return _url; }
			set { _url = value; }
		}

		private String _url_th;
		[AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Url Thumbail", true, false, false, true, TIPO_EDITOR.EditBox, null, 2)]
		[AttColumna("B")]
		public String url_th
		{
			get { return _url_th; }
			set { _url_th = value; }
		}

		private String _descripcion;
		[AttColumna("C")]
		[AttPropiedad("Descripción", true, false, false, true, TIPO_EDITOR.EditBox, null, 3)]
		[AttrParametro(SqlDbType.VarChar, 500, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		public String descripcion
		{
			get { return _descripcion; }
			set { _descripcion = value; }
		}

		private String _titulo;
		[AttColumna("D")]
		[AttPropiedad("Titulo", true, false, false, true, TIPO_EDITOR.EditBox, null, 4)]
		[AttrParametro(SqlDbType.VarChar, 200, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		public String titulo
		{
			get { return _titulo; }
			set { _titulo = value; }
		}

		private String _link;
		[AttrParametro(SqlDbType.VarChar, 500, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Link", true, false, false, true, TIPO_EDITOR.EditBox, null, 5)]
		[AttColumna("E")]
		public String link
		{
			get { return _link; }
			set { _link = value; }
		}

		/// <summary>
		/// grupo is the only property with AttFiltro and the only one listed for TIPO_QUERY.Filtro.
		/// Besides the key, it is also the only property listed for Editar.
		/// </summary>
		private String _grupo;
		[AttFiltro("FiltroGrupo", "=", true)]
		[AttPropiedad("Grupo", true, false, false, true, TIPO_EDITOR.EditBox, null, 6)]
		[AttColumna("F")]
		[AttrParametro(SqlDbType.VarChar, 50, null, ParameterDirection.Input, TIPO_QUERY.Consulta, TIPO_QUERY.Filtro, TIPO_QUERY.Editar)]
		public String grupo
		{
			get { return _grupo; }
			set { _grupo = value; }
		}
		#endregion
	}
}
