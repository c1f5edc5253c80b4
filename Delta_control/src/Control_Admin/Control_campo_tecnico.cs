using System;
using Delta_bussines.Base;
using Delta_bussines.PersistenciaControl;
using Delta_entidad.EntidadesControl;
using Delta_entidad.Base;
using Fenvimex.Clases;
using System.Data;
using Delta_control.Base;

namespace Delta_control.Control_Admin
{
    [Serializable]
    public class Control_campo_tecnico : ControlBase<Cat_tipo_gral>
    {
        public void ImportarDatosDeTabla(int id_tipo)
        {
            // This separate field persistence runs inside the same transaction because
            // persistencia is passed into Insertar below.
            PerConfig<Cat_campo_tecnico> persistencia_cam = new PerConfig<Cat_campo_tecnico>();
            try
            {
                //Obtiene la info del tipo
                Cat_tipo_gral infoTipo = persistencia.ObtenerCamposUserTipo(null, id_tipo, null);

                // The transaction wraps both import paths, so columns are inserted all or nothing.
                persistencia.ProcesoConTransaccion();
                // Kept open by the calls below (the table import would otherwise close it and roll
                // the transaction back) until FinalizarTransaccion and LiberarConexion here.
                persistencia.CerrarConexionManual = true;

                // When the type has no query, the table import is handed to the persistence layer;
                // otherwise the query's columns become field definitions.
                if (string.IsNullOrWhiteSpace(infoTipo.consulta))
                    persistencia.ImportarDatosDeTabla(id_tipo);
                else
                {
                    //Crea la conexion al BD normal
                    persistencia.ObtenerConexion(true);

                    //Importa los datos
                    DataTable datos = persistencia.EjecutarComando(infoTipo.consulta);

                    //loop sobre las columnas para importar los datos a la db
                    foreach (DataColumn col in datos.Columns)
                    {
                        Cat_campo_tecnico info = new Cat_campo_tecnico();
                        info.id_tipo_gral = infoTipo.id_tipo_gral;
                        info.nombre = col.ColumnName;
                        info.mostrar_tabla = true;
                        info.es_virtual = true;
                        info.solo_lectura = true;
                        // Each column becomes a read-only virtual field shown in the table, with
                        // column type 1. MaxLength is -1 for types without a length, and Convertir
                        // receives that value as is.
                        info.id_tipo_columna = 1;
                        info.titulo = col.ColumnName;
                        info.tamanio = Comun.Convertir<Int16>(col.MaxLength);

                        //Guarda la informacion
                        persistencia_cam.Insertar(info, persistencia);
                    }
                }

                persistencia.FinalizarTransaccion();
            }
            catch (Exception ex)
            {
                // Rollback must come before ProcesarExcepcion, which may rethrow.
                persistencia.FinalizarTransaccion(false);
                ProcesarExcepcion(ex);
            }
            finally
            {
                persistencia.LiberarConexion();
            }
        }
        /// <summary>
        /// This field hides the inherited persistencia, so the code in this class uses
        /// PerDatosDinamicos while base-class methods still use PerConfig.
        /// </summary>
        public PerDatosDinamicos persistencia = new PerDatosDinamicos();
    }
}
