/*
 * Maps the cat_persona table for the Delta grid framework through attributes, with the key used to
 * find rows on edit and delete and every other field sent only on consult queries.
 * fecha_nacimiento is the one property given an AttEditor, which points the grid at the
 * editorFecha user control and its FechaSeleccionada property instead of a plain text box.
 */
using System;
using Delta_entidad.Base;
using System.Data;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

namespace SitioRenlaTec.Entidades
{
	/// <summary>
	/// Grid settings for cat_persona keyed by id_persona, with a page size argument of 3.
	/// </summary>
	[Serializable]
	[AttEntidad("cat_persona", "id_persona", false, 3, true, true, TIPO_OPERACION_GRID.Consulta, TIPO_OPERACION_GRID.Editar, TIPO_OPERACION_GRID.Eliminar)]
	public class cat_persona_editor : TipoBase, ITipo
	{
		#region ***** Atributos / Propiedades *****

		private Int32 _id_persona;
		/// <summary>
		/// Only id_persona is passed on Editar and Eliminar queries, so edits and deletes find the
		/// row by this key alone; Int with size 10 covers the ten digits of Int32.
		/// </summary>
		[AttrParametro(SqlDbType.Int, 10, null, ParameterDirection.Input, TIPO_QUERY.Consulta, TIPO_QUERY.Editar, TIPO_QUERY.Eliminar)]
		[AttPropiedad("Clave de persona", true, false, false, false, TIPO_EDITOR.EditBox, null, 0)]
		public Int32 id_persona
		{
			get { return _id_persona; }
			set { _id_persona = value; }
		}

		private String _nombre;
		[AttrParametro(SqlDbType.VarChar, 50, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Nombre", true, false, true, true, TIPO_EDITOR.EditBox, null, 1)]
		public String nombre
		{
			get { return _nombre; }
			set { _nombre = value; }
		}

		private String _apellidos;
		[AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Apellidos", true, false, false, true, TIPO_EDITOR.EditBox, null, 2)]
		public String apellidos
		{
			get { return _apellidos; }
			set { _apellidos = value; }
		}

		/// <summary>
		/// Nullable so an empty date box round-trips, since the editor's FechaSeleccionada setter
		/// writes an empty text when given null.
		/// </summary>
		private DateTime? _fecha_nacimiento;
		/// <summary>
		/// The editor binds through FechaSeleccionada and sets formatoJQuery to dd/mm/yy and
		/// formato to dd/MM/yyyy, so the picker and server parsing agree.
		/// </summary>
		[AttPropiedad("Fecha de nacimiento", true, false, false, true, TIPO_EDITOR.EditBox, "Formato de la fecha es dd/mm/yyyy", 3)]
		[AttrParametro(SqlDbType.DateTime, 23, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttEditor("SitioRenlaTec", "~/Componentes/editorFecha.ascx", "FechaSeleccionada", "SitioRenlaTec", "SitioRenlaTec.Componentes.ColumnaGridFecha", null, "formatoJQuery|dd/mm/yy,formato|dd/MM/yyyy")]
		public DateTime? fecha_nacimiento
		{
			get { return _fecha_nacimiento; }
			set { _fecha_nacimiento = value; }
		}

		private Byte? _edad;
		/// <summary>
		/// TinyInt limits edad to 0 to 255, the same range as Byte.
		/// </summary>
		[AttrParametro(SqlDbType.TinyInt, 3, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Edad", true, false, false, true, TIPO_EDITOR.EditBox, null, 4)]
		public Byte? edad
		{
			get { return _edad; }
			set { _edad = value; }
		}

		/// <summary>
		/// sexo is free text of up to 20 characters; nothing here limits it to a fixed set of
		/// values.
		/// </summary>
		private String _sexo;
		[AttPropiedad("Sexo", true, false, false, true, TIPO_EDITOR.EditBox, null, 5)]
		[AttrParametro(SqlDbType.VarChar, 20, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		public String sexo
		{
			get { return _sexo; }
			set { _sexo = value; }
		}

		private String _direccion;
		/// <summary>
		/// VarChar 4000 is the widest limit of all these fields, yet it still uses the same EditBox
		/// editor as the rest.
		/// </summary>
		[AttrParametro(SqlDbType.VarChar, 4000, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
		[AttPropiedad("Dirección", true, false, false, true, TIPO_EDITOR.EditBox, null, 6)]
		public String direccion
		{
			get { return _direccion; }
			set { _direccion = value; }
		}
		#endregion
	}
}
