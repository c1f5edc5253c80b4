/*
 * Admin user control over three linked grids: a parent grid of data types (dlTipoDatos) and two
 * child grids, its columns (dlColumnasTipo) and its operations (dlOperaciones). Page_Load decrypts
 * the page id from the "tag" query value and sets add, edit and delete rights on each grid from
 * that page's permission table. It links both child grids to the parent and can pre-filter the
 * parent from the query string. An import button sits in the column grid's panel and is enabled
 * only while a parent row is selected and adding is allowed. Clicking it reads the selected type's
 * entity class and stores one set of editor, column-type, filter and field records per drawable
 * property, committing them together.
 */
using System;
using System.Web.Security;
using System.Web;
using Delta_webControl.DynamicData;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex.Clases;
using System.Web.UI.WebControls;
using Delta_webrender.Dynamic;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.IO.Compression;
using Fenvimex.Estaticos;
using Delta_control.Control_Admin;
using Delta_control.Base;
using Delta_entidad.EntidadesControl;
using Delta_entidad.Base;

namespace Delta_webControl.Admin
{
    public class FrmCamposTabla : BaseUserControl
    {
        /// <summary>
        /// Each grid is found by ID in FrameworkInitialize, so the markup must declare controls
        /// with these exact IDs, because later code uses them without a null check.
        /// </summary>
        internal Delta_webControl.DynamicData.Delta_grid dlTipoDatos;
        internal Delta_webControl.DynamicData.Delta_grid dlColumnasTipo;
        internal Delta_webControl.DynamicData.Delta_grid dlOperaciones;
        /// <summary>
        /// Created in code, not markup, and inserted at the top of the column grid's update panel.
        /// </summary>
        internal Button btnImportar;

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // An "as" cast leaves the field null if the control is missing or of another type, and
            // the next lines would then fail.
            this.dlTipoDatos = this.FindControl("dlTipoDatos") as Delta_webControl.DynamicData.Delta_grid;
            this.dlColumnasTipo = this.FindControl("dlColumnasTipo") as Delta_webControl.DynamicData.Delta_grid;
            this.dlOperaciones = this.FindControl("dlOperaciones") as Delta_webControl.DynamicData.Delta_grid;

            // The client script shows a waiting modal before the postback starts, because the
            // import can take a while.
            this.btnImportar = new Button { ID = "btnImportar", Text = "Importar columnas tabla", OnClientClick = "pkMsgModal('Importando datos...');" };
            // Starts disabled because no parent row is selected yet; the selection and delete
            // handlers turn it on.
            this.btnImportar.Enabled = false;
            this.btnImportar.Click += new EventHandler(btnImportar_Click);
            // Before the view state loads: inserted later it would shift the state of the grid's controls by one.
            this.dlColumnasTipo.UPanel.ContentTemplateContainer.Controls.AddAt(0, btnImportar);

            // When a row is picked in the parent grid, the button state is recomputed from that
            // selection.
            this.dlTipoDatos.SeleccionFila += new Delta_grid.del_Grid_SelectedIndexChanged(dlTipoDatos_SeleccionFila);
            // After a delete in the column grid, the button is recomputed from the parent entity
            // passed with the event.
            this.dlColumnasTipo.Despues_Eliminar_Grid += new Delta_grid.del_Grid_Eliminar(dlTipoDatos_Despues_Eliminar_Grid);
        }
        private void dlTipoDatos_Despues_Eliminar_Grid(object sender, GridViewDeleteEventArgs e, TipoBase entidadActual, TipoBase entidadPadre)
        {
            // Enabled only if a parent entity exists and the column grid allows adding; otherwise
            // it is disabled.
            this.btnImportar.Enabled = entidadPadre != null && this.dlColumnasTipo.PermitirAgregar;
        }

        private void dlTipoDatos_SeleccionFila(object sender, EventArgs e)
        {
            // Same rule as after a delete, but reads the selected entity from the parent grid
            // itself.
            this.btnImportar.Enabled = this.dlTipoDatos.EntidadActual != null && this.dlColumnasTipo.PermitirAgregar;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The page id arrives encrypted in "tag" and is decrypted with the key pair from
                // ConfigProy.claveKey before permissions are looked up.
                string id_pagina = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this.Page, "tag"), ConfigProy.claveKey);
                System.Collections.Hashtable estadosPermisos = Delta_grid.ObtenerEstadosGlobales(this.Page, id_pagina);
                if (!Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_PERMISO_PAGINA, estadosPermisos))
                {
                    // The controls are cleared and the control disposed before throwing, so the
                    // catch below writes only the error text and no grids are rendered.
                    this.Controls.Clear();
                    this.Dispose();
                    throw new Exception("No tiene permiso para acceder a esta página");
                }
                this.dlTipoDatos.PermitirAgregar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_TIPO_DATOS_AGREGAR, estadosPermisos);
                this.dlTipoDatos.PermitirEdicion = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_TIPO_DATOS_EDITAR, estadosPermisos);
                this.dlTipoDatos.PermitirEliminar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_TIPO_DATOS_BORRAR, estadosPermisos);
                // This can only turn the button off: it keeps whatever the selection handlers set
                // and also requires the import permission.
                this.btnImportar.Enabled = this.btnImportar.Enabled && Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_TIPO_DATOS_IMPORTAR,estadosPermisos);

                this.dlColumnasTipo.PermitirAgregar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_COLUMNAS_AGREGAR, estadosPermisos);
                this.dlColumnasTipo.PermitirEdicion = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_COLUMNAS_EDITAR, estadosPermisos);
                this.dlColumnasTipo.PermitirEliminar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_COLUMNAS_BORRAR, estadosPermisos);

                this.dlOperaciones.PermitirAgregar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_OPERACIONES_AGREGAR, estadosPermisos);
                this.dlOperaciones.PermitirEdicion = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_OPERACIONES_EDITAR, estadosPermisos);
                this.dlOperaciones.PermitirEliminar = Delta_grid.ObtenerEstatusGlobales(PERMISOS_GLOBALES.FRMCAMPOSTABLA_OPERACIONES_BORRAR, estadosPermisos);

                // Making the type grid the parent of both child grids ties their contents to the
                // selected type.
                this.dlColumnasTipo.DeltaPadre = this.dlTipoDatos;
                this.dlOperaciones.DeltaPadre = this.dlTipoDatos;

                // Unlike "tag", the "cl", "tb" and "tp" values are read as plain text. "cl" is
                // converted to int.
                int cl = Comun.Convertir<int>( Utilerias.ObtenerValorGET(this.Page, "cl"));
                string tb = Utilerias.ObtenerValorGET(this.Page, "tb");
                string tp = Utilerias.ObtenerValorGET(this.Page, "tp");
                // The parent filter is applied only when "tp" is non-blank. The id, table and
                // entity-type values then go together as the three filter keys.
                if (!String.IsNullOrWhiteSpace(tp))
                {
                    this.dlTipoDatos.ParametrosFiltroLista = new System.Collections.Generic.Dictionary<string, object>();
                    this.dlTipoDatos.ParametrosFiltroLista["id_tipo_gral"] = cl;
                    this.dlTipoDatos.ParametrosFiltroLista["tabla"] = tb;
                    this.dlTipoDatos.ParametrosFiltroLista["tipoEntidad"] = tp;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing permission, is shown as text written to the
                // response instead of being thrown to the page.
                Response.Write("No se logro cargar la página:" + Utilerias.getMsgError(ex));
            }
        }

        /// <summary>
        /// Imports the columns of the selected type's entity class as field records, then refreshes
        /// the column grid.
        /// </summary>
        protected void btnImportar_Click(object sender, EventArgs e)
        {
            Control_campo_tecnico controlCampos = new Control_campo_tecnico();
            // Four controllers, one per record kind. Only ctCT opens its own connection; the
            // others are created from ctCT, and only ctCT is confirmed or cancelled.
            ControlBase<Cat_campo_tecnico> ctCT = new ControlBase<Cat_campo_tecnico>();
            ControlBase<Cat_editor> ctEd = new ControlBase<Cat_editor>();
            ControlBase<Cat_filtro_campo> ctFil = new ControlBase<Cat_filtro_campo>();
            ControlBase<Cat_tipo_columna> ctTC = new ControlBase<Cat_tipo_columna>();

            try
            {
                // Disabled first, so that on a missing or unsaved parent (null or id 0 or less)
                // the button stays off and nothing is imported.
                this.btnImportar.Enabled = false;
                 Cat_tipo_gral entPadre = dlTipoDatos.DatosEntidadActual<Cat_tipo_gral>();
                if (entPadre != null && entPadre.id_tipo_gral > 0)
                {
                    // After a valid parent is found, the button is re-enabled only if the type
                    // grid allows adding, the type is not general and it has no query text.
                    this.btnImportar.Enabled = this.dlTipoDatos.PermitirAgregar && !entPadre.es_general
                        && String.IsNullOrWhiteSpace(entPadre.consulta);
                    
                    //Comprobar que el tipo de datos exista
                    object tipo = Comun.CrearInstancia(entPadre.tipoEntidad);
                        
                    
                    // An entity type name that cannot be instantiated ends in the exception below,
                    // so the catch cancels the work and shows the message in the column grid.
                    if (tipo != null)
                    {
                        TablaUI datosColumnasDinamicas = new TablaUI();
                        // Any property with a non-null attribute is accepted for drawing, whatever
                        // its editor, type or filter attributes.
                        datosColumnasDinamicas.ValidacionDibujarAtributo = (atributo, atributoEditor, atributoTipo, atributoFiltro, atributoEditorFiltro) =>
                        {
                            return atributo != null;
                        };
                        // All config entries are rejected, so only attribute-based fields reach
                        // listaCamposDibujar.
                        datosColumnasDinamicas.ValidacionDibujarConfig = atributo =>
                        {
                            return false;
                        };
                        // The list of fields to draw is read below, after the entity type has been
                        // set here.
                        datosColumnasDinamicas.tipo = tipo.GetType();

                        ctCT.CrearConexion(null, true, true);
                        ctEd.CrearConexion(ctCT, true, false);
                        ctFil.CrearConexion(ctCT, true, false);
                        ctTC.CrearConexion(ctCT, true, false);

                        // The -1 starting values are never stored: each loop pass resets the ids
                        // to 0 first.
                        int id_editor_lista = -1, id_tipo_columna = -1, id_editor_filtro = -1;
                        short? id_cat_filtro_campo;
                        Type tipoVar;
                        //El atributo que se obtiene es el de la interfaz Cat_campo_tecnico, por eso se pasan los datos de la entidad dinamica a la entidad statica
                        foreach (Cat_campo_tecnico cp in datosColumnasDinamicas.listaCamposDibujar)
                        {
                            // The ids are reset on every pass so that one field never inherits the
                            // ids of the one before. A field without an editor, type or filter
                            // editor stores 0, and a field without a filter stores null.
                            id_editor_lista = id_tipo_columna = id_editor_filtro = 0; id_cat_filtro_campo = null;

                            cp.id_tipo_gral = entPadre.id_tipo_gral;
                            //Insertar el editor
                            if (cp.tipo_editor != null)
                            {
                                // Records are named field plus table, e.g. field "precio" in table
                                // "articulos" becomes "precio_articulos". The new editor's id is
                                // read back after the insert.
                                cp.tipo_editor.nombre = cp.nombre + "_" + entPadre.tabla;
                                ctEd.Insertar(cp.tipo_editor, false);
                                id_editor_lista = cp.tipo_editor.id_editor;
                            }

                            //Insertar el tipo
                            if (cp.tipo != null)
                            {
                                cp.tipo.nombre_tipo = cp.nombre + "_" + entPadre.tabla;
                                // The property type decides the stored code type.
                                tipoVar = Comun.ObtenerTipoPropiedad(tipo, cp.nombre);
                                // A Nullable<T> has a type name containing "NULLAB", so its
                                // argument is stored instead; for example, int? stores
                                // "System.Int32" and string stores "System.String".
                                if (tipoVar.Name.ToUpper().Contains("NULLAB"))
                                {
                                    cp.tipo.tipo_codigo = tipoVar.GetGenericArguments()[0].FullName;
                                }
                                else
                                {
                                    cp.tipo.tipo_codigo = tipoVar.FullName;
                                }
                                

                                // The column type points at the list editor inserted in this same
                                // pass, or 0 if none was.
                                cp.tipo.id_editor = id_editor_lista;

                                ctTC.Insertar(cp.tipo, false);
                                id_tipo_columna = cp.tipo.id_tipo_columna;
                            }

                            //Editor Filtro
                            if (cp.editorFiltro != null && !String.IsNullOrWhiteSpace(cp.editorFiltro.editor))
                            {
                                cp.editorFiltro.nombre = cp.nombre + "_" + entPadre.tabla;
                                ctEd.Insertar(cp.editorFiltro, true);
                                id_editor_filtro = cp.editorFiltro.id_editor;
                            }

                            //Insertar Filtro
                            if (cp.filtro != null && !String.IsNullOrWhiteSpace(cp.filtro.operacion))
                            {
                                cp.filtro.nombre = cp.nombre + "_" + entPadre.tabla;
                                // The filter points at this pass's filter editor, or 0 if none was
                                // inserted.
                                cp.filtro.id_editor = (short)id_editor_filtro;
                                ctFil.Insertar(cp.filtro, true);
                                id_cat_filtro_campo = cp.filtro.id_cat_filtro_campo;
                            }

                            // Links the field to the records inserted above. It is then saved as
                            // non-dynamic, with order 0 and the fixed id_campo of -2.
                            cp.id_cat_filtro_campo = id_cat_filtro_campo;
                            cp.id_tipo_columna = (short)id_tipo_columna;
                            cp.es_dinamico = false;
                            cp.id_campo = -2;
                            cp.orden = 0;

                            ctCT.Insertar(cp, false);
                        }
                        // The commit happens once, after every field; an exception anywhere in the
                        // loop reaches the catch, where the whole import is cancelled.
                        ctCT.ConfirmarTransaccion(true);
                        // Runs only after the commit, once the new field records are stored.
                        controlCampos.ImportarDatosDeTabla(entPadre.id_tipo_gral);
                        this.dlColumnasTipo.MostrarGrid(true, null, false);
                        // The grid sits in an update panel, so Update() is needed for a partial
                        // postback to show the new rows.
                        this.dlColumnasTipo.UPanel.Update();
                    }
                    else
                    {
                        throw new Exception(String.Format("El tipo de dato [{0}] no se encuentra registrado.",entPadre.tipoEntidad));
                    }
                }
            }
            catch (Exception ex)
            {
                ctCT.ConfirmarTransaccion(false);
                 // The error is shown inside the column grid, and its panel is updated so the
                 // message appears without a full reload.
                 this.dlColumnasTipo.Error = Utilerias.getMsgError(ex);
                this.dlColumnasTipo.UPanel.Update();
            }
        }

       
    }
}
