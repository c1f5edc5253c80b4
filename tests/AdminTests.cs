/*
 * Drives the configuration pages through Navegador and checks the database with ControlBase. Most
 * tests load GridBasico.aspx or the 009 FrmPrueba.aspx, take a popup URL from the context-menu
 * script with Enlace, and pick a grid row with Fila. They then save an editor form through
 * Navegador.GuardarEditor or press a row button with Pulsar. A save counts as done when the
 * returned page contains CerrarVentana(true). Rows are set up and read back with ControlBase,
 * whose Dato holds the entity last inserted or read and whose Lista holds the last listing. Rows a
 * test inserts directly are removed in a finally block.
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
    /// Pantallas de configuración (006 Admin) abiertas por los enlaces que el grid escribe en su menú contextual, el
    /// import de columnas y el sitio 009. Cada prueba usa filas propias o deja como estaban las que cambia.
    /// </summary>
    public class AdminTests
    {
        const string Basico = Navegador.Sitio010 + "Ejemplos/GridBasico.aspx", Prueba009 = Navegador.Sitio009 + "FrmPrueba.aspx";

        /// <summary>
        /// "Prueba" plus eight hex digits of a new Guid, for example Prueba3f9a0c1b, so each run
        /// creates names that no existing row has and that Contains can find.
        /// </summary>
        static string Unico() { return "Prueba" + Guid.NewGuid().ToString("N").Substring(0, 8); }
        /// <summary>
        /// Decodes HTML entities so that assertions and patterns can be written against plain text;
        /// 392 uses the raw n.Get on purpose.
        /// </summary>
        static string Get(Navegador n, string url) { return WebUtility.HtmlDecode(n.Get(url)); }
        /// <summary>
        /// Gives the full name attribute that ends with patron, or an empty string when nothing
        /// matches. Because patron is a regex fragment, callers escape $ as \\$ in
        /// dlColumnasTipo\\$btnNuevo.
        /// </summary>
        static string Nombre(string html, string patron) { return Regex.Match(html, "name=\"([^\"]*" + patron + ")\"").Groups[1].Value; }

        /// <summary>URL de la opción del menú contextual (MostrarVentana), la primera que contiene filtro.</summary>
        static string Enlace(string html, string opcion, string filtro = "")
        {
            // Each menu entry is a span with the option text, followed by alias:'op' plus one
            // digit and an action that calls MostrarVentana with two quoted arguments. The second
            // argument is the URL. opcion goes into the pattern unescaped. The default empty
            // filtro takes the first entry, and First throws when no entry's URL contains filtro.
            return Regex.Matches(html, ">" + opcion + @"</span>"",alias:'op\d',action:function\(\)\{MostrarVentana\('[^']*','([^']*)'")
                .Cast<Match>().Select(m => m.Groups[1].Value).First(u => u.Contains(filtro));
        }

        /// <summary>Fila (tr) del grid que contiene el texto.</summary>
        static string Fila(string html, string texto, string grid)
        {
            // Cuts the page at the first element id ending in grid_grdRegistros, splits it at
            // every "<tr" and returns the first piece containing texto. That piece runs from just
            // after the row's "<tr" up to the next row. A grid id that is not found makes
            // Substring throw.
            return html.Substring(html.IndexOf(grid + "_grdRegistros")).Split(new[] { "<tr" }, StringSplitOptions.None).First(f => f.Contains(texto));
        }

        /// <summary>
        /// Fields of one tipo_gral, sorted by orden and then nombre, so the tests can compare them
        /// with fixed arrays in that order.
        /// </summary>
        static List<Cat_campo_tecnico> Campos(int tipo)
        {
            var c = new ControlBase<Cat_campo_tecnico>();
            c.ObtenerListado(new Cat_campo_tecnico { id_tipo_gral = tipo });
            return c.Lista.OrderBy(x => x.orden).ThenBy(x => x.nombre).ToList();
        }

        [Theory]
        [InlineData("Ver tipos de datos", "nombre_tipo")]
        [InlineData("Ver tipos de filtros", "nombre", "operacion", "=")]
        [InlineData("Ver tipos de operaciones", "nombre")]
        public void Catalogo_agrega_edita_y_elimina_en_su_pantalla(string opcion, string campo, params string[] otros)
        {
            // Only the URL comes from this first Navegador; the edits below are all made through
            // n.
            string nombre = Unico(), url = Enlace(new Navegador().Get(Basico), opcion);
            var n = new Navegador();
            // otros are extra field/value pairs appended after campo and nombre. For the filter
            // catalog this gives {"nombre", "Prueba…", "operacion", "="}.
            Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(Get(n, url), "dlTipoDatos"), new[] { campo, nombre }.Concat(otros).ToArray()));
            string html = Get(n, url);
            // This time the row is passed to UrlEditor, and the next assertion expects the renamed
            // value, so this save edits the row instead of adding one.
            Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlTipoDatos", Fila(html, nombre, "dlTipoDatos")), campo, nombre + "b"));
            Assert.Contains(nombre + "b", Get(n, url));
            // n.Html is the page from the Get on the line above. Because nombre is a prefix of
            // nombre+"b", DoesNotContain(nombre) also proves that the renamed row is gone.
            Assert.DoesNotContain(nombre, n.Pulsar(Fila(n.Html, nombre, "dlTipoDatos"), "Delete"));
        }

        [Fact]
        public void Editores_se_editan_y_eliminan_pero_no_se_agregan()
        {
            string nombre = Unico();
            var editores = new ControlBase<Cat_editor>();
            // The row is inserted directly because the page does not allow adding one: its
            // btnNuevo is asserted to be disabled.
            editores.Insertar(new Cat_editor { nombre = nombre, editor = "System.Web.UI.WebControls.TextBox", propiedad_valor = "Text" });
            try
            {
                var n = new Navegador();
                string url = Enlace(n.Get(Basico), "ver editores"), html = Get(n, url);
                Assert.Contains("Delta_editoresWeb.Editors.CargadorImagen", html);
                Assert.Matches("btnNuevo\"[^>]*disabled", html);
                Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlEditores", Fila(html, nombre, "dlEditores")), "propiedad_valor", "Texto"));
                Assert.Contains("<td>Texto</td>", Get(n, url));
                Assert.DoesNotContain(nombre, n.Pulsar(Fila(n.Html, nombre, "dlEditores"), "Delete"));
            }
            finally { editores.Eliminar(new Cat_editor { id_editor = editores.Dato.id_editor }); }
        }

        [Fact]
        public void Nombre_con_menor_que_se_muestra_como_texto_en_la_columna_de_enlace()
        {
            // The " <fijo>" suffix contains < and >, so the link column must HTML-encode the name
            // for the expected text to appear.
            string nombre = Unico() + " <fijo>";
            var editores = new ControlBase<Cat_editor>();
            editores.Insertar(new Cat_editor { nombre = nombre, editor = "System.Web.UI.WebControls.TextBox", propiedad_valor = "Text" });
            var tipos = new ControlBase<Cat_tipo_columna>();
            // This type row points at the new editor, so the editor's name is shown in the "Ver
            // tipos de datos" grid. For that reason the type is removed first in finally.
            tipos.Insertar(new Cat_tipo_columna { nombre_tipo = Unico(), tipo_codigo = "System.String", id_editor = editores.Dato.id_editor });
            try
            {
                var n = new Navegador();
                // Uses n.Get and not Get: decoding the page would turn &lt; back into < and hide
                // whether the name was encoded.
                Assert.Contains("class='Enlace'>" + WebUtility.HtmlEncode(nombre) + "</span>", n.Get(Enlace(n.Get(Basico), "Ver tipos de datos")));
            }
            finally
            {
                tipos.Eliminar(new Cat_tipo_columna { id_tipo_columna = tipos.Dato.id_tipo_columna });
                editores.Eliminar(new Cat_editor { id_editor = editores.Dato.id_editor });
            }
        }

        [Fact]
        public void Valor_multilinea_queda_igual_al_editar_dos_veces_otro_campo()
        {
            // The two leading spaces in regex must survive two edits of nombre_tipo untouched.
            string nombre = Unico(), regex = "  ^[A-Z]+$";
            var tipos = new ControlBase<Cat_tipo_columna>();
            tipos.Insertar(new Cat_tipo_columna { nombre_tipo = nombre, tipo_codigo = "System.String", regex_validacion = regex });
            short id = tipos.Dato.id_tipo_columna;
            try
            {
                var n = new Navegador();
                string url = Enlace(n.Get(Basico), "Ver tipos de datos");
                for (int i = 0; i < 2; i++)
                {
                    string html = Get(n, url);
                    // Arguments are evaluated left to right, so Fila finds the row by the old name
                    // before += renames it. Prueba1a2b3c4d becomes Prueba1a2b3c4d0, then
                    // Prueba1a2b3c4d01, which is the name 418 expects.
                    Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlTipoDatos", Fila(html, nombre, "dlTipoDatos")), "nombre_tipo", nombre += i));
                }
                tipos.Obtener(new Cat_tipo_columna { id_tipo_columna = id });
                Assert.Equal(new[] { nombre, regex }, new[] { tipos.Dato.nombre_tipo, tipos.Dato.regex_validacion });
            }
            finally { tipos.Eliminar(new Cat_tipo_columna { id_tipo_columna = id }); }
        }

        [Fact]
        public void CamposTabla_importa_las_columnas_de_la_entidad_y_administra_campos_operaciones_y_tipo()
        {
            // The test picks id_tipo_gral itself, from 1000 to 29999, and passes it to Insertar.
            int id = new Random().Next(1000, 30000);
            string nombre = Unico();
            var tipos = new ControlBase<Cat_tipo_gral>();
            tipos.Insertar(new Cat_tipo_gral { id_tipo_gral = id, nombre = nombre, tabla = "cat_departamento", tipoEntidad = "SitioRenlaTec.Entidades.cat_departamento" });
            var columnas = new ControlBase<Cat_tipo_columna>();
            try
            {
                var n = new Navegador();
                string html = n.Pulsar(Fila(Get(n, Enlace(n.Get(Basico), "Ver tipos configurados")), nombre, "dlTipoDatos"), "Select");
                // Clicks the import button by posting its generated name with its caption as the
                // value.
                html = WebUtility.HtmlDecode(n.PostBack("", "", new Dictionary<string, string> { { Nombre(html, "btnImportar"), "Importar columnas tabla" } }));

                // Campo, tipo de columna y editor por propiedad con AttPropiedad; el procedimiento no repite nombres.
                List<Cat_campo_tecnico> campos = Campos(id);
                Assert.Equal(new[] { "id_departamento", "nombre", "siglas" }, campos.Select(c => c.nombre));
                Assert.Equal(new[] { "Clave", "Nombre", "Siglas" }, campos.Select(c => c.titulo));
                // campos[2] is siglas after the sort by orden and nombre.
                columnas.Obtener(new Cat_tipo_columna { id_tipo_columna = campos[2].id_tipo_columna });
                Assert.Equal(new[] { "siglas_cat_departamento", "System.String", "VARCHAR(5)" }, new[] { columnas.Dato.nombre_tipo, columnas.Dato.tipo_codigo, columnas.Dato.tipo_bd });
                Assert.Contains("siglas_cat_departamento", html);

                // Campo nuevo (con la lista de filtros y su registro vacío), su edición y su baja; una operación del tipo.
                Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlColumnasTipo"), "nombre", "extra", "titulo", "Extra", "id_cat_filtro_campo", "2"));
                Assert.Equal((short?)2, Campos(id).Single(c => c.nombre == "extra").id_cat_filtro_campo);
                html = WebUtility.HtmlDecode(n.PostBack(Nombre(html, "dlColumnasTipo\\$btnNuevo"), ""));
                Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlColumnasTipo", Fila(html, ">extra<", "dlColumnasTipo")), "titulo", "Extra 2"));
                Assert.Equal("Extra 2", Campos(id).Single(c => c.nombre == "extra").titulo);
                // After the delete, only the three imported fields remain, as the next line
                // checks.
                n.Pulsar(Fila(html, ">extra<", "dlColumnasTipo"), "Delete");
                Assert.Equal(3, Campos(id).Count);
                Assert.Contains("CerrarVentana(true)", Navegador.GuardarEditor(Navegador.UrlEditor(html, "dlOperaciones"), "id_operacion", "5"));
                var ops = new ControlBase<Operaciones_tipo>();
                ops.ObtenerListado(new Operaciones_tipo { id_tipo_gral = (short)id });
                Assert.Equal(5, (int)ops.Lista.Single().id_operacion);

                // La baja del tipo se lleva sus campos.
                n.Pulsar(Fila(Get(n, Enlace(n.Get(Basico), "Ver tipos configurados")), nombre, "dlTipoDatos"), "Delete");
                Assert.Empty(Campos(id));
            }
            finally
            {
                // The type may already be gone after 459. The import created one column type per
                // column, each named with the suffix _cat_departamento (see 442), and each is
                // removed here along with its editor.
                tipos.Eliminar(new Cat_tipo_gral { id_tipo_gral = id });
                columnas.ObtenerListado(new Cat_tipo_columna());
                foreach (Cat_tipo_columna c in columnas.Lista.Where(c => (c.nombre_tipo ?? "").EndsWith("_cat_departamento")).ToList())
                {
                    new ControlBase<Cat_editor>().Eliminar(new Cat_editor { id_editor = c.id_editor });
                    new ControlBase<Cat_tipo_columna>().Eliminar(c);
                }
            }
        }

        [Fact]
        public void Sitio009_lista_las_reglas_con_sus_campos_configurados_y_al_elegir_una_sus_zonas()
        {
            var n = new Navegador();
            string html = Get(n, Prueba009);
            Assert.DoesNotContain("No se logro", html);
            // The rules grid shows its configured fields as headers: Tabla, Campo, Mínimo.
            Assert.Matches("<th scope=\"col\">Tabla</th><th scope=\"col\">Campo</th><th scope=\"col\">Mínimo</th>", html);
            Assert.Contains("La persona debe ser mayor de edad", html);
            Assert.DoesNotContain("alt=\"Delete\"", html);
            // Zones are not listed until a rule is selected; after selecting the compra_detalle
            // rule, Zona Occidente appears.
            Assert.DoesNotContain("Zona Norte", html);
            Assert.Contains("Zona Occidente", n.Pulsar(Fila(html, "compra_detalle", "dlCampos"), "Select"));
        }

        [Fact]
        public void Importar_columnas_de_la_tabla_da_los_campos_del_grid_de_zonas_del_009()
        {
            const int zonas = 21; // db/03_prueba009.sql
            var n = new Navegador();
            string html = Get(n, Enlace(n.Get(Prueba009), "Configurar campos", "cat_zonas"));
            html = n.Pulsar(Fila(html, "cat_zonas", "dlTipoDatos"), "Select");
            // Each delete works on the page the previous one returned. The empty check that
            // follows means cat_zonas must start with exactly two fields.
            for (int i = 0; i < 2; i++)
                html = n.Pulsar(Fila(html, "alt=\"Delete\"", "dlColumnasTipo"), "Delete");
            Assert.Empty(Campos(zonas));
            n.PostBack("", "", new Dictionary<string, string> { { Nombre(html, "btnImportar"), "Importar columnas tabla" } });

            // Como los escribe DG_Cat_campo_tecnico_ImportarTabla (el de la base): uno por columna de cat_zonas.
            List<Cat_campo_tecnico> campos = Campos(zonas);
            Assert.Equal(new[] { "tec_id_zona", "tec_descripcion_zona" }, campos.Select(c => c.nombre));
            Assert.Equal(new[] { "tec_id_zona", "tec_descripcion_zona" }, campos.Select(c => c.titulo));
            Assert.Equal(new short[] { 2, 1 }, campos.Select(c => c.id_tipo_columna));
            Assert.Equal(new short[] { 0, 100 }, campos.Select(c => c.tamanio));
            Assert.Equal(new[] { true, false }, campos.Select(c => c.requerido));

            html = Get(n, Prueba009);
            html = n.Pulsar(Fila(html, "cat_persona", "dlCampos"), "Select");
            // (?s) lets . cross line breaks, so Zona Sur may appear anywhere after the imported
            // headers.
            Assert.Matches("(?s)<th scope=\"col\">tec_id_zona</th><th scope=\"col\">tec_descripcion_zona</th>.*Zona Sur", html);
        }
    }
}
