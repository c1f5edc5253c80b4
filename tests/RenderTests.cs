/*
 * These tests run the Delta rendering classes directly. FormatoGrid builds GridView columns,
 * TablaUI builds and reads back a capture table, grid permission status is kept per Tag, and
 * ItemGral round-trips a date. Three tests hand a static method to Ajuste.EnOtroDominio along with
 * "vdefEstatus" and "true". Each such method stores its textual outcome under "resultado" in
 * AppDomain data, and that string is what the test compares. Articulo, Envio and EditorMayusculas
 * are the fixtures whose attributes drive the renderers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_entidad.Atributos;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Delta_webControl.Admin;
using Delta_webControl.DynamicData;
using Delta_webrender;
using Delta_webrender.Dynamic;
using Fenvimex.Clases;
using Xunit;
using static Fenvimex.Estaticos.Enumerados;

namespace Pruebas
{
    /// <summary>Entidad con atributos de grid y edición, sin tabla.</summary>
    [AttEntidad("articulo", "clave", false, 7, true, true, TIPO_OPERACION_GRID.ACTUALIZAR, TIPO_OPERACION_GRID.ELIMINAR)]
    public class Articulo : TipoBase
    {
        /// <summary>
        /// The hidden clave has Orden 3 and is absent from the grid columns. In the capture table
        /// it lands in the last row, which has a null ID.
        /// </summary>
        [AttPropiedad("Clave", false, false, false, true, TIPO_EDITOR.Oculto, null, 3)]
        public int clave { get; set; }
        /// <summary>
        /// AttEditor names the Pruebas.EditorMayusculas type. TablaUI therefore creates that
        /// TextBox subclass for nombre, as the test's cast requires.
        /// </summary>
        [AttPropiedad("Nombre", true, false, true, true, TIPO_EDITOR.TEXBOX, null, 2)]
        [AttEditor("Pruebas", "Pruebas.EditorMayusculas", null, null, null)]
        public string nombre { get; set; }
        /// <summary>
        /// With Orden 1, existencia comes first in both the grid and the capture table. "{0:N0}"
        /// shows 1200 with a group separator.
        /// </summary>
        [AttPropiedad("Existencia", true, false, false, true, TIPO_EDITOR.TEXBOX, null, 1)]
        [AttEditor(null, null, null, null, null, "{0:N0}")]
        public int existencia { get; set; }
    }

    /// <summary>Entidad con un campo requerido que depende de otro (queda en un UpdatePanel).</summary>
    public class Envio : TipoBase
    {
        [AttPropiedad("Origen", true, false, false, true, TIPO_EDITOR.TEXBOX, null, 1)]
        public string origen { get; set; }
        /// <summary>
        /// Because destino depends on origen's TextChanged, its editor sits inside an UpdatePanel.
        /// The required validator must still target the editor itself.
        /// </summary>
        [AttPropiedad(Etiqueta = "Destino", Requerida = true, EsVisible = true, ConfiguracionEspecial = "origen|TextChanged", Orden = 2)]
        public string destino { get; set; }
    }

    /// <summary>Editor con los eventos que TablaUI llama antes y después de la captura.</summary>
    public class EditorMayusculas : TextBox
    {
        /// <summary>
        /// Visto holds the entity's nombre when GuardandoDatoControl runs. The test expects "DOS",
        /// which shows that the uppercasing in GuardandoDatoControlAntes reached the entity before
        /// this call.
        /// </summary>
        public object Visto;
        public void GuardandoDatoControlAntes(Control control, object entidad) { Text = Text.ToUpper(); }
        public void GuardandoDatoControl(Control control, object entidad) { Visto = ((TipoBase)entidad).ObtenerValor("nombre"); }
    }

    /// <summary>Grid (FormatoGrid), edición (TablaUI), permisos por Tag y fechas de tablas dinámicas.</summary>
    public class RenderTests
    {
        /// <summary>
        /// The signature lists each column's header plus its format string, joined by "|". It then
        /// adds the edit, delete and select flags of the first column, the key names and the page
        /// size. The first column is the CommandField with an empty header, so the signature starts
        /// with "|".
        /// </summary>
        static string Describir(GridView g)
        {
            var b = (CommandField)g.Columns[0];
            return string.Join("|", g.Columns.Cast<DataControlField>().Select(c => c.HeaderText + (c as BoundField)?.DataFormatString))
                + " " + b.ShowEditButton + b.ShowDeleteButton + b.ShowSelectButton + " " + string.Join(",", g.DataKeyNames) + " " + g.PageSize;
        }

        static void Formato()
        {
            var grid = new GridView();
            var formato = new FormatoGrid();
            // This first pass uses only the entity attributes. The expected result is edit hidden,
            // delete shown, select hidden, key "clave" and page size 7.
            formato.AplicarFormatoGrid(new Page(), typeof(Delta_grid), typeof(Articulo), grid, "clave", null, false, null, true);
            string entidad = Describir(grid);
            var config = new Cat_tipo_gral { configuracion_web = true, registros_por_pag = 3, llaves_tabla = "id",
                operaciones = new List<Operaciones_tipo> { new Operaciones_tipo { id_operacion = 5 } },
                campos = new List<Cat_campo_tecnico> { new Cat_campo_tecnico { nombre = "extra", titulo = "Extra", mostrar_tabla = true, orden = 5 } } };
            // The same grid is formatted again, this time with a web configuration. Its columns
            // are expected to appear once plus Extra, so the column list is rebuilt rather than
            // appended. The keys become "id", the page size becomes 3 and only select is shown.
            formato.AplicarFormatoGrid(new Page(), typeof(Delta_grid), typeof(Articulo), grid, "clave", config, null, null, null, TIPO_OPERACION_GRID.ELIMINAR);
            AppDomain.CurrentDomain.SetData("resultado", entidad + " / " + Describir(grid));
        }

        /// <summary>
        /// Columnas, botones, llaves y página: edición sin permiso, selección sin la operación; la configuración web reemplaza
        /// llaves, página y operaciones, y agrega sus campos. (Page en otro dominio: System.Web deja a este sin appSettings.)
        /// </summary>
        [Fact]
        public void FormatoGrid_toma_columnas_orden_paginado_y_botones_de_la_entidad_o_de_la_configuracion()
        {
            Assert.Equal("|Existencia{0:N0}|Nombre FalseTrueFalse clave 7 / |Existencia{0:N0}|Nombre|Extra FalseFalseTrue id 3",
                Ajuste.EnOtroDominio("vdefEstatus", "true", Formato));
        }

        [Fact]
        public void TablaUI_crea_los_editores_en_orden_y_devuelve_lo_capturado_con_los_eventos_del_editor()
        {
            // The contenedor "c" prefixes every editor ID, giving "c|wcontrol|" followed by the
            // property name.
            var tabla = new TablaUI { contenedor = "c", tipo = typeof(Articulo) };
            var tb = new Table();
            tabla.CrearPanelCaptura(tb, null);
            // The lookup searches every cell of every row. Single fails if an editor is missing or
            // duplicated.
            Func<string, Control> control = n => tb.Rows.Cast<TableRow>().SelectMany(r => r.Cells.Cast<TableCell>())
                .SelectMany(c => c.Controls.Cast<Control>()).Single(x => x.ID == "c|wcontrol|" + n);
            // Rows follow Orden and are named "tb_" plus the property name.
            Assert.Equal(new[] { "tb_existencia", "tb_nombre", null }, tb.Rows.Cast<TableRow>().Select(r => r.ID));
            Assert.Same(tb.Rows[2], control("clave").Parent.Parent); // el oculto va a la última fila

            // RellenarTabla writes the entity's values into the editors and applies the AttEditor
            // format.
            tabla.RellenarTabla(tb, new Articulo { clave = 4, nombre = "uno", existencia = 1200 });
            Assert.Equal(string.Format("{0:N0}", 1200), ((TextBox)control("existencia")).Text);
            var editor = (EditorMayusculas)control("nombre");
            Assert.Equal("uno", editor.Text);
            editor.Text = "dos";
            ((TextBox)control("existencia")).Text = "12";

            dynamic leido = new Articulo();
            // The expected "4 DOS 12 DOS" means three things. clave is kept from the hidden
            // editor, nombre is uppercased before saving, and the text "12" is read back into the
            // int existencia.
            tabla.RellenarEntidad(tb, ref leido);
            Assert.Equal("4 DOS 12 DOS", leido.clave + " " + leido.nombre + " " + leido.existencia + " " + editor.Visto);
        }

        static void Requerido()
        {
            var pagina = new Page();
            var tb = new Table();
            // The table is placed in the page first, so the search for the validator can start
            // from the page root.
            pagina.Controls.Add(tb);
            new TablaUI { contenedor = "c", tipo = typeof(Envio) }.CrearPanelCaptura(tb, pagina);
            Func<Control, IEnumerable<Control>> todos = null;
            todos = c => c.Controls.Cast<Control>().SelectMany(h => new[] { h }.Concat(todos(h)));
            var validador = todos(pagina).OfType<RequiredFieldValidator>().Single();
            // destino was never filled, so validation gives False on the editor ID.
            validador.Validate();
            AppDomain.CurrentDomain.SetData("resultado", validador.ControlToValidate + " " + validador.IsValid);
        }

        [Fact]
        public void Campo_requerido_con_dependencia_valida_su_editor_y_no_el_UpdatePanel()
        {
            Assert.Equal("c|wcontrol|destino False", Ajuste.EnOtroDominio("vdefEstatus", "true", Requerido));
        }

        /// <summary>Página que corre una acción en su Load, con el contexto de ProcessRequest.</summary>
        class Anfitrion : Page
        {
            public Action<Page> Carga;
            /// <summary>
            /// Carga runs after the base Load, inside ProcessRequest. This lets the action use the
            /// request and session of the context it was given.
            /// </summary>
            protected override void OnLoad(EventArgs e) { base.OnLoad(e); Carga(this); }
        }

        class Editores : FrmListaEditores
        {
            /// <summary>
            /// Setting Page and calling Page_Load directly runs the admin screen against the host
            /// page's request. It does not go through a lifecycle of its own.
            /// </summary>
            public void Cargar(Page p) { Page = p; Page_Load(this, EventArgs.Empty); }
        }

        const PERMISOS_GLOBALES Permiso = PERMISOS_GLOBALES.LISTA_EDITORES_PERMISO_PAGINA;

        static void Negar()
        {
            var salida = new StringWriter();
            // The tag query value is "Render", encrypted with the given key pair and URL-encoded.
            string tag = HttpUtility.UrlEncode(Utilerias.Encriptar("Render", new[] { "CHANGE_ME_KEY_16", "CHANGE_ME_IV_15" }));
            var ctx = new HttpContext(new HttpRequest("", "http://127.0.0.1/", "tag=" + tag), new HttpResponse(salida));
            // The session container is attached so that Session is available to the page during
            // the request.
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            new Anfitrion { Carga = p =>
            {
                // The permission is switched off only for a grid whose Tag is "Render".
                new Delta_grid { Tag = "Render" }.AsignarEstatusGlobales(Permiso, false, p);
                salida.Write(Delta_grid.ObtenerEstatusGlobales(Permiso, p, "Render") + " "
                    + Delta_grid.ObtenerEstatusGlobales(Permiso, p) + " ");
                // The admin screen writes its refusal into the same writer, after the two
                // statuses.
                new Editores().Cargar(p);
            } }.ProcessRequest(ctx);
            AppDomain.CurrentDomain.SetData("resultado", salida.ToString());
        }

        [Fact]
        public void Permiso_apagado_en_el_Tag_del_grid_hace_que_la_pantalla_de_administracion_se_niegue()
        {
            string salida = Ajuste.EnOtroDominio("vdefEstatus", "true", Negar);
            Assert.StartsWith("False True ", salida); // su Tag; GENERAL toma vdefEstatus
            Assert.Contains("No tiene permiso para acceder a esta pagina", salida);
        }

        [Fact]
        public void Fecha_escrita_en_una_fila_de_tabla_dinamica_se_lee_igual()
        {
            // Only "fecha" is dynamic, and it has the type System.DateTime.
            var config = new Cat_tipo_gral { campos = new List<Cat_campo_tecnico> {
                new Cat_campo_tecnico { nombre = "fecha", es_dinamico = true, tipo = new Cat_tipo_columna { tipo_codigo = "System.DateTime" } } } };
            CultureInfo cultura = CultureInfo.CurrentCulture;
            // es-MX reads "01/05/2024" day first, so the expected date is 1 May 2024. The culture
            // is restored in finally.
            CultureInfo.CurrentCulture = new CultureInfo("es-MX");
            try
            {
                var fila = new ItemGral();
                fila.FijarConfiguracionDinamica(config);
                fila.FijarValor("fecha", "01/05/2024");
                // The second item shares only campos_user. This checks that whatever text was
                // stored reads back as the same date.
                var leida = new ItemGral { campos_user = fila.campos_user };
                leida.FijarConfiguracionDinamica(config);
                Assert.Equal(new DateTime(2024, 5, 1), leida.ObtenerValor("fecha"));
            }
            finally { CultureInfo.CurrentCulture = cultura; }
        }
    }
}
