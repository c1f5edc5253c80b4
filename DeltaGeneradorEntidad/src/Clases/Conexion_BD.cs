using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace DeltaGeneradorEntidad.Clases
{
    /// <summary>
    /// Clase donde se guardan las credenciales
    /// de la conexion a la base de datos.
    /// </summary>
    static class Memoria
    {
        /// <summary>
        /// Shared by every Conexion_BD instance that has not set its own value; these stay null
        /// until something assigns them.
        /// </summary>
        public static string pass;
        public static string usr;
        public static string bd;
        public static string servidor;

        public static string valorConfig(string config)
        {
            return ConfigurationManager.AppSettings[config];
        }

        public static bool enConexion = false;
    }

    /// <summary>
    /// Clase que contiene los metodos necesarios para la conexion a SQL Server.
    /// </summary>
    public class Conexion_BD
    {
        public SqlConnection Conexion;
        protected internal IDataReader dr = null;
        protected internal DbCommand Comando;
        public DbTransaction Transaccion;
        public SqlDatabase Manejador;

        internal string _pass = null;
        internal string _bd = null;
        internal string _usr = null;
        internal string _server = null;

        public System.String pass
        {
            get
            {
                // A null instance value falls back to the shared value in Memoria, so setting the
                // property to null brings the shared credential back.
                return _pass == null ? Memoria.pass : _pass;
            }
            set
            {
                _pass = value;
            }
        }

        public System.String bd
        {
            get
            {
                // A database set on this instance wins, then the one stored in Memoria, and only
                // when both are null the result is "master".
                if (_bd == null)
                    if (Memoria.bd == null)
                        return "master";
                return _bd == null ? Memoria.bd : _bd;
            }
            set
            {
                _bd = value;
            }
        }

        public System.String usr
        {
            get
            {
                return _usr == null?Memoria.usr:_usr;
            }
            set
            {
                _usr = value;
            }
        }

        public System.String server
        {
            get
            {
                return _server == null ? Memoria.servidor : _server;
            }
            set
            {
                _server = value;
            }
        }

        /// <summary>
        /// Devuelve la cadena de conexion para SQL Server
        /// </summary>
        protected string CadenaConexion
        {
            get
            {
                string cadenaConexion = ConfigurationManager.AppSettings["plantillaConexion"];
                if (string.IsNullOrWhiteSpace(cadenaConexion))
                {
                    // Used when the "plantillaConexion" setting is missing, empty or only
                    // whitespace; with no stored database the catalog becomes "master".
                    return string.Format("Password={0};Persist Security Info=True;User ID={1};Initial Catalog={2};Data Source={3}", pass, usr, bd, server);
                }
                else
                {
                    // The template receives its arguments in the order password, user, database,
                    // server, so it must use {0} for the password through {3} for the server; a
                    // template placeholder beyond {3} makes string.Format throw.
                    return string.Format(cadenaConexion,pass, usr, bd, server);
                }
            }
        }


        /// <summary>
        /// Metodo que establece la conexion con la base de datos.
        /// Los parametros son opcionales, pero si se quiere realizar varios
        /// queries en una transaccion, si debe crearse una instancia
        /// de conexion y agregarle a esta el parametro de transaccion.
        /// </summary>
        public void ObtenerConexion(bool conTransaccion = false)
        {
	        try
	        {
                /*Si la conexion es nula solo se crea la conexion con la cadena de
                  conexion (considerando que el string es correcto)*/
                if (Conexion == null)
                    Conexion = new SqlConnection(CadenaConexion);

                /*Si la conexion no esta abierta, se abre*/
                if (Conexion.State != ConnectionState.Open)
                    Conexion.Open();

                /*Se inicia una transaccion si va a haber escritura*/
                if (conTransaccion && Transaccion == null)
                    IniciarTransaccion();

                /*El manejador de enterprise solo es necesario en caso de querer invocar
                 * sp y funciones mediante él*/
                if (Manejador == null)
                {
                    /*Si hay transaccion el manejador se crea de la conexion utilizada
                     * en la transaccion, de lo contrario se crea con la conexion normal.
                     */
                    if (Transaccion == null)
                        Manejador = new SqlDatabase(Conexion.ConnectionString);
                    else
                        Manejador = new SqlDatabase(Transaccion.Connection.ConnectionString);
                }

	        }
	        catch (Exception ex)
	        {
		        // Only the message of the original error is kept; its type and stack trace are
		        // lost.
		        throw new Exception("No se logro obtener conexion: " + ex.Message);
	        }

        }

        /// <summary>
        /// Metodo para iniciar una transaccion
        /// </summary>
        protected internal void IniciarTransaccion()
        {
            Transaccion = Conexion.BeginTransaction();
        }

        /// <summary>
        /// Metodo que ejecutara el Query que se almacenó en el Comando
        /// </summary>
        /// <returns></returns>
        protected int EjecutarQuery()
        {
            // Without a transaction the command runs on a connection the block opens for it, not
            // on Conexion.
            if (Transaccion == null)
                return Manejador.ExecuteNonQuery(Comando);
            return Manejador.ExecuteNonQuery(Comando, Transaccion);
        }

        /// <summary>
        /// Metodo que ejecuta el Reader
        /// </summary>
        /// <returns></returns>
        protected IDataReader EjecutarReader()
        {
            if (Transaccion == null)
                return Manejador.ExecuteReader(Comando);
            return Manejador.ExecuteReader(Comando, Transaccion);
        }

        /// <summary>
        /// Metodo para liberar el comando
        /// </summary>
        public void LiberarComando()
        {
            if (Comando != null)
            {
                Comando.Parameters.Clear();
                Comando.Dispose();
            }
            Comando = null;
        }

        /// <summary>
        /// Metodo que ejecutara el DataTable que se alcenó en el comando
        /// </summary>
        /// <returns></returns>
        protected DataTable EjecutarTabla()
        {
            DataSet ds = null;

            // Ejecutamos la sentencia.
            if (Transaccion == null)
                ds = Manejador.ExecuteDataSet(Comando);
            else
                ds = Manejador.ExecuteDataSet(Comando, Transaccion);

            // A null result means the command returned no result set.
            if (ds != null && ds.Tables.Count > 0)
                return ds.Tables[0];
            else
                return null;
        }

        /// <summary>
        /// Agrega parametros que tendrá el Query
        /// </summary>
        /// <param name="nombre"></param>
        /// <param name="tipo"></param>
        /// <param name="direccion"></param>
        /// <param name="valor"></param>
        public void AgregarParametro(string nombre, SqlDbType tipo, object valor, int tamanio = 0,
            ParameterDirection direccion = ParameterDirection.Input, string columnaFuente = null)
        {
            // Without an explicit source column, the parameter name without any "@" is used, so
            // "@tabla" maps to "tabla".
            if (columnaFuente == null)
                columnaFuente = nombre.Replace("@", "");

            Manejador.AddParameter(Comando, nombre, tipo, direccion, columnaFuente, DataRowVersion.Current,
                valor);
            // The size given (an output string parameter needs one) goes to the parameter.
            if (tamanio > 0)
                Comando.Parameters[nombre].Size = tamanio;
        }

        /// <summary>
        /// Metodo que libera el lector de datos
        /// </summary>
        protected void LiberarLector(IDataReader lector)
        {
            if (lector != null)
            {
                lector.Close();
                lector.Dispose();
            }
            // Also clears the handler and the command, so the next query needs ObtenerConexion
            // before ConfigurarComando.
            Manejador = null;
            Comando = null;
        }

        /// <summary>
        /// Metodo para liberar la conexion a la base de datos
        /// </summary>
        public void LiberarConexion()
        {
            if (Conexion != null)
            {
                Conexion.Close();
                Conexion.Dispose();
            }
            Conexion = null;
        }

        /// <summary>
        /// Metodo para configurar el Comando que ejecutará los Querys
        /// </summary>
        /// <param name="query"></param>
        /// <param name="tipo"></param>
        public void ConfigurarComando(string query, CommandType tipo)
        {
            // Releases the previous command first, so parameters added to it are not carried into
            // the new query.
            LiberarComando();

            if (tipo == CommandType.StoredProcedure)
                Comando = Manejador.GetStoredProcCommand(query);
            else
                Comando = Manejador.GetSqlStringCommand(query);
        }

        /// <summary>
        /// Obtiene el valor del la propierdad del reader
        /// </summary>
        /// <param name="propiedad"></param>
        /// <returns></returns>
        public object getReader(IDataReader lector, String propiedad)
        {
            try
            {
                // Any failure reading the column, such as an unknown name, returns null instead of
                // throwing.
                return lector[propiedad];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Obtiene el valor y lo retorna como tipo T
        /// (si el valor es nulo retorna un valor por defecto de tipo T)
        /// </summary>
        /// <param name="Valor"></param>
        /// <returns></returns>
        public T obtenerValor<T>(Object Valor)
        {
            try
            {
                // Null and DBNull give default(T), as does a failed conversion, so 0 or null may
                // mean either a stored value or an error.
                if (Valor == null || Valor.Equals(DBNull.Value))
                    return default(T);
                else
                    return (T)Convert.ChangeType(Valor, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
            }
            catch (Exception)
            {
                return default(T);
            }
        }

      
    }
}
