/*
 * Each row requests a page of site 010 through Navegador and decodes its HTML. The test then
 * checks that the page is not blank, does not contain "No se logro", and contains every expected
 * text from the demo data. Because the texts are a params array, a row such as Inicio.aspx that
 * gives only a path runs just the blank and error checks.
 */
using System.Net;
using Xunit;

namespace Pruebas
{
    /// <summary>
    /// Cada página del sitio 010 abre con los datos de demostración de db/ (requiere ./iniciar.sh --fondo).
    /// </summary>
    public class PaginasTests
    {
        [Theory]
        [InlineData("Publicas/Inicio.aspx")]
        [InlineData("Publicas/PaginaDeltaGrid.aspx", "Control de catálogos para WebForms")]
        [InlineData("Publicas/Foro.aspx", "Preguntas y comentarios sobre el Delta grid")]
        [InlineData("Ejemplos/GridBasico.aspx", "López Hernández", "Navarro Medina")]
        [InlineData("Ejemplos/GrdFiltro.aspx", "Filtro de datos", "García Martínez")]
        [InlineData("Ejemplos/GridColVirtuales.aspx", "El botón derecho no responde.")]
        [InlineData("Ejemplos/GridDinamico.aspx", "maria.lopez@ejemplo.mx")]
        [InlineData("Ejemplos/GridEnlaceBasico.aspx", "Equipo para el área de sistemas", "Detalle de la compra")]
        [InlineData("Ejemplos/GridEnlaceCConsulta.aspx", "Teclado inalámbrico", "Ventas del producto")]
        [InlineData("Ejemplos/GridEnlaceCTbTinamica.aspx", "Reposición de periféricos", "Pagos de la compra")]
        [InlineData("Ejemplos/GridListaDependecias.aspx", "Llegó con el empaque abierto.")]
        [InlineData("Ejemplos/GridPersonalEditor.aspx", "López Hernández", "12/03/1985")]
        [InlineData("Ejemplos/GridPersonalizado.aspx", "Rodríguez Pérez")]
        [InlineData("Ejemplos/GridTBConsulta.aspx", "Castro Romero", "Consulta de personas")]
        [InlineData("Ejemplos/GridTBDinamica.aspx", "Hernández Ruiz", "Domínguez Soto")]
        [InlineData("Handler/FrmImagenes.aspx", "Templo de Santo Domingo en Oaxaca.")]
        [InlineData("Handler/VisorImagen.aspx", "Barranca del Cobre")]
        public void Pagina_abre_con_sus_datos(string pagina, params string[] textos)
        {
            // Decoding first lets the accented expected texts, such as "López Hernández", match
            // even if the page writes those letters as HTML entities.
            string html = WebUtility.HtmlDecode(new Navegador().Get(Navegador.Sitio010 + pagina));
            Assert.False(string.IsNullOrWhiteSpace(html));
            Assert.DoesNotContain("No se logro", html);
            // Every listed text must appear, so one row can check several records at once. An
            // example is a person's name together with a formatted birth date.
            foreach (string texto in textos)
                Assert.Contains(texto, html);
        }
    }
}
