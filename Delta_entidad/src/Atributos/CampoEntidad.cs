using System;
using Delta_entidad.EntidadesControl;

namespace Delta_entidad.Atributos
{
    /// <summary>
    /// Atributo utilizado para marcar la propiedad como de tipo propiedad
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false), Serializable]
    public class AttTipo : Attribute
    {
        protected internal Cat_tipo_columna _tipo;
        public Cat_tipo_columna tipo
        {
            // Created lazily on first access, so tipo never returns null.
            get
            {
                if (_tipo == null)
                {
                    _tipo = new EntidadesControl.Cat_tipo_columna();
                }
                return _tipo;
            }
        }

        /// <summary>
        /// Clears the code and database type on the column type, so only the regex and its message
        /// come from this attribute.
        /// </summary>
        public AttTipo(String ValidacionREGEX, String TextoValidacionREGEX)
        {
            tipo.tipo_codigo = null;
            tipo.tipo_bd = null;
            tipo.regex_validacion = ValidacionREGEX;
            tipo.texto_regex = TextoValidacionREGEX;
        }
    }


    /// <summary>
    /// Atributo que me permite almacenar la columna de EXCEL que corresponde a la propiedad al hacer la carga masiva
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false), Serializable]
    public class AttColumna : Attribute
    {
        public string columna { get; set; }

        /// <summary>
        /// Holds the EXCEL column letter or name that the bulk load uses for this property.
        /// </summary>
        public AttColumna(String ColumnaEXCEL)
        {
            columna = ColumnaEXCEL;
        }

    }
}
