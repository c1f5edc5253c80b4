/*
 * Describes the devoluciones table for the Delta_entidad library as a serializable entity whose
 * composite key is purchase plus product. Both key columns are edited through list controls loaded
 * from other entities. id_compra lists purchases from compra, showing factura and binding
 * id_compra. producto lists rows from compra_detalle and names id_compra's SelectedIndexChanged
 * event in its settings. The remaining columns are a quantity, a concept chosen from predefined
 * values that is also a filter, and a free-text observation.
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
    /// Composite key id_compra,producto with 100 records per page; all three grid operations
    /// (insert, update and delete) are listed.
    /// </summary>
    [Serializable()]
    [AttEntidad(Ruta = "devoluciones", LlavePrimaria = "id_compra,producto", SesionPaginador = false, RegistrosPagina = 100, EsGenerica = true, CacheResultados = true, TipoOperacion = new TIPO_OPERACION_GRID[] { TIPO_OPERACION_GRID.INSERT, TIPO_OPERACION_GRID.UPDATE,TIPO_OPERACION_GRID.DELETE })]
    public class devoluciones : TipoBase, ITipo
    {
        /// <summary>
        /// Descripción: Atributo de tipo smallint perteneciente a la tabla devoluciones
        /// </summary>
        private Int16 _id_compra;
        // The editor loads its items through ObtenerListado|Lista on a ControlBase mapped to
        // compra in the SitioRenlaTec assembly. Each item's value is id_compra and its text is
        // factura.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Compra", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.CONTROL_BASE, Ensamblado = "SitioRenlaTec", Mapa = "Delta_control.Base.ControlBase`1=SitioRenlaTec.Entidades.compra", MetodoCarga = "ObtenerListado|Lista", DataBind = "id_compra", DataText = "factura", Combinados = "-,1", Orden = 0)]
        [Delta_entidad.Atributos.AttrParametro(SqlDbType.SmallInt, 5, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.UPDATE })]
        public Int16 id_compra
        {
            get { return _id_compra; }
            set { _id_compra = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla devoluciones
        /// </summary>
        private String _producto;
        // ConfiguracionEspecial names the id_compra field and SelectedIndexChanged, the ASP.NET
        // event raised when a list selection changes; this list uses producto as both value and
        // text.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Producto", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.CONTROL_BASE, Ensamblado = "SitioRenlaTec", Mapa = "Delta_control.Base.ControlBase`1=SitioRenlaTec.Entidades.compra_detalle", MetodoCarga = "ObtenerListado|Lista", DataBind = "producto", DataText = "producto", ConfiguracionEspecial = "id_compra|SelectedIndexChanged", Orden = 1)]
        [Delta_entidad.Atributos.AttrParametro(SqlDbType.VarChar, 50, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.UPDATE })]
        public String producto
        {
            get { return _producto; }
            set { _producto = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo smallint perteneciente a la tabla devoluciones
        /// </summary>
        private Int16 _cantidad;
        // Sent only on SELECT, which carries the columns to the insert-or-update procedure
        // (_IU).
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Cantidad", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = TIPO_EDITOR.BASICO, Orden = 2)]
        [Delta_entidad.Atributos.AttrParametro(SqlDbType.SmallInt, 5, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public Int16 cantidad
        {
            // Non-nullable Int16, so an unset quantity reads as 0.
            get { return _cantidad; }
            set { _cantidad = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla devoluciones
        /// </summary>
        private String _concepto;
        // Only concepto sets EsFiltro. Its choices are four comma-separated entries, the first
        // holding a pipe with nothing after it.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Concepto", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = TIPO_EDITOR.CONTROL_BASE, ValoresPredefinidos = "Seleccione|,Dañado,Sello roto,Otro", EsFiltro = true, Orden = 3)]
        [Delta_entidad.Atributos.AttrParametro(SqlDbType.VarChar, 50, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public String concepto
        {
            get { return _concepto; }
            set { _concepto = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla devoluciones
        /// </summary>
        private String _observacion;
        // Free text up to 1000 characters, last in display order.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Observación", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = TIPO_EDITOR.BASICO, Orden = 4)]
        [Delta_entidad.Atributos.AttrParametro(SqlDbType.VarChar, 1000, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public String observacion
        {
            get { return _observacion; }
            set { _observacion = value; }
        }
    }
}
