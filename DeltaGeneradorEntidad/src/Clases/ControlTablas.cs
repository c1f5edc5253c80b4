using System;
using System.Data;
using DeltaGeneradorEntidad.Clases;
using System.Data.SqlClient;

namespace DeltaGeneradorEntidad.Clases
{
    /// <summary>
    /// Clase que realiza control de las tablas.
    /// </summary>
    public class ControlTablas : Conexion_BD
    {
        /// <summary>
        /// Metodo que obtiene una lista de las bases de datos de SQL Server
        /// </summary>
        /// <returns></returns>
        public DataTable ObtenerBaseDeDatos()
        {
            try
            {
                // Each call opens its own connection and closes it in finally, so no connection or
                // handler survives between calls.
                ObtenerConexion();

                // The query text comes from the "metodoBD" app setting; a missing setting leaves
                // the command without text.
                ConfigurarComando(Memoria.valorConfig("metodoBD"), CommandType.Text);

                return EjecutarTabla();
            }
            catch (Exception error)
            {
                throw new Exception("No se logro ejecutar el comando", error);
            }
            finally
            {
                // dr is never assigned here, so this step only clears the handler and command
                // before the connection is closed.
                LiberarLector(dr);
                LiberarConexion();
            }
        }

        /// <summary>
        /// Metodo que permite ejecutar un script en la base de datos
        /// </summary>
        public void EjecutarScript(string query)
        {
            try
            {
                ObtenerConexion();

                ConfigurarComando(query, CommandType.Text);

                // The script runs as a single text command with no transaction, so statements that
                // already ran stay applied if a later one fails.
                EjecutarQuery();
            }
            catch (Exception error)
            {
                throw new Exception("No se logro ejecutar el query", error);
            }
            finally
            {
                LiberarLector(dr);
                LiberarConexion();
            }
        }

        /// <summary>
        /// Metodo que obtiene una lista de las tablas de SQL Server
        /// </summary>
        /// <returns></returns>
        public DataTable ObtenerTablas()
        {
            try
            {
                ObtenerConexion();

                ConfigurarComando(Memoria.valorConfig("metodoTB"), CommandType.Text);

                return EjecutarTabla();
            }
            catch (Exception error)
            {
                throw new Exception("No se logro ejecutar el comando", error);
            }
            finally
            {
                LiberarLector(dr);
                LiberarConexion();
            }
        }


        /// <summary>
        /// Metodo que obtiene una lista de las llaves primarias + parametros(esquema, tabla) que se ingresen
        /// </summary>
        /// <returns></returns>
        public DataTable ObtenerColumnasPK(string nombre_tabla, string esquema)
        {
            try
            {
                ObtenerConexion();

                ConfigurarComando(Memoria.valorConfig("metodoPK"), CommandType.Text);
                // The names "esquema" and "tabla" must match the parameters in the "metodoPK"
                // query; both are sent as VarChar with size 50.
                AgregarParametro("esquema", SqlDbType.VarChar, esquema, 50);
                AgregarParametro("tabla", SqlDbType.VarChar, nombre_tabla, 50);

                return EjecutarTabla();
            }
            catch (Exception error)
            {
                throw new Exception("No se logro ejecutar el comando", error);
            }
            finally
            {
                LiberarLector(dr);
                LiberarConexion();

            }
        }

        /// <summary>
        /// Metodo que obtiene una lista de las columnas de una tabla
        /// </summary>
        /// <returns></returns>
        public DataTable ObtenerColumnasTabla(string nombre_tabla)
        {
            try
            {
                ObtenerConexion();

                ConfigurarComando(Memoria.valorConfig("metodoColumnas"), CommandType.Text);
                // The "metodoColumnas" query gets only the table name, with no schema.
                AgregarParametro("tabla", SqlDbType.VarChar, nombre_tabla, 50);

                return EjecutarTabla();
            }
            catch (Exception error)
            {
                throw new Exception("No se logro ejecutar el comando", error);
            }
            finally
            {
                LiberarLector(dr);
                LiberarConexion();

            }
        }
    }
}
