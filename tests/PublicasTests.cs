using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Pruebas
{
    /// <summary>
    /// Páginas públicas y manejadores de imágenes del sitio 010 en marcha: la serie del disco, la galería por grupo
    /// (cat_fotografias) y la carga de imágenes con CargadorImagen.
    /// </summary>
    public class PublicasTests
    {
        const string Sitio = Navegador.Sitio010;

        [Fact]
        public void Inicio_escribe_la_serie_del_volumen_que_da_el_sistema_de_archivos()
        {
            string html = new Navegador().Get(Sitio + "Publicas/Inicio.aspx");
            // stat -f: f_fsid (dos palabras de 32 bits) de la raíz, la unidad del sitio; la serie es su o exclusivo.
            var stat = Process.Start(new ProcessStartInfo("stat", "-f -c %i /") { RedirectStandardOutput = true, UseShellExecute = false });
            string fsid = stat.StandardOutput.ReadToEnd().Trim().PadLeft(16, '0');
            stat.WaitForExit();
            uint serie = Convert.ToUInt32(fsid.Substring(0, 8), 16) ^ Convert.ToUInt32(fsid.Substring(8), 16);
            Assert.StartsWith(serie.ToString("X8"), html);
        }

        [Fact]
        public void HImagenes_lista_las_fotos_del_grupo_con_la_direccion_del_servidor()
        {
            var n = new Navegador();
            string html = WebUtility.HtmlDecode(n.Get(Sitio + "Handler/HImagenes.ashx?grupo=dg"));
            foreach (string titulo in new[] { "Guanajuato", "Oaxaca", "Tulum", "Barranca del Cobre" })
                Assert.Matches("<li>\\s*<h4>" + titulo + "</h4>", html);
            Assert.Matches("<a href=\"" + Sitio + "imagenes/galeria/oaxaca.jpg\">\\s*<img src=\"" + Sitio + "imagenes/galeria/th/oaxaca.jpg\" />", html);
            Assert.DoesNotContain("~/", html);
            Assert.DoesNotContain("Guadalajara", html);
            Assert.Equal("", n.Get(Sitio + "Handler/HImagenes.ashx?grupo=ninguno"));

            // Las imágenes de la galería existen: JPEG servidos por el sitio.
            using (var wc = new WebClient())
            {
                byte[] jpg = wc.DownloadData(Sitio + "imagenes/galeria/th/oaxaca.jpg");
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
                Assert.Equal("image/jpeg", wc.ResponseHeaders["Content-Type"]);
            }
        }

        [Fact]
        public void VisorImagen_muestra_su_grupo_y_la_lista_de_HImagenes_del_servidorImagenes()
        {
            string html = WebUtility.HtmlDecode(new Navegador().Get(Sitio + "Handler/VisorImagen.aspx?grupo=jalisco"));
            string pagina = html.Substring(html.IndexOf("<!DOCTYPE"));
            // Su lista (grupo jalisco) va en la página; antes, la de HImagenes.ashx?grupo=dg de servidorImagenes (este sitio).
            Assert.Matches("(?s)<ul>.*<h4>Guadalajara</h4>.*</ul>", pagina);
            Assert.DoesNotContain("Barranca del Cobre", pagina);
            Assert.StartsWith(Sitio, html);
            Assert.Contains("<h4>Barranca del Cobre</h4>", html.Substring(0, html.IndexOf("<!DOCTYPE")));
        }

        [Fact]
        public void FrmImagenes_guarda_la_imagen_subida_bajo_RutaCarpeta_y_la_galeria_la_muestra()
        {
            string marca = "prueba" + Guid.NewGuid().ToString("N").Substring(0, 8), archivo = marca + ".jpg", ruta = Sitio + "imagenes/galeria/" + archivo;
            var wc = new WebClient();
            byte[] jpg = wc.DownloadData(Sitio + "imagenes/galeria/th/tulum.jpg");
            var n = new Navegador();
            string html = WebUtility.HtmlDecode(n.Get(Sitio + "Handler/FrmImagenes.aspx"));
            n.Get(AdminTests.UrlEditor(html, "dlPersonas"));
            Assert.Contains("CerrarVentana(true)", Multipart(n, archivo, jpg, "|titulo", marca, "|grupo", marca, "|url_th", "~/imagenes/galeria/th/tulum.jpg", "btnGuardar", "Guardar"));
            try
            {
                Assert.Contains("<a href=\"" + ruta + "\">", n.Get(Sitio + "Handler/HImagenes.ashx?grupo=" + marca));
                Assert.Equal(jpg, wc.DownloadData(ruta));

                // "Eliminar" del editor borra el archivo y vacía la ruta.
                html = WebUtility.HtmlDecode(n.Get(Sitio + "Handler/FrmImagenes.aspx"));
                string fila = html.Split(new[] { "<tr" }, StringSplitOptions.None).First(f => f.Contains(marca));
                n.Get(AdminTests.UrlEditor(html, "dlPersonas", fila));
                Assert.Contains("CerrarVentana(true)", n.PostBack("", "", new Dictionary<string, string> {
                    { Regex.Match(n.Html, "type=\"checkbox\" name=\"([^\"]*)\"").Groups[1].Value, "on" }, { Regex.Match(n.Html, "name=\"([^\"]*btnGuardar)\"").Groups[1].Value, "Guardar" } }));
                Assert.Throws<WebException>(() => wc.DownloadData(ruta));
            }
            finally
            {
                html = WebUtility.HtmlDecode(n.Get(Sitio + "Handler/FrmImagenes.aspx"));
                string borrar = Regex.Match(html.Split(new[] { "<tr" }, StringSplitOptions.None).First(f => f.Contains(marca)), "name=\"([^\"]+)\"[^>]*alt=\"Delete\"").Groups[1].Value;
                n.PostBack("", "", new Dictionary<string, string> { { borrar + ".x", "5" }, { borrar + ".y", "5" } });
            }
        }

        /// <summary>PostBack multipart del editor: sus campos, los dados (terminación del nombre, valor) y el archivo en su FileUpload.</summary>
        static string Multipart(Navegador n, string nombreArchivo, byte[] archivo, params string[] valores)
        {
            var campos = Navegador.CamposFormulario(n.Html);
            for (int i = 0; i < valores.Length; i += 2)
                campos[Regex.Match(n.Html, "name=\"([^\"]*" + Regex.Escape(valores[i]) + ")\"").Groups[1].Value] = valores[i + 1];
            string limite = "----" + Guid.NewGuid().ToString("N");
            var cuerpo = new MemoryStream();
            Action<string> escribir = t => { byte[] b = Encoding.UTF8.GetBytes(t); cuerpo.Write(b, 0, b.Length); };
            foreach (var c in campos)
                escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"" + c.Key + "\"\r\n\r\n" + c.Value + "\r\n");
            escribir("--" + limite + "\r\nContent-Disposition: form-data; name=\"" + Regex.Match(n.Html, "type=\"file\" name=\"([^\"]*)\"").Groups[1].Value
                + "\"; filename=\"" + nombreArchivo + "\"\r\nContent-Type: image/jpeg\r\n\r\n");
            cuerpo.Write(archivo, 0, archivo.Length);
            escribir("\r\n--" + limite + "--\r\n");
            return n.Enviar(n.Url, "multipart/form-data; boundary=" + limite, cuerpo.ToArray());
        }
    }
}
