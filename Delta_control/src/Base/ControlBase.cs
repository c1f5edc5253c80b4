using Delta_bussines.Base;
using Delta_bussines.PersistenciaControl;
using Delta_entidad.Base;
using Delta_entidad.EntidadesControl;
using Fenvimex.Clases;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;


namespace Delta_control.Base
{
    [Serializable]
    public class ControlBase<D> where D : TipoBase, new()
    {
        /// <summary>
        /// Nombre de la clase
        /// </summary>
        public Type TipoEntidadBase { get { return typeof(D); } }

        public List<Object> ConfiguracionDatosUsers
        {
            get
            {
                // Returns null, not an empty list, when no user configuration has been loaded.
                List<Object> infoUser = null;
                Cat_tipo_gral infoTipoGral = persistencia.ConfigCamposUsers;
                if (infoTipoGral != null)
                {
                    infoUser = infoTipoGral.campos.ToList<Object>();
                }
                return infoUser;
            }
        }

        /// <summary>
        /// Permite indicar si desea actualizar los datos del cliente que realiza la acción de insert o update en los datos que inserta y actualiza
        /// </summary>
        public bool ActualizarDatosUpdateInsert { get; set; }

        /// <summary>
        /// Datos de configuración del tipo base, este incluye los campos que se pudieran haber agragado para el tipo base, también incluye la relación de los tipos de usuarios que pueden 
        /// tener acceso a los datos que tiene el tipo base.
        /// </summary>
        public Cat_tipo_gral InformacionUsers
        {
            get
            {
                return persistencia.ConfigCamposUsers;
            }
        }

        /// <summary>
        /// Es la conexion primaria que se indica cuando no vc/se direnta que no hay conexion en los metodos del persistencia del tipo, de lo contrario no se inicia la conexion
        /// apartir del persistencia de cada tipo, por lo que se optiene la configuracion primaria desde la ControlPrimario.
        /// </summary>
        internal IPersistencia PersistenciaPrimaria
        {
            get
            {
                // The primary control is read by reflection through its "persistencia" member, so
                // any object exposing that member can act as primary; when either is null this
                // returns null and the control works on its own connection.
                Object persistenciaControlPrimario = null;
                if (ControlPrimario != null)
                    persistenciaControlPrimario = Comun.ObtenerDato(ControlPrimario, "persistencia");

                if (ControlPrimario != null && persistenciaControlPrimario != null)
                    return (IPersistencia)persistenciaControlPrimario;
                else
                    return null;
            }
        }

        /// <summary>
        /// Perisistencia estandar de todos los datos que acesan esta clase de control
        /// </summary>
        public PerConfig<D> persistencia = new PerConfig<D>();

        /// <summary>
        /// Controla que todos los errores se muestren o no
        /// </summary>
        private bool DevolverError = true;

        //----* Configuracion Estandar de la clase *----

        /// <summary>
        /// Metodo para indica la poscion que tiene en la lista una registro, para poder cargarlo en la posicion del Dato
        /// </summary>
        public void SeleccionarIndice(int indice)
        {
            // Throws ArgumentOutOfRange when indice lies outside Lista.
            Dato = Lista[indice];
        }

        /// <summary>
        /// Segun el tipo del Dato, si no existe el Dato entonces lo vuelve a crear
        /// </summary>
        public void CrearEntidad()
        {
            // A fresh entity is created and then given the user-defined field configuration, so
            // its dynamic fields exist before use.
            Dato = new D();

            //Si tengo infomación dinamica, entonces la añade
            Dato.FijarConfiguracionDinamica(InformacionUsers);
        }

        object ControlPrimario;

        private List<D> _Lista;
        /// <summary>
        /// Propiedad de retorno de los datos que es un List generico
        /// </summary>
        public List<D> Lista
        {
            get
            {
                if (_Lista == null)
                    _Lista = new List<D>();
                return _Lista;
            }
            set { _Lista = value; }
        }

        /// <summary>
        /// Este es el dato actual en tratamiento, para mantanerlo siempre se utilizó este mercanismo, porque 
        /// hay que guardar el dato entre varios request para persisitir los cambios hasta el que el usuario decida finalizar el tratamiento
        /// </summary>
        private D _Dato;
        public D Dato
        {
            get { return _Dato; }
            set { _Dato = value; }
        }

        /// <summary>
        /// Obtiene la lista de los campos dinámicos para generar un xml con los datos de cada item
        /// </summary>
        public List<ItemGral> ListaDinamica
        {
            get;
            set;
        }

        //----* Guarda la información del tipo actual, que tiene asociado estra entidad *----

        /// <summary>
        /// Procesa el error, para que su informacion se devuelve hacia el controlador que llama, para que sea catalogado bien el error
        /// </summary>
        protected internal void ProcesarExcepcion(Exception ex)
        {
            if (DevolverError)
            {
                // Only the message and inner exception are carried over; the stack trace of ex
                // itself is not kept in the new exception.
                throw new System.Exception(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Método que cargar los datos en memoria, solo dados su ID
        /// </summary>
        public void Obtener(D entidad = null)
        {
            try
            {
                //Si hay información que cargar, entonces se la asigna
                if (entidad != null)
                    Dato = entidad;

                //Obtiene el Dato actual, dada la configuracion del tipo actual
                Dato = persistencia.Obtener(this.Dato, this.PersistenciaPrimaria);

                //Indica que sus datos de user están actualizados
                if (Dato != null)
                    Dato.FijarConfiguracionDinamica(InformacionUsers);
            }
            catch (Exception ex)
            {
                //Procesa el error
                ProcesarExcepcion(ex);
            }
        }

        /// <summary>
        /// Ejecuta el coo, puede aplicar filtro apartir de los datos que se mandane cuando la bandera esta activada
        /// </summary>
        /// <param name="comando"></param>
        /// <param name="aplicarFiltro"></param>
        /// <param name="datosFiltro"></param>
        /// <param name="infoConfig"></param>
        /// <returns></returns>
        public DataTable EjecutarComando(string comando, bool aplicarFiltro = false, TipoBase datosFiltro = null, List<Cat_campo_tecnico> infoConfig = null, Dictionary<string, object> parametros = null)
        {
            // ProcesarExcepcion only throws while DevolverError is true, so the catch below sets
            // resInfo to null and a caller can receive null instead of an exception.
            DataTable resInfo;
            try
            {
                resInfo = persistencia.EjecutarComando(comando, this.PersistenciaPrimaria, parametros);

                //Si aplica el filtro, entonces filtra los datos, solo para los campos que puedan aplicar filtros
                DataTable newTablaFiltrada = resInfo.Clone();
                string filtro = null;
                // Filtering needs all three arguments; if any one is missing or the flag is false,
                // the unfiltered result is returned as it is.
                if (aplicarFiltro && datosFiltro != null && infoConfig != null)
                {
                    //Si aplico algun fitro, entonces loop por cada uno de estos 
                    foreach (Cat_campo_tecnico infoCampo in infoConfig)
                    {
                        Object valor = datosFiltro.ObtenerValor(infoCampo.nombre, null);
                        // A null or blank value adds no condition, so an empty filter entity
                        // leaves the table unfiltered.
                        if (valor != null && !string.IsNullOrWhiteSpace(valor.ToString()))
                        {
                            //Verifica si es srt para agregar comillas
                            string condicion = CondicionFiltro(infoCampo, valor, infoCampo.tipo.tipo_bd.ToUpper().Contains("CHAR") || infoCampo.tipo.tipo_bd.ToUpper().Contains("TEXT"));
                            filtro = filtro == null ? condicion : filtro + " or " + condicion;
                        }
                    }
                }

                //Si hay filtros se hce la sleccion del datatable
                if (!string.IsNullOrWhiteSpace(filtro))
                {
                    // DataTable.Select filters the rows already fetched in memory and does not
                    // send the filter to the server, so the row set returned by the command is
                    // what bounds the result.
                    foreach (DataRow infoRow in resInfo.Select(filtro))
                    {
                        newTablaFiltrada.ImportRow(infoRow);
                    }

                    //Gurda la información encotrada
                    resInfo = newTablaFiltrada;
                }
            }
            catch (Exception ex)
            {
                ProcesarExcepcion(ex);
                resInfo = null;
            }
            return resInfo;
        }

        /// <summary>
        /// Condición de DataTable.Select para un campo del filtro: el valor entre comillas si es texto, entre % con LIKE.
        /// </summary>
        private static string CondicionFiltro(Cat_campo_tecnico infoCampo, Object valor, bool esTexto)
        {
            string strCaracter = esTexto ? "'" : "";
            string strCaracterLike = infoCampo.filtro.operacion.ToUpper() == "LIKE" ? "%" : "";
            // Single quotes are doubled so the value stays one literal inside the
            // Select expression, e.g. O'Neil becomes O''Neil.
            string valorFiltro = valor.ToString().Replace("'", "''");
            // DataTable.Select writes "not equal" as <>; the filter catalogue offers !=.
            string operacion = infoCampo.filtro.operacion == "!=" ? "<>" : infoCampo.filtro.operacion;
            return string.Format("{0} {1} {2}{3}{4}{3}{2}", infoCampo.nombre, operacion, strCaracter, strCaracterLike, valorFiltro);
        }

        /// <summary>
        /// Pasa el listado actual a una vista de datos para el grid: una columna por propiedad de la entidad y por campo dinámico, y una
        /// fila por elemento en el mismo orden. En tablas generales el listado es ListaDinamica (si aún no se carga, se obtiene del Dato
        /// con los parametros). Con aplicarFiltro aplica en memoria el mismo filtro que EjecutarComando y quita también del listado los
        /// elementos que no lo cumplen, para que el índice de cada fila del grid siga siendo su posición en el listado.
        /// </summary>
        public DataView ListaATabla(bool aplicarFiltro = false, TipoBase datosFiltro = null, List<Cat_campo_tecnico> infoConfig = null, Dictionary<string, object> parametros = null)
        {
            System.Collections.IList lista = typeof(D) == typeof(TablasGral) ? (System.Collections.IList)(ListaDinamica ?? (ListaDinamica = ObtenerListadoTablaXML(parametros))) : Lista;
            DataTable tabla = new DataTable();
            foreach (TipoBase item in lista)
            {
                // Dynamic fields first, in their configured order: a page reads a general table's fields by index.
                foreach (KeyValuePair<string, object> campo in item.VarDinamicas)
                {
                    Cat_campo_tecnico info;
                    Type tipoCol = item.VarInfoCampo.TryGetValue(campo.Key, out info) && info != null && info.tipo != null && !string.IsNullOrWhiteSpace(info.tipo.tipo_codigo) ? Type.GetType(info.tipo.tipo_codigo) : null;
                    if (!tabla.Columns.Contains(campo.Key))
                        tabla.Columns.Add(campo.Key, tipoCol ?? (campo.Value != null ? campo.Value.GetType() : typeof(string)));
                }
                foreach (System.Reflection.PropertyInfo pi in item.GetType().GetProperties())
                {
                    Type tipoCol = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                    if (pi.CanRead && pi.GetIndexParameters().Length == 0 && !tabla.Columns.Contains(pi.Name))
                        tabla.Columns.Add(pi.Name, tipoCol.IsValueType || tipoCol == typeof(string) ? tipoCol : typeof(object));
                }
            }
            foreach (TipoBase item in lista)
            {
                DataRow fila = tabla.NewRow();
                foreach (DataColumn col in tabla.Columns)
                    fila[col] = item.ObtenerValor(col.ColumnName, null) ?? DBNull.Value;
                tabla.Rows.Add(fila);
            }

            //Mismo filtro que EjecutarComando, solo sobre las columnas que existen en la tabla
            string filtro = null;
            if (aplicarFiltro && datosFiltro != null && infoConfig != null)
            {
                foreach (Cat_campo_tecnico infoCampo in infoConfig)
                {
                    Object valor = datosFiltro.ObtenerValor(infoCampo.nombre, null);
                    if (valor != null && !string.IsNullOrWhiteSpace(valor.ToString()) && tabla.Columns.Contains(infoCampo.nombre))
                    {
                        string condicion = CondicionFiltro(infoCampo, valor, tabla.Columns[infoCampo.nombre].DataType == typeof(string) || tabla.Columns[infoCampo.nombre].DataType == typeof(DateTime));
                        filtro = filtro == null ? condicion : filtro + " or " + condicion;
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(filtro))
            {
                HashSet<DataRow> quedan = new HashSet<DataRow>(tabla.Select(filtro));
                for (int i = tabla.Rows.Count - 1; i >= 0; i--)
                {
                    if (!quedan.Contains(tabla.Rows[i]))
                    {
                        tabla.Rows.RemoveAt(i);
                        lista.RemoveAt(i);
                    }
                }
            }
            return tabla.DefaultView;
        }

        /// <summary>
        /// Crea la conextion y si indica si se quiere establecer una transaccion en caso de ser necesaria, ademas si se necesita que no se
        /// cierre el elemento del option hasta la destrucción del objeto, entonces se deja el parametro finalizarManualmente como true, solo 
        /// en este caso se deja abierto el elemtno siempre y que no sea invocado con un control que le pase la conexion de uno principal, ya que sino se lanza una excepción.
        /// 
        /// En este caso el objeto devuelve tambien la ControlBase que sabe de la transaccion principal en el caso de iniciarla sino es 
        /// la misma ControlBase que indico la transaccion y que asigna la nueva conexion a la propiedad CrearConexiones de la transaccion existente
        /// </summary>
        /// <param name="ControlPrimario"></param>
        /// <param name="iniciarTransaccion"></param>
        /// <param name="finalizarManualmente"></param>
        public void CrearConexion(Object ControlPrimario = null, bool iniciarTransaccion = false, bool finalizarManualmente = false)
        {
            //Obtiene el control primario en caso de que lo trapaso de otro df
            this.ControlPrimario = ControlPrimario;

            //Si viene lleno lo busca por "persistencia"
            if (ControlPrimario != null)
            {
                persistencia.HeredarConexionTransaccionDe(Comun.ObtenerDato(ControlPrimario, "persistencia"));
            }
            else
            {
                persistencia.ObtenerConexion(iniciarTransaccion);
            }

            // Marking the connection as shared and manually closed keeps it open after each
            // operation until ConfirmarTransaccion releases it.
            if (finalizarManualmente)
            {
                persistencia.CerrarConexionManual = true;
                persistencia.CompartiendoConexion = true;
            }
        }

        /// <summary>
        /// Crea la conexion pero de manera manual
        /// </summary>
        public void CrearConexion(SqlConnection conexion = null, SqlTransaction transaccion = null, bool finalizarManualmente = false)
        {
            // Passes an anonymous object whose members are named Conexion and Transaccion, so the
            // inherit call can treat it like another persistence.
            persistencia.HeredarConexionTransaccionDe(new { Conexion = conexion, Transaccion = transaccion });
            if (finalizarManualmente)
            {
                persistencia.CerrarConexionManual = true;
                persistencia.CompartiendoConexion = true;
            }
        }

        /// <summary>
        /// Finaliza la transaccion y hace un commit o rollback, dependiendo de si Error = true entonces hace lo último 
        /// </summary>
        /// <param name="estatus">true = inidca si se hace commit, false = indica si se hace rollback</param>
        public void ConfirmarTransaccion(bool estatus = true)
        {
            // Commit or rollback must happen before the connection is released.
            persistencia.FinalizarTransaccion(estatus);
            persistencia.LiberarConexion();
        }

        /// <summary>
        /// Configura los datos dinamicos
        /// </summary>
        /// <param name="informacion"></param>
        public void AsignarInformacionDinamica(Cat_tipo_gral informacion)
        {
            persistencia.ConfigCamposUsers = informacion;
        }

        /// <summary>
        /// Obtiene los campos Users que fueron asignados al tipo base apartir del tipo base en tratamiento
        /// </summary>
        public void CargarConfiguracionUser(Type tipo = null, int? id_tipo_gral = null)
        {
            try
            {
                //Si son iguales o no se indica el tipo, entonces no vuelve a cargar y sale del metodo
                if (InformacionUsers != null && InformacionUsers.campos.Count > 0 &&
                    ((InformacionUsers.id_tipo_gral == id_tipo_gral && id_tipo_gral != null) || id_tipo_gral == null))
                    return;

                //Verifica si le paso un tipo desde el control que carga la configuración
                if (tipo == null && id_tipo_gral == null)
                    tipo = typeof(D);

                //Limpia los datos anteriores
                persistencia.ConfigCamposUsers = null;

                //Carga los campos Users
                PerDatosDinamicos perDinamicos = new PerDatosDinamicos();
                persistencia.ConfigCamposUsers = perDinamicos.ObtenerCamposUserTipo(tipo, id_tipo_gral, PersistenciaPrimaria);
            }
            catch (System.Exception ex)
            {
                ProcesarExcepcion(ex);
            }
        }

        /// <summary>
        /// Retorna todos los datos en strong, apartir de los parametros que estan en strong --- esto se puede diferenciar datos en la 
        /// cadena de strong diferenciandolos con un "," y luego los campos con "=" de esta forma para la busqueda POST le llega la información en una sola propiedad.
        /// Se sigue trabajadno sobre la propiedad List<broker> de la clase.
        /// </summary>
        /// <returns></returns>
        public void ObtenerListadoStrParams(string parametros, int agregarSeleccione = 0)
        {
            try
            {
                //Arma el dato con la cadena de strong
                if (!string.IsNullOrWhiteSpace(parametros))
                {
                    // Each comma-separated pair "campo=valor" sets one field, e.g.
                    // "id=5,nombre=x". A pair with no "=" throws IndexOutOfRange, and the catch
                    // handles it.
                    Dato = new D();
                    foreach (string ValoresStr in parametros.Split(','))
                    {
                        string[] str = ValoresStr.Split('=');
                        Dato.FijarValor(str[0], str[1]);
                    }
                }

                //Obtiene los datos actuales, dada la configuracion del tipo actual
                Lista = persistencia.ObtenerVarios(Dato, this.PersistenciaPrimaria);

                foreach (D itemGral in Lista)
                {
                    itemGral.FijarConfiguracionDinamica(InformacionUsers);
                }

                if (agregarSeleccione == 1)
                {
                    // With agregarSeleccione 1, an empty entity is put at index 0 to act as a
                    // placeholder row ahead of the results.
                    Lista.Insert(0, new D());
                }
            }
            catch (System.Exception ex)
            {
                //Procesa el error
                ProcesarExcepcion(ex);
            }
        }

        /// <summary>
        /// Obtener los registros existentes en la tabla
        /// </summary>
        /// <returns></returns>
        public void ObtenerListado(D entidad = null, int agregarSeleccione = 0)
        {
            try
            {
                if (entidad != null)
                    Dato = entidad;

                // Reading Lista here always creates a list if there is none, so this check is
                // always true.
                if (Lista != null)
                {
                    Lista.Clear();
                    Lista = null;
                }
                Lista = persistencia.ObtenerVarios(Dato, this.PersistenciaPrimaria);

                if (agregarSeleccione == 1)
                {
                    Lista.Insert(0, new D());
                }

            }
            catch (System.Exception ex)
            {
                ProcesarExcepcion(ex);
            }
        }


        /// <summary>
        /// Obtener los registros existentes en la tabla si se le introduce el nombre del SP
        /// </summary>
        /// <returns></returns>
        public void ObtenerListadoSP(D entidad = null, int agregarSeleccione = 0, string custom_sp = null)
        {
            try
            {
                if (entidad != null)
                    Dato = entidad;

                if (Lista != null)
                {
                    Lista.Clear();
                    Lista = null;
                }

                Lista = persistencia.ObtenerVarios(Dato, this.PersistenciaPrimaria, custom_sp);

                if (agregarSeleccione == 1)
                {
                    Lista.Insert(0, new D());
                }

            }
            catch (System.Exception ex)
            {
                ProcesarExcepcion(ex);
            }
        }

        /// <summary>
        /// Verifica si existe la conexion, en caso de no existir, crea una nueva (debe invocarse el método: CerrarConexionManual)
        /// </summary>
        /// <param name="transaccion"></param>
        /// <returns></returns>
        public Object ObtenerConexion(bool transaccion = false)
        {
            //Obtiene la conexion
            persistencia.ObtenerConexion(transaccion);

            //Verifica si es transaccion o solo una conexion
            if (transaccion)
                return persistencia.Transaccion;
            else
                return persistencia.Conexion;
        }

        /// <summary>
        /// Inserta un nuevo registro a la tabla
        /// </summary>
        /// <param name="datos"></param>
        public void Insertar(D datos = null, bool finalizar = true)
        {
            try
            {
                persistencia.ActualizarDatosUpdateInsert = ActualizarDatosUpdateInsert;

                if (datos != null)
                    Dato = datos;

                persistencia.Insertar(Dato, this.PersistenciaPrimaria);

                //Verifica que no sea un insert conjunto
                if (PersistenciaPrimaria == null)
                {
                    //finaliza la transaccion
                    if (finalizar)
                        persistencia.FinalizarTransaccion();
                }
            }
            catch (System.Exception ex)
            {
                // Rollback comes before ProcesarExcepcion because that call may rethrow, and the
                // transaction must already be closed when it does.
                if (PersistenciaPrimaria == null)
                {
                    if (finalizar)
                        persistencia.FinalizarTransaccion(false);
                }
                ProcesarExcepcion(ex);
            }
            finally
            {
                // With finalizar false the connection stays open so later calls can reuse it; the
                // caller must then call ConfirmarTransaccion.
                if (PersistenciaPrimaria == null)
                {
                    if (finalizar)
                        persistencia.LiberarConexion();
                }
            }
        }

        /// <summary>
        /// Elimina un registro de la tabla, solo si existe ese registro
        /// </summary>
        /// <param name="entidad"></param>
        public void Eliminar(D entidad = null, bool finalizar = true)
        {
            try
            {
                persistencia.ActualizarDatosUpdateInsert = ActualizarDatosUpdateInsert;
                if (entidad != null)
                    Dato = entidad;

                persistencia.Eliminar(Dato, this.PersistenciaPrimaria);

                //Verifica que no sea un insert conjunto
                if (PersistenciaPrimaria == null)
                {
                    //finaliza la transaccion
                    if (finalizar)
                        persistencia.FinalizarTransaccion();
                }

            }
            catch (System.Exception ex)
            {
                // Rollback happens before ProcesarExcepcion, which may rethrow.
                if (PersistenciaPrimaria == null)
                {
                    if (finalizar)
                        persistencia.FinalizarTransaccion(false);
                }
                //Procesa el error
                ProcesarExcepcion(ex);
            }
            finally
            {
                // The connection is released only when this control owns it and finalizar is true.
                if (PersistenciaPrimaria == null)
                {
                    if (finalizar)
                        persistencia.LiberarConexion();
                }
            }
        }

        /// <summary>
        /// Limpiar los datos en la variable, que almacena el dato, es un método de uso para la misma clase solamente
        /// </summary>
        public void LimpiarDato()
        {
            Lista = new List<D>();
            Dato = default(D);
        }

        /// <summary>
        /// Obtiene los datos dada una fila en específico del listado general
        /// </summary>
        /// <param name="fila"></param>
        /// <returns></returns>
        public ItemGral ObtenerDatosItemGral(int fila)
        {
            //Obtiene los datos generales
            List<ItemGral> lista = ObtenerListadoTablaXML();

            //Verifica que la fila exista
            if (fila > 0 && fila <= lista.Count)
                return lista[(fila - 1)];

            return new ItemGral();
        }

        /// <summary>
        /// Obtiene todos los datos asociados a la lista en renglones (ItemGral), el cual debe tener dadas las configuraciones necesarias
        /// </summary>
        /// <param name="datosFiltro"></param>
        /// <returns></returns>
        public List<ItemGral> ObtenerListadoTablaXML(IDictionary<string, object> datosFiltro)
        {
            if (Dato != null)
                return Dato.ObtenerItemsTabla(persistencia.ConfigCamposUsers, ((TablasGral)(object)Dato).id_tabla_gral, ((TablasGral)(object)Dato).id_tipo_gral, datosFiltro as Dictionary<string, object>);

            // With no current Dato the result is an empty list, never null.
            return new List<ItemGral>();
        }

        /// <summary>
        /// Obtiene todos los datos asociados a la lista en renglones (ItemGral), el cual debe tener dadas las configuraciones necesarias y que ya se hayan ejecutado los
        /// métodos necesarios para cargar la información de los campos dinámicos. __se reutiliza ObtenerListadoTablaXML(IDictionary<string, object> datosFiltro)__
        /// </summary>
        /// <returns></returns>
        public List<ItemGral> ObtenerListadoTablaXML()
        {
            return ObtenerListadoTablaXML(null);
        }


    }
}
