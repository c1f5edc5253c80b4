using System;
using System.Web;
using Delta_entidad;
using Delta_entidad.Base;
using static Fenvimex.Estaticos.Enumerados;
using Delta_entidad.Atributos;
using System.Data;

namespace SitioRenlaTec.Entidades
{
    /// <summary>
    /// Purchase line items keyed by id_compra plus producto; the returns entities list products
    /// from this type filtered by purchase. The grid allows insert and update only.
    /// </summary>
    [Serializable()]
    [AttEntidad(Ruta = "compra_detalle", LlavePrimaria = "id_compra,producto", SesionPaginador = false, RegistrosPagina = 100, EsGenerica = true, CacheResultados = true, TipoOperacion = new TIPO_OPERACION_GRID[] { TIPO_OPERACION_GRID.INSERT, TIPO_OPERACION_GRID.UPDATE })]
    public class compra_detalle : TipoBase, ITipo
    {
        /// <summary>
        /// Descripción: Atributo de tipo smallint perteneciente a la tabla compra_detalle
        /// </summary>
        private Int16 _id_compra;
        // Visible key field and the only one here with a DELETE parameter, which lists the
        // details by purchase.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Clave compra", Auto = true, Llave = true, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 0)]
        [AttrParametro(SqlDbType.SmallInt, 5, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.DELETE, TIPO_QUERY.UPDATE })]
        public Int16 id_compra
        {
            get { return _id_compra; }
            set { _id_compra = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo smallint perteneciente a la tabla compra_detalle
        /// </summary>
        private Nullable<Int16> _cantidad;
        // Nullable and sent only on SELECT.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Cantidad", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 1)]
        [AttrParametro(SqlDbType.SmallInt, 5, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public Nullable<Int16> cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo float perteneciente a la tabla compra_detalle
        /// </summary>
        private Nullable<Double> _precio;
        // Stored as float (53-bit precision), so amounts are binary doubles and can carry
        // rounding, for example 0.1 + 0.2 does not equal 0.3 exactly.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Precio", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 2)]
        [AttrParametro(SqlDbType.Float, 53, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT })]
        public Nullable<Double> precio
        {
            get { return _precio; }
            set { _precio = value; }
        }
        /// <summary>
        /// Descripción: Atributo de tipo varchar perteneciente a la tabla compra_detalle
        /// </summary>
        private String _producto;
        // Part of the declared key and the value the returns grid binds to as both value and text.
        [Delta_entidad.Atributos.AttPropiedad(Etiqueta = "Producto", Auto = true, Llave = false, Requerida = false, EsVisible = true, TipoEditor = Fenvimex.Estaticos.Enumerados.TIPO_EDITOR.BASICO, Orden = 3)]
        [AttrParametro(SqlDbType.VarChar, 50, TipoOperacion = new TIPO_QUERY[] { TIPO_QUERY.SELECT, TIPO_QUERY.INSERT, TIPO_QUERY.UPDATE })]
        public String producto
        {
            get { return _producto; }
            set { _producto = value; }
        }

    }
}
