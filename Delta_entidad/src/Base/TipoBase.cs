/*
 * Keeps an entity's dynamic fields in a name-to-value dictionary beside its declared properties,
 * and converts them to and from an XML attribute string. The usual order is: raw XML goes into
 * campos_user (directly or through BD_a_XML), then FijarConfiguracionDinamica parses it against a
 * field configuration to fill values and their metadata, then FijarValor or SetValue change
 * values, and reading campos_user rebuilds the XML. ObtenerValor and FijarValor give one lookup
 * over both declared properties and dynamic keys. ObtenerItemsTabla and ObtenerFilaEdicion treat a
 * "dato" property holding /tabla/dat rows as a small table, loading each row into a new ItemGral
 * and testing it against a filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Dynamic;
using Fenvimex.Clases;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Data.SqlTypes;
using Delta_entidad.EntidadesControl;
using System.Xml;
using System.Security;
using System.Reflection;
using Delta_entidad.Atributos;

namespace Delta_entidad.Base
{
    /// <summary>
    /// Base entity whose extra fields live in varDinamicas rather than in declared properties.
    /// </summary>
    [Serializable]
    public class TipoBase : ITipo
    {
        /// <summary>
        /// Field metadata keyed by field name, filled only by FijarConfiguracionDinamica;
        /// campos_user uses it to pick which keys to write, and FijarValor uses it to detect date
        /// fields.
        /// </summary>
        private Dictionary<string, Cat_campo_tecnico> varInfoCampo = new Dictionary<string, Cat_campo_tecnico>();
        /// <summary>
        /// Current dynamic field values keyed by name; SetValue and FijarConfiguracionDinamica
        /// write here.
        /// </summary>
        private Dictionary<string, object> varDinamicas = new Dictionary<string, object>();
        /// <summary>
        /// Raw XML cache. FijarConfiguracionDinamica parses this field directly, and the
        /// campos_user getter overwrites it whenever dynamic values exist.
        /// </summary>
        private string _campos_user;
        private bool _esEntidadControl = false;
          #region interface

        public event PropertyChangedEventHandler PropertyChanged;

        public Dictionary<string, Cat_campo_tecnico> VarInfoCampo
        {
            get { return varInfoCampo; }
            set { varInfoCampo = value; }
        }

        public Dictionary<string, object> VarDinamicas
        {
            get { return varDinamicas; }
            set { varDinamicas = value; }
        }

        public bool EsEntidadControl
        {
            get { return _esEntidadControl; }
            set { _esEntidadControl = value; }
        }

        /// <summary>
        /// Looks only in the dynamic dictionary, never at declared properties; on a miss, value is
        /// null.
        /// </summary>
        public bool TryGetValue(string key, out object value)
        {
            return (varDinamicas.TryGetValue(key, out value));
        }

        /// <summary>
        /// Dynamic keys are checked first; declared properties are consulted through
        /// Comun.ExistePropiedad only when incluirCampos is true.
        /// </summary>
        public bool ExisteCampo(string key, bool incluirCampos = true)
        {
            var ok = this.varDinamicas.Keys.Contains(key);
            if (!ok)
            {
                if (incluirCampos)
                    ok = Comun.ExistePropiedad(this, key);
            }
            return ok;
        }

        public void SetValue(string key, object value)
        {
            // Dates are stored as en-US short-date text (month/day/year), so the XML never depends
            // on the user's culture.
            if (value is DateTime)
            {
                // The thread culture is switched only to read the en-US pattern; finally restores
                // it even if formatting throws, so callers keep their own culture.
                var cultInfo = Thread.CurrentThread.CurrentCulture;
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    value = ((DateTime)value).ToString(Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern);
                }
                catch
                {
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = cultInfo;
                }
            }
            // An indexer assignment, so an existing key is replaced and a new one is added;
            // PropertyChanged then fires with the key name.
            this.varDinamicas[key] = value;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(key));
            }
        }

        public IEnumerable<string> GetKeys()
        {
            // Returns the dictionary's live key collection, so adding a new key through SetValue
            // while a caller is enumerating it throws InvalidOperationException.
            return this.varDinamicas.Keys;
        }

        /// <summary>
        /// Hands dynamic binding of this instance to ControlDinamico.
        /// </summary>
        protected internal DynamicMetaObject GetMetaObject(System.Linq.Expressions.Expression parameter)
        {
            return new ControlDinamico(parameter, this);
        }

        /// <summary>
        /// Consualta del xml de la BD
        /// </summary>
        public string campos_user
        {
            get
            {
                // With no dynamic values, the getter returns the last stored XML unchanged.
                // Otherwise it rebuilds and caches it; for example, keys a="1" and b=null with no
                // metadata give <dat  a="1"  b=""  />, and the extra spaces are harmless in XML.
                if (this.varDinamicas.Count > 0)
                {
                    StringBuilder xml = new StringBuilder();
                    xml.Append("<dat ");
                    foreach (string k in this.varDinamicas.Keys)
                    {
                        // Only fields whose info entry is missing, null or marked dynamic, and not
                        // virtual, are written back to the database XML.
                        Cat_campo_tecnico info = varInfoCampo.ContainsKey(k) ? varInfoCampo[k] : null;
                        if (info == null || info.es_dinamico)
                        {
                            if (info == null || !info.es_virtual)
                            {
                                xml.Append(string.Format(" {0}=\"{1}\" ", k, EscaparAtributo(varDinamicas[k])));
                            }
                        }
                    }
                    xml.Append(" />");

                    _campos_user = xml.ToString();
                }
                return _campos_user;
            }
            set
            {
                _campos_user = value;
            }
        }

        /// <summary>
        /// Obtencion del xml de registro sin la parte de la raiz
        /// </summary>
        /// <returns></returns>
        public string ToXMLSinRoot()
        {
            StringBuilder xml = new StringBuilder();

            // The element is named after the runtime type, and only readable properties marked
            // with AttPropiedad are written, followed by every dynamic value, including virtual
            // ones that campos_user leaves out.
            xml.Append("<" + this.GetType().Name + " ");
            foreach (PropertyInfo pi in this.GetType().GetProperties())
            {
                if (Comun.ObtenerAtributoEntidad<AttPropiedad>(this.GetType(), pi.Name) != null)
                {
                    if (pi.CanRead)
                    {
                        xml.Append(string.Format(" {0}=\"{1}\"", pi.Name, EscaparAtributo(pi.GetValue(this, null))));
                    }
                }
            }
            if (varDinamicas.Count > 0)
            {
                foreach (string k in varDinamicas.Keys)
                {
                    xml.Append(string.Format(" {0}=\"{1}\"", k, EscaparAtributo(varDinamicas[k])));
                }
            }
            xml.Append(" />");

            return xml.ToString();
        }

        /// <summary>
        /// Null becomes an empty attribute; other values are ToString'd, then XML-escaped so quotes
        /// and angle brackets cannot break the attribute.
        /// </summary>
        private static string EscaparAtributo(object valor)
        {
            if (valor == null) return string.Empty;
            return SecurityElement.Escape(valor.ToString());
        }

        /// <summary>
        /// Fija la localizacion de los campos dinamicos
        /// </summary>
        /// <param name="configuracion"></param>
        public void FijarConfiguracionDinamica(Cat_tipo_gral configuracion)
        {
            // Without a configuration, nothing is loaded and existing values stay as they are.
            if (configuracion == null) return;

            XmlDocument doc = null;
            if (!string.IsNullOrWhiteSpace(_campos_user))
            {
                doc = new XmlDocument();
                // The stored XML is wrapped in <root> so that a single <dat .../> element loads as
                // a document; malformed XML throws XmlException here. When the text is empty, doc
                // stays null and is passed on as null.
                doc.LoadXml("<root>" + _campos_user + "</root>");
            }

            foreach (Cat_campo_tecnico campo in configuracion.campos)
            {
                // Only fields marked dynamic are loaded and registered; every one of them gets an
                // entry, even if its attribute is absent from the XML, with whatever
                // ObtenerValorXML returns for it.
                if (campo.es_dinamico)
                {
                    varDinamicas[campo.nombre] = Comun.ObtenerValorXML(doc, campo.nombre, campo.tipo.tipo_codigo, true);
                    varInfoCampo[campo.nombre] = campo;
                }
            }
        }

        /// <summary>
        /// Writes the SqlXml text into the property named by propiedadXML, campos_user by default,
        /// through reflection; an unknown property name or a null source does nothing. Call
        /// FijarConfiguracionDinamica afterwards to turn that text into values.
        /// </summary>
        public void BD_a_XML(SqlXml fuente, string propiedadXML = "campos_user")
        {
            var pi = this.GetType().GetProperty(propiedadXML);
            if (pi != null && fuente != null)
            {
                pi.SetValue(this, fuente.Value, null);
            }
        }

        /// <summary>
        /// Obtencion de la fila de edicion
        /// </summary>
        /// <returns></returns>
        public int ObtenerFilaEdicion(Cat_tipo_gral configuracion, Dictionary<string, object> parametros)
        {
            XmlDocument doc = new XmlDocument();
            object dato = Comun.ObtenerValorPropiedad(this, "dato");
            // Returns 0 when there is no data, so 0 means "no row", and matches are 1-based.
            if (dato == null || string.IsNullOrWhiteSpace(dato.ToString()))
                return 0;
            doc.LoadXml(dato.ToString());
            var idx = 1;
            // Each /tabla/dat element is one row: its OuterXml becomes the row's campos_user, and
            // FijarConfiguracionDinamica then parses it. With a null filter, the first row matches
            // and 1 is returned.
            foreach (XmlNode item in doc.SelectNodes("/tabla/dat"))
            {
                ItemGral fila = new ItemGral();
                fila.Fila = idx;
                fila.id_tipo_gral = 0;
                fila.id_tabla_gral = 0;
                fila.campos_user = item.OuterXml;
                fila.FijarConfiguracionDinamica(configuracion);
                if (ItemGralFiltro(fila, parametros, true))
                {
                    return idx;
                }

                idx += 1;
            }
            return 0;
        }

        /// <summary>
        /// Obtencion de los elementos de la tabla a partir de una configuracion dada de la columna dato
        /// </summary>
        /// <returns></returns>
        public List<ItemGral> ObtenerItemsTabla(Cat_tipo_gral configuracion, int id_tabla, int id_tipo_tabla, Dictionary<string, object> datosFiltro = null)
        {
            List<ItemGral> retVal = new List<ItemGral>();
            XmlDocument doc = new XmlDocument();
            object dato = Comun.ObtenerValorPropiedad(this, "dato");
            if (dato == null || string.IsNullOrWhiteSpace(dato.ToString()))
                return retVal;
            doc.LoadXml(dato.ToString());
            // idx counts every row, not just matches, so Fila keeps the row's position in the
            // source; if row 2 alone matches, the single result has Fila 2.
            var idx = 1;
            foreach (XmlNode item in doc.SelectNodes("/tabla/dat"))
            {
                ItemGral fila = new ItemGral();
                fila.Fila = idx;
                fila.id_tipo_gral = id_tipo_tabla;
                fila.id_tabla_gral = id_tabla;
                fila.campos_user = item.OuterXml;
                fila.FijarConfiguracionDinamica(configuracion);
                if (ItemGralFiltro(fila, datosFiltro, true))
                {
                    retVal.Add(fila);
                }

                idx += 1;
            }
            return retVal;
        }

        /// <summary>
        /// Método que indica si un ItemGral cumple con el filtro definido por el diccionario
        /// </summary>
        /// <param name="item"></param>
        /// <param name="datosFiltro"></param>
        /// <param name="convertirTipoParametro"></param>
        /// <returns></returns>
        private bool ItemGralFiltro(ItemGral item, Dictionary<string, object> datosFiltro = null, bool convertirTipoParametro = false)
        {
            // A null filter accepts every row; an empty filter also falls through to true.
            if (datosFiltro == null)
                return true;

            foreach (var k in datosFiltro.Keys)
            {
                // The row value is looked up through the non-generic ObtenerValor, so declared
                // properties take precedence over dynamic keys.
                var val = item.ObtenerValor(k);
                if (convertirTipoParametro && val != null)
                {
                    
                    // The row value is converted to the runtime type of the filter value before
                    // Equals; for example, stored text "5" can equal an int filter 5 when
                    // Comun.Convertir yields an int.
                    val = Comun.Convertir(val, datosFiltro[k].GetType());
                    if (val != null && val.Equals(datosFiltro[k]))
                        continue;

                    return false;
                }

                // Reached when no conversion is requested or the row value is null. A null value
                // always fails; otherwise the value must equal the filter's string form.
                if (val == null || !val.Equals(datosFiltro[k].ToString()))
                    return false;


            }

            return true;
        }

        public string SerializarJSON()
        {
            return Utilerias.SerializarJSon(this);
        }

        /// <summary>
        /// Fija un valor a una propiedad
        /// </summary>
        /// <param name="propiedad"></param>
        /// <param name="valor"></param>
        public void FijarValor(string propiedad, object valor)
        {
            // Declared properties win over dynamic fields, and the value is converted to the
            // property's type first.
            PropertyInfo prop = this.GetType().GetProperty(propiedad);
            if (prop != null)
            {
                prop.SetValue(this, Comun.Convertir(valor, prop.PropertyType), null);
            }
            else
            {
                // Names that are neither a property nor a known field are silently ignored, so
                // FijarValor never creates a new dynamic key.
                if (ExisteCampo(propiedad))
                {
                    // Typed text of a date field becomes a DateTime in the thread culture, so SetValue stores it in the
                    // en-US pattern that ObtenerValorXML reads.
                    Cat_campo_tecnico info;
                    if (valor is string && varInfoCampo.TryGetValue(propiedad, out info) && info?.tipo?.tipo_codigo == typeof(DateTime).FullName)
                        valor = Comun.Convertir(valor, typeof(DateTime));
                    this.SetValue(propiedad, valor);
                }
            }
        }
        /// <summary>
        /// Obtiene el valor del elemento consultado
        /// </summary>
        /// <param name="propiedad"></param>
        /// <param name="vDef"></param>
        /// <returns></returns>
        public object ObtenerValor(string propiedad, object vDef = null)
        {
            // Declared property first, then dynamic key; a null result or any exception yields
            // vDef.
            try
            {
                PropertyInfo prop = this.GetType().GetProperty(propiedad);
                object valor;
                if (prop != null)
                {
                    valor = prop.GetValue(this, null);
                    return valor == null ? vDef : valor;
                }

                if (ExisteCampo(propiedad, true))
                {
                    valor = vDef;
                    // TryGetValue sets valor to null on a miss, so the vDef set just above is
                    // lost; the null check on the next line restores it.
                    this.TryGetValue(propiedad, out valor);
                    
                    return valor == null ? vDef : valor;
                }
                return vDef;
            }
            catch { }
            return vDef;
        }

        /// <summary>
        /// Obtiene el valor del elemento consultado
        /// </summary>
        /// <param name="propiedad"></param>
        /// <returns></returns>
        public T ObtenerValor<T>(string propiedad)
        {
            // The lookup order is the reverse of the non-generic overload: a dynamic key shadows a
            // property with the same name. Conversion failures, including null into a value type,
            // are caught and give default(T).
            try
            {
                object valor;
                if (ExisteCampo(propiedad, false))
                {
                    this.TryGetValue(propiedad, out valor);
                    return Comun.Convertir<T>(valor);
                }
                else
                {
                    PropertyInfo prop = this.GetType().GetProperty(propiedad);
                    if (prop != null)
                    {
                        return (T)Convert.ChangeType(prop.GetValue(this, null), typeof(T));
                    }
                }
            }
            catch { }
            return default(T);
        }
        #endregion
    }
}
