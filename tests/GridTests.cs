/*
 * Drives the running 010 site through the Navegador HTTP client as a browser would, and checks
 * what the grids render. Most tests load an example page, press a row image button or post back a
 * pager or button, and then search the decoded HTML of a single table row. To save a record, a
 * test builds the edit window's URL from the page's MostrarEdicion script and opens it in a
 * separate Navegador, so the grid page stays as the main client's state. The main client then
 * reposts the Nuevo button to reload the grid. Rows a test creates carry a name from Unico and are
 * deleted by the test, and a changed record is written back in a finally block. The last tests
 * call grid and entity methods directly, without the site.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Delta_control.Base;
using Delta_entidad.EntidadesControl;
using Xunit;

namespace Pruebas
{
    /// <summary>
    /// Trabajos del Delta_grid en el sitio 010 en marcha, como los hace el navegador (editor por HLoader, botones de
    /// imagen de la fila). Cada prueba usa registros propios o deja como estaban los que cambia.
    /// </summary>
    public class GridTests
    {
        /// <summary>
        /// Base URL of the example pages; Get appends a page name such as "GridBasico.aspx".
        /// </summary>
        const string Sitio = Navegador.Sitio010 + "Ejemplos/";

        /// <summary>
        /// Returns "Prueba" plus the first 8 hex digits of a new GUID, e.g. "Prueba3f9a1c2e". Tests
        /// look this text up in the rows, so it must not match any existing record.
        /// </summary>
        static string Unico() { return "Prueba" + Guid.NewGuid().ToString("N").Substring(0, 8); }
        /// <summary>
        /// Decodes entities so that assertions can compare accented text literally, whether or not
        /// the server escaped it.
        /// </summary>
        static string Html(Navegador nav) { return WebUtility.HtmlDecode(nav.Html); }
        /// <summary>
        /// The Navegador keeps the loaded page, and a later PostBack reads its form fields from
        /// that page, so the order of Get and PostBack calls matters.
        /// </summary>
        static string Get(Navegador nav, string pagina) { nav.Get(Sitio + pagina); return Html(nav); }

        /// <summary>Fila (tr) con el texto, desde el grid dado.</summary>
        static string Fila(string html, string texto, string grid = null)
        {
            // With a grid id, the HTML is cut from that grid's pnlBarra element onward, so a row
            // with the same text in an earlier grid is skipped. If the id is absent, IndexOf gives
            // -1 and Substring throws.
            if (grid != null) html = html.Substring(html.IndexOf("id=\"" + grid + "_pnlBarra\""));
            // Each chunk after a split on "<tr" starts with one row and runs to the next "<tr".
            // First takes the earliest chunk that holds the text and throws when no chunk does,
            // which fails the test.
            return html.Split(new[] { "<tr" }, StringSplitOptions.None).First(f => f.Contains(texto));
        }

        static string PostBack(Navegador nav, string objetivo, string argumento = "") { nav.PostBack(objetivo, argumento); return Html(nav); }
        /// <summary>
        /// Takes the target of the first __doPostBack that ends in grdRegistros and is followed by
        /// 'Page$, then posts "Page$" + n, as the pager link does. For example, n = 2 sends
        /// "Page$2".
        /// </summary>
        static string Pagina(Navegador nav, string html, int n) { return PostBack(nav, Regex.Match(html, @"__doPostBack\('([^']*grdRegistros)','Page\$").Groups[1].Value, "Page$" + n); }

        /// <summary>ActualizarGrid_{grid} al cerrar el editor: postback del botón Nuevo.</summary>
        static string Actualizar(Navegador nav, string grid) { return PostBack(nav, Regex.Match(Html(nav), @"__doPostBack\('([^']*\$" + grid + @"\$btnNuevo)'").Groups[1].Value); }

        /// <summary>
        /// The grid's page size places one known record on page 1 and another only on page 2, so
        /// posting Page$2 swaps which of them is visible.
        /// </summary>
        [Fact]
        public void Lista_pagina_con_el_tamano_de_la_entidad_y_el_paginador_cambia_de_pagina()
        {
            var nav = new Navegador();
            string html = Get(nav, "GridPersonalEditor.aspx");
            Assert.Contains("López Hernández", html);
            Assert.DoesNotContain("Sánchez Ramírez", html);
            html = Pagina(nav, html, 2);
            Assert.Contains("Sánchez Ramírez", html);
            Assert.DoesNotContain("López Hernández", html);
        }

        [Fact]
        public void Nuevo_y_edicion_guardan_por_el_editor_y_el_grid_muestra_el_cambio()
        {
            string nombre = Unico();
            var nav = new Navegador();
            // With no row given, UrlEditor takes the Nuevo button's script, so the editor opens
            // empty. Only "CerrarVentana(true)" in the reply shows that the save passed.
            Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(Get(nav, "GridBasico.aspx"), "dlPersonas"), "nombre", nombre, "apellidos", "Alta", "edad", "30"));
            // Reposting Nuevo reloads the grid in the main client, so the new row becomes visible.
            string html = Actualizar(nav, "dlPersonas");
            Assert.Contains("Alta", Fila(html, nombre));

            // Passing the row makes UrlEditor use that row's MostrarEdicion arguments, so the
            // editor opens the existing record. Only apellidos is changed.
            Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlPersonas", Fila(html, nombre)), "apellidos", "Editado"));
            html = Actualizar(nav, "dlPersonas");
            Assert.Contains("Editado", Fila(html, nombre));
            // Pressing Delete on the test row doubles as cleanup, and the page it returns must no
            // longer contain the name.
            Assert.DoesNotContain(nombre, nav.Pulsar(Fila(html, nombre), "Delete"));
        }

        [Fact]
        public void Campo_requerido_vacio_se_rechaza_con_su_mensaje()
        {
            // Nombre is left empty, so the editor must reply with the required-field message and
            // must not close.
            string respuesta = Navegador.GuardarEditor(Navegador.UrlEditor(Get(new Navegador(), "GridBasico.aspx"), "dlPersonas"), "apellidos", Unico());
            Assert.Contains("El campo Nombre es requerido", respuesta);
            Assert.DoesNotContain("CerrarVentana(true)", respuesta);
        }

        [Fact]
        public void Editor_de_fecha_del_sitio_guarda_y_la_columna_de_fecha_lo_muestra()
        {
            var nav = new Navegador();
            // The URL is built before the try block, so the finally block can write the date back
            // with the same editor.
            string url = Navegador.UrlEditor(Get(nav, "GridPersonalEditor.aspx"), "dlPersonas", Fila(Html(nav), "López Hernández"));
            try
            {
                // The date is typed as dd/MM/yyyy, and the grid column must show it in that same
                // form. The finally block writes 12/03/1985 whatever the asserts do.
                Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(url, "fecha_nacimiento", "13/03/1985"));
                Assert.Contains("13/03/1985", Fila(Get(nav, "GridPersonalEditor.aspx"), "López Hernández"));
                // A PNG file's signature contains the letters "PNG", so reading the image as text
                // is enough to show it is served.
                Assert.Contains("PNG", new Navegador().Get(Navegador.Sitio010 + "imagenes/cumple.png"));
            }
            finally { Navegador.GuardarEditor(url, "fecha_nacimiento", "12/03/1985"); }
        }

        [Fact]
        public void Eliminar_en_otra_pagina_borra_esa_fila()
        {
            string nombre = Unico();
            var nav = new Navegador();
            // The record is added through GridBasico and then looked for on the last page of
            // GridPersonalEditor.
            Navegador.GuardarEditor(Navegador.UrlEditor(Get(nav, "GridBasico.aspx"), "dlPersonas"), "nombre", nombre);
            string html = Get(nav, "GridPersonalEditor.aspx");
            // Takes the largest number among the pager's Page$N arguments. For example, links for
            // Page$2 and Page$3 give 3.
            html = Pagina(nav, html, Regex.Matches(html, @"'Page\$(\d+)'").Cast<Match>().Max(m => int.Parse(m.Groups[1].Value)));
            Assert.DoesNotContain(nombre, nav.Pulsar(Fila(html, nombre), "Delete"));
            html = Get(nav, "GridBasico.aspx");
            // These rows must still exist, which shows that the delete on the other page removed
            // only the chosen row.
            foreach (string demo in new[] { "López Hernández", "García Martínez", "Rodríguez Pérez", "Navarro Medina" })
                Assert.Contains(demo, html);
        }

        [Fact]
        public void Seleccionar_fila_la_marca_y_la_hace_entidad_actual()
        {
            var nav = new Navegador();
            Get(nav, "GridEnlaceBasico.aspx");
            // Presses the row's Select image button. The reply marks that row with the
            // FilaGridSeleccionada class, leaves other rows unmarked, and makes the detail grid
            // show rows for that record.
            string html = nav.Pulsar(Fila(Html(nav), "A0002"), "Select");
            Assert.Contains("FilaGridSeleccionada", Fila(html, "A0002"));
            Assert.DoesNotContain("FilaGridSeleccionada", Fila(html, "A0001"));
            Assert.Contains("240", Fila(html, "P002", "dlCompraDetalle"));
        }

        /// <summary>
        /// One row per master-detail page. A null clave skips the editor check for a page whose
        /// child grid has no id_compra field.
        /// </summary>
        [Theory]
        [InlineData("GridEnlaceBasico.aspx", "A0002", "dlCompraDetalle", "2", "440")]
        [InlineData("GridEnlaceCConsulta.aspx", "P001", "dlVentas", null, "$ 3,130.00")]
        [InlineData("GridEnlaceCTbTinamica.aspx", "A0003", "dlPagosCompra", "3", "$ 5,800.00")]
        public void Maestro_detalle_filtra_el_hijo_con_las_claves_de_enlace(string pagina, string maestro, string hijo, string clave, string texto)
        {
            var nav = new Navegador();
            Get(nav, pagina);
            string html = nav.Pulsar(Fila(Html(nav), maestro), "Select");
            // The text is searched only from the child grid's bar onward, so a match inside the
            // master grid does not count.
            Assert.Contains(texto, html.Substring(html.IndexOf("id=\"" + hijo + "_pnlBarra\"")));
            if (clave == null) return;
            // A new editor for the child grid must carry the master's key in its id_compra input,
            // found as an input whose name ends in "|id_compra".
            string editor = new Navegador().Get(Navegador.UrlEditor(html, hijo));
            Assert.Equal(clave, Navegador.Atributo(Regex.Match(editor, "<input[^>]*\\|id_compra\"[^>]*>").Value, "value"));
        }

        [Fact]
        public void Consulta_ejecuta_su_procedimiento_y_pagina_con_DG_Cat_tipo_gral()
        {
            var nav = new Navegador();
            string html = Get(nav, "GridTBConsulta.aspx");
            Assert.Contains("Castro Romero", html);
            Assert.DoesNotContain("Vázquez Cruz", html);
            Assert.Contains("Vázquez Cruz", Pagina(nav, html, 2));
        }

        [Fact]
        public void Tabla_dinamica_toma_su_configuracion_y_agrega_edita_y_elimina_filas_del_XML()
        {
            var nav = new Navegador();
            string html = Get(nav, "GridTBDinamica.aspx");
            // The page must contain exactly two TituloModulo elements with the configured title.
            Assert.Equal(2, Regex.Matches(html, "TituloModulo\">Personas \\(tabla dinámica\\)<").Count);

            string nombre = Unico();
            Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlPersonas2"), "nombre", nombre, "telefono", "81 1"));
            html = Actualizar(nav, "dlPersonas2");
            Assert.Contains("81 1", Fila(html, nombre, "dlPersonas2"));
            // The new row must not appear in the part of the page before dlPersonas2, so it was
            // added only to that grid.
            Assert.DoesNotContain(nombre, html.Substring(0, html.IndexOf("id=\"dlPersonas2_pnlBarra\"")));

            Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlPersonas2", Fila(html, nombre, "dlPersonas2")), "telefono", "81 2"));
            html = Actualizar(nav, "dlPersonas2");
            Assert.Contains("81 2", Fila(html, nombre, "dlPersonas2"));
            // Deleting the test row must leave the other rows, such as the listed seed row, in
            // place.
            html = nav.Pulsar(Fila(html, nombre, "dlPersonas2"), "Delete");
            Assert.DoesNotContain(nombre, html);
            Assert.Contains("Domínguez Soto", html);
        }

        [Fact]
        public void Tabla_dinamica_sin_lista_en_cache_carga_sus_filas()
        {
            // Reads tipo_gral 4, turns off guardar_lista_en_cache and saves it with Insertar. The
            // old flag is kept in enCache so the finally block can write it back.
            var tipos = new ControlBase<Cat_tipo_gral>();
            tipos.Obtener(new Cat_tipo_gral { id_tipo_gral = 4 });
            Cat_tipo_gral tipo = tipos.Dato;
            bool enCache = tipo.guardar_lista_en_cache;
            tipo.guardar_lista_en_cache = false;
            tipos.Insertar(tipo);
            try
            {
                // Sin lista en caché cada carga lee de nuevo las filas del XML: la que agrega el editor se ve al actualizar.
                var nav = new Navegador();
                string nombre = Unico();
                Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(Get(nav, "GridTBDinamica.aspx"), "dlPersonas2"), "nombre", nombre));
                // Saves, refreshes, finds the row and deletes it in one chain. A failure at any
                // step throws and fails the test.
                Assert.DoesNotContain(nombre, nav.Pulsar(Fila(Actualizar(nav, "dlPersonas2"), nombre, "dlPersonas2"), "Delete"));
            }
            finally
            {
                tipo.guardar_lista_en_cache = enCache;
                tipos.Insertar(tipo);
            }
        }

        [Fact]
        public void Variables_DP_del_texto_toman_su_valor_del_grid_con_cualquier_origen()
        {
            // Both variables, one with P and one with V+, must resolve to the grid's ID.
            var texto = new System.Web.UI.WebControls.Label { Text = "{DP-P-ID} {DP-V+-ID}" };
            new Delta_webControl.DynamicData.Delta_grid { ID = "dlPersonas" }.RellenarVariablesCodigo(texto, "Text");
            Assert.Equal("dlPersonas dlPersonas", texto.Text);
        }

        [Fact]
        public void ClavesEnlace_pasa_propiedad_del_maestro_con_su_nombre_o_al_parametro_tras_la_barra()
        {
            // "id_tipo_gral" copies the master's id_tipo_gral to the child property of the same
            // name. "nombre|titulo" copies the master's nombre into the child's titulo and leaves
            // the child's nombre null. With no EntidadMaster, the method returns null.
            var grid = new Delta_webControl.DynamicData.Delta_grid { ClavesEnlace = "id_tipo_gral,nombre|titulo" };
            Assert.Null(grid.RellenarParametrosMaster(new Cat_campo_tecnico()));
            grid.EntidadMaster = new Cat_tipo_gral { id_tipo_gral = 7, nombre = "maestro" };
            var hijo = (Cat_campo_tecnico)grid.RellenarParametrosMaster(new Cat_campo_tecnico());
            Assert.Equal(7, hijo.id_tipo_gral);
            Assert.Equal("maestro", hijo.titulo);
            Assert.Null(hijo.nombre);
        }

        [Fact]
        public void Filtro_de_tabla_general_compara_con_el_tipo_del_campo_y_conserva_la_fila_del_XML()
        {
            // Builds a dynamic field whose value type comes from tipo_codigo.
            Func<string, string, Cat_campo_tecnico> campo = (nombre, tipo) => new Cat_campo_tecnico { nombre = nombre, es_dinamico = true, tipo = new Cat_tipo_columna { tipo_codigo = tipo } };
            var config = new Cat_tipo_gral { campos = new List<Cat_campo_tecnico> { campo("id_compra", "System.Int32"), campo("monto", "System.Double") } };
            var tabla = new TablasGral { dato = "<tabla><dat id_compra=\"1\" monto=\"5\" /><dat id_compra=\"3\" monto=\"7\" /></tabla>" };

            // The filter value 3 is compared as an Int32, so only the second dat element matches.
            // Its Fila is 2, its position in the XML, and monto comes back as the double 7.0.
            // Without a filter, both rows are returned.
            List<ItemGral> filas = tabla.ObtenerItemsTabla(config, 1, 3, new Dictionary<string, object> { { "id_compra", 3 } });
            Assert.Equal(2, Assert.Single(filas).Fila);
            Assert.Equal(7.0, filas[0].ObtenerValor("monto"));
            Assert.Equal(2, tabla.ObtenerItemsTabla(config, 1, 3).Count);
        }
    }
}
