/*
 * Maps an entity type to stored procedures and runs insert, delete, single fetch and list fetch
 * through an Enterprise Library SqlDatabase. It works on a SqlConnection it either opens itself or
 * takes from another persistence object. Each public operation follows one path: get or inherit
 * the connection, fill default procedure names when querys is empty, configure the command, bind
 * parameters from properties tagged with AttrParametro for that query type, execute, and copy
 * results back into the entity by reflection through FijarValor. A finally block then releases the
 * reader and command, and closes the connection unless it is shared or marked for manual close.
 * Conexion, Transaccion, Manejador, Comando and dr hold the state of the running operation, so
 * calls on one instance must not overlap. The constructor loads user-field configuration through
 * PerDatosDinamicos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Configuration;
using System.Data.SqlClient; 
using Fenvimex.Clases;
using Fenvimex.Estaticos;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;
using System.Reflection;
using Delta_entidad.Atributos;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using TIPO_QUERY = Fenvimex.Estaticos.Enumerados.TIPO_QUERY;

namespace Delta_bussines.Base
{
    /// <summary>
    /// TENTIDAD needs a parameterless constructor because entities are created with new both to map
    /// rows and to probe EsEntidadControl.
    /// </summary>
    [Serializable]
    public class PerConfig<TENTIDAD> : IPersistencia where TENTIDAD : ITipo, new()
    {



        #region Parametros

        /// <summary>
        /// User-field configuration for TENTIDAD, loaded by ObtenerCamposUsers. When its
        /// configuracion_web flag is set, its manejar_users flag decides ManejarCamposUSERS. Its
        /// campos list supplies the virtual columns read in CrearEntidadBase.
        /// </summary>
        public Cat_tipo_gral ConfigCamposUsers;

        public delegate void ConfigParametroTipo(TENTIDAD dato);
        public ConfigParametroTipo varConfigParametroIU = null;

        public delegate void ConfigParametroLista(params object[] parametros);
        public ConfigParametroLista varConfigParametroEliminar = null;
        public ConfigParametroLista varConfigParametroObtener = null;
        public ConfigParametroLista varConfigParametroObtenerLista = null;

        public delegate ITipo GenerarEntidad(System.Data.IDataReader dr);

        /// <summary>
        /// When set, Obtener and ObtenerVarios call it for each row instead of CrearEntidadBase.
        /// LiberarLector clears it after every operation, so it must be assigned again before each
        /// call.
        /// </summary>
        public GenerarEntidad varGenerarEntidad = null;

        public delegate void RecogerValoresSalida(params System.Data.SqlClient.SqlParameter[] parametros);
        /// <summary>
        /// When set, Insertar calls it instead of copying output parameters into the entity, and
        /// Eliminar calls it after executing. It is invoked with no arguments and cleared by
        /// LiberarLector at the end of the operation.
        /// </summary>
        public RecogerValoresSalida varRecogerValoresSalida = null;

        #endregion
         
        public PerConfig()
        {
            // isInit forces the load even though ManejarCamposUSERS may still be false, since
            // ConfigCamposUsers is null here; datosEntidad is already set because field
            // initializers run before this body.
            ObtenerCamposUsers(null, true); 
        }

        /// <summary>
        /// Maps each operation to its procedure name. Only an empty map is filled by
        /// AplicarProcesosDefault, so registering any entry beforehand suppresses all defaults, and
        /// operations whose key is missing then fail on lookup.
        /// </summary>
        private Dictionary<TIPO_QUERY, String> _querys = new Dictionary<TIPO_QUERY, string>();

        public Dictionary<TIPO_QUERY, String> querys {
            get {
                return _querys;
            }
            set {
                _querys = value;
            }
        }

        protected String CadenaConexion {
            get {
                // The setting is a format template whose placeholders take password {0}, user {1},
                // database {2} and server {3}, e.g. "Data Source={3};Initial Catalog={2};User
                // ID={1};Password={0}"; without it a fixed template with the same order is used.
                String Configurada = System.Configuration.ConfigurationManager.AppSettings["Conexion"];
                if (String.IsNullOrWhiteSpace(Configurada)) {
                    return String.Format("Password={0};Persist Security Info=True;User ID={1};Initial Catalog={2};Data Source={3}", Comun.pass, Comun.usr, Comun.bd, Comun.servidor);
                }
                return String.Format(Configurada, Comun.pass, Comun.usr, Comun.bd, Comun.servidor);
            }
        }

        #region Propiedades Datos Entidad
        /// <summary>
        /// Read once per instance from TENTIDAD; ManejarCamposUSERS checks it for null before
        /// reading manejarDataUsers.
        /// </summary>
        private Delta_entidad.Atributos.AttEntidad datosEntidad = Comun.ObtenerAtributoEntidad<Delta_entidad.Atributos.AttEntidad>(typeof(TENTIDAD)); 

        /// <summary>
        /// When true, Insertar reads the procedure's last result set and copies the first row into
        /// the entity instead of running a non-query.
        /// </summary>
        public bool ActualizarDatosUpdateInsert { get; set; }
        #endregion
        #region Metodos

        #region Persistencia

        #region Metodos Base
         
        /// <summary>
        /// Replaced by ConfigurarComando and dropped by LiberarLector at the end of each operation.
        /// </summary>
        protected internal DbCommand Comando;
        protected internal IDataReader dr;
        /// <summary>
        /// When non-null, every Execute call enlists it and ObtenerConexion takes its connection.
        /// </summary>
        public DbTransaction Transaccion;
        public SqlConnection Conexion;
        /// <summary>
        /// LiberarLector sets this to null, so each operation's ObtenerConexion builds a new one
        /// from the connection string.
        /// </summary>
        public SqlDatabase Manejador;
        /// <summary>
        /// Either flag keeps the connection open after an operation (see
        /// PuedeFinalizarConexionAut). HeredarConexionTransaccionDe sets both when it gets a
        /// connection; LiberarConexion clears both.
        /// </summary>
        public bool _CerrarConexionManual = false;
        public bool _CompartiendoConexion = false;
        /// <summary>
        /// Requests that the next ObtenerConexion begin a transaction; IniciarTransaccion resets it
        /// so only one is started.
        /// </summary>
        public bool ManejarTransaccion = false;

        public bool CerrarConexionManual {
            set {
                _CerrarConexionManual = value;
            }
            get {
                return _CerrarConexionManual;
            }
        }

        public bool CompartiendoConexion { set { _CompartiendoConexion = value; } get { return _CompartiendoConexion; } }
        public bool ManejarCamposUSERS {
            get {
                // With web configuration, manejar_users decides alone; otherwise the entity
                // attribute decides. E.g. attribute true plus web configuration with manejar_users
                // false gives false.
                bool esConfiguracionWeb = ConfigCamposUsers != null && ConfigCamposUsers.configuracion_web;
                return (datosEntidad != null && datosEntidad.manejarDataUsers && !esConfiguracionWeb) || (esConfiguracionWeb && ConfigCamposUsers.manejar_users);
                
            }
        }
        public bool PuedeFinalizarConexionAut {
            get {
                return CerrarConexionManual == false && CompartiendoConexion == false;
            }
        }

        /// <summary>
        /// Reads the values named Conexion and Transaccion from any object through
        /// Comun.ObtenerDato, so it works across different TENTIDAD types. A non-null connection
        /// marks this instance as sharing and manually closed, so its operations leave the
        /// connection open for the owner. Without one the flags stay as they were and
        /// ObtenerConexion opens a new connection.
        /// </summary>
        public void HeredarConexionTransaccionDe(object Clase) {
            Conexion = (SqlConnection)Comun.ObtenerDato(Clase, "Conexion");
            Transaccion = (SqlTransaction)Comun.ObtenerDato(Clase, "Transaccion");
            if(Conexion != null){
                _CompartiendoConexion = true;
                _CerrarConexionManual = true;
            }
            ObtenerConexion();
        }
        /// <summary>
        /// Only sets the flag; the transaction begins at the next ObtenerConexion. If neither flag
        /// in PuedeFinalizarConexionAut is set, that operation's cleanup calls LiberarConexion,
        /// which rolls the transaction back. Committing therefore needs the connection kept open,
        /// e.g. with CerrarConexionManual, and a later FinalizarTransaccion().
        /// </summary>
        public void ProcesoConTransaccion() {
            ManejarTransaccion = true;
        }

        /// <summary>
        /// Copies the fields directly and leaves the sharing flags untouched. Unless those are set,
        /// the next operation's cleanup closes the inherited connection and rolls back the same
        /// transaction object the other instance holds.
        /// </summary>
        public void HeredarTransaccionDe(PerConfig<TENTIDAD> ClaseConConexion) {
            Transaccion = ClaseConConexion.Transaccion;
            Conexion = ClaseConConexion.Conexion;
            ObtenerConexion();
        }


        public void ObtenerConexion() {
            ObtenerConexion(false);
        }

        /// <summary>
        /// Out-of-range positions, a null array and failed conversions all give default(T). E.g.
        /// ObtenerParametro&lt;int&gt;(1, "a", "7") is 7 and position 2 is 0.
        /// </summary>
        public T ObtenerParametro<T>(int posicion, params object[] Datos) {
            try {
                int cantidadDatos = Datos == null ? 0 : Datos.Length;
                if (posicion >= 0 && posicion < cantidadDatos) {
                    return (T)Convert.ChangeType(Datos[posicion], typeof(T));
                }
                else {
                    return default(T);
                }
            }
            catch (Exception) {
                return default(T);
            }
        }

        /// <summary>
        /// With a transaction that has a live connection, that connection is used: the connection
        /// this instance held before is replaced by it, and it is opened here if it is not open.
        /// </summary>
        public void ObtenerConexion(Boolean conTransaccion) {
            try {
                // A connection is built only when neither a connection nor a transaction exists;
                // an existing connection without a transaction is reused.
                if (Conexion == null && Transaccion == null) {
                    Conexion = new System.Data.SqlClient.SqlConnection(CadenaConexion);
                }
                else if (Transaccion != null && Transaccion.Connection != null) {
                    Conexion = (System.Data.SqlClient.SqlConnection)Transaccion.Connection;
                }

                // Every operation thus starts with an open connection, whether new or inherited,
                // which IniciarTransaccion needs.
                if (Conexion.State != ConnectionState.Open) {
                    Conexion.Open();
                }

                // A transaction is begun only when none exists, so an inherited transaction is
                // kept.
                if (conTransaccion || ManejarTransaccion) {
                    if (Transaccion == null)
                        IniciarTransaccion();
                }

                // Manejador holds only a connection string; the Execute overloads that receive
                // Transaccion run on the transaction's connection.
                if (Manejador == null) {
                    if (Transaccion == null) {
                        Manejador = new SqlDatabase(Conexion.ConnectionString);
                    }
                    else {
                        Manejador = new SqlDatabase(Transaccion.Connection.ConnectionString);
                    }
                }
            }
            catch (Exception ex) {
                // Failures are rethrown as a plain Exception carrying the original message.
                throw new Exception("No se logro obtener conexion: " + ex.Message);
            }
        }

        /// <summary>
        /// Clearing the sharing flag before throwing means the caller's finally block closes the
        /// connection and rolls back the transaction, unless CerrarConexionManual is set as it is
        /// for inherited connections. The message includes the command text.
        /// </summary>
        protected void ProcesarError(Exception ex) {
            CompartiendoConexion = false;
            throw new Exception("No se logro ejecutar el comando[" + (Comando != null ? Comando.CommandText : "") + "]:" + ex.Message, ex);
        }

        /// <summary>
        /// Only the output and row-mapping delegates are cleared; the parameter-configuration
        /// delegates keep their values.
        /// </summary>
        protected void LiberarDelegados() {
            varRecogerValoresSalida = null;
            varGenerarEntidad = null;
        }

        /// <summary>
        /// Runs in every operation's finally block, so delegates, Manejador and the command
        /// reference are reset even on error; the connection is left to LiberarConexion.
        /// </summary>
        protected void LiberarLector(IDataReader lector) {
            LiberarDelegados();

            if (lector != null) {
                lector.Close();
                lector.Dispose();
            }
            Manejador = null;
            Comando = null;
        }

        /// <summary>
        /// Rolls back any open transaction before closing, so work not committed through
        /// FinalizarTransaccion() is lost. Resetting both flags makes later operations on this
        /// instance close their own connections.
        /// </summary>
        public void LiberarConexion() {
            _CompartiendoConexion = false; 
            _CerrarConexionManual = false;
            FinalizarTransaccion(false);
            if (Conexion != null) {
                Conexion.Close();
                Conexion.Dispose();
            }
            Conexion = null;
        }

        public void FinalizarTransaccion() {
            FinalizarTransaccion(true);
        }

        /// <summary>
        /// true commits and false rolls back; the field is cleared either way, and nothing happens
        /// without a transaction.
        /// </summary>
        public void FinalizarTransaccion(bool estatus) {
            if (Transaccion != null) {
                if (estatus) {
                    Transaccion.Commit();
                }
                else {
                    Transaccion.Rollback();
                }
                Transaccion.Dispose();
            }
            Transaccion = null;
        }
        /// <summary>
        /// Resets the request flag and rolls back any current transaction, then begins a new one on
        /// Conexion, which must already be open.
        /// </summary>
        protected internal void IniciarTransaccion() {
            ManejarTransaccion = false;
            FinalizarTransaccion(false);
            Transaccion = Conexion.BeginTransaction();
        }

        public void ConfigurarComando(String query) {
            ConfigurarComando(query, CommandType.StoredProcedure);
        }
        
        /// <summary>
        /// Disposes the previous command first so parameters never carry over between operations.
        /// Manejador must exist, so ObtenerConexion has to run before this.
        /// </summary>
        public void ConfigurarComando(String query, CommandType tipo) {
           
            LiberarComando();
            if (tipo == CommandType.StoredProcedure) {
                Comando = Manejador.GetStoredProcCommand(query);
            }
            else {
                Comando = Manejador.GetSqlStringCommand(query);
            }
        }

        public void agregarParametroReturn() {
            // A parameter named @return holds the procedure's integer return value.
            // obtenerValorReturn reads it, and RecogerValoresParametrosSalida passes it to
            // FijarValor as "return".
            Manejador.AddParameter(Comando, "@return", SqlDbType.Int, ParameterDirection.ReturnValue, "return", DataRowVersion.Current, null);
        }

        /// <summary>
        /// A direct cast with no conversion, so T must match the boxed value, e.g. int for this Int
        /// parameter.
        /// </summary>
        public T obtenerValorReturn<T>() {
            if (Comando.Parameters.Contains("@return")) {
                return (T)Comando.Parameters["@return"].Value;
            }
            else {
                return default(T);
            }
        }

        public void AgregarParametro(String nombre, System.Data.SqlDbType tipo, object valor, Int32 tamanio = 0, ParameterDirection direccion = ParameterDirection.Input, String columnaFuente = null) {
            if (columnaFuente == null) {
                // The source column defaults to the name without "@", e.g. "@id_editor" becomes
                // "id_editor".
                columnaFuente = nombre.Replace("@","");
            }
            Manejador.AddParameter(Comando, nombre, tipo, direccion, columnaFuente, DataRowVersion.Current, valor);
        }

        /// <summary>
        /// The caller owns the reader; operations store it in dr and close it in LiberarLector.
        /// </summary>
        protected IDataReader EjecutarReader() {
            if (Transaccion == null) {
                return Manejador.ExecuteReader(Comando);
            }
            else {
                return Manejador.ExecuteReader(Comando, Transaccion);
            }
        }

        /// <summary>
        /// Returns the last result set, so a procedure that emits three selects hands back
        /// Tables[2]. With no result set it returns null.
        /// </summary>
        protected DataTable EjecutarTabla() {
            DataSet ds = null;
            if (Transaccion == null) {
                ds = Manejador.ExecuteDataSet(Comando);
            }
            else {
                ds = Manejador.ExecuteDataSet(Comando, Transaccion);
            }

            if (ds != null && ds.Tables.Count > 0) {
                return ds.Tables[ds.Tables.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Returns the affected-row count reported by the provider.
        /// </summary>
        protected Int32 EjecutarQuery() {
            if (Transaccion == null) {
                return Manejador.ExecuteNonQuery(Comando);
            }
            else {
                return Manejador.ExecuteNonQuery(Comando, Transaccion);
            }
        }

        public void LiberarComando() {
            if (Comando != null) {
                Comando.Parameters.Clear();
                Comando.Dispose();
            }
            Comando = null;
        }

        /// <summary>
        /// Reads AttEntidad by reflection without inheritance. It returns null when the attribute
        /// is absent, and the default names then format to e.g. "_IU".
        /// </summary>
        protected internal String TablaBase() {
            Object[] infoAtributoTabla = typeof(TENTIDAD).GetCustomAttributes(typeof(Delta_entidad.Atributos.AttEntidad), false);
            if (infoAtributoTabla.Length > 0) {
                Delta_entidad.Atributos.AttEntidad t = (Delta_entidad.Atributos.AttEntidad)infoAtributoTabla[0];
                return t.TablaBase;
            }
            return null;
        }

        /// <summary>
        /// A missing column or any other failure gives null, while a present column holding NULL
        /// gives DBNull.Value.
        /// </summary>
        public object getReader(IDataReader lector, string propiedad) {
            try {
                return lector[propiedad];
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Null, DBNull and failed conversions give default(T); e.g. obtenerValor&lt;int&gt;("12")
        /// is 12 and obtenerValor&lt;int&gt;("x") is 0.
        /// </summary>
        public T obtenerValor<T>(Object Valor) {
            try {
                if (Valor == null || Valor.Equals(System.DBNull.Value))
                    return default(T);


                return (T)Convert.ChangeType(Valor, typeof(T));
            }
            catch (Exception) {
                return default(T);
            }
        }
        #endregion

       #region Metodos Comunes

        /// <summary>
        /// The optional primary object shares its connection and transaction, and this instance
        /// then leaves both open.
        /// </summary>
        public void Insertar(TENTIDAD Datos, object perPrimaria = null)
        {
            
            try{
                if (perPrimaria != null) {
                    HeredarConexionTransaccionDe(perPrimaria);
                }
                else {
                    ObtenerConexion();
                }
                // Must run before querys is read, or an empty map makes the lookup throw
                // KeyNotFoundException.
                AplicarProcesosDefault();

                ConfigurarComando(querys[TIPO_QUERY.INSERTA]);
                // Only for INSERTA does the attribute's parameter direction apply, so output
                // parameters can be read back afterwards.
                InsertarParametros(TIPO_QUERY.INSERTA, Datos);

                // TablasGral entities never send the XML user-field parameter.
                if (ManejarCamposUSERS && typeof(TENTIDAD) != typeof(TablasGral)) {
                    AgregarParametro("@campos_user", SqlDbType.Xml, Datos.campos_user);
                }

                if (ActualizarDatosUpdateInsert) {
                    DataTable resultado = EjecutarTabla();
                    if (resultado != null && resultado.Rows.Count > 0) {
                        // Columns are copied by name from the first row only, e.g. a returned id
                        // column sets the entity's id.
                        foreach (DataColumn dc in resultado.Columns) { 
                            Datos.FijarValor(dc.ColumnName, resultado.Rows[0][dc.ColumnName]);
                        }
                    }
                } else { 
                    EjecutarQuery();
                }
                if (varRecogerValoresSalida != null) {//Se toma el definido por el usuario
                    varRecogerValoresSalida();
                }
                else {
                    // Output, input-output and return parameters are copied into Datos by name.
                    RecogerValoresParametrosSalida(Datos);
                }
            }
            catch (Exception ex){
                ProcesarError(ex);                
            }
            finally{
                // Cleanup runs on success and on failure; the connection survives only if shared
                // or manually closed.
                LiberarLector(dr);
                if (PuedeFinalizarConexionAut) {
                    LiberarConexion();
                }
            }
        }

        /// <summary>
        /// Parameters come from properties tagged for ELIMINA and are always inputs. Output values
        /// are not copied into the entity; only a custom collector runs.
        /// </summary>
        public void Eliminar(TENTIDAD Datos, IPersistencia perPrimaria = null) {
            try {
                if (perPrimaria != null) {
                    HeredarConexionTransaccionDe(perPrimaria);
                }
                else {
                    ObtenerConexion();
                }
                AplicarProcesosDefault();

                ConfigurarComando(querys[TIPO_QUERY.ELIMINA]);
                InsertarParametros(TIPO_QUERY.ELIMINA, Datos);
                EjecutarQuery();

                if (varRecogerValoresSalida != null) {//Se toma el definido por el usuario
                    varRecogerValoresSalida();
                }
            }
            catch (Exception ex) {
                ProcesarError(ex);
            }
            finally {
                LiberarLector(dr);
                if (PuedeFinalizarConexionAut) {
                    LiberarConexion();
                }
            }
        }

        /// <summary>
        /// Only the first row is mapped, and no row returns default(TENTIDAD). For TablasGral the
        /// fetched id_tipo_gral is used to load user-field configuration when it is not yet loaded.
        /// </summary>
        public TENTIDAD Obtener(TENTIDAD Datos, IPersistencia perPrimaria = null)
        {
            TENTIDAD entidad = default(TENTIDAD);

            try{
                if (perPrimaria != null) {
                    HeredarConexionTransaccionDe(perPrimaria);
                }
                else {
                    ObtenerConexion();
                }
                AplicarProcesosDefault();

                ConfigurarComando(querys[TIPO_QUERY.OBTIENE]);
                // A null Datos sends the procedure no parameters.
                if (Datos != null) {
                    InsertarParametros(TIPO_QUERY.OBTIENE, Datos);
                }
                dr = EjecutarReader();
                if (dr.Read()) {
                    if (varGenerarEntidad == null) {
                        entidad = CrearEntidadBase(dr);
                    }
                    else {//Se toma el definido por el usuario
                        // The delegate's result must already be a TENTIDAD or be convertible to it
                        // by Convert.ChangeType.
                        entidad = (TENTIDAD)Convert.ChangeType(varGenerarEntidad(dr), typeof(TENTIDAD));
                    }
                }
                if (typeof(TENTIDAD) == typeof(TablasGral) && entidad != null) {
                    ObtenerCamposUsers(((object)entidad as TablasGral).id_tipo_gral);
                }
                return entidad;
            }
            catch (Exception ex){
                ProcesarError(ex);
                return default(TENTIDAD);
            }
            finally{
                LiberarLector(dr);
                if (PuedeFinalizarConexionAut) {
                    LiberarConexion();
                }
            }
        }

        public DataTable EjecutarComando(string comando, IPersistencia perPrimaria = null, Dictionary<string, object> parametros = null) {
            if (perPrimaria != null) {
                HeredarConexionTransaccionDe(perPrimaria);
            } else {
                ObtenerConexion();
            }
            ConfigurarComando(comando, CommandType.StoredProcedure);
            // Fills Comando's parameters from the procedure's definition on the open connection,
            // so SetParameterValue can address them by name.
            Manejador.DiscoverParameters(Comando);

            if (parametros != null) {
                foreach (string llave in parametros.Keys) {
                    Manejador.SetParameterValue(Comando, "@" + llave, parametros[llave]);
                }
            }

            return EjecutarTabla();
        }

        /// <summary>
        /// custom_sp replaces the OBTIENE_VARIOS procedure, but parameters still come from
        /// properties tagged OBTIENE_VARIOS. No rows give an empty list, not null.
        /// </summary>
        public List<TENTIDAD> ObtenerVarios(TENTIDAD Datos, IPersistencia perPrimaria = null, string custom_sp = null)
        {
            List<TENTIDAD> listEntidad = new List<TENTIDAD>();

            try{
                if (perPrimaria != null) {
                    HeredarConexionTransaccionDe(perPrimaria);
                }
                else {
                    ObtenerConexion();
                }
                AplicarProcesosDefault();
                if (custom_sp == null) {
                    ConfigurarComando(querys[TIPO_QUERY.OBTIENE_VARIOS]);
                } else {
                    ConfigurarComando(custom_sp, System.Data.CommandType.StoredProcedure);
                }
                if (Datos != null) {
                    InsertarParametros(TIPO_QUERY.OBTIENE_VARIOS, Datos);
                }
                dr = EjecutarReader();
                while (dr.Read())
                {
                    if (varGenerarEntidad == null) {
                        listEntidad.Add(CrearEntidadBase(dr));
                    }
                    else {//Se toma el definido por el usuario
                        listEntidad.Add((TENTIDAD)Convert.ChangeType(varGenerarEntidad(dr), typeof(TENTIDAD)));
                    }
                }
                return listEntidad;
            }
            catch (Exception ex){
                ProcesarError(ex);
                return listEntidad;
            }
            finally{
                LiberarLector(dr);
                if (PuedeFinalizarConexionAut) {
                    LiberarConexion();
                }
            }
        }
        #endregion

        protected void RecogerValoresParametrosSalida(TENTIDAD dato) {
            if (dato == null)
                return;
             
            // E.g. output parameter @id_tipo_gral is written to the id_tipo_gral member.
            foreach (DbParameter item in Comando.Parameters) {
                if(item.Direction == ParameterDirection.InputOutput || item.Direction == ParameterDirection.ReturnValue||item.Direction == ParameterDirection.Output){
                    dato.FijarValor(item.ParameterName.Replace("@", ""), item.Value);
                }
            }
        }

        protected TENTIDAD CrearEntidadBase(IDataReader dr) {
            TENTIDAD entidad = new TENTIDAD();
            // A missing column or failed assignment is skipped, leaving the property at its
            // constructor value.
            foreach (PropertyInfo propiedad in entidad.GetType().GetProperties()) {
                if (propiedad.CanWrite) {
                    try {
                        entidad.FijarValor(propiedad.Name, dr[propiedad.Name]);
                    } catch {
                    }
                }
            }
            if (ManejarCamposUSERS && typeof(TENTIDAD) != typeof(TablasGral) && ConfigCamposUsers != null) {
                // This column is read outside any try, so when user fields are handled the
                // procedure must return campos_user or the operation fails.
                entidad.campos_user = obtenerValor<String>(dr["campos_user"]);
                entidad.FijarConfiguracionDinamica(ConfigCamposUsers);
            }
            
             
            if (ConfigCamposUsers != null) {
                // Fields flagged es_virtual are read from columns named after the field; missing
                // columns are skipped.
                foreach (Cat_campo_tecnico campo in ConfigCamposUsers.campos) {
                    if (campo.es_virtual) {
                        try {
                            entidad.FijarValor(campo.nombre, dr[campo.nombre]);
                        } catch {
                        }
                    }
                }
            }
            return entidad;
        }

        private void InsertarParametros(TIPO_QUERY tipo, TENTIDAD dato)
        {
            if (dato == null)
                return;
            foreach (PropertyInfo propiedad in dato.GetType().GetProperties()) {
                Object[] parametroInfo = propiedad.GetCustomAttributes(typeof(Delta_entidad.Atributos.AttrParametro), false);
                if (parametroInfo.Length > 0 && ((Delta_entidad.Atributos.AttrParametro)parametroInfo[0]).propTipos.Contains(tipo)) {
                    //Es un parametro
                    Delta_entidad.Atributos.AttrParametro parametro = (Delta_entidad.Atributos.AttrParametro)parametroInfo[0];
                    string nombreParametro = parametro.propNombreParametro == null ? '@' + propiedad.Name : parametro.propNombreParametro;
                    AgregarParametro(
                                        nombreParametro,
                                        parametro.propTipoDato,
                                        propiedad.GetValue(dato, null),
                                        parametro.propPrecision,
                                        tipo == TIPO_QUERY.INSERTA ? parametro.propDireccionPar : ParameterDirection.Input,
                                        nombreParametro.Remove(0,1));
                    
                }
            }
        }
        /// <summary>
        /// Falls back to def when the setting is unset or TENTIDAD is a control entity, so control
        /// entities always use the built-in name patterns.
        /// </summary>
        protected internal String ObtenerDatosClaves(string nombreClave, string def) { 
            TENTIDAD x = new TENTIDAD();
            string ret = System.Configuration.ConfigurationManager.AppSettings[nombreClave];
            if (string.IsNullOrEmpty(ret) || x.EsEntidadControl) {
                ret = def;
            }
            return ret;
            
        }
        protected internal void AplicarProcesosDefault(){
            // E.g. with TablaBase "Pedido" and no settings this yields Pedido_IU, Pedido_Eliminar,
            // and Pedido_Obtener for both the single and list fetch.
            if (_querys.Count == 0) {
                 String tablaBase =  TablaBase();
                _querys.Add(TIPO_QUERY.INSERTA, 
                    string.Format(ObtenerDatosClaves("defInsertar", "{0}_IU"),tablaBase));
                
                _querys.Add(TIPO_QUERY.ELIMINA, string.Format(ObtenerDatosClaves("defEliminar","{0}_Eliminar"), tablaBase));
                
                _querys.Add(TIPO_QUERY.OBTIENE, string.Format(ObtenerDatosClaves("defObtener", "{0}_Obtener"), tablaBase));
                _querys.Add(TIPO_QUERY.OBTIENE_VARIOS, string.Format(ObtenerDatosClaves("defObtenerVarios", "{0}_Obtener"), tablaBase));
            }
            
        }
         
        /// <summary>
        /// Loads at most once per instance, since a set ConfigCamposUsers skips it, and only for
        /// non-control entities or TablasGral. The fetch runs on a PerDatosDinamicos that inherits
        /// this instance's connection.
        /// </summary>
        public void ObtenerCamposUsers(int? id_tipo_gral = null, bool isInit = false) {
            TENTIDAD t = new TENTIDAD();
            if (!t.EsEntidadControl || typeof(TENTIDAD) == typeof(TablasGral)) {
                if (ManejarCamposUSERS || isInit) {
                    if (ConfigCamposUsers == null) {
                        Delta_bussines.PersistenciaControl.PerDatosDinamicos pdd = new Delta_bussines.PersistenciaControl.PerDatosDinamicos();
                        pdd.HeredarConexionTransaccionDe(this);
                        ConfigCamposUsers = pdd.ObtenerCamposUserTipo(typeof(TENTIDAD), id_tipo_gral);
                        if (ConfigCamposUsers != null) {
                            // ManejarCamposUSERS is evaluated again after the assignment, so a web
                            // configuration's flag already applies. When user fields are handled
                            // all fields are kept; otherwise dynamic ones are removed. Both cases
                            // are sorted by orden.
                            ConfigCamposUsers.campos = (from config in ConfigCamposUsers.campos
                                                        where (!config.es_dinamico && !ManejarCamposUSERS) || ManejarCamposUSERS
                                                        orderby config.orden
                                                        select config).ToList();
                        }
                    }
                }
            }
        }
        #endregion


        #endregion

    }
}
