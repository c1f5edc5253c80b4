using Fenvimex.Clases;
using Delta_entidad.EntidadesControl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Imaging;
using System.Linq;
using Delta_webrender.Dynamic;
using Delta_entidad.Atributos;
using Fenvimex.Estaticos;
using Delta_entidad.Base;
using Delta_webrender;
using System.Reflection;
using System.Linq.Expressions;

namespace Delta_webControl.DynamicData
{
    public partial class Delta_grid : WebControl, INamingContainer
    {
        private void ConfigurarTablaUI()
        {
            // The filter table is built once and reused until it is set back to null.
            if (MostrarFiltro && TablaControles == null)
            {
                TablaControles = new TablaUI();

                TablaControles.ValidacionDibujarAtributo = (propiedad, editor, tipoDato, filtro, editorFiltro) =>
                {
                    // Only properties that carry a filter definition are drawn in the filter
                    // panel.
                    return filtro != null;
                };

                TablaControles.ValidacionDibujarConfig = (config) =>
                {
                    // A config entry is drawn only when it has a positive filter-field id.
                    return config.id_cat_filtro_campo != null && config.id_cat_filtro_campo > 0;
                };

                TablaControles.contenedor = this.ID;
                if (EsDinamico)
                {
                    // When ClaveTipoTabla is not positive, -1 is passed in its place.
                    Comun.EjecutarMetodoObjGet(ControlDato, "CargarConfiguracionUser", null, this.ClaveTipoTabla > 0 ? this.ClaveTipoTabla : -1);
                }
                TablaControles.configUsers = Comun.ObtenerValorPropiedad<List<object>>(ControlDato, "ConfiguracionDatosUsers");
                // A dynamic grid has no fixed base type, so the type is left null.
                TablaControles.tipo = this.EsDinamico ? null : this.TipoBaseControl;
            }
        }

        private void ConfigurarUI()
        {
            // User configuration takes over the entity's declared operations only when it exists
            // and its web flag is set.
            bool aplicarConfigUser = this.ConfiguracionUser != null && ConfiguracionUser.configuracion_web;

            // Buttons are enabled when the grid has no parent grid, or when it has one and a
            // master entity is set.
            var habilitarByMaster = ((EntidadMaster != null && DeltaPadre != null) || DeltaPadre == null);

            // Each button needs three checks to pass: the master rule, its UI status, and its
            // operation appearing in the user configuration or the entity attributes.
            btnNuevo.Enabled = habilitarByMaster && Utilerias.DefinicionEstatusUI(EstatusUI[Enumerados.TIPO_OPERACION_GRID.nuevo]) &&
                ((aplicarConfigUser) ? ConfiguracionUser.operaciones.Exists(op => op.id_operacion == (int)Enumerados.TIPO_OPERACION_GRID.nuevo) :
                AtributosEntidad.operaciones.Contains(Enumerados.TIPO_OPERACION_GRID.nuevo));

            BtnImportarDatos.Enabled = habilitarByMaster && Utilerias.DefinicionEstatusUI(EstatusUI[Enumerados.TIPO_OPERACION_GRID.importar]) &&
                ((aplicarConfigUser) ? ConfiguracionUser.operaciones.Exists(op => op.id_operacion == (int)Enumerados.TIPO_OPERACION_GRID.importar) :
                AtributosEntidad.operaciones.Contains(Enumerados.TIPO_OPERACION_GRID.importar));

            // The spreadsheet-edit button depends on the export operation, not on a separate edit
            // operation.
            btnEditarExcel.Enabled = habilitarByMaster && Utilerias.DefinicionEstatusUI(EstatusUI[Enumerados.TIPO_OPERACION_GRID.exportar]) &&
                ((aplicarConfigUser) ? ConfiguracionUser.operaciones.Exists(op => op.id_operacion == (int)Enumerados.TIPO_OPERACION_GRID.exportar) :
                AtributosEntidad.operaciones.Contains(Enumerados.TIPO_OPERACION_GRID.exportar));
        }

        private void GuardarEntidadMemoria(object valor)
        {

            // The session key includes the control ID, so grids on the same page store their
            // entities separately.
            Comun.FijarValorSesion(Page, "entidad" + ID, valor);
        }

        /// <summary>
        /// Recargar la grid solo cuando los cambios son directamente a la base.
        /// Si en la pagina se llaman funciones de actualizar contenido de la grid, con FiltrarDatos() es suficiente
        /// </summary>
        public void RecargarLista(bool soloActualizarBotones = false)
        {

            // Clearing the selection first stops a stale row index from pointing at a different
            // record after the reload.
            grdRegistros.SelectedIndex = -1;
            MostrarGrid(true, null, soloActualizarBotones);
            this.UPanel.Update();
        }

        /// <summary>
        /// Obtener los datos del render actual de la grid, cambiando el tipo explicitamente
        /// No aplica cuando es dinamica
        /// </summary>
        /// <typeparam name="TP"></typeparam>
        /// <returns></returns>
        public TP DatosEntidadActual<TP>() where TP : TipoBase, new()
        {
            return (TP)this.EntidadActual;
        }

        /// <summary>
        /// ejecutar un metodo publico de la clase donde esta declarada la grid
        /// </summary>
        /// <param name="metodo"></param>
        /// <param name="parametros"></param>
        public void EjecutarMetodo(string metodo, params object[] parametros)
        {
            // GetMethod by name alone finds only public methods and throws AmbiguousMatchException
            // if the name is overloaded. When no method matches, the call is skipped without
            // error.
            MethodInfo method = ControlDato.GetType().GetMethod(metodo);

            if (method != null)
            {
                ArrayList defParam = new ArrayList();

                // With no arguments supplied, each parameter's declared default value is passed. A
                // parameter without a default passes DBNull.Value from ParameterInfo.DefaultValue.
                if ((parametros == null || parametros.Length == 0))
                {
                    foreach (var param in method.GetParameters())
                    {
                        defParam.Add(param.DefaultValue);
                    }
                    parametros = defParam.ToArray();
                }

                // An empty argument array is sent as null, which Invoke accepts for a method with
                // no parameters.
                method.Invoke(ControlDato, parametros.Count() == 0 ? null : parametros);
            }
        }

        /// <summary>
        /// El usuario indica que valores se van a mostrar en la grid, si es null manda toda la lista
        /// </summary>
        /// <param name="datos"></param>
        public void FiltrarDatos(TipoBase datos)
        {
            MostrarGrid(true, datos);
        }

        /// <summary>
        /// Actualiza solo los valores proporcionados en el panel de filtro, cuando la opcion de mostar el valor de la grid está activa
        /// </summary>
        private void ActualizarListadoFiltros()
        {
            String seleccion;
            foreach (Cat_campo_tecnico cmp in camposFiltrosTb.Keys)
            {
                // The current selection is saved before the items are rebuilt and restored
                // afterwards when it is still one of the rebuilt values; otherwise "Todos" stays.
                seleccion = ((DropDownList)camposFiltrosTb[cmp]).SelectedValue;
                ((DropDownList)camposFiltrosTb[cmp]).Items.Clear();

                ((DropDownList)camposFiltrosTb[cmp]).Items.Add(new ListItem("Todos", ""));
                if (ListaCtrl != null)
                {
                    foreach (var dato in ((IEnumerable)ListaCtrl))
                    {
                        var d = (TipoBase)dato;
                        var valor = d.ObtenerValor<string>(cmp.nombre);
                        var item = new ListItem(valor, valor);

                        if (!((DropDownList)camposFiltrosTb[cmp]).Items.Contains(item))
                            ((DropDownList)camposFiltrosTb[cmp]).Items.Add(d.ObtenerValor<string>(cmp.nombre));
                    }
                }
                if (((DropDownList)camposFiltrosTb[cmp]).Items.FindByValue(seleccion) != null)
                    ((DropDownList)camposFiltrosTb[cmp]).SelectedValue = seleccion;
            }
        }


        /// <summary>
        /// Actualiza solo los valores proporcionados en el panel de filtro, cuando la opcion de mostar el valor de la grid está activa
        /// </summary>
        public void ConfigurarPanelFiltro(bool actualizar)
        {
            object lista = null;
            // When the web configuration applies and the list is not kept in cache, the options
            // come from the host's current list instead of the control's stored list.
            if (AplicarConfiguracionWEB && !ConfiguracionUser.guardar_lista_en_cache)
                lista = ControlDato.Lista;
            else
                lista = ListaCtrl;

            if (actualizar) ConfigurarTablaUI();
            // With the filter hidden, any filter controls left from an earlier render are removed
            // before returning.
            if (!MostrarFiltro)
            {
                if (pnlContenedorFiltro.Controls.Count > 0)
                    pnlContenedorFiltro.Controls.Clear();
                return;
            }

            // The header literal and filter panel are added only once, so repeated calls do not
            // stack duplicate panels.
            if (pnlContenedorFiltro.Controls.Count == 0)
            {
                pnlContenedorFiltro.Controls.Add(ltPanelFiltro);
                pnlContenedorFiltro.Controls.Add(pnlFiltro);

            }

            int col = 0;
            Label titulo;
            Control campo;
            foreach (var cmp in TablaControles.listaCamposDibujar)
            {
                titulo = new Label { Text = cmp.titulo, CssClass = "CampoFiltro" };

                campo = null;
                if (cmp.filtro.tomar_valor_grid)
                {
                    campo = new DropDownList();
                    ((DropDownList)campo).Items.Add(new ListItem("Todos", ""));
                    if (lista != null)
                    {
                        foreach (var dato in ((IEnumerable)lista))
                        {
                            var d = (TipoBase)dato;

                            var valor = d.ObtenerValor<string>(cmp.nombre);
                            if (valor != null)
                            {
                                var item = new ListItem(valor, valor);
                                // ListItem equality compares text and value, so a value repeated
                                // across records appears only once in the drop-down.
                                if (!((DropDownList)campo).Items.Contains(item))
                                    ((DropDownList)campo).Items.Add(d.ObtenerValor<string>(cmp.nombre));
                            }
                        }
                    }
                    camposFiltrosTb[cmp] = campo;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(cmp.editorFiltro.ensamblado))
                    {
                        campo = new TextBox();
                    }
                    else
                    {
                        campo = (Control)Comun.ObtenerTipo(cmp.editorFiltro.ensamblado, cmp.editorFiltro.editor);
                    }
                }

                // A custom editor that cannot be resolved falls back to a plain text box, so the
                // field always has a control.
                if (campo == null)
                {
                    campo = new TextBox();
                }

                // The static client ID combines the grid ID, a "|wfiltro|" marker and the field
                // name, so filters stay distinct when a page holds several grids.
                campo.ID = this.ID + "|wfiltro|" + cmp.nombre;
                campo.ClientIDMode = ClientIDMode.Static;
                // The filter's own text box or list is read and cleared through Text (a list's Text is its
                // selected value), a filter editor through its property, not through the field editor's.
                if (campo is WebControl)
                    ((WebControl)campo).Attributes["data-DataValue"] = campo is TextBox || campo is ListControl ? "Text" : cmp.editorFiltro.propiedad_valor;
                TablaControles.ConfigurarCampo(ref campo, cmp, Page, true);

                // New title/control cells go into the second-to-last row of tbFiltro; the last row
                // is kept as the table's closing row, so new rows are always inserted before it.
                tbFiltro.Rows[tbFiltro.Rows.Count - 2].Cells.Add(TablaUI.CrearCelda(ID_COMPONENTE + "_tit_" + cmp.nombre, titulo));
                tbFiltro.Rows[tbFiltro.Rows.Count - 2].Cells.Add(TablaUI.CrearCelda(ID_COMPONENTE + "_ctrl_" + cmp.nombre, campo));

                col++;
                // Two filter fields fit in each row. After the second one, a new row is inserted
                // before the last row and the counter restarts, so three fields give rows of 2 and
                // 1.
                if (col == 2)
                {
                    // The row ID uses the current row count, so each inserted row gets a different
                    // suffix within the same build.
                    tbFiltro.Rows.AddAt(tbFiltro.Rows.Count - 1, TablaUI.CrearFila(this.ID + "_fila_controles" + tbFiltro.Rows.Count.ToString()));
                    col = 0;
                }
            }
        }
    } //fin clase
} //fin namespace 
