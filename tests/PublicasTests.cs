/*
 * Runs the site's public pages and image handlers over HTTP with Navegador and WebClient, and
 * checks the returned HTML and bytes. The serial test computes the expected value itself from
 * `stat`. The upload test adds a gallery row under a random marker. Its finally block deletes that
 * row through the grid, so a failed assertion does not leave the row for later runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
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
            // GNU stat prints f_fsid in hex. Padding to sixteen digits keeps the split at eight
            // correct when the value has leading zeros: "1a2b" becomes twelve zeros then 1a2b, so
            // the high word is 0 and the serial is 0x00001A2B.
            string fsid = stat.StandardOutput.ReadToEnd().Trim().PadLeft(16, '0');
            stat.WaitForExit();
            // XOR of the two 32-bit halves mirrors ManagementObject.Get, which XORs the words at
            // offsets 56 and 60. Because XOR is commutative, the order of the halves does not
            // change the result.
            uint serie = Convert.ToUInt32(fsid.Substring(0, 8), 16) ^ Convert.ToUInt32(fsid.Substring(8), 16);
            // The serial must be the very first text of the page, uppercase and eight digits wide.
            Assert.StartsWith(serie.ToString("X8"), html);
        }

        [Fact]
        public void HImagenes_lista_las_fotos_del_grupo_con_la_direccion_del_servidor()
        {
            var n = new Navegador();
            // Decoding entities first lets the literal titles and URLs below match as plain text.
            string html = WebUtility.HtmlDecode(n.Get(Sitio + "Handler/HImagenes.ashx?grupo=dg"));
            foreach (string titulo in new[] { "Guanajuato", "Oaxaca", "Tulum", "Barranca del Cobre" })
                Assert.Matches("<li>\\s*<h4>" + titulo + "</h4>", html);
            // Both the link and the thumbnail must be absolute URLs built from the site address,
            // not "~/" paths.
            Assert.Matches("<a href=\"" + Sitio + "imagenes/galeria/oaxaca.jpg\">\\s*<img src=\"" + Sitio + "imagenes/galeria/th/oaxaca.jpg\" />", html);
            Assert.DoesNotContain("~/", html);
            Assert.DoesNotContain("Guadalajara", html);
            // An unknown group yields an empty body, not an empty list.
            Assert.Equal("", n.Get(Sitio + "Handler/HImagenes.ashx?grupo=ninguno"));

            // Las imágenes de la galería existen: JPEG servidos por el sitio.
            using (var wc = new WebClient())
            {
                byte[] jpg = wc.DownloadData(Sitio + "imagenes/galeria/th/oaxaca.jpg");
                // FF D8 is the JPEG start-of-image marker.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
                Assert.Equal("image/jpeg", wc.ResponseHeaders["Content-Type"]);
            }
        }

        [Fact]
        public void VisorImagen_muestra_su_grupo_y_la_lista_de_HImagenes_del_servidorImagenes()
        {
            string html = WebUtility.HtmlDecode(new Navegador().Get(Sitio + "Handler/VisorImagen.aspx?grupo=jalisco"));
            // Su lista (grupo jalisco) va en la página, una vez: servidorImagenes es este sitio. Ninguna foto de otro grupo.
            Assert.Matches("(?s)<ul>.*<h4>Guadalajara</h4>.*</ul>", html);
            // The list must be embedded exactly once.
            Assert.Single(Regex.Matches(html, "<h4>Guadalajara</h4>"));
            Assert.DoesNotContain("Barranca del Cobre", html);
        }

        [Fact]
        public void FrmImagenes_guarda_la_imagen_subida_bajo_RutaCarpeta_y_la_galeria_la_muestra()
        {
            // The random marker keeps this run's row and file apart from others. The apostrophe in
            // the file name exercises attribute escaping.
            string marca = "prueba" + Guid.NewGuid().ToString("N").Substring(0, 8), archivo = marca + "_d'Ana.jpg", ruta = Sitio + "imagenes/galeria/" + archivo;
            var wc = new WebClient();
            byte[] jpg = wc.DownloadData(Sitio + "imagenes/galeria/th/tulum.jpg");
            var n = new Navegador();
            string html = WebUtility.HtmlDecode(n.Get(Sitio + "Handler/FrmImagenes.aspx"));
            n.Get(Navegador.UrlEditor(html, "dlPersonas"));
            Func<string, string> campo = t => Regex.Match(n.Html, "name=\"([^\"]*" + Regex.Escape(t) + ")\"").Groups[1].Value;
            var valores = new Dictionary<string, string> { { campo("|titulo"), marca }, { campo("|grupo"), marca },
                { campo("|url_th"), "~/imagenes/galeria/th/tulum.jpg" }, { campo("btnGuardar"), "Guardar" } };
            string archivoCampo = Regex.Match(n.Html, "type=\"file\" name=\"([^\"]*)\"").Groups[1].Value;
            // The .aspx upload must be refused first. The same field values are then reused for
            // the accepted upload.
            Assert.Contains("No se permite el tipo de archivo", n.PostBackArchivo(archivoCampo, marca + ".aspx", jpg, valores));
            Assert.Contains("CerrarVentana(true)", n.PostBackArchivo(archivoCampo, archivo, jpg, valores));
            try
            {
                // Inside the double-quoted href, the server writes the apostrophe as &#39;.
                Assert.Contains("<a href=\"" + ruta.Replace("'", "&#39;") + "\">", n.Get(Sitio + "Handler/HImagenes.ashx?grupo=" + marca));
                Assert.Equal(jpg, wc.DownloadData(ruta));

                // El enlace de la columna y el del editor llevan el nombre con su apóstrofo como texto del atributo.
                html = n.Get(Sitio + "Handler/FrmImagenes.aspx");
                // Splitting on "<tr" gives one chunk per row. First throws if the marker's row is
                // missing.
                string fila = html.Split(new[] { "<tr" }, StringSplitOptions.None).First(f => f.Contains(marca));
                Assert.Contains("href='" + ruta.Replace("'", "&#39;") + "'", fila);
                // UrlEditor's patterns expect decoded text, so both the page and the row are
                // decoded.
                n.Get(Navegador.UrlEditor(WebUtility.HtmlDecode(html), "dlPersonas", WebUtility.HtmlDecode(fila)));
                Assert.Contains("href='" + ruta.Replace("'", "&#39;") + "'", n.Html);

                // "Eliminar" del editor borra el archivo y vacía la ruta.
                Assert.Contains("CerrarVentana(true)", n.PostBack("", "", new Dictionary<string, string> {
                    { Regex.Match(n.Html, "type=\"checkbox\" name=\"([^\"]*)\"").Groups[1].Value, "on" }, { campo("btnGuardar"), "Guardar" } }));
                // Once the editor's delete box is checked and saved, the file URL no longer
                // downloads.
                Assert.Throws<WebException>(() => wc.DownloadData(ruta));
            }
            finally
            {
                html = WebUtility.HtmlDecode(n.Get(Sitio + "Handler/FrmImagenes.aspx"));
                // Sending name.x and name.y emulates a click on the row's Delete image button, as
                // Navegador.Pulsar does. This runs even when an assertion above has failed.
                string borrar = Regex.Match(html.Split(new[] { "<tr" }, StringSplitOptions.None).First(f => f.Contains(marca)), "name=\"([^\"]+)\"[^>]*alt=\"Delete\"").Groups[1].Value;
                n.PostBack("", "", new Dictionary<string, string> { { borrar + ".x", "5" }, { borrar + ".y", "5" } });
            }
        }
    }
}
