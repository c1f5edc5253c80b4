using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using Microsoft.CSharp.RuntimeBinder;
using System.Reflection;
using System.Web.UI.WebControls;
using System.Web.UI;
using Fenvimex.Estaticos;
using System.Globalization;
using System.Threading;
using System.Xml;
using System.Data;
using System.Net.Mail;
using System.Web.Configuration;
using System.IO;
using System.Deployment.Internal;
using System.Runtime.Remoting;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Media;
using static Fenvimex.Estaticos.Enumerados;
namespace Fenvimex.Clases
{
    /// <summary>
    /// Reflection and conversion helpers. Most of them return null, false or the type default
    /// instead of throwing, so a missing member or a bad value passes silently.
    /// </summary>
    public static class Comun
    {
        /// <summary>
        /// These are public static fields: one copy is shared by every request and thread in the
        /// application domain, and nothing here synchronizes writes to them.
        /// </summary>
        public static String bd, servidor, usr, pass;
        /// <summary>
        /// Retorna el valor deseado de un XMl directo a su tipo de dato
        /// </summary>
        /// <param name="docXML"></param>
        /// <param name="campo"></param>
        /// <param name="tipo"></param>
        /// <param name="simpleNodo">Si la consulta de nodos es sencilla, ej: dethml/dat[@id='campo']</param>
        /// <returns></returns>
        public static object ObtenerValorXML(XmlDocument docXML, string campo, string tipo, bool simpleNodo = true)
        {
            XmlNode _nodo = null;
            if (docXML != null)
            {
                if (simpleNodo)
                {
                    // Simple mode ignores the query and reads campo as an attribute of the first
                    // child of the first node. For example, <dethml><dat campo='5'/></dethml>
                    // yields "5". If the document starts with an XML declaration or a comment,
                    // that node comes first and the default is returned.
                    _nodo = docXML.HasChildNodes ? docXML.ChildNodes[0].HasChildNodes ? docXML.ChildNodes[0].ChildNodes[0] : null : null;
                }
                else
                {
                    // This mode expects <root><dat id='campo' campo='...'/></root>, where the
                    // attribute read carries the same name as the id.
                    _nodo = docXML.SelectSingleNode("/root/dat[@id='" + campo + "']");
                }
            }
            // A missing node or a missing attribute named campo gives the default of the type.
            // tipo is resolved with Type.GetType, so types outside the core library and this
            // assembly need their assembly-qualified name.
            if (_nodo != null && _nodo.Attributes[campo] != null)
            {
                // Only the exact full name System.DateTime (in any case) takes this branch. Other
                // date type names, such as a nullable one, go through Convertir with the current
                // culture.
                if (tipo.ToUpper() == typeof(DateTime).FullName.ToUpper())
                {
                    // Dates are stored in the en-US short pattern (TipoBase.SetValue); the thread culture is left as it is.
                    return  DateTime.Parse(_nodo.Attributes[campo].Value, new CultureInfo("en-US"));
                }
                return Convertir(_nodo.Attributes[campo].Value, Type.GetType(tipo), null);
            }
            return ObtenerDefaultTipo(Type.GetType(tipo));
            
        }
        /// <summary>
        /// Obtenemos el dato de alguna propiedad, indexador y/o campo de un objeto
        /// </summary>
        /// <param name="fuente"></param>
        /// <param name="nombre"></param>
        /// <returns></returns>
        public static Object ObtenerDato(this object fuente, string nombre)
        {
            var _prop = fuente.GetType().GetProperty(nombre);
            var _field = fuente.GetType().GetField(nombre);
            // ObtenerValor(string, object) takes precedence over a property or field of the same
            // name and is called with "" as its second argument. Only public members are found,
            // and a null fuente throws NullReferenceException.
            var _metodoIndx = fuente.GetType().GetMethod("ObtenerValor", new Type[] { typeof(string), typeof(object) });   
            if (_metodoIndx != null)
            {
                return _metodoIndx.Invoke(fuente, new object[] { nombre, "" });
            }
            if (_prop != null)
            {
                return _prop.GetValue(fuente, null);
            }
            if (_field != null)
            {
                return _field.GetValue(fuente);
            }
            return null;
        }
        /// <summary>
        /// Obtenemos el valor de un atributo de una clase
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tipo"></param>
        /// <returns></returns>
        public static T ObtenerAtributoEntidad<T>(Type tipo, PropertyInfo prop) where T : System.Attribute
        {
            if (tipo == null || prop==null)
            {
                return null;
            }
            // Only attributes declared on the property itself are read (inherit: false), and with
            // several of type T the first one returned is used. tipo is only checked for null.
            object[] atributos = prop.GetCustomAttributes(typeof(T), false);
            if (atributos != null && atributos.Length > 0)
            {
                return (T)atributos[0];
            }
            return null;
        }
        /// <summary>
        /// Obtenemos el valor de un atributo de una clase
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tipo"></param>
        /// <param name="propiedad"></param>
        /// <returns></returns>
        public static T ObtenerAtributoEntidad<T>(Type tipo, string propiedad = null) where T : System.Attribute
        {
            if (tipo == null)
            {
                return null;
            }
            object[] atributos = null;
            if (propiedad == null)
            {
                atributos = tipo.GetCustomAttributes(typeof(T), false);
            }
            else
            {
                // propiedad must name a public property of tipo; otherwise prop is null and the
                // next line throws NullReferenceException.
                PropertyInfo prop = tipo.GetProperty(propiedad);
                atributos = prop.GetCustomAttributes(typeof(T), false);
            }
            if (atributos != null && atributos.Length > 0)
            {
                return (T)atributos[0];
            }
            return null;
        }
        /// <summary>
        /// Ejecuta  una metodo de un objeto y regresa su valor de retorno
        /// </summary>
        /// <param name="objeto"></param>
        /// <param name="metodo"></param>
        /// <param name="parametros"></param>
        /// <returns></returns>
        public static object EjecutarMetodoObjGet(object objeto, string metodo, params object[] parametros)
        {
            // GetMethod by name alone throws AmbiguousMatchException for an overloaded method. A
            // null result means either that no such method exists or that the method returned null
            // or void.
            var _metodo = objeto.GetType().GetMethod(metodo);
            if (_metodo != null)
            {
                return _metodo.Invoke(objeto, (parametros == null || parametros.Count() == 0) ? null : parametros);
            }
            return null ;
        }
        /// <summary>
        /// Función que simula la ejecución de un evento
        /// </summary>
        /// <param name="source"></param>
        /// <param name="eventName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static void ProvocarEvento(System.Web.UI.Control source, String eventName, params object[] parametros)
        {
            // Non-public events are found too. Only events backed by a field of the same name
            // raise anything; an event with custom add/remove accessors has no such field, and the
            // call then does nothing.
            EventInfo _event = source.GetType().GetEvent(eventName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (_event == null) return;
            // The delegate is the event's (private) backing field in the class that declares it.
            MulticastDelegate delegadoEvento = (MulticastDelegate)_event.DeclaringType.GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(source);
            if (delegadoEvento != null)
            {
                // Handlers run in subscription order, and parametros must match their signature.
                // An exception in one handler is wrapped in TargetInvocationException and the rest
                // are skipped.
                foreach (Delegate dEvento in delegadoEvento.GetInvocationList())
                {
                    dEvento.Method.Invoke(dEvento.Target, parametros);
                }
            }
        }
        public static void EjecutarMetodoObj(object objeto, EventInfo evento, params object[]parametros)
        {
            if (evento == null) return;
            MethodInfo metodo = evento.GetRaiseMethod();
            if (metodo!=null)
            {
                metodo.Invoke(objeto, (parametros==null || parametros.Count()==0) ?null :parametros);
            }
            else
            {
                // A C# event has no raise method: the delegate of its backing field is invoked.
                ((Delegate)evento.DeclaringType.GetField(evento.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(objeto))?.DynamicInvoke(parametros);
            }
        }
        public static void EjecutarMetodoObj(object objeto, MethodInfo metodo, params object[] parametros)
        {
            if (metodo != null)
            {
                metodo.Invoke(objeto, (parametros == null || parametros.Count() == 0) ? null : parametros);
            }
        }

        public static void EjecutarMetodoObj(object objeto, string metodo, params object[] parametros)
        {
            MethodInfo _metodo = objeto.GetType().GetMethod(metodo);
            try
            {
                // A method that does not exist is skipped silently. Exceptions from the call are
                // rewrapped with the name and the argument count.
                if (_metodo != null)
                {
                    _metodo.Invoke(objeto, (parametros == null || parametros.Count() == 0) ? null : parametros);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Propiedad:" + metodo + "PArametros:" + parametros.Count(), ex);
            }

        }
        public static object EjecutarMetodoObjGenerico(object objeto, string metodo, Type tipo, params object[] parametros)
        {
            return EjecutarMetodoObjGenerico(objeto.GetType(), metodo, tipo, parametros);
        }
        public static object EjecutarMetodoObjGenerico(Type tipoObjeto, string metodo, Type tipo,params object[] parametros)
        {
            var _metodo = tipoObjeto.GetMethod(metodo);
            if (_metodo != null)
            {
                _metodo = _metodo.MakeGenericMethod(tipo);
                // The Type object is passed as the target, so only static methods can be invoked.
                // MakeGenericMethod needs a generic method definition with exactly one type
                // parameter, or it throws.
                return _metodo.Invoke(tipoObjeto, (parametros == null || parametros.Count() == 0) ? null : parametros);
            }
            return null;
        }
        /// <summary>
        /// Retorna true si existe la propiedad en el objeto
        /// </summary>
        /// <param name="objeto"></param>
        /// <param name="propiedad"></param>
        /// <returns></returns>
        public static bool ExistePropiedad(object objeto, string propiedad)
        {
            var _propiedad = objeto.GetType().GetProperty(propiedad);
            return (_propiedad != null);
        }
        /// <summary>
        /// Retorna el tipo de una propiedad dentro de un objeto
        /// </summary>
        /// <param name="objeto"></param>
        /// <param name="propiedad"></param>
        /// <returns></returns>
        public static Type ObtenerTipoPropiedad(object objeto, string propiedad)
        {
            var _propiedad = objeto.GetType().GetProperty(propiedad);
            return (_propiedad != null) ? _propiedad.PropertyType : null;
        }
        /// <summary>
        /// Clona los valores de una entidad a otra
        /// </summary>
        /// <param name="?"></param>
        /// <param name="entidad"></param>
        public static object ClonarEntidad(object entidad)
        {
            if (entidad == null) return null;
            // A type without a public parameterless constructor gives a null clone: each
            // FijarValorObjeto then fails inside its try, and null is returned. The copy is
            // shallow, so reference-type values are shared with the source.
            object clone = Comun.CrearInstancia(entidad.GetType());  
            var _campos = entidad.GetType().GetProperties();
            foreach (var campo in _campos )
            {
                // Read-only properties fail inside FijarValorObjeto and keep their constructor
                // value. Empty strings and DBNull become the type default.
                Comun.FijarValorObjeto(clone, campo.GetValue(entidad, null), campo.Name, true);
            }
            return clone;
        }
        /// <summary>
        /// Rellena, los valores existentes en la enumeerable en las propiedades de una entidad
        /// </summary>
        /// <param name="valores"></param>
        /// <param name="entidad"></param>
        public static void RellenarEntidad (IDictionary<string, object> valores, Object entidad)
        {
            if (valores == null || entidad==null)
            {
                return;
            }
            foreach (var key in valores.Keys)
            {
                // Keys with no matching public property are ignored. A failed conversion writes
                // the default, and a throwing setter leaves the property untouched, without error.
                Comun.FijarValorObjeto(entidad, valores[key], key, true);
            }
        }
        /// <summary>
        /// Rellena los valor de la entidad origen, con los datos en diferentes de null, de la entidad d
        /// </summary>
        /// <param name="entidadOrigen"></param>
        /// <param name="entidad"></param>
        public static void RellenarEntidadSinNULL(Object entidadOrigen, Object entidad)
        {
            if (entidadOrigen == null || entidad == null)
            {
                return;
            }
            foreach (PropertyInfo pi in entidadOrigen.GetType().GetProperties())
            {
                object valor = pi.GetValue(entidadOrigen, null);
                // Only null is skipped. Empty strings are still copied and become the target
                // type's default through Convertir.
                if (valor!=null)
                {
                    Comun.FijarValorObjeto(entidad, valor, pi.Name, true);
                }
            }
        }
        /// <summary>
        /// Rellena, los valores existentes en la enumeerable en las propiedades de una entidad
        /// </summary>
        /// <param name="valores"></param>
        /// <param name="entidad"></param>
        public static void RellenarEntidad(Hashtable valores, Object entidad)
        {
            if (valores == null || entidad == null)
            {
                return;
            }
            // Each key is cast to string, so a non-string key throws InvalidCastException.
            foreach (string key in valores.Keys)
            {
                Comun.FijarValorObjeto(entidad, valores[key], key, true);
            }
        }
        /// <summary>
        /// Retorna el valor de una propiedad
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objeto"></param>
        /// <param name="propiedad"></param>
        /// <returns></returns>
        public static T ObtenerValorPropiedad<T>(object objeto, string propiedad) 
        {
            var _propiedad = objeto.GetType().GetProperty(propiedad);
            if (_propiedad != null)
            {
                // The direct cast unboxes, so T must match the property type exactly. A long
                // requested from an int property throws InvalidCastException, and a null value
                // throws NullReferenceException when T is a value type.
                return (T)_propiedad.GetValue(objeto, null);
            }
            return default(T);
        }
        /// <summary>
        /// Retorna el valor de una propiedad
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objeto"></param>
        /// <param name="propiedad"></param>
        /// <returns></returns>
        public static object ObtenerValorPropiedad(object objeto, string propiedad)
        {
            // The name is trimmed here but not in the generic overload.
            var _propiedad = objeto.GetType().GetProperty(propiedad.Trim());
            if (_propiedad != null)
            {
                return _propiedad.GetValue(objeto, null);
            }
            return null;
        }
        /// <summary>
        /// Retorna el valor de una propieda de tipo rellena el valor con orma correspondiente
        /// </summary>
        /// <param name="objeto"></param>
        /// <param name="propiedad"></param>
        /// <param name="formato"></param>
        /// <returns></returns>
        public static object ObtenerValorPropiedad(object objeto, string propiedad, string formato)
        {
            var _propiedad = objeto.GetType().GetProperty(propiedad.Trim());
            if (_propiedad != null)
            {
                if (!string.IsNullOrWhiteSpace(formato ))
                {
                    object _val = _propiedad.GetValue(objeto, null);
                    if (_val!=null)
                    {
                     // formato is a composite format string, not a bare specifier. Under en-US,
                     // "{0:N2}" turns 1234.5 into "1,234.50", and the result is a string.
                     return string.Format(formato, _val);
                    }
                    return _val ;      
                }
                return _propiedad.GetValue(objeto, null);
            }
            return null;
        }
        /// <summary>
        /// Obtiene el objeto Evento de un objeto
        /// </summary>
        /// <param name="objeto"></param>
        /// <param name="nombre"></param>
        /// <returns></returns>
        public static EventInfo ObtenerEvento(object objeto, string nombre)
        {
            return objeto.GetType().GetEvent(nombre);
        }

        public static bool PropiedadDinamica(string propiedad, List<Object> configUsers)
        {
            if (configUsers == null) return false;
            foreach (dynamic dato in configUsers)
            {
                // Each element must expose a member named nombre, or the dynamic access throws
                // RuntimeBinderException. The comparison is case-sensitive, and the first match
                // returns.
                if (dato.nombre == propiedad)
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Obtiene el md5 del password pasado de un string
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string getMD5(string cadena)
        {
            // Null or whitespace-only input gives "" instead of a hash. Any other input gives 32
            // lowercase hex characters from the UTF-8 bytes, so any hash compared with it needs
            // the same encoding and casing.
            if (!String.IsNullOrWhiteSpace(cadena))
            {
                using (MD5 md5Hash = MD5.Create())
                {
                    return GetMd5Hash(md5Hash, cadena);
                }
            }
            return "";
        }

        private static string GetMd5Hash(MD5 md5Hash, string input)
        {

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" keeps the leading zero, so each byte gives exactly two characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }


        /// <summary>
        /// Fija el valor de un objeto
        /// </summary>
        /// <param name="dato"></param>
        /// <param name="valor"></param>
        /// <param name="prop_"></param>
        /// <returns></returns>
        public static bool FijarValorObjeto(object dato, Object valor, string prop_, bool convertirATipo =true)
        {
            // Returns false only when the property is missing or the lookup or setter throws. With
            // convertirATipo, a failed conversion still writes the type default and returns true.
            try
            {
                var _propiedad = dato.GetType().GetProperty(prop_);
                if (_propiedad!=null)
              {
                    var valorOk = valor;
                    if (convertirATipo)
                    {
                        valorOk = Convertir(valor, _propiedad.PropertyType, ObtenerDefaultTipo(_propiedad.PropertyType));
                    }
                    _propiedad.SetValue(dato, valorOk, null);
                    return true;
                }
                return false;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// Pasa un valor a sesión
        /// </summary>
        /// <param name="_val"></param>
        /// <param name="p"></param>
        public static void FijarValorSesion(System.Web.UI.Page pagina, String clave, Object valor)
        {
            pagina.Session[clave] = valor;
        }
        /// <summary>
        /// Obtenemos u valor de la sesion
        /// </summary>
        /// <param name="clave"></param>
        /// <returns></returns>
        public static Object ObtenerValorSesion(System.Web.UI.Page pagina, String clave)
        {
           return pagina.Session[clave];
        }

        public static Type ObtenerTipoPorNombreEnsamblado(string fullname)
        {
            try
            {
                string assembly = null;
                string name = fullname;

                // Two forms are accepted. "Ensamblado-Tipo" loads the part before the hyphen and
                // looks up the part after it, and text after a second hyphen is dropped. Otherwise
                // the text before the first dot is the assembly and the whole string is the type
                // name, so "A.B.C" loads A and looks up A.B.C. Returns null when either step
                // fails.
                if (fullname.Contains("-"))
                {
                    assembly = fullname.Split('-')[0];
                    name = fullname.Split('-')[1];
                }
                else
                {
                    assembly = fullname.Split('.')[0];
                }
            
                return Assembly.Load(assembly).GetType(name);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Retorna el Numero(int) de un dato
        /// </summary>
        /// <param name="cadena">Objeto del cual se retornara el numero</param>
        /// <returns></returns>
        public static int Numero(object cadena)
        {
            try
            {
                // Parsing uses int.Parse with the current culture. Decimals such as "3.5", null
                // and any failure all give 0, so 0 does not distinguish a failure from a real
                // zero.
                if (cadena != null)
                return int.Parse(cadena.ToString());
            }
            catch (Exception)
            {
                return 0;
            }
            return 0;
        }


        /// <summary>
        /// Retorna el Numero(int) de un dato
        /// </summary>
        /// <param name="cadena">Objeto del cual se retornara el numero</param>
        /// <returns></returns>
        public static T Numero<T>(object dato)
        {
            try
            {
                // Null and empty text give default(T). Parsing uses the current culture, and any
                // failure also gives default(T).
                if (dato ==null || dato.ToString() == "")
                {
                    return default(T);
                }
                return (T)Convert.ChangeType(dato, typeof(T));
            }
            catch
            {
                ;
            }
            return default(T);
        }
        /// <summary>
        /// Retorna el Numero(int) de un dato
        /// </summary>
        /// <param name="cadena">Objeto del cual se retornara el numero</param>
        /// <returns></returns>
        public static T Numero<T>(object dato, object def)
        {
            try
            {
                if (dato == null || dato.ToString() == "")
                {
                    // def is unboxed with a direct cast, so it must already be a boxed T. For
                    // example, Numero<decimal>(x, 0) passes an int and throws
                    // InvalidCastException, and the same cast in the catch lets it escape; 0m
                    // works.
                    return (T)def;
                }
                return (T)Convert.ChangeType(dato, typeof(T));
            }
            catch
            {
                return (T)def;
            }
        }
        /// <summary>
        /// Obtenemos un valor string del D
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static Object ObtenerDefaultTipo(Type tipo)
        {
            // A DefaultTipo<tipo> is built by reflection on every call. A null tipo makes
            // CrearInstanciaGenerico return null, and the dynamic call then throws
            // RuntimeBinderException.
            return ((dynamic)CrearInstanciaGenerico(typeof(DefaultTipo<>), tipo)).ObtenerValorDefault();
        }

        /// <summary>
        /// Fija el valor para un control web
        /// </summary>
        /// <param name="control_"></param>
        /// <param name="valor"></param>
        public static void SetValorControlWeb(System.Web.UI.Control control_, string propiedad, object valor, string formato = null)
        {
            // El formato (grid_formato) se aplica como en ObtenerValorPropiedad; solo la parte antes de '~' (después va el
            // formato de Excel) y solo si no nombra otra propiedad ("NullDisplayText|-"), como en FormatoGrid
            formato = formato == null ? null : formato.Split('~')[0];
            if (!string.IsNullOrWhiteSpace(formato) && formato.IndexOf('|') < 0 && valor != null)
                valor = string.Format(formato, valor);
            if (control_ is System.Web.UI.UpdatePanel)
            {

                foreach (System.Web.UI.Control c in (control_ as UpdatePanel).ContentTemplateContainer.Controls)
                {
                    // The value has already been formatted above, so children get no formato and
                    // are not formatted twice. Each child receives the same propiedad.
                    SetValorControlWeb(c, propiedad, valor);
                }

            }
            else 
            if (!string.IsNullOrWhiteSpace(propiedad))
            {
                string _propiedad = propiedad;
               // With "X|Y", the part after the bar is the property written, while
               // GetValorControlWeb reads the part before it.
               if (propiedad.IndexOf('|')>=0)
               {
                   _propiedad = propiedad.Split('|')[1];
               }
               // A leading "*" writes an HTML attribute instead of a property. Every asterisk is
               // removed from the name, and a null value becomes "".
               if (_propiedad.StartsWith("*") && control_ is System.Web.UI.WebControls.WebControl)
               {
                   (control_ as System.Web.UI.WebControls.WebControl).Attributes.Add(_propiedad.Replace("*", ""), string.Format("{0}", valor));
                   return;
               }
               var _propInfo = control_.GetType().GetProperty(_propiedad);
               if (_propInfo != null)
               {
                   // A value that cannot be converted becomes the property type default through
                   // Convertir, and a throwing setter is ignored.
                   try
                   {
                       _propInfo.SetValue(control_, Convertir(valor, _propInfo.PropertyType), null);
                   }
                   catch { ; }
               }
            }
        }
        /// <summary>
        /// Obtenemos el valor del control web basado en su PropiedadValor
        /// </summary>
        /// <param name="control_"></param>
        /// <param name="tipo"></param>
        /// <returns></returns>
        public static Object GetValorControlWeb(System.Web.UI.Control control_, int tipo)
        {
            // Values outside TIPO_EDITOR fall through the switch default to "Text".
            return GetValorControlWeb(control_, GetPropiedadValorEditor((TIPO_EDITOR)tipo));
        }
        /// <summary>
        /// Retorna el valor de un control web, y extrae el valor expecífico para el tipo de control
        /// </summary>
        /// <param name="control_"></param>
        /// <param name="propValor"></param>
        /// <returns></returns>
        public static Object GetValorControlWeb(System.Web.UI.Control control_, string propValor)
        {
            // Returns "" rather than null when there is no property to read, but a property whose
            // value is null still returns null.
            if (string.IsNullOrWhiteSpace(propValor)) return "";
            string _propiedad = propValor;
            if (propValor.IndexOf('|') >= 0)
            {
                _propiedad = propValor.Split('|')[0];

            }
            var _propInfo = control_.GetType().GetProperty(_propiedad);

            if (_propInfo != null)
            {
                return _propInfo.GetValue(control_, null);
            }
            return "";
        }
        public static object CrearInstancia(Type tipo)
        {
            try
            {
                // Any failure, including a null tipo or a type with no public parameterless
                // constructor, gives null.
                return Activator.CreateInstance(tipo);
            }
            catch
            {
                return null;
            }
        }

        public static object CrearInstancia(string nombreCompleto)
        {
            string[] partesNombre;
            try
            {
                // The assembly name is the text before the first dot, and the whole string is the
                // type name, so "A.B.C" is looked up as A.B.C in assembly A.
                partesNombre = nombreCompleto.Split('.');
                ObjectHandle objH = Activator.CreateInstance(partesNombre[0], nombreCompleto);
                return objH.Unwrap();
            }
            catch
            {
                return null;
            }

        }

        public static object CrearInstanciaGenerico(Type tipoGenerico, params Type[] tipos)
        {
            try
            {
                 // tipos must match the generic parameter count and constraints; any failure gives
                 // null.
                 Type _tipo = tipoGenerico.MakeGenericType(tipos);
                 return Activator.CreateInstance(_tipo);
            }
            catch
            {
                return null;
            }

        }
        
        public static Object ObtenerTipo(string dll, string tipo)
        {
            try
            {
                // Returns a new instance, not a Type. An empty dll or "CONTROL" (in any case) uses
                // the assembly that defines System.Web.UI.Control.
                if (string.IsNullOrWhiteSpace(dll) || dll.ToUpper()=="CONTROL")
                {
                    dll = typeof(System.Web.UI.Control).Assembly.FullName;
                }
                ObjectHandle obHndl = Activator.CreateInstance(dll, tipo);
                return obHndl.Unwrap();

            }
            catch (Exception)
            {
                // Every failure, including an exception thrown by the constructor, is reported as
                // a missing type.
                throw new Exception(string.Format("No existe el tipo {1} en el ensamblado {0}, revise la configuración de la entidad.", dll,tipo)); 
                    
            }

        }

        public static object Convertir(object dato, Type tipo, object vdef = null)
        {
            if (dato == null || dato.Equals(DBNull.Value) || dato.ToString() == "")
            {
                return ObtenerDefaultTipo(tipo);
            }
            try
            {
                // Convert.ChangeType does not convert to an enum (nor to a nullable one): its number or name is taken.
                Type tipoEnum = Nullable.GetUnderlyingType(tipo) ?? tipo;
                if (tipoEnum.IsEnum)
                    return dato is string ? Enum.Parse(tipoEnum, (string)dato, true) : Enum.ToObject(tipoEnum, dato);
                if (tipo.IsGenericType && !tipo.IsEnum)
                {

                    object o = Comun.CrearInstancia(tipo);
                    // Boxing a Nullable<T> boxes only its inner value, so the converted inner
                    // value is returned as it is, and the instance created above is replaced.
                    if (tipo.Name.ToUpper().Contains("NULLAB"))
                    {
                        o = Convert.ChangeType(dato, tipo.GetGenericArguments()[0]);

                    }
                    else
                    {
                        // Other generic types need a public parameterless constructor and a
                        // settable Value property; otherwise the catch returns the default.
                        var propiedad = tipo.GetProperty("Value");
                        propiedad.SetValue(o, Convert.ChangeType(dato, tipo.GetGenericArguments()[0]), null);
                    }
                    return o;

                }

                // Strings are parsed with the current thread culture: "12" to int gives 12, and
                // "abc" falls to the catch and gives the default.
                return Convert.ChangeType(dato, tipo);
            }
            catch
            {
                return ObtenerDefaultTipo(tipo);
            }

        }

        /// <summary>
        /// Retorna el string de una propiedad que maneja el valor real de un editor
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        public static string GetPropiedadValorEditor(TIPO_EDITOR editor)
        {
            switch (editor)
            {
                case TIPO_EDITOR.CHECK:
                    return "Checked";
                case TIPO_EDITOR.LISTA :
                    return "SelectedValue";
                case TIPO_EDITOR.HIDDEN:
                    return "Value";

                default :
                    return  "Text";
            }
           
        }
        public static bool EsDeTipo<T>(object Valor)
        {
            try
            {
                // Null passes for reference types and fails for value types. Parsing uses the
                // current culture, so "12" counts as an int and "12.5" does not.
                Convert.ChangeType(Valor, typeof(T));
                return true;
            }
            catch { ;}
            return false;
        }
        public static T Convertir<T>(object Valor)
        {
            if (Valor == null || Valor.Equals(DBNull.Value) || Valor.ToString() == "")
            {
                return default(T);
            }
            try
            {
              
                // Unlike Convertir, enums are not handled here. Convert.ChangeType cannot produce
                // an enum, so the catch gives default(T).
                if (typeof(T).IsGenericType)
                {

                    T o = Activator.CreateInstance<T>();
                    if (typeof(T).Name.ToUpper().Contains("NULLAB"))
                    {
                        // The boxed inner value unboxes straight into T when T is a Nullable.
                        o = (T)Convert.ChangeType(Valor, typeof(T).GetGenericArguments()[0]);

                    }
                    else
                    {
                        var propiedad = typeof(T).GetProperty("Value");
                        propiedad.SetValue(o, Convert.ChangeType(Valor, typeof(T).GetGenericArguments()[0]), null);
                    }
                    return o;

                }

                 return (T)Convert.ChangeType(Valor, typeof(T));
            }
           catch
            {
                return default(T);
            }

        }
        
    }
}
