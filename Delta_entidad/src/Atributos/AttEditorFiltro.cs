/*
 * Defines a property attribute that carries one Cat_editor, which the constructor fills with the
 * editor's assembly and type, the value property, the grid column's assembly, type and format, and
 * the control property values. The getter creates the Cat_editor on first read, so all seven
 * writes in the constructor land in the same instance.
 */
#region using
using System;
using Delta_entidad.EntidadesControl;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex;using Fenvimex.Clases;
#endregion
namespace Delta_entidad.Atributos
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class AttEditorFiltro : Attribute
    {
        protected internal Cat_editor _editor;
        public Cat_editor editor
        {
            get{
                if (_editor == null)
                {
                    _editor = new Cat_editor();
                }
                return _editor;
            }
        }
        public AttEditorFiltro(string DllEditor,string TipoEditor, string PropiedadValor
            , string DLLColumnaGrid,string TipoColumnaGrid,string FormatoGrid=null,string ValoresControl=null)
        {
            editor.ensamblado=DllEditor;
            editor.editor=TipoEditor;
            editor.grid_ensamblado=DLLColumnaGrid;
            editor.grid_editor = TipoColumnaGrid;
            editor.propiedad_valor=PropiedadValor;
            editor.grid_formato=FormatoGrid;
            // FormatoGrid and ValoresControl default to null. This is the same valores_propiedades
            // field that AttPropiedad.ActualizarEditor fills with entries such as "TextMode|1".
            editor.valores_propiedades=ValoresControl;
        }
    }
}
