/*
 * A second entity over the devoluciones table. It repeats the purchase and product list editors,
 * quantity, concept and observation, and adds three hidden properties: orden_compra, folio and
 * nombre_producto. These three have no AttrParametro, so they are declared for no SQL operation.
 * Compared with devoluciones, delete is not among the grid operations, cantidad is required, and
 * several columns carry Ayuda help texts. Each property that has a backing field declares it just
 * above its doc comment and attributes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using Delta_entidad;
using Delta_entidad.Base;
using static Fenvimex.Estaticos.Enumerados;
using Delta_entidad.Atributos;

namespace SitioRenlaTec.Entidades
{
    /// <summary>
    /// Same route and key as devoluciones, but only insert and update are listed, so this entity
    /// declares no delete.
    /// </summary>
    [Serializable()]
    [AttEntidad(Ruta = "devoluciones", LlavePrimaria = "id_compra,producto", SesionPaginador = false, RegistrosPagina = 100, EsGenerica = true, CacheResultados = true, TipoOperacion = new TIPO_OPERACION_GRID[] { TIPO_OPERACION_GRID.INSERT, TIPO_OPERACION_GRID.UPDATE })]
    public class devoluciones_col_virtual : TipoBase, ITipo
    {
        // Purchase list from compra showing factura, the same setup as in devoluciones but with an
        // Ayuda text describing the field.
        private Int16 _id_compra;
        /// <summary>
        /// Descripción: Atributo de tipo smallint perteneciente a la tabla devoluciones
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt, 5, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.UPDATE })]
        [AttPropiedad(Etiqueta = "Compra", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = TIPO_EDITOR.CONTROL_BASE, Ayuda = "Compra de la cual se devuelve el producto", Ensamblado = "SitioRenlaTec", Mapa = "Delta_control.Base.ControlBase`1=SitioRenlaTec.Entidades.compra", MetodoCarga = "ObtenerListado|Lista", DataBind = "id_compra", DataText = "factura", Combinados = "-,1", Orden = 0)]
        public Int16 id_compra
        {
            get { return _id_compra; }
            set { _id_compra = value; }
        }
        // Hidden, marked Llave, and without an AttrParametro, so no SELECT, INSERT or UPDATE
        // parameter is declared for it; it is nullable, so it stays null when not filled.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Orden de compra", Auto = true, Llave = true, Requerida = false, EsVisible = false, TipoEditor = TIPO_EDITOR.BASICO, Orden = 1)]
        public Nullable<Int16> orden_compra
        {
            get;
            set;
        }
        // folio follows the same pattern: hidden, marked Llave, and with no query parameter.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Folio compra", Auto = true, Llave = true, Requerida = false, EsVisible = false, TipoEditor = TIPO_EDITOR.BASICO, Orden = 2)]
        public String folio
        {
            get;
            set;
        }
        // Product list from compra_detalle, with the same id_compra|SelectedIndexChanged setting
        // as in devoluciones.
        private String _producto;
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla devoluciones
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 50, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.UPDATE })]
        [AttPropiedad(Etiqueta = "Producto", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = TIPO_EDITOR.CONTROL_BASE, Ayuda = "Código del producto a devolver", Ensamblado = "SitioRenlaTec", Mapa = "Delta_control.Base.ControlBase`1=SitioRenlaTec.Entidades.compra_detalle", MetodoCarga = "ObtenerListado|Lista", DataBind = "producto", DataText = "producto", ConfiguracionEspecial = "id_compra|SelectedIndexChanged", Orden = 3)]
        public String producto
        {
            get { return _producto; }
            set { _producto = value; }
        }

        // Placed between producto (Orden 3) and cantidad (Orden 5) in display order, but hidden
        // like the other two added properties.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Nombre producto", Auto = true, Llave = true, Requerida = false, EsVisible = false, TipoEditor = TIPO_EDITOR.BASICO, Orden = 4)]
        public String nombre_producto
        {
            get;
            set;
        }
        // Unlike in devoluciones, cantidad is Requerida here; as an Int16 it defaults to 0 when
        // unset.
        private Int16 _cantidad;
        /// <summary>
        /// Descripción: Atributo de tipo smallint perteneciente a la tabla devoluciones
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt, 5, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Cantidad", Auto = true, Llave = false, Requerida = true, EsVisible = true, TipoEditor = TIPO_EDITOR.BASICO, Orden = 5,Ayuda = "Cantidad a devolver.")]
        public Int16 cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; }
        }
        // Concepto keeps the predefined choices and the filter flag it has in devoluciones.
        private String _concepto;
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla devoluciones
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 50, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [AttPropiedad(Etiqueta = "Concepto", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = TIPO_EDITOR.CONTROL_BASE, ValoresPredefinidos = "Seleccione|,Dañado,Sello roto,Otro", EsFiltro = true, Orden = 6)]
        public String concepto
        {
            get { return _concepto; }
            set { _concepto = value; }
        }
        // Observation text up to 1000 characters, shown last at Orden 7.
        private String _observacion;
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla devoluciones
        /// </summary>
        [AttrParametro(SqlDbType.VarChar, 1000, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        [AttPropiedad(Etiqueta = "Observación", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = TIPO_EDITOR.BASICO, Orden = 7)]
        public String observacion
        {
            get { return _observacion; }
            set { _observacion = value; }
        }
    }
}
