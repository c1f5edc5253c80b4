/*
 * Exercises the data path end to end: ControlBase entities are saved and read through the stored
 * procedures and the database set up by the scripts. It covers a full insert, read, list, update
 * and delete cycle, and a failing procedure surfacing as ProcesarError's exception while the
 * connection stays usable. It also checks a transaction shared between two controls that is rolled
 * back, a failing import reaching the caller, and the loading of a type's fields with their
 * editors, filters and operations. Names are random so runs do not clash.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using Delta_bussines.PersistenciaControl;
using Delta_control.Base;
using Delta_entidad.EntidadesControl;
using Xunit;

namespace Pruebas
{
    /// <summary>
    /// Pruebas de la ruta de datos completa: ControlBase -> PerConfig -> Enterprise Library (sustituto) -> SqlClient ->
    /// sustituto de SQL Server -> PostgreSQL. Requieren la base iniciada (bash db/iniciar_bd.sh).
    /// </summary>
    public class DatosTests
    {
        /// <summary>
        /// "prueba " plus twelve hex digits of a new Guid.
        /// </summary>
        static string Unico() { return "prueba " + Guid.NewGuid().ToString("N").Substring(0, 12); }

        /// <summary>
        /// Dato is null when no row has that id, which 569 relies on.
        /// </summary>
        static Cat_editor LeerEditor(int id)
        {
            ControlBase<Cat_editor> control = new ControlBase<Cat_editor>();
            control.Obtener(new Cat_editor() { id_editor = id });
            return control.Dato;
        }

        static Cat_filtro_campo LeerFiltro(short? id)
        {
            ControlBase<Cat_filtro_campo> control = new ControlBase<Cat_filtro_campo>();
            control.Obtener(new Cat_filtro_campo() { id_cat_filtro_campo = id });
            return control.Dato;
        }

        [Fact]
        public void ControlBase_inserta_lee_lista_actualiza_y_elimina()
        {
            string nombre = Unico();
            ControlBase<Cat_editor> control = new ControlBase<Cat_editor>();
            control.Insertar(new Cat_editor() { nombre = nombre, editor = "System.Web.UI.WebControls.TextBox", propiedad_valor = "Text" });
            int id = control.Dato.id_editor;
            // id_editor is filled only if the procedure's output key came back to the entity.
            Assert.True(id > 0, "La clave de entrada-salida no volvió a la entidad");

            Cat_editor leido = LeerEditor(id);
            Assert.Equal(nombre, leido.nombre);
            Assert.Equal("Text", leido.propiedad_valor);

            control.ObtenerListado(new Cat_editor());
            Assert.Contains(control.Lista, e => e.id_editor == id && e.nombre == nombre);
            Assert.True(control.Lista.Count > 1);

            leido.nombre = nombre + " cambiado";
            // Inserting an entity that already carries its id updates that row: the id stays the
            // same and the name changes, as the next two asserts check.
            control.Insertar(leido);
            Assert.Equal(id, control.Dato.id_editor);
            Assert.Equal(nombre + " cambiado", LeerEditor(id).nombre);

            control.Eliminar(new Cat_editor() { id_editor = id });
            Assert.Null(LeerEditor(id));
        }

        [Fact]
        public void Procedimiento_que_falla_llega_como_la_excepcion_de_ProcesarError()
        {
            ControlBase<Cat_editor> control = new ControlBase<Cat_editor>();
            // The procedure does not exist, so the server error is wrapped with the command name
            // in the message and the SqlException as InnerException.
            Exception ex = Assert.ThrowsAny<Exception>(() => control.ObtenerListadoSP(new Cat_editor(), 0, "dg_no_existe_obtener"));
            Assert.StartsWith("No se logro ejecutar el comando[dg_no_existe_obtener]:", ex.Message);
            Assert.IsType<SqlException>(ex.InnerException);

            // La conexión se liberó: el mismo control sigue sirviendo.
            control.ObtenerListado(new Cat_editor());
            Assert.NotEmpty(control.Lista);
        }

        [Fact]
        public void Transaccion_compartida_se_revierte_al_finalizar_con_false()
        {
            ControlBase<Cat_editor> primario = new ControlBase<Cat_editor>();
            // finalizarManualmente leaves the transaction open until ConfirmarTransaccion is
            // called at 607.
            primario.CrearConexion(null, iniciarTransaccion: true, finalizarManualmente: true);
            string nombreEditor = Unico();
            primario.Insertar(new Cat_editor() { nombre = nombreEditor }, false);
            int idEditor = primario.Dato.id_editor;

            ControlBase<Cat_filtro_campo> secundario = new ControlBase<Cat_filtro_campo>();
            // Joins the primary's connection and transaction, as the Assert.Same below checks.
            secundario.CrearConexion(primario);
            secundario.Insertar(new Cat_filtro_campo() { nombre = Unico(), id_editor = (short)idEditor, operacion = "=" });
            short? idFiltro = secundario.Dato.id_cat_filtro_campo;
            Assert.True(idEditor > 0 && idFiltro > 0);
            // El secundario trabaja en la conexión de la transacción, no en una nueva que nadie cierra.
            Assert.Same(primario.persistencia.Conexion, secundario.persistencia.Conexion);

            // Un fallo del secundario no termina la transacción: después sigue viendo la fila (sin confirmar) del primario.
            Assert.ThrowsAny<Exception>(() => secundario.ObtenerListadoSP(null, 0, "dg_no_existe_obtener"));
            secundario.Obtener(new Cat_filtro_campo() { id_cat_filtro_campo = idFiltro });
            // nombre_editor comes from the uncommitted editor row, which is readable only inside
            // the same transaction.
            Assert.Equal(nombreEditor, secundario.Dato.nombre_editor);

            // false rolls back, so both rows read through fresh controls must be gone.
            primario.ConfirmarTransaccion(false);

            Assert.Null(LeerEditor(idEditor));
            Assert.Null(LeerFiltro(idFiltro));
        }

        [Fact]
        public void Importar_columnas_que_falla_llega_al_que_llama()
        {
            var sinServidor = new { Conexion = new SqlConnection("Data Source=127.0.0.1,1;Initial Catalog=deltagrid;User ID=sa;Password=sa;Connect Timeout=2"),
                Transaccion = (SqlTransaction)null };
            Assert.ThrowsAny<Exception>(() => new PerDatosDinamicos().ImportarDatosDeTabla(1, sinServidor));
        }

        [Fact]
        public void ObtenerCamposUserTipo_carga_campos_editores_filtros_y_operaciones()
        {
            // A random id from 10000 to 31999 for a temporary general type; finally deletes it.
            int idTipo = new Random().Next(10000, 32000);
            ControlBase<Cat_tipo_gral> tipos = new ControlBase<Cat_tipo_gral>();
            tipos.Insertar(new Cat_tipo_gral() { id_tipo_gral = idTipo, nombre = Unico(), tabla = "t" + idTipo, es_general = true,
                tipoEntidad = typeof(TablasGral).FullName, manejar_users = true, configuracion_web = true });
            try
            {
                // Tipo de columna 5 (Sí/No, editor 2) y filtro 3 (editor 3): filas base de db/01_control.sql.
                new ControlBase<Cat_campo_tecnico>().Insertar(new Cat_campo_tecnico() { id_tipo_gral = idTipo, nombre = "activo",
                    titulo = "Activo", id_tipo_columna = 5, id_cat_filtro_campo = 3, orden = 1 });
                ControlBase<Operaciones_tipo> ops = new ControlBase<Operaciones_tipo>();
                ops.Insertar(new Operaciones_tipo() { id_tipo_gral = (short)idTipo, id_operacion = 1 });
                ops.Insertar(new Operaciones_tipo() { id_tipo_gral = (short)idTipo, id_operacion = 3 });

                Cat_tipo_gral info = new PerDatosDinamicos().ObtenerCamposUserTipo(null, idTipo);

                Assert.Equal(idTipo, info.id_tipo_gral);
                Cat_campo_tecnico campo = Assert.Single(info.campos);
                Assert.Equal("activo", campo.nombre);
                Assert.Equal("System.Boolean", campo.tipo.tipo_codigo);
                Assert.Equal("System.Web.UI.WebControls.CheckBox", campo.tipo_editor.editor);
                Assert.Equal("=", campo.filtro.operacion);
                Assert.Equal("System.Web.UI.WebControls.DropDownList", campo.editorFiltro.editor);
                // Sorted because only the set of operations is checked, not the order they are
                // returned in.
                Assert.Equal(new[] { 1, 3 }, info.operaciones.Select(o => (int)o.id_operacion).OrderBy(o => o));
            }
            finally
            {
                tipos.Eliminar(new Cat_tipo_gral() { id_tipo_gral = idTipo });
            }
        }
    }
}
