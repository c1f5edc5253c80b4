/*
 * Static helpers for an ASP.NET WebForms application: they build the site base URL, read request
 * values, register client scripts and validators, encrypt and JSON-serialize objects into hidden
 * fields, fill placeholder templates from objects or data rows, and copy or resize streams and
 * images. GuardarClase serializes with SerializarJSon and then encrypts with Encriptar. The
 * DeserializarJsonTo overloads undo this through DesEncriptar, so both sides must receive the same
 * key array. Encryption is done by an Encriptacion built from the first two entries of that array.
 * Template filling resolves "{root}" through GetBaseUrl, which needs a current HttpContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

using System.IO;
using System.Data;


using System.Text.RegularExpressions;

using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.Caching;
using Fenvimex.Clases;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


using System.Xml.Linq;


namespace Fenvimex.Clases
{
    /// <summary>
    /// Holds only static methods and no fields, so calls share no state beyond the current request
    /// and page they are given.
    /// </summary>
    public class Utilerias
    {
        public static String ObtenerHttpServer(System.Web.UI.Page pagina)
        {
            if (pagina != null)
                return "http://" + pagina.Request.Url.Authority + pagina.Request.ApplicationPath;
            else
                return "";            
        }

        /// <summary>
        /// Gives the same result as the Page overload, read from an HttpContext instead.
        /// </summary>
        public static string ObtenerHttpServer(System.Web.HttpContext pagina)
        {
            if (pagina != null)
                return "http://" + pagina.Request.Url.Authority + pagina.Request.ApplicationPath;
            else
                return "";
        }

        /// <summary>
        /// Searches the type's attributes, inherited ones included, but keeps only those whose
        /// runtime type is exactly TA, so attributes derived from TA are skipped. The first match
        /// is returned, or null if there is none.
        /// </summary>
        public static TA ObtenerAtributoPropiedad<TA>(System.Type tipo) where TA : Attribute
        {
            IEnumerable<Object> atributos = tipo.GetCustomAttributes(true).Where(e => e.GetType() == typeof(TA));
            if (atributos.Count() > 0)
            {
                return (TA)atributos.First();
            }
            else
                return null;
        }

        /// <summary>
        /// The typed GetCustomAttributes filter also matches attributes derived from TA. When no
        /// property carries one, the result is null rather than an empty list, so callers must
        /// check for null.
        /// </summary>
        public static List<PropertyInfo> ObtenerPropiedadesXAtributo<TA>(System.Type tipo) where TA : Attribute
        {
            IEnumerable<PropertyInfo> properties = tipo.GetProperties().Where(prop => prop.GetCustomAttributes(typeof(TA), false).Length > 0);
            if (properties != null && properties.Count() > 0)
            {
                return properties.ToList();
            }
            else
                return null;
        }

        /// <summary>
        /// entidad is dynamic and must expose ObtenerValor(key). The grid's DataSource must be a
        /// DataView, because the cast result is used without a check. A grid with no data keys, a
        /// null entity or a null DataSource gives false.
        /// </summary>
        public static Boolean ExisteClaveEnDataView(GridView grd, dynamic entidad)
        {
            Boolean existe = false;
            Int32 x = 0;
            Int32 y = 0;

            DataView dv;

            //Verificar que el control tenga un control asociado y su datasource no sea nulo
            if (grd != null && grd.DataKeyNames.Count() > 0 && entidad != null && grd.DataSource != null)
            {
                dv = (grd.DataSource as DataView);
                // The scan stops at the first row that matches on all keys, or when the rows run
                // out.
                while (existe == false && x < dv.Count)
                {
                    y = 0;
                    // y counts consecutive key matches and stops at the first mismatch. With keys
                    // {Id, Tipo}, a row matching both gives y = 2, which equals the key count.
                    // Equals is type-sensitive, so an Int32 5 does not match an Int64 5.
                    foreach (String key in grd.DataKeyNames)
                    {
                        if (dv[x][key].Equals(entidad.ObtenerValor(key)))
                        {
                            y++;
                        }
                        else
                            break;
                    }
                    existe = (y == grd.DataKeyNames.Count() && y > 0);
                    x++;
                }
            }
            return existe;
        }

        //metodo para encriptar con la clave privada, IV privado, mediante el del algoritmo del proveedor.
        public static String Encriptar(String cadena, string[] config)
        {
            if (String.IsNullOrWhiteSpace(cadena))
                return "";
            Encriptacion enc = new Encriptacion(config[0], config[1]);
            return enc.Encripta(cadena);
        }

        /// <summary>
        /// When esUrl is set, '+' becomes "[0]" and '/' becomes "[1]" after encryption.
        /// DesEncriptarMVC reverses this only when it gets the same flag.
        /// </summary>
        public static String EncriptarMVC(String cadena, string[] config, Boolean esUrl = false)
        {
            String retVal = "";
            if (String.IsNullOrWhiteSpace(cadena))
                return "";
            Encriptacion enc = new Encriptacion(config[0], config[1]);
            if (esUrl) retVal = enc.Encripta(cadena).Replace("+", "[0]").Replace("/", "[1]");
            else retVal = enc.Encripta(cadena);
            return retVal;
        }


        /// <summary>
        /// Maps each data key name to its value in row indice. Hashtable.Add throws if a key name
        /// repeats.
        /// </summary>
        public static Hashtable ObtenerValoresClavesGrid(GridView grid, int indice)
        {
            Hashtable hs = new Hashtable();
            for (int x = 0; x < grid.DataKeyNames.Count(); x++)
            {
                hs.Add(grid.DataKeyNames[x], grid.DataKeys[indice].Values[grid.DataKeyNames[x]]);
            }
            return hs;
        }

        /// <summary>
        /// A null status counts as true. Any other value goes through
        /// Comun.Convertir&lt;Boolean&gt;.
        /// </summary>
        public static Boolean DefinicionEstatusUI(Object estatus)
        {
            return (estatus == null || Comun.Convertir<Boolean>(estatus));
        }

        //metodo para desencryptar con la clave privada, IV privado, mediante el del algoritmo del proveedor.
        public static String DesEncriptar(String cadena, string[] config)
        {
            Encriptacion enc = new Encriptacion(config[0], config[1]);
            return enc.Desencriptar(cadena, true);
        }

        /// <summary>
        /// The "[0]" and "[1]" markers are turned back into '+' and '/' before decrypting. The
        /// order matters, because Desencriptar needs the restored characters.
        /// </summary>
        public static String DesEncriptarMVC(String cadena, string[] config, Boolean esUrl = false)
        {
            String retVal = "";
            Encriptacion enc = new Encriptacion(config[0], config[1]);
            if (esUrl) retVal = enc.Desencriptar(cadena.Replace("[0]", "+").Replace("[1]", "/"), true);
            else retVal = enc.Desencriptar(cadena, true);
            return retVal;
        }

        /// <summary>
        /// Request[clave] looks in the query string, form, cookies and server variables, not only
        /// GET. A missing key gives "".
        /// </summary>
        public static String ObtenerValorGET(HttpContext pagina, string clave)
        {
            if(pagina.Request[clave] != null)
                return pagina.Request[clave];
            return "";
        }

        public static String ObtenerValorGET(System.Web.UI.Page pagina, string clave)
        {
            if (pagina.Request[clave] != null)
                return pagina.Request[clave];
            return "";
        }

        /// <summary>
        /// Joins the message of each exception in the chain, outermost first, each in brackets and
        /// separated by "&lt;INNNER&gt;". For example, an outer "Fallo 'x'" with an inner "Timeout"
        /// gives "[Fallo _x_]&lt;INNNER&gt;[Timeout]".
        /// </summary>
        public static String getMsgError(Exception ex)
        {
            String msg = "";
            while (ex != null)
            {
                if (msg == "")
                    msg = "[" + ex.Message + "]";
                else
                    msg = msg + "<INNNER>" + "[" + ex.Message + "]";
                ex = ex.InnerException;
            }
            // Quotes become '_', '|' becomes '$' and carriage returns are dropped, so the text can
            // sit inside a quoted string or a pipe-separated value.
            return msg.Replace("'", "_").Replace("\"", "_").Replace("|", "$").Replace("\r","").Trim();
        }


        /// <summary>
        /// Any serialization exception gives an empty string instead of propagating.
        /// </summary>
        public static String SerializarJSon(object Objeto)
        {
            try
            {
                return JsonConvert.SerializeObject(Objeto);
            }
            catch (Exception) 
            {
                return String.Empty;
            }
        }
        /// <summary>
        /// The field holds encrypted JSON across postbacks. Reading it back needs the same keys
        /// passed to DeserializarJsonTo.
        /// </summary>
        public static void GuardarClase(HiddenField memoria, object clase, string[] keys)
        {
            memoria.Value = Utilerias.Encriptar(Utilerias.SerializarJSon(clase), keys);
        }

        /// <summary>
        /// Decrypts and then uses the generic string overload, which returns default(T) for bad
        /// JSON. An exception thrown during decryption is not caught here.
        /// </summary>
        public static T DeserializarJsonTo<T>(HiddenField memoria, string[] keys)
        {
            return Utilerias.DeserializarJsonTo<T>(Utilerias.DesEncriptar(memoria.Value, keys));
        }

        /// <summary>
        /// With encriptado false, memoria is parsed as plain JSON. Any decryption or parse failure
        /// returns null.
        /// </summary>
        public static Object DeserializarJsonTo(string memoria, string[] keys, System.Type tipo, Boolean encriptado = true)
        {
            try
            {
                String json = (encriptado) ? Utilerias.DesEncriptar(memoria, keys) : memoria;
                return JsonConvert.DeserializeObject(json, tipo);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same as the string overload with encryption on, reading the hidden field's value. It
        /// returns null on any failure.
        /// </summary>
        public static Object DeserializarJsonTo(HiddenField memoria, string[] keys, System.Type tipo)
        {
            try
            {
                return JsonConvert.DeserializeObject(Utilerias.DesEncriptar(memoria.Value, keys), tipo);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Invalid or mismatched JSON gives default(T): null for reference types and zero or false
        /// for value types.
        /// </summary>
        public static T DeserializarJsonTo<T>(string jsonSerializado)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(jsonSerializado);
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Defines a client-side getServer() that returns the base URL. The fixed key "server"
        /// means repeat calls on one page register it once.
        /// </summary>
        public static void ImprimirServer(System.Web.UI.Page pagina)
        {
            ExecScript(pagina, "function getServer(){return '" + Fenvimex.Clases.Utilerias.ObtenerHttpServer(pagina) + "';}", "server");
        }

        /// <summary>
        /// Registers through the page's ClientScript, keyed by the ScriptManager's type rather than
        /// the page type. Unlike the Page overload, it neither strips newlines nor wraps the script
        /// in try.
        /// </summary>
        public static void ExecScript(ScriptManager pagina, String vscript, string nombre)
        {
            if (nombre == null)
                nombre = "script1";
            // The last argument true lets ASP.NET add the script tags itself.
            pagina.Page.ClientScript.RegisterStartupScript(pagina.GetType(), nombre, vscript, true);
        }

        /// <summary>
        /// ruta is appended straight after the application path, so its leading slash must fit that
        /// path. For example, "/Fenvimex" plus "/js/a.js" gives "/Fenvimex/js/a.js".
        /// </summary>
        public static void RegistrarJScript(System.Web.UI.Page pagina, string ruta, string id)
        {
            pagina.ClientScript.RegisterClientScriptInclude(pagina.GetType(), id, Fenvimex.Clases.Utilerias.ObtenerHttpServer(pagina) + ruta);
        }

        /// <summary>
        /// Calls the client function CerrarMsgModal, which the page's own scripts must define. The
        /// try wrapper keeps a missing function from raising a script error.
        /// </summary>
        public static void CerrarNotificacionesModal(System.Web.UI.Page pagina)
        {
            Fenvimex.Clases.Utilerias.ExecScript(pagina, "CerrarMsgModal();", "cerrarModal", true);
        }

        /// <summary>
        /// ScriptManager.RegisterStartupScript is used here so the script also runs after partial
        /// postbacks, not only full page loads.
        /// </summary>
        public static void ExecScript(System.Web.UI.Page pagina, String vscript, string nombre, Boolean agregarTry = false)
        {
            if (nombre == null) nombre = "script1";
            vscript = vscript.Replace("\n", "");
            // vscript is registered, inside try/catch when agregarTry is set. Newlines are stripped
            // before registration, so a script that relies on line breaks to end statements must
            // use semicolons.
            System.Web.UI.ScriptManager.RegisterStartupScript(pagina, pagina.GetType(), nombre, agregarTry ? "try{" + vscript + "}catch(ex){}" : vscript, true);
        }

        /// <summary>
        /// Returns a CustomValidator in group "validacionEntidad", and the caller must add it to
        /// the page. Its client function val_&lt;campo&gt; tests the pattern. A non-WebControl or a
        /// blank regex gives null. textoError is a format string whose {0} becomes tituloCampo, or
        /// campo when no title is given.
        /// </summary>
        public static CustomValidator FijarValidacionRegex(System.Web.UI.Page pagina, Control ctrl, String campo, String regex, string textoError="No valido", string tituloCampo=null, string estilo="errorValidador")
        {
            if (ctrl is WebControl && !String.IsNullOrWhiteSpace(regex))
            {
                CustomValidator val = new CustomValidator();
                String valFunc = "val_" + campo;
                val.Display = ValidatorDisplay.Static;
                val.CssClass = estilo;
                val.ClientValidationFunction = valFunc;
                val.ControlToValidate = ctrl.ID;
                val.SetFocusOnError = true;
                val.ValidationGroup = "validacionEntidad";
                val.EnableClientScript = true;
                val.Text = string.Format(textoError, ((tituloCampo == null)? campo : tituloCampo));
                val.ErrorMessage = string.Format(textoError, ((tituloCampo == null) ? campo : tituloCampo));
                // The pattern is placed between slashes as a JavaScript regex literal, so any '/'
                // inside regex must be escaped.
                ExecScript(pagina, " function " + valFunc + "(oSrc, args){var filter = /" + regex + "/;  args.IsValid = filter.test(args.Value);}", valFunc);
                return val;
            }
            else
                return null;
        }

        /// <summary>
        /// The Href points to a resource embedded in the assembly of tipo, served through
        /// WebResource.axd.
        /// </summary>
        public static HtmlLink CrearLinkCSS(System.Web.UI.Page pagina, System.Type tipo, string css)
        {
            HtmlLink hl = new HtmlLink();
            hl.Href = pagina.ClientScript.GetWebResourceUrl(tipo, css);
            hl.Attributes.Add("rel", "stylesheet");
            hl.Attributes.Add("type", "text/css");
            return hl;
        }


        /// <summary>
        /// Gives the same value as ObtenerHttpServer, but reads HttpContext.Current, so it only
        /// works during a request.
        /// </summary>
        public static String GetBaseUrl()
        {
            return "http://" + HttpContext.Current.Request.Url.Authority + HttpContext.Current.Request.ApplicationPath;
        }


        /// <summary>
        /// Metodo para reemplazar todas las variables dentro de un string de una clase y regresa el string con las variables reemplazadas.
        /// Usa una expresión regular para buscar las variables entre {}
        /// </summary>
        /// <param name="datos">clase con las variables a remplazar</param>
        /// <param name="codigo">string al cual hay que remplazar las variables</param>
        /// <returns>regresa un string con las variables reemplazadas</returns>
        public static String RellenarVariablesEntidad(Object datos, String codigo)
        {
            // Only letters and underscores are allowed between the braces. "{Nombre}" matches, but
            // "{Id2}" and "{a.b}" do not.
            Regex buscador = new Regex(@"{[a-zA-Z_]*}");
            ArrayList resultados = new ArrayList();
            foreach (Match cad in buscador.Matches(codigo))
            {
                if (!resultados.Contains(codigo))
                    resultados.Add(cad.Value);
            }
            //ciclo para remplazar las variables
            Object valor = null;
            foreach (String cad in resultados)
            {
                // "{root}" is replaced by the base URL instead of a field value.
                if (cad == "{root}")
                    codigo = codigo.Replace(cad, GetBaseUrl());
                else
                {
                    // A DataRowView is read by column name. Any other object is read through a
                    // dynamic ObtenerValor<Object> call on it.
                    if (datos.GetType() == typeof(DataRowView))
                        valor = (datos as DataRowView)[cad.Replace("{", "").Replace("}", "")];
                    else
                        valor = ((dynamic)datos).ObtenerValor<Object>(cad.Replace("{", "").Replace("}", ""));

                    // Null and DBNull become "". A DateTime is written as day/month/year with
                    // two-digit day and month.
                    if (valor == null || valor == DBNull.Value)
                        valor = "";
                    if (valor is DateTime)
                        valor = Comun.Convertir<DateTime>(valor).ToString("dd/MM/yyyy");
                    codigo = codigo.Replace(cad, valor.ToString());
                }
            }
            return codigo;
        }

        /// <summary>
        /// Metodo para reemplazar todas las variables dentro de un string de una clase y regresa el string con las variables reemplazadas.
        /// Usa una expresión regular para buscar las variables entre {}
        /// </summary>
        /// <param name="datos">clase con las variables a remplazar</param>
        /// <param name="codigo">string al cual hay que remplazar las variables</param>
        /// <returns>regresa un string con las variables reemplazadas</returns>
        public static String RellenarVariablesCodigo(Object datos, String codigo, JObject formatos = null, String inicio="{", String cierre="}")
        {
            // With null data the template is returned unchanged, and fallbacks are not applied
            // either.
            if (datos == null)
                return codigo;

            // The path allows letters, digits, dots and underscores. The fallback after one
            // optional '-' allows only letters, digits and underscores, so it cannot contain
            // spaces.
            Regex buscador = new Regex(inicio + @"[a-zA-Z0-9\._]*-?[a-zA-Z0-9_]*" + cierre);
            ArrayList resultados = new ArrayList();
            foreach (Match cad in buscador.Matches(codigo))
            {
                if (!resultados.Contains(cad.Value))
                    resultados.Add(cad.Value);
            }
            //ciclo para remplazar las variables
            String[] partesVariable;
            String variable;
            String alterno;
            Object valor;
            String campo;
            foreach (String cad in resultados)
            {
                if (cad == "{root}")
                    codigo = codigo.Replace(cad, GetBaseUrl());
                else
                {
                    // The first part of the split is the property path. The second, if present, is
                    // the fallback text.
                    partesVariable = cad.Replace(inicio, "").Replace(cierre, "").Split('-');
                    variable = partesVariable[0];
                    alterno = "";
                    campo = string.Empty;
                    if (partesVariable.Length > 1)
                        alterno = partesVariable[1];

                    valor = datos;
                    // Walks the path one part at a time through ObtenerDato. A null at any step
                    // ends the walk with valor null, and campo keeps the last part read.
                    foreach (String parte in variable.Split('.')) 
                    {
                        campo = parte;
                        valor = valor.ObtenerDato(parte); 
                        if (valor == null) break;
                    }
                    
                    // If the value is null and there is no fallback, the placeholder stays in the
                    // text as written.
                    if (valor != null)
                    {
                        String fvalor = string.Empty;
                        // The format key is the last path part read, not the full path. The format
                        // entry is the format string (e.g. "{0:N2}") and the value its argument.
                        if(formatos != null && formatos[campo] != null)
                            fvalor = string.Format(formatos[campo].ToString(), valor);
                        else
                            fvalor = valor.ToString();
                        codigo = codigo.Replace(cad, fvalor);
                    }
                    else if(!String.IsNullOrWhiteSpace(alterno))
                        codigo = codigo.Replace(cad, alterno);
                }
            }
            return codigo;
        }

        //metodo para obtener numero de serie del DD donde est el programa
        public static string ObtenerSerieDD()
        {
            // Uses WMI Win32_LogicalDisk for the drive holding the current directory. A root of
            // "C:\" becomes deviceid "C:". The value read is the volume serial number assigned at
            // format time.
            DirectoryInfo di = new DirectoryInfo(Environment.CurrentDirectory);
            String ruta = System.String.Format("win32_logicaldisk.deviceid=\"{0}\"", di.Root.Name.Replace("\\", ""));

            // Use ManagementObject to acquire the serial number
            System.Management.ManagementObject disk = new System.Management.ManagementObject(ruta);
            disk.Get();
            string volumeSerial = disk["VolumeSerialNumber"].ToString();
            return volumeSerial;
        }

        /// <summary>
        /// Pads with relleno or truncates to max characters. For example, ("abc", 5, "*") gives
        /// "abc**" and ("abcdef", 3, "*") gives "abc". A multi-character relleno is added once per
        /// missing character, so the result can be longer than max. Null input is treated as "".
        /// </summary>
        public static String ObtenerSubCadena(string cadena, int max, String relleno)
        {
            String cadFinal="";
            cadena = (cadena == null ? "" : cadena) ;
            if (cadena.Length < max)
            {
                for (int X = cadena.Length; X < max; X++)
                    cadFinal += relleno;
                return (cadena + cadFinal);
            }
            else
                return (cadena.Substring(0, max));
        }

        /// <summary>
        /// Returns the text after the last dot in upper case. For example, "foto.tar.gz" gives
        /// "GZ". A name without a dot gives "", and null is caught and also gives "".
        /// </summary>
        public static String ExtensionArchivo(String archivo)
        {
            String extArchivo = "";
            try
            {
                String[] partes = archivo.Split('.');
                if (partes.Length > 1)               
                    extArchivo = partes[partes.Length - 1].ToUpper();
            }
            catch
            {
                extArchivo = "";
            }
            return extArchivo;
        }

        /// <summary>
        /// Upper-cases the whole name and removes every ".EXT" occurrence. So "a.png" gives "A",
        /// and "x.png.png" also gives "X".
        /// </summary>
        public static string ArchivoSinExtension(String archivo)
        {
            String extArchivo = ExtensionArchivo(archivo);
            if (archivo != null)
                return archivo.ToUpper().Replace("."+ extArchivo, "");
            else
                return "";
        }

        /// <summary>
        /// Reads the whole source into memory and closes the source stream. The image is stretched
        /// to exactly w by h, ignoring aspect ratio, and encoded as formato (PNG by default). After
        /// Save the returned stream is positioned at its end, so callers must reset Position before
        /// reading it. Any failure gives null.
        /// </summary>
        public static MemoryStream reducirFoto(Stream fStream, int w, int h, ImageFormat formato = null)
        {
            try
            {
                if (formato == null)
                    formato = ImageFormat.Png;

                MemoryStream lvMemoryData = new MemoryStream();
                byte[] bytesInStream = new byte[fStream.Length];
                fStream.Read(bytesInStream, 0, (int)(fStream.Length));
                fStream.Close();
                MemoryStream memoryStream = new MemoryStream(bytesInStream);
                System.Drawing.Image imgTemp_F = System.Drawing.Image.FromStream(memoryStream);
                System.Drawing.Image imgNew = new System.Drawing.Bitmap(w, h);
                Graphics g = Graphics.FromImage(imgNew);
                g.DrawImage(imgTemp_F, new Rectangle(0, 0, imgNew.Width, imgNew.Height), 0, 0, imgTemp_F.Width, imgTemp_F.Height, GraphicsUnit.Pixel);
                g.Dispose();
                imgTemp_F.Dispose();
                imgNew.Save(lvMemoryData, formato);
                return lvMemoryData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Copies from the start in 10000-byte chunks. The source must support Position and Length.
        /// The returned stream is left positioned at its end.
        /// </summary>
        public static MemoryStream LeerStreamMemory(Stream datos)
        {
            MemoryStream lvMemoryData = new MemoryStream();
            Int32 tam = 10000;
            byte[] buffer = new byte[tam];
            datos.Position = 0;
            while (datos.Position < datos.Length)
            {
                int byteRead = datos.Read(buffer, 0, tam);
                lvMemoryData.Write(buffer, 0, byteRead);
            }
            return lvMemoryData;
        }

        /// <summary>
        /// Same chunked copy, written into destino from the source's start. destino is neither
        /// flushed nor repositioned afterwards.
        /// </summary>
        public static void EscribirStream(Stream origen, Stream destino, Int32 tamBuffer=10000)
        {
            byte[] buffer = new byte[tamBuffer];
            origen.Position = 0;
            while (origen.Position < origen.Length)
            {
                int byteRead = origen.Read(buffer, 0, tamBuffer);
                destino.Write(buffer, 0, byteRead);
            }
        }

        //convertir informacion a byte[]
        public static Byte[] LeerStream(Stream datos)
        {
            MemoryStream lvMemoryData = new MemoryStream();
            Int32 tam=10000;
            byte[] buffer =  new byte[tam];
            datos.Position = 0;
            while (datos.Position < datos.Length)
            {
                int byteRead =  datos.Read(buffer, 0, tam);
                lvMemoryData.Write(buffer, 0, byteRead);
            }
            return lvMemoryData.ToArray();
        }

        /// <summary>
        /// formato is a composite format such as "{0:N2}" applied to valor. A blank format falls
        /// back to valor.ToString(), which throws for a null valor.
        /// </summary>
        public static String aplicar_formato(string formato,Object valor)
        {
            if (!string.IsNullOrWhiteSpace(formato)) return string.Format(formato, valor);
            else return valor.ToString();
        }
    }
}
