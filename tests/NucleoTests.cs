/*
 * Tests the entity layer both alone and against the database. Depto maps the cat_departamento
 * table through its attributes. PerEspia subclasses PerConfig and replaces its output-value and
 * entity-building hooks, so any spied call first writes the command's parameter names and
 * directions into Firma. Ajuste runs an action in a new AppDomain whose config has one appSetting
 * replaced, then reads back the string the action stored as "resultado". The other tests cover
 * dynamic user fields kept as XML, value conversion, encryption round trips, reflection helpers
 * and how values are written to web controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Delta_bussines.Base;
using Delta_entidad.Atributos;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Fenvimex.Clases;
using Xunit;
using static Fenvimex.Estaticos.Enumerados;

namespace Pruebas
{
    /// <summary>Entidad de sitio (no de control) sobre la tabla cat_departamento del esquema, con campos de usuario.</summary>
    [AttEntidad("cat_departamento", "id_departamento", true)]
    public class Depto : TipoBase
    {
        /// <summary>
        /// id_departamento is a parameter of the Consulta, Editar and Eliminar queries.
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt, 5, null, ParameterDirection.Input, TIPO_QUERY.Consulta, TIPO_QUERY.Editar, TIPO_QUERY.Eliminar)]
        public short id_departamento { get; set; }
        [AttrParametro(SqlDbType.VarChar, 100, null, ParameterDirection.Input, TIPO_QUERY.Consulta)]
        public string nombre { get; set; }
        /// <summary>
        /// edad and fecha have no parameter attribute; the tests use them only to check FijarValor
        /// conversions.
        /// </summary>
        public int? edad { get; set; }
        public DateTime fecha { get; set; }
    }

    /// <summary>Expone AplicarProcesosDefault (protected internal) y anota los parámetros de cada llamada (ganchos del propio PerConfig).</summary>
    public class PerEspia<T> : PerConfig<T> where T : ITipo, new()
    {
        public string Firma;
        public Dictionary<TIPO_QUERY, string> Nombres() { AplicarProcesosDefault(); return querys; }

        /// <summary>
        /// Clears Firma and installs both hooks, then runs the call. Whichever hook the call
        /// reaches records the parameters first and then does the usual work, so the spied call
        /// still returns its data. The hooks stay installed after Espiar returns.
        /// </summary>
        public R Espiar<R>(T dato, Func<R> llamada)
        {
            Firma = null;
            // RecogerValoresParametrosSalida still runs on dato, which is how the generated
            // id_editor reaches the entity that the insert test checks.
            varRecogerValoresSalida = p => { Anotar(); RecogerValoresParametrosSalida(dato); };
            varGenerarEntidad = dr => { Anotar(); return CrearEntidadBase(dr); };
            return llamada();
        }

        void Anotar()
        {
            Firma = string.Join(",", Comando.Parameters.Cast<DbParameter>().Select(p =>
                p.ParameterName + (p.Direction == ParameterDirection.Input ? "" : ":" + p.Direction)));
        }
    }

    public class NucleoTests
    {
        /// <summary>
        /// Key material passed to Utilerias.Encriptar and DesEncriptar.
        /// </summary>
        static readonly string[] Claves = { "CHANGE_ME_KEY_16", "CHANGE_ME_IV_15" };

        [Fact]
        public void CamposUser_LeeElXmlTipadoYLoReescribeSinVirtualesNiFijos()
        {
            Cat_tipo_columna entero = new Cat_tipo_columna { tipo_codigo = "System.Int32" };
            Cat_tipo_columna texto = new Cat_tipo_columna { tipo_codigo = "System.String" };
            Cat_tipo_gral config = new Cat_tipo_gral { campos = new List<Cat_campo_tecnico> {
                new Cat_campo_tecnico { nombre = "talla", es_dinamico = true, tipo = entero },
                new Cat_campo_tecnico { nombre = "correo", es_dinamico = true, tipo = texto },
                new Cat_campo_tecnico { nombre = "calculo", es_dinamico = true, es_virtual = true, tipo = texto },
                new Cat_campo_tecnico { nombre = "fijo", tipo = texto } } };
            // fijo is present in the XML but is not a dynamic field, so ObtenerValor returns null
            // for it.
            Depto d = new Depto { campos_user = "<dat talla=\"7\" correo=\"a@b\" fijo=\"x\" />" };
            d.FijarConfiguracionDinamica(config);

            Assert.Equal(7, d.ObtenerValor("talla"));
            Assert.Null(d.ObtenerValor("fijo"));
            // The XML is parsed again below. It keeps nota, which SetValue wrote without a
            // configured field, and it escapes and restores the special characters of correo. It
            // drops the virtual field calculo and the non-dynamic field fijo.
            d.FijarValor("correo", "<\"&'>");
            d.FijarValor("calculo", "no se guarda");
            d.SetValue("nota", "sin campo configurado");
            XElement xml = XElement.Parse(d.campos_user);
            Assert.Equal("sin campo configurado", (string)xml.Attribute("nota"));
            Assert.Equal("7", (string)xml.Attribute("talla"));
            Assert.Equal("<\"&'>", (string)xml.Attribute("correo"));
            Assert.Null(xml.Attribute("calculo"));
            Assert.Null(xml.Attribute("fijo"));
        }

        [Fact]
        public void FijarValor_ConvierteTextoNuloYDbNullAlTipoDeLaPropiedad()
        {
            Depto d = new Depto();
            // The string "5" becomes int?, the long 3L becomes short, and the ISO date string
            // becomes a DateTime. The unknown property name is ignored without throwing.
            d.FijarValor("edad", "5");
            d.FijarValor("id_departamento", 3L);
            d.FijarValor("fecha", "2020-01-31");
            d.FijarValor("noExiste", 1);
            Assert.Equal(5, d.edad);
            Assert.Equal((short)3, d.ObtenerValor("id_departamento"));
            Assert.Equal(new DateTime(2020, 1, 31), d.fecha);
            // DBNull sets a nullable property to null. "abc" cannot become a short, so
            // id_departamento ends as 0. ObtenerValor returns the given default "def" because
            // nombre is null.
            d.FijarValor("edad", DBNull.Value);
            d.FijarValor("id_departamento", "abc");
            Assert.Null(d.edad);
            Assert.Equal("def", d.ObtenerValor("nombre", "def"));
            Assert.Equal((short)0, d.id_departamento);
            Assert.Equal(5, Comun.Convertir<int?>("5"));
            Assert.Equal(0, Comun.Convertir<int>(DBNull.Value));
        }

        [Fact]
        public void Encriptar_DesEncriptar_IdaYVueltaAunConMasComoEspacioDeLaUrl()
        {
            string texto = "Delta_webControl.Admin.FrmImportarExcel";
            // This text's ciphertext contains '+'. It must still decrypt after '+' is turned into
            // a space, as URL decoding does. A blank input encrypts to "".
            string cifrado = Utilerias.Encriptar(texto, Claves);
            Assert.Contains("+", cifrado);
            Assert.Equal(texto, Utilerias.DesEncriptar(cifrado, Claves));
            Assert.Equal(texto, Utilerias.DesEncriptar(cifrado.Replace('+', ' '), Claves));
            Assert.Equal("", Utilerias.Encriptar(" ", Claves));
            Assert.Equal("José Núñez", Utilerias.DesEncriptar(Utilerias.Encriptar("José Núñez", Claves), Claves));
        }

        /// <summary>
        /// A control with a C# event that Comun must find and raise through reflection.
        /// </summary>
        class Boton : System.Web.UI.Control
        {
            public event EventHandler Pulsado;
        }

        [Fact]
        public void Comun_LanzaEventosDeCSharpInvocaGenericosEstaticosConvierteEnumsYFormatea()
        {
            Boton boton = new Boton();
            int veces = 0;
            boton.Pulsado += (s, e) => veces++;
            // Raised once by name and once by invoking the delegate that ObtenerEvento returns, so
            // the handler runs 2 times.
            Comun.ProvocarEvento(boton, "Pulsado", boton, EventArgs.Empty);
            Comun.EjecutarMetodoObj(boton, Comun.ObtenerEvento(boton, "Pulsado"), boton, EventArgs.Empty);
            Assert.Equal(2, veces);

            // Calls the static generic EsDeTipo<int>("5") by reflection. The enum conversions
            // accept both an int and a name, the latter for a nullable enum type.
            Assert.Equal(true, Comun.EjecutarMetodoObjGenerico(typeof(Comun), "EsDeTipo", typeof(int), "5"));
            Assert.Equal(DayOfWeek.Monday, Comun.Convertir(1, typeof(DayOfWeek)));
            Assert.Equal(DayOfWeek.Friday, Comun.Convertir("Friday", typeof(DayOfWeek?)));
            // The JObject gives the format "{0:000}" for cantidad, so 7 fills {cantidad} as "007".
            Assert.Equal("Total 007", Utilerias.RellenarVariablesCodigo(new { cantidad = 7 }, "Total {cantidad}",
                Newtonsoft.Json.Linq.JObject.Parse("{\"cantidad\": \"{0:000}\"}")));
        }

        [Fact]
        public void SetValorControlWeb_AplicaFormatoPropiedadSetYAtributos()
        {
            TextBox caja = new TextBox();
            // The format is applied before the value is set: 7 → "007". A leading "*" writes an
            // HTML attribute instead of a property.
            Comun.SetValorControlWeb(caja, "Text", 7, "{0:000}");
            Assert.Equal("007", caja.Text);
            Comun.SetValorControlWeb(caja, "*data-id", 9);
            Assert.Equal("9", caja.Attributes["data-id"]);
            CheckBox marca = new CheckBox();
            // In "Text|Checked" only Checked is set, and Text stays "". The name with a leading
            // space still resolves to id_departamento.
            Comun.SetValorControlWeb(marca, "Text|Checked", "True");
            Assert.True(marca.Checked);
            Assert.Equal("", marca.Text);
            Assert.Equal("005", Comun.ObtenerValorPropiedad(new Depto { id_departamento = 5 }, " id_departamento", "{0:000}"));
        }

        [Fact]
        public void EntidadControl_IgnoraLosAjustesDef()
        {
            // Cat_editor keeps its DG_Cat_editor_* names even with defInsertar set. OBTENER and
            // OBTENER_TODOS share one procedure.
            Assert.Equal("DG_Cat_editor_IU,DG_Cat_editor_Eliminar,DG_Cat_editor_Obtener,DG_Cat_editor_Obtener",
                Ajuste.EnOtroDominio("defInsertar", "{0}_Guardar", Ajuste.Nombres<Cat_editor>));
        }
    }

    /// <summary>
    /// Base de datos: el sustituto de SQL Server en 127.0.0.1:14330 (db/iniciar_bd.sh).
    /// </summary>
    public class NucleoBaseTests
    {
        [Fact]
        public void Parametros_EntidadControl_DireccionSoloAlInsertar()
        {
            PerEspia<Cat_editor> per = new PerEspia<Cat_editor>();
            Cat_editor nuevo = new Cat_editor { nombre = "prueba", editor = "System.Web.UI.WebControls.Label", propiedad_valor = "Text" };
            per.Espiar(nuevo, () => { per.Insertar(nuevo); return 0; });
            // An insert sends id_editor as InputOutput along with every field, and then the entity
            // holds the new id.
            Assert.Equal("@id_editor:InputOutput,@nombre,@ensamblado,@editor,@propiedad_valor,@grid_ensamblado,@grid_editor,@grid_formato,@valores_propiedades", per.Firma);
            Assert.True(nuevo.id_editor > 0);

            Cat_editor clave = new Cat_editor { id_editor = nuevo.id_editor };
            Assert.Equal("Label", per.Espiar(clave, () => per.Obtener(clave)).editor.Split('.').Last());
            // Obtener, ObtenerVarios and Eliminar send only @id_editor. After the delete, Obtener
            // returns null.
            Assert.Equal("@id_editor", per.Firma);
            Assert.Single(per.Espiar(clave, () => per.ObtenerVarios(clave)));
            Assert.Equal("@id_editor", per.Firma);
            per.Espiar(clave, () => { per.Eliminar(clave); return 0; });
            Assert.Equal("@id_editor", per.Firma);
            Assert.Null(per.Obtener(clave));
        }

        [Fact]
        public void Parametros_EntidadSitio_InsertarLlevaCamposUserXml()
        {
            PerEspia<Depto> per = new PerEspia<Depto>();
            Depto nuevo = new Depto { nombre = "Depto de prueba", campos_user = "<dat correo=\"a@b\" />" };
            per.Espiar(nuevo, () => { per.Insertar(nuevo); return 0; });
            // The insert sends the campos_user XML. The row is read back by name, its XML is
            // checked, and the row is deleted.
            Assert.Equal("@id_departamento,@nombre,@campos_user", per.Firma);
            Depto leido = per.ObtenerVarios(new Depto()).Single(x => x.nombre == nuevo.nombre);
            Assert.Equal("a@b", (string)XElement.Parse(leido.campos_user).Attribute("correo"));
            per.Eliminar(new Depto { id_departamento = leido.id_departamento });
        }

        /// <summary>Construir PerConfig de una entidad de sitio ya consulta sus campos de usuario.</summary>
        [Fact]
        public void EntidadSitio_TomaElAjusteDefYSoloEse()
        {
            // With defInsertar set to "{0}_Guardar", Depto's names are built from its table, e.g.
            // cat_departamento_Guardar for INSERTAR.
            Assert.Equal("cat_departamento_Guardar,cat_departamento_Eliminar,cat_departamento_Obtener,cat_departamento_Obtener",
                Ajuste.EnOtroDominio("defInsertar", "{0}_Guardar", Ajuste.Nombres<Depto>));
        }
    }

    /// <summary>
    /// Corre una acción en otro AppDomain cuyo App.config lleva además un ajuste (Mono da una copia de solo lectura
    /// de appSettings en cada lectura, así que no se puede cambiar en este). La acción deja su resultado en "resultado".
    /// </summary>
    public static class Ajuste
    {
        public static string EnOtroDominio(string clave, string valor, CrossAppDomainDelegate accion)
        {
            string ruta = Path.GetTempFileName();
            XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            // Entries with the same key are removed before the new one is added, so the temporary
            // config holds a single value for it. The config must already have an appSettings
            // element.
            config.Descendants("add").Where(a => (string)a.Attribute("key") == clave).Remove();
            config.Root.Element("appSettings").Add(new XElement("add", new XAttribute("key", clave), new XAttribute("value", valor)));
            config.Save(ruta);
            // The new domain loads from the same base directory, so the test assemblies resolve
            // there, and it reads the temporary config.
            AppDomain dominio = AppDomain.CreateDomain(clave, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = ruta });
            try
            {
                dominio.DoCallBack(accion);
                // The action must have called SetData("resultado") inside the new domain;
                // otherwise this returns null. The finally block unloads the domain and then
                // deletes the temporary file.
                return (string)dominio.GetData("resultado");
            }
            finally
            {
                AppDomain.Unload(dominio);
                File.Delete(ruta);
            }
        }

        public static void Nombres<T>() where T : ITipo, new()
        {
            // Runs inside the new domain, so PerEspia reads that domain's settings. The names of
            // INSERTAR, ELIMINAR, OBTENER and OBTENER_TODOS are joined in that order.
            Dictionary<TIPO_QUERY, string> q = new PerEspia<T>().Nombres();
            AppDomain.CurrentDomain.SetData("resultado", string.Join(",", q[TIPO_QUERY.INSERTAR], q[TIPO_QUERY.ELIMINAR], q[TIPO_QUERY.OBTENER], q[TIPO_QUERY.OBTENER_TODOS]));
        }
    }
}
