/*
 * Exercises ControlTablas against a live database. The first four tests read metadata: the
 * databases on the connection, the tables, the primary-key columns in key order, and each column
 * with its size. The next test runs DDL through EjecutarScript. The Salida test reads an output
 * parameter from a stored procedure. Every test that creates a database object drops it in a
 * finally block, so a failed assertion does not leave the object behind to break the next run. The
 * last test runs ListarTablas through Ajuste.EnOtroDominio with the metodoTB setting replaced, and
 * ListarTablas reports back through the AppDomain data slot "resultado".
 */
using System;
using System.Data;
using System.Linq;
using DeltaGeneradorEntidad.Clases;
using Xunit;

namespace Pruebas
{
    /// <summary>
    /// 008: ControlTablas con los ajustes metodoBD/TB/PK/Columnas y plantillaConexion de App.config, contra la base
    /// (db/iniciar_bd.sh: PostgreSQL detrás del sustituto de SQL Server).
    /// </summary>
    public class GeneradorTests
    {
        /// <summary>
        /// Reads one column of every row as text, keeping row order, so Assert.Equal can compare
        /// ordered arrays; DBNull becomes "" through ToString.
        /// </summary>
        static string[] Columna(DataTable tabla, string columna)
        {
            return tabla.Rows.Cast<DataRow>().Select(f => f[columna].ToString()).ToArray();
        }

        [Fact]
        public void ObtenerBaseDeDatos_ListaLaBaseDeLaConexion()
        {
            Assert.Contains("deltagrid", Columna(new ControlTablas().ObtenerBaseDeDatos(), "nombre"));
        }

        [Fact]
        public void ObtenerTablas_ListaLasTablasDeControl()
        {
            string[] tablas = Columna(new ControlTablas().ObtenerTablas(), "tabla");
            Assert.Contains("dg_cat_tipo_gral", tablas);
            Assert.Contains("dg_cat_campo_tecnico", tablas);
        }

        [Fact]
        public void ObtenerColumnasPK_DaLaLlaveEnOrden()
        {
            // The array comparison checks key order as well as membership. The same table looked
            // up under schema "otro" returns no rows, which shows the schema argument filters the
            // lookup.
            Assert.Equal(new[] { "id_tipo_gral", "id_operacion" }, Columna(new ControlTablas().ObtenerColumnasPK("dg_operaciones_tipo", "public"), "columna"));
            Assert.Empty(new ControlTablas().ObtenerColumnasPK("dg_operaciones_tipo", "otro").Rows);
        }

        [Fact]
        public void ObtenerColumnasTabla_DaLasColumnasConSuTipo()
        {
            DataTable columnas = new ControlTablas().ObtenerColumnasTabla("dg_cat_editor");
            Assert.Equal(new[] { "id_editor", "nombre", "ensamblado", "editor", "propiedad_valor", "grid_ensamblado", "grid_editor", "grid_formato", "valores_propiedades" }, Columna(columnas, "columna"));
            // Row 1 is the second column, "nombre", so its size must read "100".
            Assert.Equal("100", columnas.Rows[1]["tamanio"].ToString());
        }

        [Fact]
        public void EjecutarScript_CreaUnaTablaQueLaSiguienteLlamadaVe()
        {
            ControlTablas ct = new ControlTablas();
            // The table is dropped in finally, so it is removed even if an assertion inside the
            // try fails.
            ct.EjecutarScript("CREATE TABLE prueba_generador (clave integer PRIMARY KEY, texto varchar(20))");
            try
            {
                Assert.Contains("prueba_generador", Columna(ct.ObtenerTablas(), "tabla"));
                Assert.Equal(new[] { "clave" }, Columna(ct.ObtenerColumnasPK("prueba_generador", "public"), "columna"));
            }
            finally
            {
                ct.EjecutarScript("DROP TABLE prueba_generador");
            }
            // After the drop the table must no longer be listed. A second drop then fails, and
            // Assert.Throws<Exception> requires EjecutarScript to throw exactly System.Exception
            // with its fixed message, not a subtype.
            Assert.DoesNotContain("prueba_generador", Columna(ct.ObtenerTablas(), "tabla"));
            Exception error = Assert.Throws<Exception>(() => ct.EjecutarScript("DROP TABLE prueba_generador"));
            Assert.Equal("No se logro ejecutar el query", error.Message);
        }

        /// <summary>Llama un procedimiento con un parámetro de salida de texto, con el tamaño dado a AgregarParametro.</summary>
        class Salida : Conexion_BD
        {
            /// <summary>
            /// The calls must run in this order: open the connection, set up the command, add the
            /// 20-character VarChar output parameter, then execute. Its value exists only in
            /// Comando.Parameters after EjecutarQuery.
            /// </summary>
            public object Texto()
            {
                ObtenerConexion();
                ConfigurarComando("prueba_salida", CommandType.StoredProcedure);
                AgregarParametro("@texto", SqlDbType.VarChar, null, 20, ParameterDirection.Output);
                EjecutarQuery();
                return Comando.Parameters["@texto"].Value;
            }
        }

        [Fact]
        public void ParametroDeSalidaDeTextoLlevaSuTamano_YObtenerValorDaElValorAnulable()
        {
            ControlTablas ct = new ControlTablas();
            // The function's OUT parameter texto is what the "@texto" output parameter in Salida
            // receives.
            ct.EjecutarScript("CREATE FUNCTION prueba_salida(OUT texto varchar) LANGUAGE sql AS $$ SELECT 'hola'::varchar $$");
            try
            {
                Assert.Equal("hola", new Salida().Texto());
            }
            finally
            {
                ct.EjecutarScript("DROP FUNCTION prueba_salida");
            }
            // With a nullable type argument, obtenerValor returns the boxed 5 as int? 5.
            Assert.Equal(5, ct.obtenerValor<int?>(5));
        }

        [Fact]
        public void AjusteErroneo_LlegaComoLaExcepcionDelCodigo()
        {
            // The expected text is the outer message, a "|", and the missing table's name taken
            // from the inner exception.
            Assert.Equal("No se logro ejecutar el comando|tabla_que_no_existe",
                Ajuste.EnOtroDominio("metodoTB", "SELECT * FROM tabla_que_no_existe", ListarTablas));
        }

        static void ListarTablas()
        {
            // Only whether the inner message names the table is kept, so the comparison does not
            // depend on the rest of the database's error text.
            try { new ControlTablas().ObtenerTablas(); }
            catch (Exception e) { AppDomain.CurrentDomain.SetData("resultado", e.Message + "|" + (e.InnerException.Message.Contains("tabla_que_no_existe") ? "tabla_que_no_existe" : e.InnerException.Message)); }
        }
    }
}
