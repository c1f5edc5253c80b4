/*
 * Drives the running site 010 through Navegador and checks the effects in the database through
 * ControlBase. The pages covered are the dynamic grid, its filter, Excel export and import, user
 * fields, virtual columns, dependent lists, permissions and the button styles. Each test creates
 * people whose nombre and apellidos are a fresh random marker, finds them again by apellidos, and
 * removes them in finally. Page fields are found by regular expressions over the returned HTML,
 * and V builds the form values to post back. Workbooks are built or edited with OfficeOpenXml
 * before they are uploaded. The "Sitio" collection keeps these tests from running in parallel with
 * other tests in the same xUnit collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Delta_control.Base;
using Delta_entidad.Atributos;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Delta_webControl.DynamicData;
using Fenvimex.Clases;
using OfficeOpenXml;
using Xunit;
using static Fenvimex.Estaticos.Enumerados;

namespace Pruebas
{
    /// <summary>cat_persona por ControlBase, como las entidades del sitio, para preparar y revisar filas.</summary>
    [AttEntidad("cat_persona", "id_persona", false)]
    public class Persona : TipoBase
    {
        /// <summary>
        /// id_persona is the entity key and takes part in consult, edit and delete queries. The
        /// other attributed properties only take part in consults.
        /// </summary>
        [AttrParametro(SqlDbType.Int, 10, null, ParameterDirection.Input, TIPO_QUERY.Consulta, TIPO_QUERY.Editar, TIPO_QUERY.Eliminar)]
        public int id_persona { get; set; }
        [AttrParametro(SqlDbType.VarChar, 50, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
        public string nombre { get; set; }
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
        public string apellidos { get; set; }
        [AttrParametro(SqlDbType.DateTime, 23, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
        public DateTime? fecha_nacimiento { get; set; }
        /// <summary>
        /// edad has no AttrParametro. The tests still read it back after an Excel import.
        /// </summary>
        public byte? edad { get; set; }
    }

    /// <summary>devoluciones por ControlBase, para revisar y borrar la fila que guarda el editor.</summary>
    [AttEntidad("devoluciones", "id_compra,producto", false)]
    public class Devolucion : TipoBase
    {
        /// <summary>
        /// The entity key is the pair id_compra,producto. Deleting by that pair removes only the
        /// row the dependent-list test saved.
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt, 5, null, ParameterDirection.Input, TIPO_QUERY.DELETE, TIPO_QUERY.Eliminar)]
        public short id_compra { get; set; }
        [AttrParametro(SqlDbType.VarChar, 50, null, ParameterDirection.Input, TIPO_QUERY.Eliminar)]
        public string producto { get; set; }
    }

    /// <summary>
    /// Filtro, Excel, importación, campos de usuario, columnas virtuales, listas dependientes, permisos y editores de 003 por el
    /// sitio 010 en marcha; las personas que crean (apellidos únicos) se borran al final.
    /// </summary>
    [Collection("Sitio")]
    public class GridDatosTests
    {
        /// <summary>
        /// Grid is the server-side name prefix of the grid control. A filter input's name is
        /// CampoFiltro plus the field name, for example CampoFiltro + "nombre".
        /// </summary>
        const string Dinamico = Navegador.Sitio010 + "Ejemplos/GridDinamico.aspx", Filtro = Navegador.Sitio010 + "Ejemplos/GrdFiltro.aspx",
            Grid = "ctl00$ContentPlaceHolder1$dlPersonas$", CampoFiltro = Grid + "dlPersonas|wfiltro|", Aplicar = Grid + "dlPersonas_btnAplicarFiltro";

        /// <summary>
        /// Pairs consecutive arguments into name/value entries. V("a","1","b","2") gives {a:"1",
        /// b:"2"}. With an odd count the last argument is dropped by the integer division, and a
        /// repeated name throws from ToDictionary.
        /// </summary>
        static Dictionary<string, string> V(params string[] p) { return Enumerable.Range(0, p.Length / 2).ToDictionary(i => p[2 * i], i => p[2 * i + 1]); }
        static string Texto(string html) { return WebUtility.HtmlDecode(html); }
        /// <summary>
        /// Returns the name attribute of the first input or select tag whose markup matches the
        /// pattern. First throws if no tag matches.
        /// </summary>
        static string Nombre(string html, string patron)
        {
            return Navegador.Atributo(Regex.Matches(html, "<(input|select)\\b[^>]*>").Cast<Match>().First(m => Regex.IsMatch(m.Value, patron)).Value, "name");
        }
        /// <summary>
        /// Returns checkbox names in page order. It only finds tags where type="checkbox" comes
        /// directly before name.
        /// </summary>
        static string[] Casillas(string html) { return Regex.Matches(html, "type=\"checkbox\" name=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); }
        /// <summary>
        /// Loads the whole person list and filters it in memory, because ObtenerListado is given an
        /// empty Persona.
        /// </summary>
        static Persona[] Personas(string apellidos)
        {
            var control = new ControlBase<Persona>();
            control.ObtenerListado(new Persona());
            return control.Lista.Where(p => p.apellidos == apellidos).ToArray();
        }
        /// <summary>
        /// The marker is 10 hex characters from a new GUID, stored as both nombre and apellidos so
        /// the row can be found again. The fixed birth date is asserted after an editor save
        /// further down.
        /// </summary>
        static string Nueva()
        {
            string marca = "p" + Guid.NewGuid().ToString("N").Substring(0, 10);
            new ControlBase<Persona>().Insertar(new Persona { nombre = marca, apellidos = marca, fecha_nacimiento = new DateTime(1990, 4, 14) });
            return marca;
        }
        static void Borrar(string apellidos) { foreach (Persona p in Personas(apellidos)) new ControlBase<Persona>().Eliminar(p); }
        /// <summary>
        /// Finds the highest Page$N number in the pager and posts back to that page. The editor
        /// tests look for newly inserted people there.
        /// </summary>
        static void UltimaPagina(Navegador n)
        {
            n.Get(Dinamico);
            n.PostBack(Grid + "grdRegistros", "Page$" + Regex.Matches(n.Html, @"Page\$(\d+)").Cast<Match>().Max(m => int.Parse(m.Groups[1].Value)));
        }

        /// <summary>URL del editor (como la arma MostrarEdicion_) de la fila con la celda dada, o de Nuevo si es null.</summary>
        static string UrlEditor(string html, string celda)
        {
            // The HTML is decoded first so the quotes and the cell text match the patterns
            // literally.
            html = Texto(html);
            // t takes the editor URL prefix and the text after '&def='+parametros from the script.
            // For a row, f takes the four arguments of a MostrarEdicion_(true, ...) call that is
            // followed within at most 12 tags by a <td> holding the cell text. For Nuevo, f takes
            // the three arguments of the false call and an empty fourth group.
            Match t = Regex.Match(html, @"url: '([^']*)'\+\(fila.*?'&def='\+parametros\+'([^']*)'"), f = Regex.Match(html, celda == null ? @"MostrarEdicion_\w+\(false,'([^']*)','([^']*)','([^']*)'()"
                : @"MostrarEdicion_\w+\(true,'([^']*)','([^']*)','([^']*)','([^']*)'\);[^<]*(?:<[^>]*>[^<]*){1,12}?<td>" + celda + "</td>");
            // The URL is built as prefix + fourth argument + &kv= + first + &dat= + second + &def=
            // + third + suffix.
            return t.Groups[1].Value + f.Groups[4].Value + "&kv=" + f.Groups[1].Value + "&dat=" + f.Groups[2].Value + "&def=" + f.Groups[3].Value + t.Groups[2].Value;
        }

        /// <summary>
        /// Abre FrmImportarExcel como el botón Importar (o, con manejador, HCargador.ashx con los mismos datos) y sube el libro
        /// con el rango de filas dado.
        /// </summary>
        static string Importar(Navegador n, byte[] libro, int inicio, int fin, bool manejador = false)
        {
            n.Get(Dinamico);
            // The import page URL comes from the script of the MostrarImportar_dlPersonas
            // function.
            string url = Regex.Match(Texto(n.Html), @"MostrarImportar_dlPersonas\(\) \{.*?url: '([^']*)'").Groups[1].Value;
            // For the handler, "HLoader.aspx?url=X&" is replaced with "HCargador.ashx?", keeping
            // the rest of the query. For example "HLoader.aspx?url=a&k=1" becomes
            // "HCargador.ashx?k=1".
            n.Get(manejador ? Regex.Replace(url, @"HLoader\.aspx\?url=[^&]*&", "HCargador.ashx?") : url);
            // Posts the file together with the first and last row to import and the "Cargar
            // archivo..." button, and returns the response page.
            return n.PostBackArchivo(Nombre(n.Html, "type=\"file\""), "libro.xlsx", libro, V(Nombre(n.Html, "txtInicio"), inicio.ToString(),
                Nombre(n.Html, "txtFinal"), fin.ToString(), Nombre(n.Html, "value=\"Cargar archivo"), "Cargar archivo..."));
        }

        [Fact]
        public void Filtro_por_texto_y_por_valores_de_la_grid_y_limpiar()
        {
            var n = new Navegador();
            n.Get(Filtro);
            // An empty event target with the Aplicar button value submits the form as a click of
            // Aplicar.
            n.PostBack("", "", V(CampoFiltro + "nombre", "José", Aplicar, "Aplicar"));
            Assert.Contains("<td>José</td>", Texto(n.Html));
            // This checks the raw HTML for the prefix "Mar", before the accented letter, so an
            // encoded accent cannot hide a María row.
            Assert.DoesNotContain("<td>Mar", n.Html);
            n.PostBack("", "", V(Grid + "dlPersonas_btnLimpiarFiltro", "Limpiar"));
            Assert.Contains("<td>María</td>", Texto(n.Html));
            // The sex filter is matched against the text the grid displays, "Femenino".
            n.PostBack("", "", V(CampoFiltro + "sexo", "Femenino", Aplicar, "Aplicar"));
            Assert.Contains("<td>Femenino</td>", n.Html);
            Assert.DoesNotContain("<td>Masculino</td>", n.Html);

            n.Get(Dinamico); // campo de usuario con la fila DG "Contiene" (LIKE)
            n.PostBack("", "", V(CampoFiltro + "correo", "lupita", Aplicar, "Aplicar"));
            Assert.Contains("<td>Guadalupe</td>", n.Html);
            Assert.DoesNotContain("<td>Jos", n.Html);
        }

        [Fact]
        public void Filtro_y_libro_de_Excel_quedan_en_la_sesion_de_cada_usuario()
        {
            var a = new Navegador();
            a.Get(Filtro);
            a.PostBack("", "", V(CampoFiltro + "nombre", "José", Aplicar, "Aplicar"));
            // A second browser opening the same page must not change the filter that browser a
            // saved.
            new Navegador().Get(Filtro);
            // A plain postback with no fields still shows a's filtered rows, so the filter is kept
            // in a's session.
            a.PostBack("", "");
            Assert.Contains("<td>José</td>", Texto(a.Html));
            Assert.DoesNotContain("<td>Mar", a.Html);

            a.Get(Dinamico);
            a.PostBack("", "", V(Grid + "btnEditarExcel", "Editar"));
            string libro = Regex.Match(a.Html, @"ifrm.setAttribute\('src', '([^']*)'").Groups[1].Value;
            // A stranger fetching the same workbook URL does not get a zip file, whose first two
            // bytes are "PK". The owner on the next line does get one.
            Assert.NotEqual("PK", Encoding.ASCII.GetString(new Navegador().Descargar(libro).Take(2).ToArray()));
            Assert.Equal("PK", Encoding.ASCII.GetString(a.Descargar(libro).Take(2).ToArray()));
        }

        [Fact]
        public void Filtro_en_memoria_con_cada_operador()
        {
            var control = new ControlBase<Cat_editor>();
            // Each case reads "operator|field|value|expected count" over the three editors below.
            // For example, LIKE "Ca" keeps Caja and Casilla (2), > 1 keeps ids 5 and 9 (2), and a
            // blank value with "=" keeps all 3.
            foreach (string caso in new[] { "=|nombre|Lista|1", "LIKE|nombre|Ca|2", ">|id_editor|1|2", "<|id_editor|5|1", "!=|nombre|Caja|2", "=|nombre| |3" })
            {
                string[] c = caso.Split('|');
                // The list is rebuilt on every pass, because the second assertion shows that
                // ListaATabla(true, ...) also narrows control.Lista to the filtered rows.
                control.Lista = new List<Cat_editor> { new Cat_editor { id_editor = 1, nombre = "Caja" }, new Cat_editor { id_editor = 5, nombre = "Casilla" },
                    new Cat_editor { id_editor = 9, nombre = "Lista" } };
                var filtro = new Cat_editor();
                filtro.FijarValor(c[1], c[2]);
                var campos = new List<Cat_campo_tecnico> { new Cat_campo_tecnico { nombre = c[1], filtro = new Cat_filtro_campo { operacion = c[0] } } };
                Assert.Equal(int.Parse(c[3]), control.ListaATabla(true, filtro, campos).Count);
                Assert.Equal(int.Parse(c[3]), control.Lista.Count);
            }
        }

        [Fact]
        public void Editar_en_Excel_da_Datos_Fuentes_Control_y_el_libro_importado_actualiza_su_fila()
        {
            string marca = Nueva();
            try
            {
                var n = new Navegador();
                n.Get(Dinamico);
                n.PostBack("", "", V(Grid + "btnEditarExcel", "Editar"));
                byte[] bytes = n.Descargar(Regex.Match(n.Html, @"ifrm.setAttribute\('src', '([^']*)'").Groups[1].Value);
                using (var libro = new ExcelPackage(new MemoryStream(bytes)))
                {
                    // The workbook must have exactly these sheets, in this order.
                    Assert.Equal(new[] { "Datos", "Fuentes", "Control" }, libro.Workbook.Worksheets.Select(h => h.Name));
                    ExcelWorksheet datos = libro.Workbook.Worksheets["Datos"], control = libro.Workbook.Worksheets["Control"];
                    Assert.Equal("id_persona", control.Cells["A2"].Text);
                    // Control B1 holds the row count. Datos has a header row, so its last used row
                    // is count + 1.
                    int total = Convert.ToInt32(control.Cells["B1"].Value), fila = 0;
                    Assert.Equal(total + 1, datos.Dimension.End.Row);
                    // The test row is found by the marker in column 1, the nombre column.
                    for (int f = 2; f <= total + 1; f++) if (datos.Cells[f, 1].Text == marca) fila = f;
                    datos.Cells[fila, 1].Value = marca + "x";
                    // Column 4 is edad. Only the changed row is imported, using that row as both
                    // the first and the last row.
                    datos.Cells[fila, 4].Value = 33;
                    Assert.Contains("cambio_dlPersonas=true", Importar(n, libro.GetAsByteArray(), fila, fila));
                }
                Persona r = Personas(marca).Single();
                Assert.Equal(marca + "x", r.nombre);
                // edad comes back as the 33 written in the sheet.
                Assert.Equal((byte)33, r.edad);
            }
            finally { Borrar(marca); }
        }

        /// <summary>
        /// Campo de usuario de GridDinamico (tipo 5) en la columna G con una lista fija larga: el libro la toma de la hoja Fuentes
        /// y al importar guarda el valor del texto elegido; una celda vacía deja el campo vacío sin detener la carga.
        /// </summary>
        [Fact]
        public void Campo_con_lista_sale_de_Fuentes_y_al_importar_guarda_el_valor_del_texto_elegido()
        {
            string marca = Nueva(), otra = Nueva();
            var tipos = new ControlBase<Cat_tipo_columna>();
            // The fixed list is 30 "text|value" pairs joined by commas, from "Talla número 1|1" to
            // "Talla número 30|30".
            tipos.Insertar(new Cat_tipo_columna { nombre_tipo = marca, tipo_codigo = "System.String", listado_fijo = true, id_editor = 1,
                data_source = string.Join(",", Enumerable.Range(1, 30).Select(i => "Talla número " + i + "|" + i)) });
            var campos = new ControlBase<Cat_campo_tecnico>();
            // id_tipo_gral 5 is the GridDinamico field set. columna_doc "G" places the field in
            // column 7 of the Datos sheet.
            campos.Insertar(new Cat_campo_tecnico { id_tipo_gral = 5, nombre = "talla", titulo = "Talla", id_tipo_columna = tipos.Dato.id_tipo_columna,
                columna_doc = "G", orden = 12, tamanio = 10, mostrar_tabla = true, editable = true });
            // The listing is reloaded to learn the id_campo assigned on insert.
            campos.ObtenerListado(new Cat_campo_tecnico { id_tipo_gral = 5 });
            int idCampo = campos.Lista.Single(c => c.nombre == "talla").id_campo;
            using (var conexion = new SqlConnection(ConfigurationManager.AppSettings["Conexion"])) // _IU no escribe es_dinamico
            {
                conexion.Open();
                var comando = new SqlCommand("update dg_cat_campo_tecnico set es_dinamico = true where id_campo = @id_campo", conexion);
                comando.Parameters.AddWithValue("@id_campo", idCampo);
                comando.ExecuteNonQuery();
            }
            try
            {
                var n = new Navegador();
                n.Get(Dinamico);
                n.PostBack("", "", V(Grid + "btnEditarExcel", "Editar"));
                byte[] bytes = n.Descargar(Regex.Match(n.Html, @"ifrm.setAttribute\('src', '([^']*)'").Groups[1].Value);
                int[] filas;
                using (var libro = new ExcelPackage(new MemoryStream(bytes)))
                {
                    ExcelWorksheet datos = libro.Workbook.Worksheets["Datos"];
                    var lista = (OfficeOpenXml.DataValidation.ExcelDataValidationList)datos.DataValidations.Single();
                    // The column's validation points at the 30 texts in Fuentes B2:B31, row 1 of
                    // that sheet being its header.
                    Assert.Equal("'Fuentes'!$B$2:$B$31", lista.Formula.ExcelFormula);
                    // Finds the Datos row of each marker in column 1, searching rows 2 through the
                    // last used row.
                    filas = new[] { marca, otra }.Select(m => Enumerable.Range(2, datos.Dimension.End.Row - 1).Single(f => datos.Cells[f, 1].Text == m)).ToArray();
                    // Only the first person gets a size. The second keeps an empty cell, to check
                    // that a blank does not stop the import.
                    datos.Cells[filas[0], 7].Value = "Talla número 7";
                    bytes = libro.GetAsByteArray();
                }
                foreach (int f in filas)
                    Assert.Contains("cambio_dlPersonas=true", Importar(n, bytes, f, f));
                // The chosen text "Talla número 7" is stored as its value, "7".
                Assert.Equal("7", (string)XElement.Parse(Personas(marca).Single().campos_user).Attribute("talla"));
                Assert.Equal("", (string)XElement.Parse(Personas(otra).Single().campos_user).Attribute("talla"));
            }
            finally
            {
                // The field, which holds the type's id, is removed before the type, and then both
                // people are removed.
                campos.Eliminar(new Cat_campo_tecnico { id_campo = idCampo, id_tipo_gral = 5 });
                tipos.Eliminar(new Cat_tipo_columna { id_tipo_columna = tipos.Dato.id_tipo_columna });
                Borrar(marca);
                Borrar(otra);
            }
        }

        [Fact]
        public void Importar_libro_simple_dentro_del_rango_y_un_archivo_malo_se_reporta()
        {
            string marca = "p" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var libro = new ExcelPackage();
            var hoja = libro.Workbook.Worksheets.Add("Hoja1");
            object[] nombres = { "Nombre", "uno", "dos", "tres" }, edades = { "Edad", 30, "treinta", 40 };
            // Row 1 holds headers. Rows 2 to 4 put uno, dos and tres in column 1, the marker in
            // column 2 as apellidos, and 30, "treinta" and 40 in column 4 as edad.
            for (int f = 0; f < 4; f++) { hoja.Cells[f + 1, 1].Value = nombres[f]; hoja.Cells[f + 1, 2].Value = marca; hoja.Cells[f + 1, 4].Value = edades[f]; }
            try
            {
                var n = new Navegador();
                byte[] bytes = libro.GetAsByteArray();
                // Only rows 2 and 3 are imported, so tres is not created yet.
                Importar(n, bytes, 2, 3);
                Persona[] nuevas = Personas(marca);
                Assert.Equal(new[] { "uno", "dos" }, nuevas.Select(r => r.nombre));
                Assert.Equal((byte)30, nuevas[0].edad);
                // The non-numeric "treinta" leaves edad empty, and the row is still created.
                Assert.Null(nuevas[1].edad);

                // Text that is not a workbook yields an error span, and the next assertion checks
                // that no extra person appears.
                Assert.Matches("<span class=\"error\">[^<]+</span>", Importar(n, Encoding.UTF8.GetBytes("no es un libro"), 0, 0));
                Assert.Equal(2, Personas(marca).Length);

                // HCargador.ashx, con los datos del mismo enlace, dibuja su formulario e importa igual.
                Assert.Contains("cambio_dlPersonas=true", Importar(n, bytes, 4, 4, true));
                Assert.Equal(new[] { "uno", "dos", "tres" }, Personas(marca).Select(r => r.nombre));
            }
            finally { Borrar(marca); }
        }

        class Fuentes : Delta_webControl.Admin.FrmImportarExcel
        {
            /// <summary>
            /// Exposes the ObtenerValorClave of FrmImportarExcel to the test.
            /// </summary>
            public string Clave(ExcelWorksheet hoja, string valor, string campo) { return ObtenerValorClave(hoja, valor, campo); }
        }

        class FuentesManejador : Delta_webControl.Handlers.HCargador
        {
            /// <summary>
            /// Exposes the ObtenerValorClave of HCargador, so both importers are checked against
            /// the same sheet.
            /// </summary>
            public string Clave(ExcelWorksheet hoja, string valor, string campo) { return ObtenerValorClave(hoja, valor, campo); }
        }

        [Fact]
        public void Hoja_Fuentes_da_la_clave_del_texto_elegido_aunque_sea_un_numero()
        {
            // Row 1 holds the field name "talla" in column B. Below it, column B holds the shown
            // text and column C the key to store. D4 is an unrelated cell.
            var hoja = new ExcelPackage().Workbook.Worksheets.Add("Fuentes");
            hoja.Cells["A1"].Value = 1;
            hoja.Cells["B1"].Value = "talla";
            hoja.Cells["B2"].Value = 32;
            hoja.Cells["C2"].Value = "T32";
            hoja.Cells["B3"].Value = "Chica";
            hoja.Cells["C3"].Value = "S";
            hoja.Cells["D4"].Value = "otra columna";
            foreach (Func<ExcelWorksheet, string, string, string> clave in new Func<ExcelWorksheet, string, string, string>[] { new Fuentes().Clave, new FuentesManejador().Clave })
            {
                // The numeric cell 32 is matched by the text "32", and an unknown text gives null.
                Assert.Equal("T32", clave(hoja, "32", "talla"));
                Assert.Equal("S", clave(hoja, "Chica", "talla"));
                Assert.Null(clave(hoja, "Grande", "talla"));
            }
        }

        [Fact]
        public void Campos_de_usuario_con_los_editores_de_003_se_guardan_en_campos_user_y_se_muestran()
        {
            // The file name contains an apostrophe, which the grid link is expected to show
            // encoded as &#39;.
            string marca = Nueva(), archivo = marca + "_d'Ana.txt", enlace = "/archivos/" + archivo.Replace("'", "&#39;") + "' target='_blank'>";
            try
            {
                var n = new Navegador();
                UltimaPagina(n);
                string editor = UrlEditor(n.Html, marca);
                n.Get(editor);
                // Sends a file, an email, 60 for the progress field, a password and the last
                // checkbox checked, then saves.
                n.PostBackArchivo(Nombre(n.Html, "type=\"file\""), archivo, Encoding.UTF8.GetBytes("cv"), V(Nombre(n.Html, "wcontrol\\|correo"), "a@b.mx",
                    Nombre(n.Html, "wcontrol\\|avance"), "60", Nombre(n.Html, "type=\"password\""), "secreta", Casillas(n.Html).Last(), "on", Nombre(n.Html, "btnGuardar"), "Guardar"));
                Assert.Contains("CerrarVentana(true)", n.Html);
                Persona r = Personas(marca).Single();
                XElement xml = XElement.Parse(r.campos_user);
                Assert.Equal("a@b.mx", (string)xml.Attribute("correo"));
                Assert.Equal("60", (string)xml.Attribute("avance"));
                // The document is stored as an app-relative path under ~/archivos/.
                Assert.Equal("~/archivos/" + archivo, (string)xml.Attribute("documento"));
                // The password is stored as Comun.getMD5 of its text, not as plain text.
                Assert.Equal(Comun.getMD5("secreta"), (string)xml.Attribute("clave"));
                // Saving user fields through the editor leaves the birth date set by Nueva
                // unchanged.
                Assert.Equal(new DateTime(1990, 4, 14), r.fecha_nacimiento);

                UltimaPagina(n);
                Assert.Contains(enlace, n.Html);
                // The progress field is drawn with its stored 60 in the grid.
                Assert.Matches(@"progress\(60, \$\('#progressBar_avance_\d+'\)\)", n.Html);

                // Sin "Cambiar" la contraseña se queda; "Eliminar" quita el documento.
                n.Get(editor);
                Assert.Contains(enlace, n.Html);
                // The editor now shows two checkboxes. The first one is checked on the next
                // postback.
                Assert.Equal(2, Casillas(n.Html).Length);
                n.PostBack("", "", V(Casillas(n.Html)[0], "on", Nombre(n.Html, "btnGuardar"), "Guardar"));
                xml = XElement.Parse(Personas(marca).Single().campos_user);
                Assert.Equal(Comun.getMD5("secreta"), (string)xml.Attribute("clave"));
                Assert.Equal("", (string)xml.Attribute("documento"));

                foreach (string extension in new[] { ".exe", ".d" }) // ".d" es parte del texto de la lista, no una extensión de ella
                {
                    n.Get(editor);
                    n.PostBackArchivo(Nombre(n.Html, "type=\"file\""), marca + extension, new byte[] { 1 }, V(Nombre(n.Html, "btnGuardar"), "Guardar"));
                    Assert.Contains("No se permite el tipo de archivo", n.Html);
                }
            }
            finally { Borrar(marca); }
        }

        [Fact]
        public void Columnas_virtuales_solo_en_la_grid()
        {
            var n = new Navegador();
            string html = Texto(n.Get(Navegador.Sitio010 + "Ejemplos/GridColVirtuales.aspx"));
            Assert.Contains("<th scope=\"col\">Folio compra</th>", html);
            Assert.Contains("<td>A0001</td><td>P002</td><td>Ratón óptico</td>", html);
            n.Get(UrlEditor(html, "P002"));
            // The virtual column is shown in the grid but has no control in the editor.
            Assert.DoesNotContain("wcontrol|folio", n.Html);
        }

        [Fact]
        public void Lista_dependiente_sigue_cada_cambio_de_compra_y_guarda_el_par_elegido()
        {
            var n = new Navegador();
            // A null cell makes UrlEditor return the Nuevo editor's URL.
            n.Get(UrlEditor(n.Get(Navegador.Sitio010 + "Ejemplos/GridListaDependecias.aspx"), null));
            string compra = Nombre(n.Html, "wcontrol\\|id_compra"), cantidad = Nombre(n.Html, "wcontrol\\|cantidad");
            Func<string[]> productos = () => Regex.Matches(Regex.Match(n.Html, "wcontrol\\|producto\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value,
                "value=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            // Posting back with the purchase list as event target reloads the product list for
            // purchase 1, and then for purchase 4.
            n.PostBack(compra, "", V(compra, "1"));
            Assert.Equal(new[] { "P001", "P002", "P003" }, productos());
            n.PostBack(compra, "", V(compra, "4"));
            Assert.Equal(new[] { "P004", "P006" }, productos());

            var devoluciones = new ControlBase<Devolucion>();
            try
            {
                // Only cantidad is posted, so the saved product is P004, the one the next
                // assertion expects for purchase 4.
                Assert.Contains("CerrarVentana(true)", n.PostBack("", "", V(Nombre(n.Html, "btnGuardar"), "Guardar", cantidad, "1")));
                devoluciones.ObtenerListado(new Devolucion { id_compra = 4 });
                Assert.Equal(new[] { "P004" }, devoluciones.Lista.Select(d => d.producto));
            }
            finally { devoluciones.Eliminar(new Devolucion { id_compra = 4, producto = "P004" }); }
        }

        [Fact]
        public void Permisos_globales_por_tag_con_vdefEstatus_por_omision()
        {
            string html = new Navegador().Get(Dinamico);
            Assert.Contains(">Configurar campos</span>", html);
            Assert.Contains(">Ver tipos de operaciones</span>", html);

            var estatus = new Hashtable { { PERMISOS_GLOBALES.MOSTRAR_MENU_CAPTURA, false }, { PERMISOS_GLOBALES.VER_EDITORES, true } };
            // The page permission comes out false when MOSTRAR_MENU_CAPTURA is false in the table.
            // The editors page follows VER_EDITORES, which is true.
            Assert.False(Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_PERMISO_PAGINA, estatus));
            Assert.True(Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.LISTA_EDITORES_PERMISO_PAGINA, estatus));
            // A permission missing from the table, or a null table, gives true by default.
            Assert.True(Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.VER_FILTROS, estatus));
            Assert.True(Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.VER_FILTROS, (Hashtable)null));
        }

        [Fact]
        public void Botones_con_estilo_y_columna_de_fotos()
        {
            var n = new Navegador();
            // The page's script adds button classes to every input tagged delta_grid.
            Assert.Contains("$(\"input[tag='delta_grid']\").addClass('btn btn-success');", n.Get(Navegador.Sitio010 + "Ejemplos/GridPersonalizado.aspx"));
            string html = n.Get(Navegador.Sitio010 + "Handler/FrmImagenes.aspx");
            // Gallery images are linked by absolute URL, and each image column gets its own
            // colorbox group.
            Assert.Matches("<a class='img_css_url_0' href='http://[^']*/imagenes/galeria/guanajuato.jpg'", html);
            Assert.Contains(".colorbox({rel:'img_css_url_1'})", html);
        }
    }
}
