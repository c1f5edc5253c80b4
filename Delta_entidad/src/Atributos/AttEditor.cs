/*
 * An attribute for a property that records which editor control edits it and which grid column
 * type shows it. The constructor writes the assembly and type names, the value property, the grid
 * format and the control property string into one Cat_editor.
 */
using System;
using Delta_entidad.EntidadesControl;

namespace Delta_entidad.Atributos
{
    [Serializable()]
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class AttEditor : Attribute
    {
        protected internal Cat_editor _editor;
        public Cat_editor editor
        {
            get
            {
                // The Cat_editor is created on first read, so the constructor's writes through
                // this getter all land on a single instance.
                if (_editor == null) { _editor = new Cat_editor(); }
                return _editor;
            }
        }
        public AttEditor(string DllEditor, string TipoEditor, string PropiedadValor, string DLLColumnaGrid, string TipoColumnaGrid, string FormatoGrid = null, string ValoresControl = null)
        {
            editor.ensamblado = DllEditor;
            editor.editor = TipoEditor;
            editor.grid_ensamblado = DLLColumnaGrid;
            editor.grid_editor = TipoColumnaGrid;
            editor.propiedad_valor = PropiedadValor;
            editor.grid_formato = FormatoGrid;
            editor.valores_propiedades = ValoresControl;
        }

        /// <summary>
        /// Only the control's property values (valores_propiedades format), e.g.
        /// "TextMode|1,Rows|5,*maxlength|1000"; the rest comes from AttPropiedad.
        /// </summary>
        public AttEditor(string MascaraEditText)
            : this(null, null, null, null, null, null, MascaraEditText)
        {
        }
    }
}
