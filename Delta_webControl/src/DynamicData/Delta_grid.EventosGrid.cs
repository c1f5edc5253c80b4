/*
 * Handles the GridView events of the Delta_grid control: row selection, paging, row binding and
 * deletion. It also turns away inline edits and links master and detail grids. Selecting a row
 * sets EntidadActual from ListaCtrl. PasarVariablesEnlace then passes that entity's key values to
 * every grid in ListaEnlaces, which become that grid's filter parameters and EntidadMaster. Key
 * mappings come from ClavesEnlace as comma-separated entries, each either a single property name
 * or a "source|target" pair. Deletion goes through ControlDato on the list, or, when the control
 * type is TablasGral, removes one XML row and hands the whole table back to ControlDato.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.DynamicData;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Services;
using System.Web.Services;
using System.Data;
using System.Linq;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using System.Web.Security;
using System.Web.Profile;
using System.Web.Configuration;
using System.Web.UI.WebControls.WebParts;

namespace Delta_webControl.DynamicData
{
    public partial class Delta_grid : WebControl, INamingContainer
    {

        protected void grdRegistros_SelectedIndexChanged(object sender, EventArgs e)
        {

            // A row counts as selected only if the index is non-negative and ListaCtrl has items;
            // otherwise EntidadActual is cleared and the GridView selection is reset to -1, so no
            // row stays marked without an entity.
            if (grdRegistros.SelectedIndex >= 0 && ListaCtrl != null && ListaCtrl.Count > 0)
            {
                // Rows holds only the current page, so the row is mapped back to its position in the
                // whole ListaCtrl list.
                EntidadActual = (Delta_entidad.Base.TipoBase)ListaCtrl[IndiceEnLista(grdRegistros.SelectedIndex)];
            }
            else
            {

                EntidadActual = null;
                if (grdRegistros.SelectedIndex >= 0)
                    grdRegistros.SelectedIndex = -1;
            }
            // Linked grids are refreshed after EntidadActual is assigned, because
            // PasarVariablesEnlace reads it to build their filters and master entity.
            if (ListaEnlaces != null && ListaEnlaces.Count > 0)
            { PasarVariablesEnlace(); }
            //Programado por el usuario externo (Pagina...)
            if (SeleccionFila != null) SeleccionFila(sender, e);
        }
        /// <summary>
        /// Leaving edit mode needs EditIndex set back to -1 and a rebind so the row renders in
        /// read-only form again.
        /// </summary>
        protected void Grid_RowCancelingEdit(Object sender, GridViewCancelEditEventArgs e)
        {
            ((GridView)sender).EditIndex = -1;
            ((GridView)sender).DataBind();
        }
        /// <summary>
        /// Nothing is saved here; the handler only writes a not-supported message to lblError.
        /// </summary>
        protected void Grid_RowUpdating(Object sender, GridViewUpdateEventArgs e)
        {
            try
            {
                this.lblError.Text = "Edición InLine no soportada";
            }
            catch (Exception exc)
            {
                this.lblError.Text = "No se logro actualizar los datos:" + Fenvimex.Clases.Utilerias.getMsgError(exc);
            }
        }
        protected void Grid_RowEditing(Object sender, GridViewEditEventArgs e)
        {
            // Cancelling keeps the grid out of edit mode; editing is done by the client-side
            // MostrarEdicion call that RowDataBound attaches to the Edit button.
            e.Cancel = true;
            lblError.Text = "Edición InLine no soportada";
        }

        protected void grdRegistros_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            try
            {
                // The selection is cleared first, since the rows shift once the record is gone.
                grdRegistros.SelectedIndex = -1;
                var esTabla = TipoBaseControl == typeof(Delta_entidad.EntidadesControl.TablasGral);
                Delta_entidad.EntidadesControl.ItemGral item=null;
                // The XML row number is the row's Fila key, the one the edit button sends from
                // RowDataBound; DataItemIndex is only the position in the (filtered) list.
                int fila = esTabla ? Fenvimex.Clases.Comun.Convertir<int>(grdRegistros.DataKeys[e.RowIndex]["Fila"]) : 0;
                // The table row is read before it is deleted, so both the Antes and Despues
                // handlers receive the row as it was.
                if (esTabla)
                    item =  (EntidadActual as Delta_entidad.EntidadesControl.TablasGral).ObtenerItem(fila, ControlDato.InformacionUsers);
                if (Antes_Eliminar_Grid != null)
                {
                    if(!esTabla)
                        Antes_Eliminar_Grid(sender, e, EntidadActual,EntidadMaster);
                    else
                        Antes_Eliminar_Grid(sender, e, item, EntidadMaster);
                }
                // The list path gives ControlDato the full list and the list position of the row;
                // for example PageIndex 2, PageSize 10 and RowIndex 3 select position 23.
                if (!esTabla)
                {
                    ControlDato.Lista = ListaCtrl;
                    ControlDato.SeleccionarIndice(IndiceEnLista(e.RowIndex));
                    ControlDato.Eliminar(null, true);
                }
                else
                {
                    // The table path removes the row from the in-memory table, passes the whole
                    // table to the method named Insertar on ControlDato through EjecutarMetodoObj,
                    // then stores the changed table back in EntidadActual.
                    Delta_entidad.EntidadesControl.TablasGral tb = EntidadActual as Delta_entidad.EntidadesControl.TablasGral;
                    tb.EliminarFila(fila);
                    Fenvimex.Clases.Comun.EjecutarMetodoObj(ControlDato, "Insertar", tb, true);
                    EntidadActual = tb;
                }
                
                // Cancelling stops the GridView's own delete handling; MostrarGrid rebuilds the
                // grid from the updated data instead.
                e.Cancel = true;
                MostrarGrid( true, null, false);
                if (Despues_Eliminar_Grid != null)
                {
                    if (!esTabla)
                        Despues_Eliminar_Grid(sender, e, EntidadActual, EntidadMaster);
                    else
                        Despues_Eliminar_Grid(sender, e, item, EntidadMaster);
                }
            }
            catch (Exception exc)
            {
                // Failures are shown in lblError rather than rethrown, and the Despues handler is
                // not raised.
                lblError.Text = Fenvimex.Clases.Utilerias.getMsgError(exc);
            }
            finally
            {
                // Filters and UI are refreshed whether or not the delete succeeded.
                ActualizarListadoFiltros();
                ConfigurarUI();
            }
        }

        /// <summary>
        /// Position in the whole list of a row of the current page: the rows of the pages before it
        /// plus its index (Mono's GridView numbers DataItemIndex within the page).
        /// </summary>
        private int IndiceEnLista(int fila)
        {
            // With paging off the row index is returned unchanged; with PageIndex 1 and PageSize
            // 20, row 5 maps to 25.
            return (grdRegistros.AllowPaging ? grdRegistros.PageIndex * grdRegistros.PageSize : 0) + fila;
        }

        protected void grdRegistros_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The grid is refilled before the new page index is set, and DataBind then renders
            // that page.
            MostrarGrid( false, null, false);
            grdRegistros.PageIndex = e.NewPageIndex;
            grdRegistros.DataBind();
        }

        protected void grdRegistros_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            // Buttons are wired only on data rows, but CreacionFila is raised for every row type,
            // headers and footers included.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                foreach (DataControlFieldCell celda in e.Row.Cells)
                {
                    foreach (Control ctrl in celda.Controls)
                    {
                        var celdaBtn = ctrl as ImageButton;

                        if (celdaBtn != null && celdaBtn.CommandName == "Delete")
                        {
                            // When confirm returns false, the click returns false and no delete
                            // postback happens.
                            celdaBtn.OnClientClick = "if (!confirm('¿Desea eliminar el registro?')) return false; else pkMsgModal('Eliminando registro, espere.....');";

                        }
                        if (celdaBtn != null && celdaBtn.CommandName == "Select")
                        {
                            celdaBtn.OnClientClick = "pkMsgModal('Espere....');";

                        }
                        if (celdaBtn != null && celdaBtn.CommandName == "Edit")
                        {
                            // By default the row is sent as its 1-based DataItemIndex; dynamic
                            // grids send the row's Fila column instead.
                            var sel = e.Row.DataItemIndex + 1;
                            if (EsDinamico)
                                sel = Fenvimex.Clases.Comun.Convertir<int>(((DataRowView)e.Row.DataItem).Row["Fila"]);

                            // The client call gets four encrypted arguments: the control ID, the
                            // row's data keys as JSON, ParametrosDef as JSON, and the row number.
                            // The trailing return false keeps the button from posting back.
                            celdaBtn.OnClientClick = String.Format("MostrarEdicion_{0}(true,'{1}','{2}','{3}','{4}');  return false;", this.ID,
                                Fenvimex.Clases.Utilerias.Encriptar(this.ID,ConfigProy.claveKey),
                                Fenvimex.Clases.Utilerias.Encriptar(Fenvimex.Clases.Utilerias.SerializarJSon(Fenvimex.Clases.Utilerias.ObtenerValoresClavesGrid((GridView)sender, e.Row.RowIndex)),ConfigProy.claveKey),
                                Fenvimex.Clases.Utilerias.Encriptar(Fenvimex.Clases.Utilerias.SerializarJSon(this.ParametrosDef), ConfigProy.claveKey),
                                Fenvimex.Clases.Utilerias.Encriptar(sel.ToString(), ConfigProy.claveKey));


                        }

                    }
                }

            }
            if (CreacionFila != null)
                CreacionFila(sender, e);

        }

        protected void btnNuevo_Click(object sender, EventArgs e)
        {
            MostrarGrid( true, null, false);
            ActualizarListadoFiltros();
        }

        public void AgregarEnlace(Delta_grid dg)
        {
          
            // Duplicate links are ignored, so a grid is refreshed only once per selection.
            if(!ListaEnlaces.Contains(dg))
                ListaEnlaces.Add(dg);
        }
        /// <summary>
        /// Builds ParametrosDef from EntidadMaster, keyed by the target name: "IdCliente|Cliente"
        /// reads IdCliente from the master and stores it under Cliente. It is null when there are
        /// no keys or no master, and a repeated target name throws from Dictionary.Add.
        /// </summary>
        private void RellenarDefault()
        {
            if (this.ClavesEnlace == null || EntidadMaster == null)
            {
                this.ParametrosDef = null;
                return;
            }
            this.ParametrosDef = new Dictionary<string, object>();

            foreach (var td in this.ClavesEnlace.Split(','))
            {
                var spv = td.Split('|');
                if (spv.Length > 1)
                    this.ParametrosDef.Add(spv[1], Fenvimex.Clases.Comun.ObtenerValorPropiedad(this.EntidadMaster,spv[0]));
                else
                    this.ParametrosDef.Add(td, Fenvimex.Clases.Comun.ObtenerValorPropiedad(this.EntidadMaster, td));
            }
        }

        /// <summary>
        /// Copies the master's key values into the given entity under the mapped target names. It
        /// returns that same entity, or null when there is no master or ClavesEnlace is blank.
        /// </summary>
        public Delta_entidad.Base.TipoBase RellenarParametrosMaster(Delta_entidad.Base.TipoBase Entidad)
        {
            var Master = EntidadMaster;
            if (Master == null || String.IsNullOrWhiteSpace(this.ClavesEnlace))
                return null;

            foreach (var td in this.ClavesEnlace.Split(','))
            {
                var spv = td.Split('|');
                if (spv.Length > 1)
                    Fenvimex.Clases.Comun.FijarValorObjeto(Entidad, Fenvimex.Clases.Comun.ObtenerValorPropiedad(this.EntidadMaster, spv[0]), spv[1], true);
                else
                    Fenvimex.Clases.Comun.FijarValorObjeto(Entidad, Fenvimex.Clases.Comun.ObtenerValorPropiedad(this.EntidadMaster, td ), td, true);
            }
            return Entidad;
        }
        public void PasarVariablesEnlace()
        {
            
            if (this.ListaEnlaces == null)
                return;
            // Each linked grid gets limpiarEntidades set to false. Dynamic or query grids also get
            // filter parameters read from EntidadActual, where the null-conditional call yields
            // null values when nothing is selected.
            foreach (var dg in this.ListaEnlaces)
            {
                dg.limpiarEntidades = false;
                if (dg.EsDinamico || dg.EsConsulta)
                {
                    dg.ParametrosFiltroLista = new Dictionary<string, Object>();
                    foreach (var td in dg.ClavesEnlace.Split(','))
                    {
                        var spv = td.Split('|');
                        if (spv.Length > 1)
                            dg.ParametrosFiltroLista.Add(spv[1], EntidadActual?.ObtenerValor(spv[0], null));
                        else
                            dg.ParametrosFiltroLista.Add(td, EntidadActual?.ObtenerValor(td, null));
                    }

                }
                // The linked grid's master comes from ClonarEntidad of EntidadActual. The grid
                // then reconfigures, and its UPanel is updated so the change renders in the
                // partial postback.
                dg.EntidadMaster = (Delta_entidad.Base.TipoBase)Fenvimex.Clases.Comun.ClonarEntidad(EntidadActual);
                dg.ConfigurarUI();
                dg.UPanel.Update();
            }
        }

    }
}
