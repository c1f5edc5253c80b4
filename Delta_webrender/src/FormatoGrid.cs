/*
 * Builds GridView columns from attributes on an entity type, optionally overridden by per-user
 * field configuration. AplicarFormatoGrid sets paging, data keys and a command column from either
 * the user configuration or the type's AttEntidad attribute, then calls UnirCampos to gather the
 * fields and turns each visible one into a bound column. UnirCampos fills camposDibujar, which
 * AplicarFormatoGrid reads right after. The user field list is kept in _configUsers between calls,
 * so it must be set before UnirCampos runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_entidad.Atributos;
using Delta_entidad.EntidadesControl;
using Fenvimex.Clases;
using Fenvimex.Estaticos;
using static Fenvimex.Estaticos.Enumerados;

namespace Delta_webrender
{
    public class FormatoGrid
    {
        #region Members

        /// <summary>
        /// User field configuration shared by both methods; it keeps its last value until a
        /// non-null list replaces it.
        /// </summary>
        private List<Cat_campo_tecnico> _configUsers;

        protected List<Cat_campo_tecnico> camposDibujar = new List<Cat_campo_tecnico>();
        
        public List<Cat_campo_tecnico> CamposDibujar
        {
            get {
                return camposDibujar;
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds camposDibujar from scratch on each call. A null def_campos_users keeps the list
        /// already stored in _configUsers rather than clearing it.
        /// </summary>
        public void UnirCampos(Type tipo, List<Cat_campo_tecnico> def_campos_users = null)
        {
            camposDibujar.Clear();
            if (def_campos_users != null)
            {
                _configUsers = def_campos_users;
            }
            //Rescatamos y fusionamos todos los atributos para crear un datagrid lo mas detallado posible.
            foreach (PropertyInfo pr in tipo.GetProperties())
            {
                //Obtenemos la configuracion del usuario
                if (_configUsers == null || !Comun.PropiedadDinamica(pr.Name, _configUsers.ToList<object>()))
                {
                    //si encuentra un campo que debe ser dibujado de acuerdo a las configuraciones de la base de datos
                    //lo construimos aqui y tomamos los atributos definidos en el tipo base

                    AttPropiedad attProp = Comun.ObtenerAtributoEntidad<AttPropiedad>(tipo, pr);
                    AttColumna attColumna = Comun.ObtenerAtributoEntidad<AttColumna>(tipo, pr);
                    AttEditor attEditor = Comun.ObtenerAtributoEntidad<AttEditor>(tipo, pr);
                    AttTipo attTipo = Comun.ObtenerAtributoEntidad<AttTipo>(tipo, pr);

                    // Properties without AttPropiedad are skipped, even if they carry the other
                    // three attributes.
                    if (attProp != null)
                    {
                        // The editor, column and type attributes are merged into the field read
                        // from AttPropiedad. RellenarEntidadSinNULL is used for the editor and the
                        // type, and tipo_editor is created first when missing.
                        Cat_campo_tecnico nuevoCampoT = attProp.datos_campo;
                        nuevoCampoT.nombre = pr.Name;
                        if (attEditor != null)
                        {
                            if (nuevoCampoT.tipo_editor == null)
                                nuevoCampoT.tipo_editor = new Cat_editor();
                            Comun.RellenarEntidadSinNULL(attEditor.editor, nuevoCampoT.tipo_editor);
                        }

                        if (attColumna != null)
                        {
                            nuevoCampoT.columna_doc = attColumna.columna;
                        }

                        if (attTipo != null)
                        {
                            Comun.RellenarEntidadSinNULL(attTipo.tipo, nuevoCampoT.tipo);
                        }
                        // Adds the same field object that was just filled in through nuevoCampoT.
                        camposDibujar.Add(attProp.datos_campo);
                    }
                }
            }

            if (_configUsers != null)
            {
                foreach (Cat_campo_tecnico cp in _configUsers)
                {
                    if (cp.mostrar_tabla)
                    {
                        // Each visible user field is inserted at index 0, so they end up in
                        // reverse list order ahead of the attribute fields. AplicarFormatoGrid
                        // later sorts by orden, and that sort keeps this order for equal orden
                        // values.
                        camposDibujar.Insert(0, cp);
                    }
                }
            }
        }   

        public void AplicarFormatoGrid(object Pagina, Type tipo, Type tipobase, GridView grid, string keys, Cat_tipo_gral configUsers = null, bool? permiso_editar = null, bool? permite_eliminar = null, bool? permiso_seleccionar = null, params TIPO_OPERACION_GRID[] operaciones)
        {
            // Columns are cleared and auto-generation is turned off, so only the command column
            // and the fields below appear.
            grid.Columns.Clear();
            grid.AutoGenerateColumns = false;
            int registros = 0;
            
            // Falls back to a default AttEntidad when the base type has no such attribute.
            AttEntidad entidad = Comun.ObtenerAtributoEntidad<AttEntidad>(tipobase) ?? new AttEntidad();

            // In both branches the operaciones passed by the caller are replaced: with the
            // configured operation ids cast to TIPO_OPERACION_GRID, or with the attribute's list.
            if (configUsers != null && configUsers.configuracion_web)
            {
                registros = configUsers.registros_por_pag;
                // For ItemGral the caller's keys are kept even when llaves_tabla is set.
                if (tipobase != typeof(ItemGral) && !string.IsNullOrWhiteSpace(configUsers.llaves_tabla))
                {
                    keys = configUsers.llaves_tabla;
                }
                List<TIPO_OPERACION_GRID> ops = new List<TIPO_OPERACION_GRID>();
                foreach (Operaciones_tipo ot in configUsers.operaciones)
                {
                    ops.Add((TIPO_OPERACION_GRID) ot.id_operacion);
                }
                operaciones = ops.ToArray();
            }
            else
            {
                registros = entidad.registros;
                operaciones = entidad.operaciones;
            }
            

            // A page size of zero or less leaves paging unchanged.
            if (registros > 0)
            {
                grid.PageSize = registros;
                grid.PagerSettings.Position = PagerPosition.TopAndBottom;
                grid.AllowPaging = true;
            }

            if (!string.IsNullOrEmpty(keys))
            {
                // Comma-separated key names, e.g. "id,clave" gives two data keys.
                grid.DataKeyNames = keys.Split(',');
            }

            if (operaciones.Length > 0)
            {
                CommandField comandos = new CommandField();
                comandos.ButtonType = ButtonType.Image;

                // A null permission counts as allowed, so a button is hidden only when its
                // operation is missing or the permission is explicitly false.
                comandos.ShowEditButton = operaciones.Contains(TIPO_OPERACION_GRID.EDITAR) && (permiso_editar.HasValue ? permiso_editar.Value : true);
                comandos.ShowCancelButton = comandos.ShowEditButton;
                comandos.ShowDeleteButton = operaciones.Contains(TIPO_OPERACION_GRID.ELIMINAR) && (permite_eliminar.HasValue ? permite_eliminar.Value : true);
                comandos.ShowSelectButton = operaciones.Contains(TIPO_OPERACION_GRID.SELECCIONAR) && (permiso_seleccionar.HasValue ? permiso_seleccionar.Value : true);

                // Image URLs are resolved as web resources relative to tipo through the page's
                // ClientScript, reached dynamically from the untyped Pagina.
                comandos.DeleteImageUrl = ((dynamic)Pagina).ClientScript.GetWebResourceUrl(tipo, "Delta_webControl.imagenes.eliminar.png");
                comandos.SelectImageUrl = ((dynamic)Pagina).ClientScript.GetWebResourceUrl(tipo, "Delta_webControl.imagenes.seleccionar.png");
                comandos.EditImageUrl = ((dynamic)Pagina).ClientScript.GetWebResourceUrl(tipo, "Delta_webControl.imagenes.editar.png");

                if (comandos.ShowEditButton)
                {
                    comandos.ShowCancelButton = true;
                    comandos.CancelImageUrl = ((dynamic)Pagina).ClientScript.GetWebResourceUrl(tipo, "Delta_webControl.imagenes.cancel_edicion.png");
                    comandos.UpdateImageUrl = ((dynamic)Pagina).ClientScript.GetWebResourceUrl(tipo, "Delta_webControl.imagenes.guardar.png");
                }

                comandos.ItemStyle.Wrap = false;
                grid.Columns.Add(comandos);
            }

            // _configUsers must be set before UnirCampos, which is called without a list and so
            // reads the stored one.
            if (configUsers != null)
            {
                _configUsers = configUsers.campos;
            }
            UnirCampos(tipobase);

            foreach (Cat_campo_tecnico cp in camposDibujar.OrderBy((cp) => cp.orden))
            {
                if (cp.mostrar_tabla)
                {
                    dynamic ctrl = null;
                    // A blank grid_editor gives a plain BoundField. Otherwise the column comes
                    // from Comun.ObtenerTipo with the named editor, and the assembly defaults to
                    // the one that holds BoundField.
                    if (string.IsNullOrWhiteSpace(cp.tipo_editor.grid_editor))
                    {
                        ctrl = new BoundField();
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(cp.tipo_editor.grid_ensamblado))
                        {
                            cp.tipo_editor.grid_ensamblado = typeof(BoundField).Assembly.FullName;
                        }
                        ctrl = Comun.ObtenerTipo(cp.tipo_editor.grid_ensamblado, cp.tipo_editor.grid_editor);
                    }
                    
                    if (cp.tipo_editor.grid_formato != null)
                    {
                        // Only the text before the first '~' is used. Its last '|' piece is the
                        // value, and the first piece names the property, defaulting to
                        // DataFormatString. So "{0:N2}" sets DataFormatString, and
                        // "NullDisplayText|-" sets NullDisplayText to "-".
                        string[] formato = cp.tipo_editor.grid_formato.Split('~');
                        string[] propiedades = formato[0].Split('|');
                        if (propiedades != null && propiedades.Length>=1)
                            Comun.FijarValorObjeto(ctrl, propiedades[propiedades.Length - 1], propiedades.Length>1?propiedades[0]:"DataFormatString");
                    }

                    // These values are set after the format, so an HtmlEncode, ReadOnly or
                    // DataField given in grid_formato is overwritten.
                    Comun.FijarValorObjeto(ctrl, true, "HtmlEncode");
                    ctrl.HeaderText = cp.titulo;
                    Comun.FijarValorObjeto(ctrl, cp.solo_lectura, "ReadOnly");
                    Comun.FijarValorObjeto(ctrl, cp.nombre, "DataField");
                    grid.Columns.Add(ctrl);
                }
            }
        }
    }
}
