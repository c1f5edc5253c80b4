using System;
using static Fenvimex.Estaticos.Enumerados;
using Delta_entidad.EntidadesControl;
using Delta_entidad.Base;
using Fenvimex; using Fenvimex.Clases;

namespace Delta_entidad.Atributos
{
    /// <summary>
    /// Collects a property's display metadata into a Cat_campo_tecnico, so one attribute has the
    /// same shape as a catalogue row.
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class AttPropiedad : Attribute
    {

        /// <summary>
        /// Created once per attribute, and every wrapper property below reads and writes through
        /// it.
        /// </summary>
        private EntidadesControl.Cat_campo_tecnico _datos_campo= new Cat_campo_tecnico();
        public EntidadesControl.Cat_campo_tecnico datos_campo
        {
            get { return _datos_campo; }
        }

        public string titulo
        {
            get { return datos_campo.titulo; }
            set { datos_campo.titulo = value; }
        }

        public bool incluirGrid
        {
            get { return datos_campo.mostrar_tabla; }
            set { datos_campo.mostrar_tabla = value; }
        }

        public bool editable
        {
            get { return datos_campo.editable; }
            set { datos_campo.editable = value; }
        }

        public bool solo_lectura
        {
            get { return datos_campo.solo_lectura; }
            set { datos_campo.solo_lectura = value; }
        }

        public bool requerido
        {
            get { return datos_campo.requerido; }
            set { datos_campo.requerido = value; }
        }

        /// <summary>
        /// The setter recalculates the editor, so setting this again overwrites any editor class
        /// set earlier.
        /// </summary>
        TIPO_EDITOR _tipoEditor;
        public TIPO_EDITOR tipoEditor
        {
            get { return _tipoEditor; }
            set 
            {
                _tipoEditor = value;
                ActualizarEditor();
            }
        }

        public string clave
        {
            get { return datos_campo.tipo.campo_valor; }
            set { datos_campo.tipo.campo_valor = value; }
        }

        public string texto
        {
            get { return datos_campo.tipo.campo_texto; }
            set { datos_campo.tipo.campo_texto = value; }
        }

        public string parametros
        {
            get { return datos_campo.tipo.parametros; }
            set { datos_campo.tipo.parametros = value; }
        }

        /// <summary>
        /// Name of the control property that holds the value, looked up from the editor type.
        /// </summary>
        public string GetPropiedadControl
        {
            get { return Comun.GetPropiedadValorEditor(tipoEditor); }

        }

        public string dependencias
        {
            get { return datos_campo.dependencia; }
            set { datos_campo.dependencia = value; }
        }

        public string comentarios
        {
            get { return datos_campo.comentario; }
            set { datos_campo.comentario = value; }
        }

        #region Propiedades con nombre (forma Etiqueta = ..., Orden = ...)
        public string Etiqueta { get { return titulo; } set { titulo = value; } }
        public bool Requerida { get { return requerido; } set { requerido = value; } }
        /// <summary>
        /// Visible en el formulario de edición: las columnas solo de consulta (virtuales) lo ponen en false y siguen en la tabla.
        /// </summary>
        public bool EsVisible { get { return editable; } set { editable = value; } }
        public TIPO_EDITOR TipoEditor { get { return tipoEditor; } set { tipoEditor = value; } }
        public string Ayuda { get { return comentarios; } set { comentarios = value; } }
        public short Orden { get { return datos_campo.orden; } set { datos_campo.orden = value; } }
        public string DataBind { get { return clave; } set { clave = value; } }
        public string DataText { get { return texto; } set { texto = value; } }
        public string ConfiguracionEspecial { get { return dependencias; } set { dependencias = value; } }
        /// <summary>
        /// Parámetros del método de la lista, p. ej. "-,1" agrega el registro vacío (agregarSeleccione).
        /// </summary>
        public string Combinados { get { return parametros; } set { parametros = value; } }

        /// <summary>
        /// Lista fija "texto|valor,texto|valor", como ListaFija del constructor.
        /// </summary>
        public string ValoresPredefinidos
        {
            get { return datos_campo.tipo.listado_fijo ? datos_campo.tipo.data_source : null; }
            set
            {
                datos_campo.tipo.listado_fijo = true;
                datos_campo.tipo.data_source = value;
            }
        }

        // Ensamblado, Mapa y MetodoCarga forman data_source "dll|clase|metodo", como en el constructor.
        private string _ensamblado, _mapa, _metodoCarga;
        public string Ensamblado { get { return _ensamblado; } set { _ensamblado = value; FijarDataSource(); } }
        public string Mapa { get { return _mapa; } set { _mapa = value; FijarDataSource(); } }
        public string MetodoCarga { get { return _metodoCarga; } set { _metodoCarga = value; FijarDataSource(); } }
        private void FijarDataSource()
        {
            if (!string.IsNullOrWhiteSpace(_ensamblado))
                datos_campo.tipo.data_source = _ensamblado + "|" + _mapa + "|" + _metodoCarga;
        }

        // Sin equivalente en Cat_campo_tecnico: se guardan tal cual.
        public bool Auto { get; set; }
        public bool Llave { get; set; }
        public bool EsFiltro { get; set; }
        public bool EsIdentificativa { get; set; }
        #endregion

        /// <summary>
        /// Turns the enum into WebForms control and grid column class names, all taken from
        /// System.Web, so ensamblado is null.
        /// </summary>
        protected internal void ActualizarEditor()
        {
            switch (tipoEditor)
            {
                case TIPO_EDITOR.CheckBox:
                    {
                        datos_campo.tipo_editor.ensamblado = null;
                        datos_campo.tipo_editor.editor = "System.Web.UI.WebControls.CheckBox";
                        datos_campo.tipo_editor.propiedad_valor = "Checked";
                        // Only CheckBox clears grid_ensamblado; the other branches keep whatever
                        // value was already there.
                        datos_campo.tipo_editor.grid_ensamblado = null;
                        datos_campo.tipo_editor.grid_editor = "System.Web.UI.WebControls.CheckBoxField";
                        return; 
                    }
                case TIPO_EDITOR.DropDownList:
                    {
                        datos_campo.tipo_editor.ensamblado = null;
                        datos_campo.tipo_editor.editor = "System.Web.UI.WebControls.DropDownList";
                        datos_campo.tipo_editor.propiedad_valor = "SelectedValue";
                        datos_campo.tipo_editor.grid_editor = "System.Web.UI.WebControls.BoundField";
                        return; 
                    }
                case TIPO_EDITOR.Oculto:
                    {
                        datos_campo.tipo_editor.ensamblado = null;
                        datos_campo.tipo_editor.editor = "System.Web.UI.WebControls.HiddenField";
                        datos_campo.tipo_editor.propiedad_valor = "Value";
                        datos_campo.tipo_editor.grid_editor = "System.Web.UI.WebControls.BoundField";
                        return; 
                    }
                case TIPO_EDITOR.MultilineaGrande:
                    {
                        datos_campo.tipo_editor.ensamblado = null;
                        datos_campo.tipo_editor.editor = "System.Web.UI.WebControls.TextBox";
                        datos_campo.tipo_editor.propiedad_valor = "Text";
                        // Appends TextMode|1 to any existing property values instead of replacing
                        // them; each call adds the entry again, so it is duplicated when set
                        // twice.
                        if (string.IsNullOrWhiteSpace(datos_campo.tipo_editor.valores_propiedades))
                        { datos_campo.tipo_editor.valores_propiedades = "TextMode|1"; }
                        else { datos_campo.tipo_editor.valores_propiedades += ",TextMode|1"; }
                        datos_campo.tipo_editor.grid_editor = "System.Web.UI.WebControls.BoundField";
                        return; 
                    }
                // Every other editor type becomes a plain TextBox that binds through its Text
                // property.
                default:
                    {
                        datos_campo.tipo_editor.ensamblado = null;
                        datos_campo.tipo_editor.editor = "System.Web.UI.WebControls.TextBox";
                        datos_campo.tipo_editor.propiedad_valor = "Text";
                        datos_campo.tipo_editor.grid_editor = "System.Web.UI.WebControls.BoundField";
                        return; 
                    }
            }
        }

        /// <summary>
        /// Same defaults as the overload with IncluirEnGrid, for the named-property form.
        /// </summary>
        public AttPropiedad() : this(TituloCampo: null)
        {
        }

        /// <summary>
        /// This overload leaves editable at its default value, false, unlike the overload below,
        /// which defaults it to true.
        /// </summary>
        public AttPropiedad(string TituloCampo, string ComentariosCampo, short Orden = 0)
        {
            titulo = TituloCampo;
            // Sets the editor before the other fields so that ActualizarEditor fills tipo_editor.
            tipoEditor = TIPO_EDITOR.CajonTextoSinEspacios;
            solo_lectura = false;
            incluirGrid = true;
            requerido = false;
            comentarios = ComentariosCampo;
            datos_campo.orden = Orden;
        }

        public AttPropiedad(string TituloCampo, bool IncluirEnGrid = true, bool SoloLectura = false
            , bool EsRequerido = false, bool EsEditable = true
            , TIPO_EDITOR TipoEditor = TIPO_EDITOR.CajonTextoSinEspacios,
            string ComentariosCampo = null, short Orden = 0)
        {
            titulo = TituloCampo;
            editable = EsEditable;
            tipoEditor = TipoEditor;
            solo_lectura = SoloLectura;
            incluirGrid = IncluirEnGrid;
            requerido = EsRequerido;
            comentarios = ComentariosCampo;
            datos_campo.orden = Orden;
        }

        /// <summary>
        /// Propiedad para todas las opciones para agregar un campo, esta propiedas
        /// se debe utilizar para campos que son listas, donde el control que se tiene
        /// es el que los obtiene.
        /// </summary>
        /// <param name="TituloCampo">Titulo o Encabezado del campo</param>
        /// <param name="IncluirEnGrid">Indica si el campo se debe de mostrar en una tabla</param>
        /// <param name="SoloLectura">Indica si el campo puede ser modificado por el usuario</param>
        /// <param name="EsRequerido">Indica si el campo es requerido y si es asi se valida en la actualizacion</param>
        /// <param name="EsEditable">Indica si el campo se debe de mostrar en el formulario de edición</param>
        /// <param name="TipoEditor">Tipo de editor o control para capturar el dato</param>
        /// <param name="ComentariosCampo">Comentarios que se necesites para describir el objetivo del campo o ayudar al capturista con indicaciones extras</param>
        /// <param name="DllDatos">Ruta del ensamblado del control ej. Delta_control o Delta_webControl</param>
        /// <param name="ControlDatos">Ruta de la clase que contiene el listado de datos ej. Delta_entidad.EntidadesControl.Cat_rol</param>
        /// <param name="MetodoDatos_DataSource">Método para obtener el listado</param>
        /// <param name="NombreCampoValor">Nombre de la propiedad o campo que se va a tomar como clave</param>
        /// <param name="NombreCampoTexto">Nombre de la propiedad o campo que se muestra en la lista</param>
        /// <param name="ParametrosConsulta">Parametros que serán mandado en caso de que el método se necesario</param>
        /// <param name="CamposDependencias">Propiedades de las cuales depende la obtención de los datos del control, es decir las propiedades necesarias para obtener lo que necesita el control</param>
        /// <param name="ListaFija">Indica si los datos del control es una lista fija que se necesita cargar en todas las peticiones, o mandar sus dependencias o obtenerlas de la entidad contenedora</param>
        public AttPropiedad(string TituloCampo,bool IncluirEnGrid, bool SoloLectura,bool EsRequerido, bool EsEditable
            ,TIPO_EDITOR TipoEditor,string ComentariosCampo,
            string DllDatos, string ControlDatos, string MetodoDatos_DataSource, string NombreCampoValor, string NombreCampoTexto
            ,string ParametrosConsulta=""
            , string CamposDependencias = ""
            ,bool ListaFija=false
            ,int Orden=0)
        {
            comentarios = ComentariosCampo;
            titulo = TituloCampo;
            tipoEditor = TipoEditor;
            solo_lectura = SoloLectura;
            incluirGrid = IncluirEnGrid;
            requerido = EsRequerido;
            editable = EsEditable;
            parametros = ParametrosConsulta;
            // An empty or whitespace dependency list is stored as null.
            if (string.IsNullOrWhiteSpace(CamposDependencias))
            {
                dependencias = null;
            }
            else
            {
                dependencias = CamposDependencias;
            }
            // data_source has the form "dll|class|method", for example
            // "Delta_control|...ControlBase`1=...Cat_rol|ObtenerListado|Lista".
            if (!string.IsNullOrWhiteSpace(DllDatos))
            {
                datos_campo.tipo.data_source = DllDatos + "|" + ControlDatos  + "|" + MetodoDatos_DataSource;
            }
            // A fixed list overrides the line above and keeps only the method part as its data
            // source.
            if (ListaFija)
            {
                datos_campo.tipo.data_source = MetodoDatos_DataSource;
            }
            datos_campo.tipo.listado_fijo = ListaFija;
            clave = NombreCampoValor;
            texto = NombreCampoTexto;
            // The int is narrowed to short; a value above 32767 will wrap around.
            datos_campo.orden=(short)Orden;
        }

        /// <summary>
        /// Named-argument form (Order:, Help:, DllObjeto:, ClaseObjeto:, ItemsObjeto:, ItemsId:,
        /// ItemsDesc:). ItemsObjeto without DllObjeto is a fixed list, e.g. ">,<,!=,=,LIKE".
        /// </summary>
        public AttPropiedad(string TituloCampo, bool IncluirEnGrid, bool SoloLectura, bool EsRequerido, bool EsEditable, int Order
            , TIPO_EDITOR TipoEditor = TIPO_EDITOR.CajonTextoSinEspacios, string Help = null
            , string DllObjeto = null, string ClaseObjeto = null, string ItemsObjeto = null, string ItemsId = null, string ItemsDesc = null
            , bool EsIdentificativa = false)
            : this(TituloCampo, IncluirEnGrid, SoloLectura, EsRequerido, EsEditable, TipoEditor, Help
                  , DllObjeto, ClaseObjeto, ItemsObjeto, ItemsId, ItemsDesc, ListaFija: DllObjeto == null && ItemsObjeto != null, Orden: Order)
        {
            this.EsIdentificativa = EsIdentificativa;
        }
    }
}
