/*
 * Loads a general type's user-field configuration together with its fields, their column types,
 * editors and filters, and its operations; it also runs a field-import procedure for one general
 * type. As the PerConfig for Cat_tipo_gral, its own fetch uses the procedure names that the map
 * gives for that entity. The child catalogs are read by separate PerConfig instances that inherit
 * this instance's connection and transaction, so the whole configuration is read on one connection
 * and closed by this method's cleanup.
 */
using System;
using System.Collections.Generic;
using System.Data; 
using Fenvimex.Clases; 
using Fenvimex.Estaticos; 
using System.Data.SqlClient;
using Delta_entidad.Atributos;
using Delta_entidad.EntidadesControl;
using Delta_entidad.Base;
using Delta_bussines.Base;
using TIPO_QUERY = Fenvimex.Estaticos.Enumerados.TIPO_QUERY;

namespace Delta_bussines.PersistenciaControl
{
    public class PerDatosDinamicos : PerConfig<Cat_tipo_gral>
    {
        #region importarDatos
        /// <summary>
        /// Errors reach the caller through ProcesarError, so a shared transaction can be rolled back.
        /// </summary>
        public void ImportarDatosDeTabla(int tipo_gral, object perPrimaria = null) {
            try {
                if (perPrimaria != null) {
                    HeredarConexionTransaccionDe(perPrimaria);
                }
                else {
                    ObtenerConexion();
                }

                // The procedure name is fixed, so the querys map is not consulted.
                ConfigurarComando("DG_Cat_campo_tecnico_ImportarTabla", CommandType.StoredProcedure);

                AgregarParametro("@id_tipo_gral", System.Data.SqlDbType.Int, tipo_gral);
                
                EjecutarQuery();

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
        #endregion
        

        /// <summary>
        /// The entity type's full name is sent when given, and the configuration row's tipoEntidad
        /// names the type to instantiate when it is not. No matching row returns null.
        /// </summary>
        public Cat_tipo_gral ObtenerCamposUserTipo(Type tipo, int? id_tipo_gral = null, object perPrimaria = null) {
            
            try {
                Cat_tipo_gral usersGral = null;
                if (perPrimaria != null) {
                    HeredarConexionTransaccionDe(perPrimaria);
                }
                else {
                    ObtenerConexion();
                }
                AplicarProcesosDefault();
                ConfigurarComando(querys[TIPO_QUERY.OBTIENE]);
                
                if (tipo != null)
                    AgregarParametro("@tipoEntidad", System.Data.SqlDbType.VarChar, tipo.FullName, 200);

                // Sent as SmallInt even when null.
                AgregarParametro("@id_tipo_gral", System.Data.SqlDbType.SmallInt, id_tipo_gral);

                dr = EjecutarReader();

                if (dr.Read()) {
                    usersGral = CrearEntidadBase(dr);
                }

                if (usersGral != null) {
                    PerConfig<Cat_campo_tecnico> perCampos = new PerConfig<Cat_campo_tecnico>();
                    PerConfig<Cat_tipo_columna> perTiposColumna = new PerConfig<Cat_tipo_columna>();
                    PerConfig<Cat_editor> perEditores = new PerConfig<Cat_editor>();
                    PerConfig<Cat_filtro_campo> perFiltro = new PerConfig<Cat_filtro_campo>();
                    PerConfig<Operaciones_tipo> perOps = new PerConfig<Operaciones_tipo>();

                    // Inheriting marks the connection as shared in each child loader, so their
                    // operations leave it open for this method's cleanup.
                    perCampos.HeredarConexionTransaccionDe(this);
                    perTiposColumna.HeredarConexionTransaccionDe(this);
                    perEditores.HeredarConexionTransaccionDe(this);
                    perFiltro.HeredarConexionTransaccionDe(this);
                    perOps.HeredarConexionTransaccionDe(this);

                    TipoBase entidadBase = null;
                    if (tipo != null) {
                        entidadBase = (TipoBase)Comun.CrearInstancia(tipo);
                    } else {
                        entidadBase = (TipoBase)Comun.CrearInstancia(usersGral.tipoEntidad);
                    }
                    Delta_entidad.Atributos.AttEntidad atributoDefTabla = Utilerias.ObtenerAtributoPropiedad<AttEntidad>(entidadBase.GetType());
                    // Fields are loaded when the entity attribute enables user data, when web
                    // configuration enables users, or when web configuration applies to a
                    // non-control entity; otherwise the list is empty.
                    bool definirCU = (atributoDefTabla != null && atributoDefTabla.manejarDataUsers) || (usersGral.manejar_users && usersGral.configuracion_web);
                    if (definirCU || (usersGral.configuracion_web && !entidadBase.EsEntidadControl)) {
                        usersGral.campos = perCampos.ObtenerVarios(new Cat_campo_tecnico() { id_tipo_gral = usersGral.id_tipo_gral });
                    } else {
                        usersGral.campos = new List<Cat_campo_tecnico>();
                    }
                    
                    foreach (Cat_campo_tecnico campo in usersGral.campos) {
                        // Each field costs two to four single-row fetches: e.g. a field with a
                        // filter reads column type, editor, filter and filter editor.
                        campo.tipo = perTiposColumna.Obtener(new Cat_tipo_columna() { id_tipo_columna = campo.id_tipo_columna });
                        campo.tipo_editor = perEditores.Obtener(new Cat_editor() { id_editor = campo.tipo.id_editor });
                        // A filter is read only for a positive id, and its editor only when the
                        // filter row exists.
                        if (campo.id_cat_filtro_campo > 0 && campo.id_cat_filtro_campo != null) {
                            campo.filtro = perFiltro.Obtener(new Cat_filtro_campo() { id_cat_filtro_campo = campo.id_cat_filtro_campo });
                            if (campo.filtro != null) {
                                campo.editorFiltro = perEditores.Obtener(new Cat_editor() { id_editor = campo.filtro.id_editor });
                            }
                        }
                    }

                    // Operations are listed by the same type id through the list procedure.
                    usersGral.operaciones = perOps.ObtenerVarios(new Operaciones_tipo() { id_tipo_gral = (Int16)usersGral.id_tipo_gral });
                }
                return usersGral;
            }
            catch (Exception ex) {
                ProcesarError(ex);
                return null;
            }
            finally {
                LiberarLector(dr);
                if (PuedeFinalizarConexionAut) {
                    LiberarConexion();
                }
            }
        }

    }
}
