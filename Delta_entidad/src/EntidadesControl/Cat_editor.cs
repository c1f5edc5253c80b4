/*
 * Describes one editor kind for the grid: the assembly and control type shown in the edit form,
 * the control property that reads and writes the value, the assembly, column type and format used
 * in the grid, and preset property values for the control. The class only holds data, and its
 * attributes do the mapping. AttEntidad binds it to DG_Cat_editor keyed by id_editor. On each
 * property, AttPropiedad gives a label, flags, editor kind, help text and display order, and
 * AttrParametro gives the SQL type, size, direction and the query kinds the value is sent in.
 */
using System;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
using System.Data;

namespace Delta_entidad.EntidadesControl
{
    [AttEntidad("DG_Cat_editor", "id_editor", false, 0, true, true, TIPO_OPERACION_GRID.Editar, TIPO_OPERACION_GRID.Eliminar, TIPO_OPERACION_GRID.Lista)]
    [Serializable]
    public class Cat_editor : Base.TipoBase, Base.ITipo
    {
        public Cat_editor()
        {
            // The class-level AttEntidad uses the constructor that leaves esEntidadControl false,
            // so this assignment is where the control flag is raised for Cat_editor.
            this.EsEntidadControl = true;
        }



        private Int32 _id_editor;
        /// <summary>
        /// The key is the only property sent with direction InputOutput, so its value can be read
        /// back after the call. It is also the only one listed for Eliminar, Consultar and Lista as
        /// well as Guardar; every other property here is sent only on Guardar.
        /// </summary>
        [AttPropiedad("Clave", true, false, false, false, TIPO_EDITOR.Numero, null, 1)]
        [AttrParametro(SqlDbType.SmallInt, 4, null, ParameterDirection.InputOutput, TIPO_QUERY.Guardar, TIPO_QUERY.Eliminar, TIPO_QUERY.Consultar, TIPO_QUERY.Lista)]
        public Int32 id_editor
        {
            get { return _id_editor; }
            set { _id_editor = value; }
        }

        private String _nombre;
        [AttPropiedad("Nombre", true, false, false, true, TIPO_EDITOR.Numero, null, 2)]
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        public String nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        
        private String _ensamblado;
        [AttPropiedad("Ensamblado Editor", true, false, false, true, TIPO_EDITOR.Numero, "Dll del editor (Deje en blanco para indicar System.Web)", 3)]
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        public String ensamblado
        {
            get { return _ensamblado; }
            set { _ensamblado = value; }
        }

        private String _editor;
        [AttPropiedad("Control Editor", true, false, false, true, TIPO_EDITOR.Numero, "Nombre completo del tipo del control que quiere mostrarse en el editor (System.Web.UI.WebControls.TextBox)", 4)]
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        public String editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        private String _propiedad_valor;
        [AttPropiedad("Propiedad Valor", true, false, false, true, TIPO_EDITOR.Numero, "Propiedad del control, de la cual se va a tomar y asignar valor, puede indicar propGet|proSet para indicar propiedad get y set diferentes", 5)]
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        public String propiedad_valor
        {
            get { return _propiedad_valor; }
            set { _propiedad_valor = value; }
        }

        private String _grid_ensamblado;
        /// <summary>
        /// Display orders 6 to 8 place the grid-column settings after the edit-form settings
        /// numbered 3 to 5, and the preset values come last at 9.
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Ensamblado del editor grid", true, false, false, true, TIPO_EDITOR.Numero, "Dll donde se encuentra el tipo de columna a mostrar en el grid (Deje en blanco para indicar System.Web)", 6)]
        public String grid_ensamblado
        {
            get { return _grid_ensamblado; }
            set { _grid_ensamblado = value; }
        }

        private String _grid_editor;
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Control editor del grid", true, false, false, true, TIPO_EDITOR.Numero, "Tipo de dato a mostrar en el grid (Deje en blanco para indicar System.Web.UI.Control.BoundField)", 7)]
        public String grid_editor
        {
            get { return _grid_editor; }
            set { _grid_editor = value; }
        }

        private String _grid_formato;
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Formato Grid", true, false, false, true, TIPO_EDITOR.Numero, "Formato que se desea aplicar a la columna en el grid,use ~ para separar los formatos, el segundo formato se toma aplica en edición.", 8)]
        public String grid_formato
        {
            get { return _grid_formato; }
            set { _grid_formato = value; }
        }

        private String _valores_propiedades;
        /// <summary>
        /// The 1000-character parameter size matches the maxlength of 1000 in the AttEditor mask
        /// and the limit stated in the help text, so all three have to change together.
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 1000, null, ParameterDirection.Input, TIPO_QUERY.Guardar)]
        [AttPropiedad("Valores del Control", true, false, false, true, TIPO_EDITOR.Grande, "Especifique los valores de las propiedades del control (Text|123,CssClass|Numero....).<br/>Use * para indicar que se trata de un atributo.<br/>Use $' para indicador una coma(,).<br/>Caracteres maximos 1000.", 9)]
        [AttEditor(MascaraEditText: "TextMode|1,Rows|5,*maxlength|1000")]
        public String valores_propiedades
        {
            get { return _valores_propiedades; }
            set { _valores_propiedades = value; }
        }

    }
}
