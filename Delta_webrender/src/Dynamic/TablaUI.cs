/*
 * Builds an ASP.NET capture form for an entity type from attributes on its properties and from
 * user configuration records, then moves values between the entity and the generated controls.
 * Assigning tipo fills the camposDibujar list. CrearPanelCaptura turns each editable entry into a
 * table row with an editor, a description and validators, and uses CrearControlWeb to name the
 * control, load list items through ObtenerFuenteDatosDLL and wrap dependent fields in an
 * UpdatePanel. Each generated control is named contenedor|wcontrol|field, and the fill, clear and
 * read methods split that ID to find the field's entry again. configUsers and both validation
 * delegates must be set before tipo, because the tipo setter reads them only while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.ComponentModel;
using Delta_entidad.Atributos;
using Fenvimex.Clases;
using Delta_entidad.EntidadesControl;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using Delta_entidad.Base;

namespace Delta_webrender.Dynamic
{
    /// <summary>
    /// Tabla para pintar en web los controles relacionados a una entidad
    /// </summary>
    [Serializable]
    public class TablaUI
    {

        /// <summary>
        /// Field descriptions built by the tipo setter. The fill, clear and read methods look
        /// fields up here by name, and CrearPanelCaptura draws them sorted by orden.
        /// </summary>
        protected List<Cat_campo_tecnico> camposDibujar = new List<Cat_campo_tecnico>();
        /// <summary>
        /// Especifica la entidad de la que se toman los valores de los campos dependientes
        /// </summary>
        /// <value></value>
        public TipoBase Entidad { get; set; }
        /// <summary>
        /// Backing field for contenedor. The getter turns null into an empty string, so the control
        /// ID prefix is never null.
        /// </summary>
        protected string _contenedor;

        /// <summary>
        /// Replaces the default attribute rule in the tipo setter and decides whether a property is
        /// drawn. Return true only when atributo is non-null, because the setter then reads
        /// atributo.datos_campo.
        /// </summary>
        public delegate bool delDibujarDatosAtributo(
            AttPropiedad atributo,
            AttEditor atributoEditor,
            AttTipo atributoTipo,
            AttFiltro atributoFiltro,
            AttEditorFiltro atributoEditorFiltro
        );

        /// <summary>
        /// Replaces the default rule for configUsers entries, which otherwise reads each entry's
        /// editable member.
        /// </summary>
        public delegate bool delDibujarDatosConfig(Cat_campo_tecnico datos);

        /// <summary>
        /// Read only while tipo is being assigned. Set it first: setting it later changes nothing
        /// until tipo is assigned again.
        /// </summary>
        public delDibujarDatosAtributo ValidacionDibujarAtributo;

        /// <summary>
        /// Like ValidacionDibujarAtributo, it is consulted only inside the tipo setter, so it must
        /// be set before tipo.
        /// </summary>
        public delDibujarDatosConfig ValidacionDibujarConfig;

        /// <summary>
        /// Root that ObtenerControlPersonalizado searches for editors the page placed itself. With
        /// no root, each drawn field gets a generated editor.
        /// </summary>
        protected Control _ObjetoPadre;
        /// <summary>
        /// objeto que actuara de padre para renderizar controles
        /// </summary>
        /// <value></value>
        public Control ObjetoPadre
        {
            get { return _ObjetoPadre; }
            set { _ObjetoPadre = value; }
        }

        /// <summary>
        /// Especifica los valores por default que tendran algunos controles con una propiedad 'key' por campo solicitado
        /// </summary>
        /// <value></value>
        public Dictionary<string, object> valoresDefault
        {
            get { return _valoresDefault; }
            set { _valoresDefault = value; }
        } protected Dictionary<string, object> _valoresDefault;

        /// <summary>
        /// Especifica las configuraciones que tendra la tabla
        /// </summary>
        /// <value></value>
        public List<object> configUsers
        {
            get { return _configUsers; }
            set { _configUsers = value; }
        } protected List<object> _configUsers;


        /// <summary>
        /// Returns the list itself, not a copy, so callers that change it change what gets drawn
        /// and looked up.
        /// </summary>
        public List<Cat_campo_tecnico> listaCamposDibujar
        {
            get { return camposDibujar; }
        }

        protected List<Control> _controlesPersonalizados;
        public List<Control> controlesPersonalizados
        {
            get { return _controlesPersonalizados; }
            set { _controlesPersonalizados = value; }
        }

        /// <summary>
        /// identificador del contenedor, se usa como prefijo en el id de los controles
        /// </summary>
        /// <value></value>
        public string contenedor
        {
            get
            {
                // A null prefix becomes an empty string, giving IDs such as |wcontrol|rfc. The
                // field name stays at split index 2 only as long as the prefix contains no '|'.
                return _contenedor == null ? "" : _contenedor;
            }
            set { _contenedor = value; }
        }
        public Type tipo
        {
            get { return _tipo; }
            set
            {
                // Each assignment rebuilds the field list from scratch. Assigning null adds no
                // attribute fields, but editable configUsers entries are still added below.
                _tipo = value;
                //todos las propiedades de un valor en particular
                camposDibujar.Clear();
                // Attribute holders, reloaded for every property in the loop below.
                AttPropiedad udtPropiedad;
                AttrParametro udtParametro;
                AttEditor udtEditor;
                AttTipo udtTipo;
                AttFiltro udtFiltro;
                AttEditorFiltro udtEditorFiltro;

                #region obtiene todas las propiedades de la clase actual

                if (value != null)
                {
                    foreach (PropertyInfo prop in tipo.GetProperties())
                    {
                        // Properties for which Comun.PropiedadDinamica reports a match against
                        // configUsers are skipped here.
                        if (!Comun.PropiedadDinamica(prop.Name, configUsers))
                        {
                            udtPropiedad = Comun.ObtenerAtributoEntidad<AttPropiedad>(tipo, prop);
                            udtParametro = Comun.ObtenerAtributoEntidad<AttrParametro>(tipo, prop);
                            udtEditor = Comun.ObtenerAtributoEntidad<AttEditor>(tipo, prop);
                            udtTipo = Comun.ObtenerAtributoEntidad<AttTipo>(tipo, prop);
                            udtFiltro = Comun.ObtenerAtributoEntidad<AttFiltro>(tipo, prop);
                            udtEditorFiltro = Comun.ObtenerAtributoEntidad<AttEditorFiltro>(tipo, prop);

                            bool esEditableConfig = false;
                            // Without a delegate, a property is drawn only when it has an
                            // AttPropiedad marked editable. With a delegate, the delegate's answer
                            // alone decides.
                            if (ValidacionDibujarAtributo == null)
                            {
                                esEditableConfig = udtPropiedad != null && udtPropiedad.editable;
                            }
                            else
                            {
                                esEditableConfig = ValidacionDibujarAtributo(udtPropiedad, udtEditor, udtTipo, udtFiltro, udtEditorFiltro);
                            }

                            if (esEditableConfig)
                            {
                                //verifica configuracion
                                Cat_campo_tecnico datosCampo = udtPropiedad.datos_campo;
                                // The field name is set to the property name, whatever the
                                // attribute's datos_campo held.
                                datosCampo.nombre = prop.Name; //asiganando nombre
                                //verificando tipo editor cat
                                if (udtEditor != null)
                                {
                                    // Editor data from AttEditor, and type data from AttTipo just
                                    // below, are merged into the field through
                                    // Comun.RellenarEntidadSinNULL, and only when those attributes
                                    // exist.
                                    Comun.RellenarEntidadSinNULL(udtEditor.editor, datosCampo.tipo_editor);
                                }
                                //verificando tipo
                                if (udtTipo != null)
                                {
                                    Comun.RellenarEntidadSinNULL(udtTipo.tipo, datosCampo.tipo);
                                }

                                //verifica solo mostrar con ciertas condiciones
                                if (udtFiltro != null)
                                {
                                    // The filter and editor-filter values are copied only when
                                    // their attributes are present; otherwise the values already
                                    // in datos_campo stay.
                                    datosCampo.filtro = udtFiltro.filtro;
                                }

                                if (udtEditorFiltro != null)
                                {
                                    datosCampo.editorFiltro = udtEditorFiltro.editor;
                                }

                                //tipo bd
                                if (udtParametro != null)
                                {
                                    // The database type is the last dot-separated piece of
                                    // propTipoDato's text, upper-cased. Example: text VarChar (or
                                    // x.VarChar) gives VARCHAR; it contains CHAR, so with
                                    // propPrecision 50 tipo_bd becomes VARCHAR(50) and tamanio 50.
                                    // tamanio later becomes the control's MaxLength.
                                    string[] name_type = udtParametro.propTipoDato.ToString().Split('.');
                                    datosCampo.tipo.tipo_bd = name_type[name_type.Length - 1].ToUpper();
                                    if (datosCampo.tipo.tipo_bd.Contains("CHAR") || datosCampo.tipo.tipo_bd.Contains("TEXT"))
                                    {
                                        datosCampo.tipo.tipo_bd += "(" + udtParametro.propPrecision.ToString() + ")";
                                        datosCampo.tamanio = (short)udtParametro.propPrecision;
                                    }
                                }
                                else
                                {
                                    // Without AttrParametro the field is typed Varchar with no
                                    // size appended, and tamanio keeps whatever the attribute gave
                                    // it.
                                    datosCampo.tipo.tipo_bd = "Varchar";
                                }

                                //ASIGNAR NOMBRE DE LA PROPIEDAD
                                datosCampo.nombre = prop.Name;
                                // Adds the attribute's datos_campo, the entry filled above.
                                this.camposDibujar.Add(udtPropiedad.datos_campo);
                            }
                        }
                    }
                }
                #endregion

                #region Obtiene todos los datos del campo por la configuracion del usuario
                // Editable configuration entries are inserted at the front one at a time, so they
                // end up in reverse order ahead of the attribute fields: entries A then B give B,
                // A, then the properties. Lookups by name take the first match, so a configuration
                // entry comes before an attribute field of the same name.
                if (configUsers != null)
                {
                    // Entries are dynamic. Without a delegate each one needs an editable member,
                    // and each accepted entry must convert at run time to Cat_campo_tecnico to
                    // enter the list.
                    foreach (dynamic config in configUsers)
                    {
                        bool editable = false;
                        if (ValidacionDibujarConfig == null)
                        {
                            editable = config.editable;
                        }
                        else
                        {
                            editable = ValidacionDibujarConfig.Invoke(config);
                        }

                        if (editable)
                        {
                            this.camposDibujar.Insert(0, config);
                        }
                    }
                }
                #endregion
            }
        }
        protected Type _tipo;
        /// <summary>
        /// Rellena la entidad default con los valores escritos en los controles web
        /// </summary>
        /// <param name="ctrlWeb"></param>
        /// <param name="entidad"></param>
        /// <param name="propConfig"></param>
        /// <param name="tag"></param>
        protected internal void RellenarEntidadWeb(Control ctrlWeb, dynamic entidad, string propConfig = null, string tag = "wcontrol")
        {
            // Reads one generated control back into the entity. Literals and unnamed controls are
            // skipped. The ID must contain tag and split on '|' into at least three parts, the
            // third being the field name, and that name must exist in camposDibujar or nothing is
            // written.
            if (ctrlWeb is LiteralControl || ctrlWeb.ID == null) return;

            if (ctrlWeb.ID.Contains(tag))
            {
                var datoscontrol = ctrlWeb.ID.Split('|');

                object valorP = null;
                // Where plus First takes the earliest entry with that name, which is a
                // configuration entry when one shares the name.
                var campo = camposDibujar.Where(c => c.nombre == datoscontrol[2]);

                if (campo == null || campo.Count() == 0)
                    return;

                var dato = campo.First();

                // An explicit propConfig, such as a data-DataValue attribute, names the control
                // property to read. Otherwise the field's tipo_editor.propiedad_valor names it.
                if (!string.IsNullOrWhiteSpace(propConfig))
                {
                    valorP = Comun.GetValorControlWeb(ctrlWeb, propConfig);
                }
                else
                {
                    valorP = Comun.GetValorControlWeb(ctrlWeb, dato.tipo_editor.propiedad_valor);
                }


                //Si el valor capturado esta vacio se usa el default del tipo de la propiedad
                Type t = Comun.ObtenerTipoPropiedad(entidad, dato.nombre);
                // Only a blank string is replaced. For an int property an empty TextBox yields
                // Comun.ObtenerDefaultTipo(int) instead of "". Null and non-string values pass
                // through unchanged, and so does a blank when the entity has no such property.
                if (valorP != null && (valorP is string) && (String.IsNullOrWhiteSpace(valorP.ToString())) && t != null)
                {
                    valorP = Comun.ObtenerDefaultTipo(t);
                }

                // Written by field name through the entity's FijarValor. entidad is dynamic, so
                // the call binds at run time.
                entidad.FijarValor(dato.nombre, valorP);
            }
        }

        /// <summary>
        /// Limpia el valor de un control pintado en tabla
        /// </summary>
        /// <param name="ctrlWeb"></param>
        private void LimpiarControlWeb(Control ctrlWeb, TipoBase entidad, string propConfig = null, string tag = "wcontrol")
        {
            // Drop-down lists are cleared by selection alone, before any ID or tag check, so this
            // happens to every DropDownList passed in, generated or not.
            if (ctrlWeb is DropDownList)
            {
                (ctrlWeb as DropDownList).ClearSelection();
                return;
            }

            if (ctrlWeb is LiteralControl || ctrlWeb.ID == null) return;

            var datoscontrol = ctrlWeb.ID.Split('|');
            if (!ctrlWeb.ID.Contains(tag)) return;

            var campo = camposDibujar.Where(c => c.nombre == datoscontrol[2]);
            if (campo == null || campo.Count() == 0)
                return;

            var dato = campo.First();

            // The property reset is propConfig when given, else propiedad_valor, and that
            // property's CLR type supplies the empty value; a string Text property gets
            // Comun.ObtenerDefaultTipo(typeof(string)). The control must expose that property,
            // because prop.PropertyType is read without a null check.
            string propiedad = string.IsNullOrWhiteSpace(propConfig) ? dato.tipo_editor.propiedad_valor : propConfig;
            PropertyInfo prop = ctrlWeb.GetType().GetProperty(propiedad);

            // Controls whose field the entity does not report through ExisteCampo are left as they
            // are.
            if (entidad.ExisteCampo(dato.nombre, true))
            {
                Comun.SetValorControlWeb(ctrlWeb, propiedad, Comun.ObtenerDefaultTipo(prop.PropertyType), null);
            }

        }

        /// <summary>
        /// Coloca en un control pintado en tabla el valor de la entidad
        /// </summary>
        /// <param name="ctrlWeb"></param>
        private void RellenarControlWeb(Control ctrlWeb, TipoBase entidad, string propConfig = null, string tag = "wcontrol", bool validarCampo = true, string nombre_campo = null)
        {
            // Two modes. With validarCampo, the field comes from the control's ID and
            // camposDibujar, and propiedad_valor plus grid_formato decide how the value is
            // written, while propConfig is ignored. Without it, nombre_campo names the entity
            // field and propConfig the control property, and no format is applied.
            Cat_campo_tecnico dato = null;
            IEnumerable<Cat_campo_tecnico> campo;

            if (validarCampo)
            {
                if (ctrlWeb is LiteralControl || ctrlWeb.ID == null) return;

                var datoscontrol = ctrlWeb.ID.Split('|');
                if (!ctrlWeb.ID.Contains(tag)) return;

                campo = camposDibujar.Where(c => c.nombre == datoscontrol[2]);
                if (campo == null || campo.Count() == 0)
                    return;
                dato = campo.First();
            }

            // Nothing is written when the entity lacks the field. In the unvalidated mode
            // nombre_campo must be set, otherwise ExisteCampo receives null.
            if (entidad.ExisteCampo(validarCampo ? dato.nombre : nombre_campo, true))
            {
                Comun.SetValorControlWeb(ctrlWeb, validarCampo ? dato.tipo_editor.propiedad_valor : propConfig, entidad.ObtenerValor(validarCampo ? dato.nombre : nombre_campo), validarCampo ? dato.tipo_editor.grid_formato : null);
            }

        }

        /// <summary>
        /// Coloca los valores de la entidad en los controles pintados
        /// </summary>
        /// <param name="tbCaptura"></param>
        public void RellenarControl(Control tbCaptura, dynamic entidad)
        {
            // Walks a control tree recursively and pushes entity values into each control. Table
            // controls, and everything inside them, are skipped by this method. Each child is
            // handled first, then its own children are visited.
            if (tbCaptura is Table) return;
            foreach (Control ctrl in tbCaptura.Controls)
            {
                string dataValue = null;

                //por default cada dato pasara filtro de validar propiedades
                bool filtrarPorPropiedad = true;
                string campoFuente = null;

                // data-ValidarPropiedad='false' switches a control to the unvalidated mode: its
                // campoFuente attribute names the entity field and data-DataValue names the
                // control property. Example: campoFuente='total' with data-DataValue='Text' writes
                // the entity's total into Text.
                if (ctrl is WebControl && (ctrl as WebControl).Attributes["data-ValidarPropiedad"] != null)
                {
                    filtrarPorPropiedad = Comun.Convertir<bool>((ctrl as WebControl).Attributes["data-ValidarPropiedad"]);
                }

                if (!filtrarPorPropiedad)
                {
                    campoFuente = Comun.Convertir<string>((ctrl as WebControl).Attributes["campoFuente"]);
                }


                if (ctrl is WebControl && (ctrl as WebControl).Attributes["data-DataValue"] != null)
                {
                    dataValue = (ctrl as WebControl).Attributes["data-DataValue"];
                }

                // An UpdatePanel's content is filled directly with propConfig null. The panel is
                // not a WebControl, so it carries none of the data- attributes and its children
                // use the validated mode.
                if (ctrl is UpdatePanel)
                {
                    foreach (Control ctrlweb in (ctrl as UpdatePanel).ContentTemplateContainer.Controls)
                    {
                        RellenarControlWeb(ctrlweb, entidad, null, tag: "wcontrol", validarCampo: filtrarPorPropiedad, nombre_campo: campoFuente);
                    }
                }
                else
                {
                    RellenarControlWeb(ctrl, entidad, dataValue, tag: "wcontrol", validarCampo: filtrarPorPropiedad, nombre_campo: campoFuente);
                }
                // Children are visited after the control itself, so an UpdatePanel's content is
                // reached both above and again through this recursion.
                if (ctrl.HasControls())
                {
                    //objetos del control
                    RellenarControl(ctrl, entidad);
                }
            }
        }

        /// <summary>
        /// Limpia controles pintados en tabla
        /// </summary>
        /// <param name="tbCaptura"></param>
        public void LimpiarTabla(Table tbCaptura, dynamic entidad, string tag = "wcontrol")
        {
            // Only controls placed directly in a cell, plus one level inside an UpdatePanel's
            // content, are cleared. Deeper controls are not visited.
            foreach (TableRow fila in tbCaptura.Rows)
            {
                foreach (TableCell celda in fila.Cells)
                {
                    foreach (Control ctrl in celda.Controls)
                    {
                        if (ctrl is UpdatePanel)
                        {
                            foreach (Control ctrlweb in (ctrl as UpdatePanel).ContentTemplateContainer.Controls)
                            {
                                LimpiarControlWeb(ctrlweb, entidad, null, tag);
                            }
                        }
                        else
                        {
                            // Outside UpdatePanels, a control's data-DataValue attribute, if any,
                            // picks the property to reset. For a non-WebControl the ?. yields null
                            // and propiedad_valor is used.
                            LimpiarControlWeb(ctrl, entidad, (ctrl as WebControl)?.Attributes["data-DataValue"], tag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Coloca los valores de la entidad en los controles pintados en tabla
        /// </summary>
        /// <param name="tbCaptura"></param>
        public void RellenarTabla(Table tbCaptura, dynamic entidad, string tag = "wcontrol")
        {
            // Uses the same traversal as LimpiarTabla, but data-DataValue is not consulted: every
            // control is filled through its field's propiedad_valor and grid_formato.
            foreach (TableRow fila in tbCaptura.Rows)
            {
                foreach (TableCell celda in fila.Cells)
                {
                    foreach (Control ctrl in celda.Controls)
                    {
                        if (ctrl is UpdatePanel)
                        {
                            foreach (Control ctrlweb in (ctrl as UpdatePanel).ContentTemplateContainer.Controls)
                            {
                                RellenarControlWeb(ctrlweb, entidad, null, tag);
                            }
                        }
                        else
                        {
                            RellenarControlWeb(ctrl, entidad, null, tag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rellena la entidad con los datos pintados en la tabla
        /// </summary>
        /// <param name="tbCaptura"></param>
        /// <param name="entidad"></param>
        public void RellenarEntidadControl(Control tbCaptura, ref dynamic entidad, string tag = "wcontrol")
        {
            // Recursive counterpart of RellenarControl for reading. Each named control under
            // tbCaptura whose ID carries tag is copied into the entity, while Table controls and
            // their content are skipped.
            if (tbCaptura is Table) return;
            foreach (Control ctrl in tbCaptura.Controls)
            {
                string dataValue = null;
                if (ctrl is WebControl && (ctrl as WebControl).Attributes["data-DataValue"] != null)
                {
                    dataValue = (ctrl as WebControl).Attributes["data-DataValue"];
                }

                // Inside an UpdatePanel the panel's dataValue is used. It is always null, because
                // an UpdatePanel is not a WebControl, so inner controls are read through
                // propiedad_valor.
                if (ctrl is UpdatePanel)
                {
                    foreach (Control ctrlweb in (ctrl as UpdatePanel).ContentTemplateContainer.Controls)
                    {
                        RellenarEntidadWeb(ctrlweb, entidad, dataValue, tag);
                    }
                }
                else
                {
                    RellenarEntidadWeb(ctrl, entidad, dataValue, tag);
                }
                // Descends into every child tree, so controls nested in panels and user controls
                // are read too.
                if (ctrl.HasControls())
                {
                    //objetos del control
                    RellenarEntidadControl(ctrl, ref entidad, tag);
                }
            }
        }



        /// <summary>
        /// Rellena la entidad con los datos pintados en la tabla
        /// </summary>
        /// <param name="tbCaptura"></param>
        /// <param name="entidad"></param>
        public void RellenarEntidad(Table tbCaptura, ref dynamic entidad, string tag = "wcontrol", bool ejecutarMetodoGuardar = false)
        {
            // Reads the table back into the entity. Around each control, GuardandoDatoControlAntes
            // and GuardandoDatoControl are called by name through Comun.EjecutarMetodoObj on the
            // cell's control, one before and one after the value is copied. For an UpdatePanel,
            // the panel receives both calls with each inner control as argument.
            foreach (TableRow fila in tbCaptura.Rows)
            {
                foreach (TableCell celda in fila.Cells)
                {
                    foreach (Control ctrl in celda.Controls)
                    {
                        if (ctrl is UpdatePanel)
                        {
                            foreach (Control ctrlweb in (ctrl as UpdatePanel).ContentTemplateContainer.Controls)
                            {
                                Comun.EjecutarMetodoObj(ctrl, "GuardandoDatoControlAntes", ctrlweb, entidad); //Antes de asignar dato web a entidad se ejecuta el evento de captura
                                RellenarEntidadWeb(ctrlweb, entidad, null, tag);
                                Comun.EjecutarMetodoObj(ctrl, "GuardandoDatoControl", ctrlweb, entidad);//Despues de la captura de un dato se invoca el evento guardar dato control
                            }
                        }
                        else
                        {
                            Comun.EjecutarMetodoObj(ctrl, "GuardandoDatoControlAntes", ctrl, entidad);  //Antes de asignar dato web a entidad se ejecuta el evento de captura
                            RellenarEntidadWeb(ctrl, entidad, (ctrl as WebControl)?.Attributes["data-DataValue"], tag);
                            Comun.EjecutarMetodoObj(ctrl, "GuardandoDatoControl", ctrl, entidad);//Despues de la captura de un dato se invoca el evento guardar dato control
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Evento que asigna los valores a una lista de controles recibe por parametro una cadena con los datos a asignar por control
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="valores"></param>
        /// <param name="pagina"></param>
        public static void FijarValoresControl(Control ctrl, string valores, Page pagina)
        {
            // Applies a configuration string of comma-separated 'name|value' entries to a control.
            // Blank or null input does nothing.
            if (string.IsNullOrWhiteSpace(valores)) return;

            string[] cads_valores = valores.Split(',');
            string[] datos_valor;
            object valorProp;
            foreach (string cfValor in cads_valores)
            {
                // $' stands for a comma inside a value and is turned back into one only after the
                // entries are split. Example: MaxLength|20,*placeholder|Calle$' número gives
                // MaxLength 20 and a placeholder attribute 'Calle, número'.
                datos_valor = cfValor.Replace("$'", ",").Split('|');

                // Each entry needs a '|': without one, index 1 is out of range and an exception is
                // thrown. Text after a second '|' is dropped.
                valorProp = datos_valor[1];

                // JSCRIPT runs the value as page script, with {0} replaced by the control's uid
                // attribute (dg_cm_ plus the field name for generated controls). The script is
                // registered under the key data_ plus the control ID. A name starting with *
                // becomes an HTML attribute with every asterisk removed, and only for WebControls.
                if (datos_valor[0] == "JSCRIPT")
                {
                    string IdControl = string.Empty;
                    if (ctrl is WebControl)
                    {
                        IdControl = (ctrl as WebControl).Attributes["uid"];
                    }
                    Utilerias.ExecScript(pagina, valorProp.ToString().Replace("{0}", IdControl), "data_" + ctrl.ID, false);
                }
                else if (datos_valor[0].IndexOf("*") == 0 && ctrl is WebControl)
                {
                    (ctrl as WebControl).Attributes.Add(datos_valor[0].Replace("*", ""), valorProp.ToString());
                }
                else
                {
                    //Verificamos si el valor es number
                    if (Comun.EsDeTipo<int>(valorProp))
                    {
                        // Values that Comun.EsDeTipo accepts as int are converted first, so '20'
                        // reaches MaxLength as an Int32 rather than as text. Other values are set
                        // as strings by Comun.FijarValorObjeto, with the entry name used as the
                        // property name.
                        valorProp = Comun.Convertir<Int32>(valorProp);
                    }

                    Comun.FijarValorObjeto(ctrl, valorProp, datos_valor[0], false);
                }
            }
        }



        #region Crear control
        /// <summary>
        /// Configura un control web ya creado por la aplicacion
        /// </summary>
        /// <param name="ncontrol"></param>
        /// <param name="infoCampo"></param>
        /// <param name="pagina"></param>
        /// <param name="esFiltro"></param>
        public void ConfigurarCampo(ref Control ncontrol, Cat_campo_tecnico infoCampo, Page pagina, bool esFiltro = true)
        {
            // Applies a field's settings to an editor the page built itself. Its ID is not
            // changed, so the validated fill and read methods find it only if the page named it
            // contenedor|wcontrol|field. With esFiltro true, the default, the read-only setting
            // and list data are skipped, so a filter editor stays editable and unbound.
            if (infoCampo.tamanio > 0)
            {
                Comun.SetValorControlWeb(ncontrol, "MaxLength", infoCampo.tamanio, null);
            }

            if (infoCampo.solo_lectura && !esFiltro)
            {
                // ReadOnly is tried first. When Comun.FijarValorObjeto reports false, the control
                // is disabled through Enabled instead.
                if (!Comun.FijarValorObjeto(ncontrol, infoCampo.solo_lectura, "ReadOnly"))
                {
                    Comun.FijarValorObjeto(ncontrol, !infoCampo.solo_lectura, "Enabled");
                }
            }

            if (!string.IsNullOrWhiteSpace(infoCampo.tipo.data_source) && !esFiltro)
            {
                //setvalor data source
                object resultado = null;
                // Dependencies are not resolved here (no created-controls table,
                // configurarDependencias false), so the data source method gets only its
                // configured parameters and defaults.
                resultado = ObtenerFuenteDatosDLL(infoCampo, infoCampo.tipo.parametros, pagina, null, false);

                // Read after the call: for a fixed list, ObtenerFuenteDatosDLL has just set
                // campo_valor and campo_texto to valor and texto, matching DatosClave's
                // properties.
                Comun.FijarValorObjeto(ncontrol, infoCampo.tipo.campo_valor, "DataValueField");
                Comun.FijarValorObjeto(ncontrol, infoCampo.tipo.campo_texto, "DataTextField");
                Comun.FijarValorObjeto(ncontrol, resultado, "DataSource", false);
                ncontrol.DataBind();
            }


            // A default keyed by field name overrides any value set so far through the editor's
            // propiedad_valor. This method uses the instance valoresDefault, while CrearControlWeb
            // takes its dictionary as an argument.
            if (valoresDefault != null && valoresDefault.Keys.Contains(infoCampo.nombre))
            {
                Comun.SetValorControlWeb(ncontrol, infoCampo.tipo_editor.propiedad_valor, valoresDefault[infoCampo.nombre]);
            }

            //Estilo 
            ConfigurarControl(ncontrol, infoCampo);

            //fijar valores personalizados
            FijarValoresControl(ncontrol, infoCampo.tipo_editor.valores_propiedades, pagina);
        }


        /// <summary>
        /// Crea un control 
        /// </summary>
        /// <param name="ncontrol"></param>
        /// <param name="infoCampo"></param>
        /// <param name="ctrlCreados"></param>
        /// <param name="pagina"></param>
        /// <returns></returns>
        public Control CrearControlWeb(Control ncontrol, Cat_campo_tecnico infoCampo, Hashtable ctrlCreados, Page pagina, Dictionary<string, object> valoresDefault = null)
        {
            // Turns an editor into a generated field: settings, ID, list items, defaults and
            // dependency wiring. ctrlCreados is shared across one panel build so later fields can
            // find their masters. The result is either the editor or the UpdatePanel wrapping it,
            // and callers must place the returned control.
            string nombre = infoCampo.nombre;
            UpdatePanel updatePanel = null;

            if (infoCampo.tamanio > 0)
            {
                Comun.SetValorControlWeb(ncontrol, "MaxLength", infoCampo.tamanio, null);
            }

            if (infoCampo.solo_lectura)
            {
                if (!Comun.FijarValorObjeto(ncontrol, infoCampo.solo_lectura, "ReadOnly"))
                {
                    Comun.FijarValorObjeto(ncontrol, !infoCampo.solo_lectura, "Enabled");
                }
            }

            // uid is the value that JSCRIPT entries in FijarValoresControl substitute for {0}.
            if (ncontrol is WebControl)
            {
                (ncontrol as WebControl).Attributes.Add("uid", "dg_cm_" + nombre);
            }

            // Example: contenedor cli and field rfc give the ID cli|wcontrol|rfc, which the fill,
            // clear and read methods split on '|' to take index 2. Static client IDs put the same
            // string into the HTML.
            ncontrol.ID = this.contenedor + "|wcontrol|" + nombre;
            ncontrol.ClientIDMode = ClientIDMode.Static;
            // Registered before the data source runs and before dependencies are wired, so fields
            // with a higher orden can use this one as a master. A later field with the same name
            // replaces the entry.
            ctrlCreados[nombre] = ncontrol;

            if (!string.IsNullOrWhiteSpace(infoCampo.tipo.data_source))
            {
                //setvalor data source
                object resultado = null;
                // With configurarDependencias true, master values are looked up in ctrlCreados, so
                // every master must be created earlier, that is, sorted before this field.
                resultado = ObtenerFuenteDatosDLL(infoCampo, infoCampo.tipo.parametros, pagina, ctrlCreados, true);

                Comun.FijarValorObjeto(ncontrol, infoCampo.tipo.campo_valor, "DataValueField");
                Comun.FijarValorObjeto(ncontrol, infoCampo.tipo.campo_texto, "DataTextField");
                Comun.FijarValorObjeto(ncontrol, resultado, "DataSource", false);
                // Mono's ListControl calls ToString() on a null DataValueField value (Microsoft's writes ""), and the
                // empty first row that "-,1" adds (agregarSeleccione) has a null key: its items are added the same way here.
                if (ncontrol is ListControl && !string.IsNullOrEmpty(infoCampo.tipo.campo_valor) && resultado is IEnumerable)
                    foreach (object fila in (IEnumerable)resultado)
                        ((ListControl)ncontrol).Items.Add(new ListItem(DataBinder.GetPropertyValue(fila, string.IsNullOrEmpty(infoCampo.tipo.campo_texto) ? infoCampo.tipo.campo_valor : infoCampo.tipo.campo_texto, null), DataBinder.GetPropertyValue(fila, infoCampo.tipo.campo_valor, null)));
                else
                    ncontrol.DataBind();
            }


            // Uses the dictionary passed in; CrearPanelCaptura passes the instance's
            // valoresDefault.
            if (valoresDefault != null && valoresDefault.Keys.Contains(infoCampo.nombre))
            {
                Comun.SetValorControlWeb(ncontrol, infoCampo.tipo_editor.propiedad_valor, valoresDefault[infoCampo.nombre]);
            }

            // dependencia lists masters as 'field|event' pairs separated by commas. Example:
            // estado|SelectedIndexChanged makes the estado control post back on change, show a
            // wait message through pkMsgModal, and refresh this field's panel on that event.
            if (!string.IsNullOrWhiteSpace(infoCampo.dependencia))
            {
                updatePanel = new UpdatePanel();
                updatePanel.ID = "up_" + nombre;
                // A control the page already placed (a custom panel) keeps its place: the update panel goes there.
                Control padre = ncontrol.Parent;
                // The position is taken before the move, because adding the editor to the panel's
                // content removes it from its old parent. The panel is then inserted at that
                // index.
                int posicion = padre == null ? -1 : padre.Controls.IndexOf(ncontrol);
                updatePanel.ContentTemplateContainer.Controls.Add(ncontrol);
                if (padre != null) padre.Controls.AddAt(posicion, updatePanel);

                // Conditional mode limits refreshes to the triggers added below.
                updatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
                // The items are rebuilt from the master's value on every request; Mono would lay the previous
                // request's saved items over them, so a dependent list keeps no view state.
                if (ncontrol is ListControl) ncontrol.EnableViewState = false;
                foreach (string idDependiente in infoCampo.dependencia.Split(','))
                {
                    string[] infodepende = idDependiente.Split('|');
                    // Masters not yet in ctrlCreados are skipped, so a master placed after its
                    // dependent gets no trigger. The event part after '|' must be present, or
                    // infodepende[1] throws.
                    if (ctrlCreados[infodepende[0]] != null)
                    {
                        Comun.FijarValorObjeto(ctrlCreados[infodepende[0]], true, "AutoPostBack");
                        (ctrlCreados[infodepende[0]] as WebControl).Attributes.Add("onChange", "pkMsgModal('Actualizando datos..');");
                        updatePanel.Triggers.Add(new AsyncPostBackTrigger { ControlID = (ctrlCreados[infodepende[0]] as Control).ID, EventName = infodepende[1] });
                    }
                }
            }

            //fijar valores personalizados
            FijarValoresControl(ncontrol, infoCampo.tipo_editor.valores_propiedades, pagina);

            return updatePanel == null ? ncontrol : updatePanel;
        }

        /// <summary>
        /// Obtiene los datos para llenar un list control
        /// </summary>
        /// <param name="datosCampo"></param>
        /// <param name="parametros"></param>
        /// <param name="pagina"></param>
        /// <param name="controlesCreados"></param>
        /// <param name="configurarDependencias"></param>
        /// <returns></returns>
        public Object ObtenerFuenteDatosDLL(Cat_campo_tecnico datosCampo, string parametros, Page pagina, Hashtable controlesCreados, bool configurarDependencias = true)
        {
            // A fixed list is built from data_source itself: Sí|S,No|N gives two DatosClave items
            // with texto Sí/No and valor S/N, and an entry without '|' uses its text as its value.
            // It also sets campo_valor and campo_texto on the shared tipo to valor and texto,
            // which callers read afterwards for binding.
            if (datosCampo.tipo.listado_fijo)
            {
                ArrayList arrL = new ArrayList();

                datosCampo.tipo.campo_valor = "valor";
                datosCampo.tipo.campo_texto = "texto";

                foreach (var valor in datosCampo.tipo.data_source.Split(','))
                {
                    string[] dato = valor.Split('|');
                    arrL.Add(new DatosClave { texto = dato[0], valor = dato.Length > 1 ? dato[1] : dato[0] });
                }
                return arrL;
            }

            // Otherwise data_source is assembly|class|method with an optional fourth part naming a
            // result property. Fewer than three parts make the index reads throw.
            string[] datosmetodo = datosCampo.tipo.data_source.Split('|');
            string NombreEnsamblado = datosmetodo[0];
            string NombreClase = datosmetodo[1];
            string NombreMetodo = datosmetodo[2];
            string propiedadResultado = null;
            if (datosmetodo.Length > 3)
            {
                propiedadResultado = datosmetodo[3];
            }
            string[] arrParametros = null;

            // parametros is a positional comma list matched to the method's parameters in order. A
            // '-' or a missing position means the parameter's default is used.
            if (!string.IsNullOrWhiteSpace(parametros))
            {
                arrParametros = parametros.Split(',');
            }


            ArrayList parametrosEnviar = new ArrayList();

            Hashtable parametrosAsignados = new Hashtable();

            if (!string.IsNullOrWhiteSpace(datosCampo.dependencia))
            {
                if (configurarDependencias)
                {
                    foreach (string idDependientes in datosCampo.dependencia.Split(','))
                    {
                        string nomCampo = idDependientes.Split('|')[0];
                        Control ctrlBuscado = controlesCreados[nomCampo] as Control;
                        object valor = "";
                        // On a postback, or when Entidad is not set, a master's value is the
                        // posted form value under its UniqueID. On the first load it comes from
                        // Entidad by field name.
                        if (pagina.IsPostBack || Entidad == null)
                        {
                            valor = pagina.Request[ctrlBuscado.UniqueID];
                        }
                        else
                        {
                            valor = Entidad.ObtenerValor(nomCampo);
                        }
                        parametrosAsignados[nomCampo] = valor;
                    }
                }
            }

            object objeto = null;
            // A class part of the form Generic=Arg1,Arg2 builds a generic instance with those type
            // arguments, each resolved through Comun.ObtenerTipoPorNombreEnsamblado, and the
            // assembly part is not used. Otherwise Comun.ObtenerTipo supplies the object whose
            // method is called.
            if (NombreClase.Contains("="))
            {
                List<Type> tiDatosGenericos = new List<Type>();
                string datosGenericos = NombreClase.Split('=')[1];
                foreach (string tpgen in datosGenericos.Split(','))
                {
                    tiDatosGenericos.Add(Comun.ObtenerTipoPorNombreEnsamblado(tpgen));
                }
                objeto = Comun.CrearInstanciaGenerico(
                    Comun.ObtenerTipoPorNombreEnsamblado(NombreClase.Split('=')[0]),
                    tiDatosGenericos.ToArray()
                    );
            }
            else
            {
                objeto = Comun.ObtenerTipo(NombreEnsamblado, NombreClase);

            }

            // The method is looked up by name among public members. Type.GetMethod throws
            // AmbiguousMatchException when the name is overloaded, and returns null when the name
            // is missing.
            MethodInfo method = objeto.GetType().GetMethod(NombreMetodo);
            ParameterInfo[] metodoParametros = method.GetParameters();
            int iContador = 0;

            foreach (ParameterInfo pm in metodoParametros)
            {
                object valCp = null;
                if (arrParametros != null && (arrParametros.Length - 1) >= iContador && arrParametros[iContador] != "-")
                {
                    valCp = Comun.Convertir(arrParametros[iContador], pm.ParameterType, null);
                }
                else
                {
                    // ParameterInfo.DefaultValue is DBNull.Value for a parameter without a
                    // default, so such parameters also count as unset in the check below.
                    valCp = pm.DefaultValue;
                }

                // An unset parameter is filled from master values when any were collected. A
                // class-typed parameter gets a new instance; a TipoBase instance is filled from
                // all master values; otherwise a master whose field name equals the parameter name
                // is converted. Example: an int parameter idEstado with master idEstado = '5'
                // receives Comun.Convertir('5', int).
                if (valCp == null || valCp.Equals(pm.DefaultValue))
                {
                    //valor por prop
                    if (parametrosAsignados.Count > 0)
                    {
                        if (pm.ParameterType.IsClass)
                        {
                            valCp = Comun.CrearInstancia(pm.ParameterType.FullName);
                        }

                        if ((valCp is TipoBase))
                        {
                            Comun.RellenarEntidad(parametrosAsignados, valCp);
                        }
                        else if (parametrosAsignados[pm.Name] != null)
                        {
                            valCp = Comun.Convertir(parametrosAsignados[pm.Name], pm.ParameterType, pm.DefaultValue);
                        }
                    }
                }

                parametrosEnviar.Add(valCp);
                iContador++;
            } //recorre parametros comprometidos en config tabla

            // With a result property (anything but NULL, in any letter case), the method's return
            // value is dropped and that property is read from the object after the call. Example:
            // Asm|Catalogo|Cargar|Lista calls Cargar and returns Lista.
            if (propiedadResultado != null && propiedadResultado.ToUpper() != "NULL")
            {
                method.Invoke(objeto, parametrosEnviar.ToArray());
                return Comun.ObtenerValorPropiedad(objeto, propiedadResultado);
            }
            else
            {
                return method.Invoke(objeto, parametrosEnviar.ToArray());
            }
        }

        #endregion

        /// <summary>
        /// Item type for fixed lists. Its property names texto and valor are the ones
        /// ObtenerFuenteDatosDLL sets as the text and value fields, so binding by name finds them.
        /// </summary>
        public struct DatosClave
        {
            private string _texto;
            public string texto
            {
                get { return _texto; }
                set { _texto = value; }
            }
            private string _valor;
            public string valor
            {
                get { return _valor; }
                set { _valor = value; }
            }
        }

        /// <summary>
        /// Depth-first search from ObjetoPadre for the first WebControl whose campoFuente attribute
        /// equals the field name. A matching control's children are not searched. Returns null when
        /// ObjetoPadre is unset or nothing matches.
        /// </summary>
        private Control ObtenerControlPersonalizado(string propiedad, Control busqueda = null)
        {
            if (busqueda == null)
            {
                busqueda = ObjetoPadre;
            }

            if (busqueda == null) return null;

            foreach (Control ctrl in busqueda.Controls)
            {
                if (ctrl is WebControl && (ctrl as WebControl).Attributes["campoFuente"] != null &&
                    (ctrl as WebControl).Attributes["campoFuente"] == propiedad)
                {
                    return ctrl;
                }
                else if (ctrl.HasControls())
                {
                    Control valor = ObtenerControlPersonalizado(propiedad, ctrl);
                    if (valor != null) return valor;
                }
            }

            return null;
        }
        public void ConfigurarControl(Control ncontrol, Cat_campo_tecnico datosUser)
        {
            // An UpdatePanel is styled through its content, and each inner control gets the same
            // style.
            if (ncontrol is UpdatePanel)
            {
                foreach (Control ctrl in (ncontrol as UpdatePanel).ContentTemplateContainer.Controls)
                {
                    ConfigurarControl(ctrl, datosUser);
                }
                return;
            }

            var estilos = datosUser.tipo.estilo;
            if (estilos != null)
            {
                // estilo is either 'Property|value' or a plain value for CssClass: Width|200px
                // sets Width, while campoAncho sets CssClass. The last piece is the value and the
                // first piece the property, so any middle pieces are ignored. With no estilo,
                // CssClass becomes Edicion.
                string[] dat_estilo = estilos.Split('|');

                if (ncontrol is UpdatePanel)
                {
                    foreach (Control ctrl in (ncontrol as UpdatePanel).ContentTemplateContainer.Controls)
                    {
                        Comun.FijarValorObjeto(ctrl, dat_estilo[dat_estilo.Length - 1], dat_estilo.Length > 1 ? dat_estilo[0] : "CssClass");
                    }
                }
                else
                {
                    Comun.FijarValorObjeto(ncontrol, dat_estilo[dat_estilo.Length - 1], dat_estilo.Length > 1 ? dat_estilo[0] : "CssClass");
                }
            }
            else
            {
                //Default
                Comun.FijarValorObjeto(ncontrol, "Edicion", "CssClass");
            }
        }

        /// <summary>
        /// Places a validator next to its editor: inside the UpdatePanel's content when the editor
        /// was wrapped, otherwise in padre, which defaults to the editor's parent. A null validator
        /// does nothing.
        /// </summary>
        public void AgregarValidador(Control rv, Control ncontrol, Control padre = null)
        {
            if (rv == null) return;
            if (padre == null)
            {
                padre = ncontrol.Parent;
            }
            if (rv != null)
            {
                if (ncontrol is UpdatePanel)
                {
                    (ncontrol as UpdatePanel).ContentTemplateContainer.Controls.Add(rv);
                }
                else
                {
                    padre.Controls.Add(rv);
                }
            }
        }

        #region Metodos

        #region Crear
        /// <summary>
        /// Crea un panel de captura automatico para una entidad, toma los atributos de la entidad (Tipo) y sigue los 
        /// (# campo), (titulo)
        /// </summary>
        public void CrearPanelCaptura(Table tbCaptura, Page pagina, bool dibujarTodosLosCampos = true, Boolean soloLectura = false)
        {
            // Rebuilds the table from scratch. Each editable field, by ascending orden, becomes a
            // title/editor/comment row, except HiddenField editors, which go into one shared cell
            // added as the last row. Editors the page already placed (found by campoFuente) stay
            // where they are and only get their comment and validators beside them.
            tbCaptura.Rows.Clear();

            TableRow filaControlesPanel = new TableRow();
            TableCell celdaControlesPanel = new TableCell();
            filaControlesPanel.Cells.Add(celdaControlesPanel);

            #region Obtiene todas las propiedades

            // Shared by every CrearControlWeb call of this build, so dependent fields can find
            // their masters.
            Hashtable ctrlCreados = new Hashtable();
            int campos = 0;

            // orderby keeps list order for equal orden values, so configuration entries inserted
            // at the front come first among ties.
            var propiedades = (from cp in camposDibujar orderby cp.orden select cp);
            bool soloLecturaTabla = soloLectura;
            foreach (Cat_campo_tecnico cm in propiedades)
            {
                soloLectura = soloLecturaTabla;
                if (cm.editable)
                {
                    // Counted before the drawing check, so an editable field skipped because
                    // dibujarTodosLosCampos is false still prevents the exception at the end.
                    campos++;
                    string NombrePropiedad = cm.nombre;
                    Control newControl = null;
                    RequiredFieldValidator rv = null;
                    LiteralControl descripcionCampo = new LiteralControl();
                    Control controlPersonalizado = ObtenerControlPersonalizado(cm.nombre);
                    bool tienePanelPersonalizado = controlPersonalizado != null;


                    #endregion

                    #region Configura el editor, pone el Edicion CSS y el necesario y descripcion

                    if (!soloLectura)
                    {
                        // soloLectura starts each field from the method's argument, so a custom
                        // panel with data-SoloLectura=true makes only its own field read-only.
                        if (tienePanelPersonalizado && controlPersonalizado is WebControl)
                        {
                            bool soloLect = Comun.Convertir<Boolean>((controlPersonalizado as WebControl).Attributes["data-SoloLectura"]);
                            soloLectura = soloLectura ? true : soloLect;
                        }

                    }

                    // Same as drawing when all fields are wanted, or when the page placed an
                    // editor for this field. Example: dibujarTodosLosCampos false draws only
                    // fields that have a campoFuente control under ObjetoPadre.
                    if ((tienePanelPersonalizado && !dibujarTodosLosCampos) || dibujarTodosLosCampos)
                    {
                        // Editor choice when the page has none: an .ascx path is loaded as a user
                        // control (this needs a page); an empty editor name gives a TextBox. Any
                        // other name is created by type name from tipo_editor.ensamblado, which
                        // defaults to TextBox's assembly and is written back into the field
                        // settings.
                        if (controlPersonalizado == null)
                        {
                            //aqui va el codigo para crear editor
                            if (cm.tipo_editor.editor != null && cm.tipo_editor.editor.EndsWith(".ascx")
                                && pagina != null)
                            {
                                controlPersonalizado = pagina.LoadControl(cm.tipo_editor.editor);
                            }
                            else
                            {
                                if (string.IsNullOrWhiteSpace(
                                    cm.tipo_editor.editor))
                                {
                                    controlPersonalizado = new TextBox();
                                }
                                else
                                {
                                    if (string.IsNullOrWhiteSpace(cm.tipo_editor.ensamblado))
                                    {
                                        cm.tipo_editor.ensamblado = typeof(TextBox).Assembly.FullName;
                                    }
                                    controlPersonalizado = (Control)Comun.ObtenerTipo(cm.tipo_editor.ensamblado, cm.tipo_editor.editor);
                                }
                            }
                        }

                        // newControl may be the UpdatePanel wrapping controlPersonalizado. The
                        // validators below refer to controlPersonalizado, while placement uses
                        // newControl.
                        newControl = CrearControlWeb(controlPersonalizado, cm, ctrlCreados, pagina, this.valoresDefault);

                        //evaluamos la propiedad en cuestion su regex y si tiene RequiredFieldComparent lo como true NEcesario

                        #region validador
                        CustomValidator cv = null;
                        // Read-only fields get neither the regex validator nor styling from
                        // ConfigurarControl, so they keep whatever class the editor already had.
                        if (!soloLectura)
                        {
                            // Utilerias.FijarValidacionRegex builds the validator from the type's
                            // pattern, its message and the field title. A null result is ignored
                            // later by AgregarValidador.
                            cv = Utilerias.FijarValidacionRegex(pagina, controlPersonalizado, cm.nombre, cm.tipo.regex_validacion, cm.tipo.texto_regex, cm.titulo, "errorValidador");

                            ConfigurarControl(newControl, cm);
                        }
                        #endregion

                        // Required fields get a '* ' marker and a server-side validator in group
                        // validacionEntidad, so the message appears only when that group is
                        // validated.
                        if (cm.requerido && !soloLectura)
                        {
                            descripcionCampo.Text = "* ";
                            rv = new RequiredFieldValidator();
                            // The editor itself is validated, also when newControl is the UpdatePanel
                            // that wraps it (a field with a dependency).
                            rv.ControlToValidate = controlPersonalizado.ID;
                            rv.SetFocusOnError = true;
                            rv.ValidationGroup = "validacionEntidad";
                            rv.EnableClientScript = false;
                            rv.CssClass = "errorValidador";
                            rv.Display = ValidatorDisplay.Dynamic;
                            rv.Text = "El campo " + cm.titulo + " es requerido<br />";
                        }

                        if (!string.IsNullOrWhiteSpace(cm.comentario) && !soloLectura)
                        {
                            // A comment 'clase:texto' becomes a span with class clase around
                            // texto. With more colons only the first two pieces are kept, so
                            // nota:a:b shows just a. Without a colon, the text is used as is.
                            string[] cadComentario = cm.comentario.Split(':');

                            if (cadComentario.Length > 1)
                            {
                                descripcionCampo.Text += string.Format("<span class='{0}'>{1}</span>", cadComentario[0], cadComentario[1]);
                            }
                            else
                            {
                                descripcionCampo.Text += cm.comentario;
                            }
                        }
                        // The whole description, marker included, is wrapped in a Comentario span,
                        // even when it is empty.
                        descripcionCampo.Text = "<span class='Comentario'>" + descripcionCampo.Text + "</span>";
                        #endregion

                        #region Acomoda el campo en la interfase de usuario
                        if (tienePanelPersonalizado)
                        {
                            // A page-placed editor gets its description appended to its current
                            // parent, which is the UpdatePanel's content when the field has a
                            // dependency. Its validators are placed beside it.
                            controlPersonalizado.Parent.Controls.Add(descripcionCampo);
                            AgregarValidador(cv, controlPersonalizado);
                            AgregarValidador(rv, controlPersonalizado);
                        }
                        else
                        {
                            // Hidden fields get no row, title or validators; they are collected in
                            // the shared cell of the last row.
                            if (!(newControl is HiddenField))
                            {
                                //creando tabla
                                TableRow dr_campo = CrearFila(NombrePropiedad);


                                // The row is tb_field, with cells celda_titulo_field (title text),
                                // celda_dato_field (editor) and celda_comentario_field
                                // (description).
                                dr_campo.Cells.Add(CrearCelda("titulo_" + NombrePropiedad, cm.titulo));
                                TableCell celdaDato = CrearCelda("dato_" + NombrePropiedad, newControl);
                                // Mono's multi-line TextBox writes a line break before its text and then the writer's
                                // indentation, which the browser posts back with the value: the field is written unindented.
                                celdaDato.SetRenderMethodDelegate((w, c) => { System.IO.StringWriter sw = new System.IO.StringWriter(); foreach (Control h in c.Controls) h.RenderControl(new HtmlTextWriter(sw, string.Empty)); w.Write(sw.ToString()); });
                                dr_campo.Cells.Add(celdaDato);
                                dr_campo.Cells.Add(CrearCelda("comentario_" + NombrePropiedad, descripcionCampo));

                                tbCaptura.Rows.Add(dr_campo);

                                // Validators for generated rows go into the table's parent, after
                                // the table, unless the editor is wrapped in an UpdatePanel, in
                                // which case they go into its content.
                                AgregarValidador(cv, newControl, tbCaptura.Parent);
                                AgregarValidador(rv, newControl, tbCaptura.Parent);
                            }
                            else
                            {
                                celdaControlesPanel.Controls.Add(newControl);
                            }
                        }
                        #endregion
                    }
                }
            }

            // The hidden-field row is appended even when empty, and before the check, so the table
            // already holds it when the exception is thrown.
            tbCaptura.Rows.Add(filaControlesPanel);
            // campos counts editable entries whether drawn or not, so zero means no field at all
            // was editable.
            if (campos == 0)
            {
                throw new Exception("No hay campos para editar, configure el tipo de dato...");
            }
        }

        /// <summary>
        /// Row IDs are tb_ plus the given id.
        /// </summary>
        public static TableRow CrearFila(String id)
        {
            TableRow fila = new TableRow();
            fila.ID = "tb_" + id;
            return fila;
        }

        /// <summary>
        /// Crea una celda y los controles en ella
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dato"></param>
        /// <returns></returns>
        public static TableCell CrearCelda(String id, object dato = null)
        {
            // Cell IDs are celda_ plus id. A string becomes the cell text with class LabelCampos.
            // Any other non-null value must be a Control, or the cast throws InvalidCastException.
            TableCell celda = new TableCell();
            celda.ID = "celda_" + id;

            if (dato != null)
            {
                if (dato is string)
                {
                    celda.CssClass = "LabelCampos";
                    celda.Text = dato.ToString();
                }
                else
                {
                    celda.Controls.Add((Control)dato);
                }
            }

            return celda;
        }
        #endregion

        #endregion
    }
}
