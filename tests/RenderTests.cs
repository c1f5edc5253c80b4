using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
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
        [AttPropiedad("Clave", false, false, false, true, TIPO_EDITOR.Oculto, null, 3)]
        public int clave { get; set; }
        [AttPropiedad("Nombre", true, false, true, true, TIPO_EDITOR.TEXBOX, null, 2)]
        [AttEditor("Pruebas", "Pruebas.EditorMayusculas", null, null, null)]
        public string nombre { get; set; }
        [AttPropiedad("Existencia", true, false, false, true, TIPO_EDITOR.TEXBOX, null, 1)]
        [AttEditor(null, null, null, null, null, "{0:N0}")]
        public int existencia { get; set; }
    }

    /// <summary>Editor con los eventos que TablaUI llama antes y después de pasar su valor a la entidad.</summary>
    public class EditorMayusculas : TextBox
    {
        public object Visto;
        public void GuardandoDatoControlAntes(Control control, object entidad) { Text = Text.ToUpper(); }
        public void GuardandoDatoControl(Control control, object entidad) { Visto = ((TipoBase)entidad).ObtenerValor("nombre"); }
    }

    /// <summary>Grid (FormatoGrid), edición (TablaUI), permisos por Tag y fechas de tablas dinámicas.</summary>
    public class RenderTests
    {
        static string[] Encabezados(GridView g) { return g.Columns.Cast<DataControlField>().Select(c => c.HeaderText).ToArray(); }

        [Fact]
        public void FormatoGrid_toma_columnas_orden_paginado_y_botones_de_la_entidad_o_de_la_configuracion()
        {
            var grid = new GridView();
            var formato = new FormatoGrid();
            formato.AplicarFormatoGrid(new Page(), typeof(Delta_grid), typeof(Articulo), grid, "clave", null, false, null, true);
            Assert.Equal(new[] { "", "Existencia", "Nombre" }, Encabezados(grid));
            var botones = (CommandField)grid.Columns[0];
            Assert.False(botones.ShowEditButton);   // sin permiso
            Assert.True(botones.ShowDeleteButton);
            Assert.False(botones.ShowSelectButton); // sin la operación
            Assert.Equal("{0:N0}", ((BoundField)grid.Columns[1]).DataFormatString);
            Assert.Equal(new[] { "clave" }, grid.DataKeyNames);

            // Con configuración web: sus llaves, su paginado y sus operaciones reemplazan las dadas; sus campos se agregan.
            var config = new Cat_tipo_gral { configuracion_web = true, registros_por_pag = 3, llaves_tabla = "id",
                operaciones = new List<Operaciones_tipo> { new Operaciones_tipo { id_operacion = 5 } },
                campos = new List<Cat_campo_tecnico> { new Cat_campo_tecnico { nombre = "extra", titulo = "Extra", mostrar_tabla = true, orden = 5 } } };
            formato.AplicarFormatoGrid(new Page(), typeof(Delta_grid), typeof(Articulo), grid, "clave", config, null, null, null, TIPO_OPERACION_GRID.ELIMINAR);
            Assert.Equal(new[] { "", "Existencia", "Nombre", "Extra" }, Encabezados(grid));
            botones = (CommandField)grid.Columns[0];
            Assert.True(botones.ShowSelectButton);
            Assert.False(botones.ShowDeleteButton);
            Assert.Equal(new[] { "id" }, grid.DataKeyNames);
            Assert.Equal(3, grid.PageSize);
        }

        [Fact]
        public void TablaUI_crea_los_editores_en_orden_y_devuelve_lo_capturado_con_los_eventos_del_editor()
        {
            var tabla = new TablaUI { contenedor = "c", tipo = typeof(Articulo) };
            var tb = new Table();
            tabla.CrearPanelCaptura(tb, new Page());
            Func<string, Control> control = n => tb.Rows.Cast<TableRow>().SelectMany(r => r.Cells.Cast<TableCell>())
                .SelectMany(c => c.Controls.Cast<Control>()).Single(x => x.ID == "c|wcontrol|" + n);
            Assert.Equal(new[] { "tb_existencia", "tb_nombre", null }, tb.Rows.Cast<TableRow>().Select(r => r.ID));
            Assert.Same(tb.Rows[2], control("clave").Parent.Parent); // el oculto va a la última fila

            tabla.RellenarTabla(tb, new Articulo { clave = 4, nombre = "uno", existencia = 1200 });
            Assert.Equal(string.Format("{0:N0}", 1200), ((TextBox)control("existencia")).Text);
            var editor = (EditorMayusculas)control("nombre");
            Assert.Equal("uno", editor.Text);
            editor.Text = "dos";
            ((TextBox)control("existencia")).Text = "12";

            dynamic leido = new Articulo();
            tabla.RellenarEntidad(tb, ref leido);
            Assert.Equal(4, leido.clave);
            Assert.Equal("DOS", leido.nombre);
            Assert.Equal(12, leido.existencia);
            Assert.Equal("DOS", editor.Visto);
        }

        /// <summary>Página que corre una acción en su Load, con el contexto de ProcessRequest.</summary>
        class Anfitrion : Page
        {
            public Action<Page> Carga;
            protected override void OnLoad(EventArgs e) { base.OnLoad(e); Carga(this); }
        }

        class Editores : FrmListaEditores
        {
            public void Cargar(Page p) { Page = p; Page_Load(this, EventArgs.Empty); }
        }

        [Fact]
        public void Permiso_apagado_en_el_Tag_del_grid_hace_que_la_pantalla_de_administracion_se_niegue()
        {
            var salida = new StringWriter();
            string tag = HttpUtility.UrlEncode(Utilerias.Encriptar("Render", new[] { "CHANGE_ME_KEY_16", "CHANGE_ME_IV_15" }));
            var ctx = new HttpContext(new HttpRequest("", "http://127.0.0.1/", "tag=" + tag), new HttpResponse(salida));
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            bool render = true, general = false;
            new Anfitrion { Carga = p =>
            {
                new Delta_grid { Tag = "Render" }.AsignarEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_PERMISO_PAGINA, false, p);
                render = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_PERMISO_PAGINA, p, "Render");
                general = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_PERMISO_PAGINA, p);
                new Editores().Cargar(p);
            } }.ProcessRequest(ctx);
            Assert.Contains("No tiene permiso para acceder a esta pagina", salida.ToString());
            Assert.False(render);
            Assert.True(general);
        }

        [Fact]
        public void Fecha_escrita_en_una_fila_de_tabla_dinamica_se_lee_igual()
        {
            var config = new Cat_tipo_gral { campos = new List<Cat_campo_tecnico> {
                new Cat_campo_tecnico { nombre = "fecha", es_dinamico = true, tipo = new Cat_tipo_columna { tipo_codigo = "System.DateTime" } } } };
            CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
            try
            {
                var fila = new ItemGral();
                fila.FijarConfiguracionDinamica(config);
                fila.FijarValor("fecha", "01/05/2024");
                var leida = new ItemGral { campos_user = fila.campos_user };
                leida.FijarConfiguracionDinamica(config);
                Assert.Equal(new DateTime(2024, 5, 1), leida.ObtenerValor("fecha"));
            }
            finally { Thread.CurrentThread.CurrentCulture = cultura; }
        }
    }
}
