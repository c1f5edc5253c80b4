using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

// Las clases de prueba comparten la base de datos y los sitios: se ejecutan una tras otra.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Pruebas
{
    /// <summary>
    /// Cliente HTTP de las pruebas de los sitios (iniciar.sh los sirve en 127.0.0.1): guarda la
    /// sesión en cookies y hace los postback de WebForms con los campos del propio formulario.
    /// </summary>
    public class Navegador
    {
        public const string Sitio010 = "http://127.0.0.1:8080/";
        public const string Sitio009 = "http://127.0.0.1:8090/";

        private readonly CookieContainer cookies = new CookieContainer();
        public string Url { get; private set; }
        public string Html { get; private set; }

        public string Get(string url)
        {
            return Enviar(url, null, null);
        }

        /// <summary>
        /// Envía el formulario de la última página leída, con sus campos (input, select, textarea),
        /// el __EVENTTARGET dado y los valores que se cambian o agregan.
        /// </summary>
        public string PostBack(string eventTarget, string eventArgument = "", IDictionary<string, string> valores = null, string url = null)
        {
            var campos = CamposFormulario(Html);
            campos["__EVENTTARGET"] = eventTarget;
            campos["__EVENTARGUMENT"] = eventArgument;
            if (valores != null)
                foreach (var v in valores)
                {
                    if (v.Value == null) campos.Remove(v.Key); else campos[v.Key] = v.Value;
                }
            var cuerpo = new StringBuilder();
            foreach (var c in campos)
                cuerpo.Append(cuerpo.Length == 0 ? "" : "&").Append(WebUtility.UrlEncode(c.Key)).Append('=').Append(WebUtility.UrlEncode(c.Value ?? ""));
            return Enviar(url ?? Url, "application/x-www-form-urlencoded", Encoding.UTF8.GetBytes(cuerpo.ToString()));
        }

        public string Enviar(string url, string tipo, byte[] cuerpo)
        {
            var peticion = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(Url ?? Sitio010), url));
            peticion.CookieContainer = cookies;
            peticion.Timeout = 120000;
            if (cuerpo != null)
            {
                peticion.Method = "POST";
                peticion.ContentType = tipo;
                using (var s = peticion.GetRequestStream()) s.Write(cuerpo, 0, cuerpo.Length);
            }
            using (var r = (HttpWebResponse)peticion.GetResponse())
            using (var lector = new StreamReader(r.GetResponseStream(), Encoding.UTF8))
            {
                Url = r.ResponseUri.ToString();
                Html = lector.ReadToEnd();
                return Html;
            }
        }

        /// <summary>Respuesta binaria (p. ej. el xlsx del cargador) con la misma sesión.</summary>
        public byte[] Descargar(string url)
        {
            var peticion = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(Url ?? Sitio010), url));
            peticion.CookieContainer = cookies;
            using (var r = peticion.GetResponse())
            using (var m = new MemoryStream())
            {
                r.GetResponseStream().CopyTo(m);
                return m.ToArray();
            }
        }

        /// <summary>PostBack multipart: los campos del formulario, los valores dados y un archivo en el FileUpload campoArchivo.</summary>
        public string PostBackArchivo(string campoArchivo, string nombreArchivo, byte[] archivo, IDictionary<string, string> valores)
        {
            var campos = CamposFormulario(Html);
            foreach (var v in valores) campos[v.Key] = v.Value;
            string limite = "----" + Guid.NewGuid().ToString("N");
            var cuerpo = new MemoryStream();
            Action<string> escribir = t => { byte[] b = Encoding.UTF8.GetBytes(t); cuerpo.Write(b, 0, b.Length); };
            foreach (var c in campos)
                escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"" + c.Key + "\"\r\n\r\n" + c.Value + "\r\n");
            escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"" + campoArchivo + "\"; filename=\"" + nombreArchivo + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            cuerpo.Write(archivo, 0, archivo.Length);
            escribir("\r\n--" + limite + "--\r\n");
            return Enviar(Url, "multipart/form-data; boundary=" + limite, cuerpo.ToArray());
        }

        /// <summary>Botón de imagen de la fila (Edit, Delete, Select): se envía como nombre.x y nombre.y.</summary>
        public string Pulsar(string fila, string alt)
        {
            string boton = Regex.Match(fila, "name=\"([^\"]+)\"[^>]*alt=\"" + alt + "\"").Groups[1].Value;
            return WebUtility.HtmlDecode(PostBack("", "", new Dictionary<string, string> { { boton + ".x", "5" }, { boton + ".y", "5" } }));
        }

        /// <summary>URL que abre MostrarEdicion_{grid}: la del botón Nuevo o la de edición de la fila.</summary>
        public static string UrlEditor(string html, string grid, string fila = null)
        {
            Match f = Regex.Match(html, "MostrarEdicion_" + grid + @"\(edicion.*?url: '([^']*)&fl='.*?parametros\+'([^']*)'");
            Match l = Regex.Match(fila ?? html, "MostrarEdicion_" + grid + @"\((?:true|false),'([^']*)','([^']*)','([^']*)'(?:,'([^']*)')?\)");
            return f.Groups[1].Value + "&fl=" + l.Groups[4].Value + "&kv=" + l.Groups[1].Value + "&dat=" + l.Groups[2].Value + "&def=" + l.Groups[3].Value + f.Groups[2].Value;
        }

        /// <summary>Abre el editor, escribe los campos (nombre, valor, ...) y pulsa Guardar; "CerrarVentana(true)" en la respuesta dice que guardó.</summary>
        public static string GuardarEditor(string url, params string[] campos)
        {
            var nav = new Navegador();
            string html = nav.Get(url);
            var valores = new Dictionary<string, string> { { Regex.Match(html, "name=\"([^\"]*btnGuardar)\"").Groups[1].Value, "Guardar" } };
            for (int i = 0; i < campos.Length; i += 2)
                valores[Regex.Match(html, "name=\"([^\"]*\\|" + campos[i] + "(?:\\$[^\"]*)?)\"").Groups[1].Value] = campos[i + 1];
            return WebUtility.HtmlDecode(nav.PostBack("", "", valores));
        }

        /// <summary>Campos con nombre de los input (sin botones ni casillas sin marcar), select y textarea.</summary>
        public static Dictionary<string, string> CamposFormulario(string html)
        {
            var campos = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string nombre = Atributo(m.Value, "name"), tipo = (Atributo(m.Value, "type") ?? "text").ToLower();
                if (nombre == null || tipo == "submit" || tipo == "button" || tipo == "image" || tipo == "file") continue;
                if ((tipo == "checkbox" || tipo == "radio") && !Regex.IsMatch(m.Value, @"\schecked", RegexOptions.IgnoreCase)) continue;
                campos[nombre] = WebUtility.HtmlDecode(Atributo(m.Value, "value") ?? (tipo == "checkbox" ? "on" : ""));
            }
            foreach (Match m in Regex.Matches(html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string nombre = Atributo(m.Groups[1].Value, "name");
                if (nombre == null) continue;
                Match op = Regex.Match(m.Groups[2].Value, @"<option\b[^>]*selected[^>]*>", RegexOptions.IgnoreCase);
                if (!op.Success) op = Regex.Match(m.Groups[2].Value, @"<option\b[^>]*>", RegexOptions.IgnoreCase);
                campos[nombre] = op.Success ? WebUtility.HtmlDecode(Atributo(op.Value, "value") ?? "") : "";
            }
            foreach (Match m in Regex.Matches(html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string nombre = Atributo(m.Groups[1].Value, "name");
                // Como el navegador, sin el salto de línea que sigue a <textarea>.
                if (nombre != null) campos[nombre] = Regex.Replace(WebUtility.HtmlDecode(m.Groups[2].Value), "^\r?\n", "");
            }
            return campos;
        }

        public static string Atributo(string etiqueta, string nombre)
        {
            Match m = Regex.Match(etiqueta, @"\s" + nombre + @"\s*=\s*(""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
        }
    }
}
