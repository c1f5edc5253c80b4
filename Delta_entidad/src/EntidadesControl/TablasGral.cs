/*
 * Holds a general table as one XML string in dato, where the root element's children are the rows
 * and each row's attributes are its fields. ObtenerItem copies one row's outer XML into an
 * ItemGral and applies the given configuration. EliminarFila drops a row. InsertarFila either
 * appends an item's XML before the closing root tag or merges the item's attributes into an
 * existing row. Row numbers start at 1, and a number outside 1..count leaves dato unchanged, so
 * ObtenerItem returns a blank item. Methods that address a row reparse dato, so it must be
 * well-formed XML.
 */
using System;
using System.Xml;
using Delta_entidad.Atributos;
using Delta_entidad.Base;
using static Fenvimex.Estaticos.Enumerados;


namespace Delta_entidad.EntidadesControl
{
    [Serializable]
    [AttEntidad("DG_tablas_gral", "id_tabla_gral,id_tipo_gral", true, 2, true,
        true,
        new[] {TIPO_OPERACION_GRID.INSERTAR, TIPO_OPERACION_GRID.ACTUALIZAR, TIPO_OPERACION_GRID.BORRAR, TIPO_OPERACION_GRID.BORRAR_TODO})]
    public class TablasGral : TipoBase, ITipo
    {
        private int _id_tipo_gral;
        private int _id_tabla_gral;
        // The whole table as XML text. ObtenerItem reads it, and EliminarFila and InsertarFila
        // rewrite it.
        private string _dato;
        private string _referencia1;
        private int _folio;
        private DateTime _fecha;
        private DateTime _fechaModificacion;

        public TablasGral()
        {
            // Sets the EsEntidadControl property that ITipo exposes.
            EsEntidadControl = true;
        }

        [AttPropiedad("id_tipo_gral", false, false, false, true, TIPO_EDITOR.COMBO_BOX, null, 1)]
        [AttrParametro(System.Data.SqlDbType.SmallInt, 4, null, System.Data.ParameterDirection.Input, new[] { TIPO_QUERY.DETALLE, TIPO_QUERY.ELIMINAR, TIPO_QUERY.OBTENER })]
        public int id_tipo_gral
        {
            get { return _id_tipo_gral; }
            set { _id_tipo_gral = value; }
        }

        [AttPropiedad("id_tabla_gral", false, false, false, true, TIPO_EDITOR.COMBO_BOX, null, 2)]
        [AttrParametro(System.Data.SqlDbType.Int, 4, null, System.Data.ParameterDirection.InputOutput, new[] { TIPO_QUERY.DETALLE, TIPO_QUERY.ELIMINAR })]
        public int id_tabla_gral
        {
            get { return _id_tabla_gral; }
            set { _id_tabla_gral = value; }
        }

        [AttPropiedad("dato", false, false, false, true, TIPO_EDITOR.COMBO_BOX, null, 3)]
        [AttrParametro(System.Data.SqlDbType.Xml, -1, null, System.Data.ParameterDirection.Input, new[] { TIPO_QUERY.DETALLE })]
        public string dato
        {
            get { return _dato; }
            set { _dato = value; }
        }

        [AttPropiedad("referencia1", false, false, false, true, TIPO_EDITOR.COMBO_BOX, null, 4)]
        [AttrParametro(System.Data.SqlDbType.VarChar, 50, null, System.Data.ParameterDirection.Input, new[] { TIPO_QUERY.DETALLE, TIPO_QUERY.ELIMINAR, TIPO_QUERY.OBTENER })]
        public string referencia1
        {
            get { return _referencia1; }
            set { _referencia1 = value; }
        }

        [AttPropiedad("folio", false, false, false, true, TIPO_EDITOR.COMBO_BOX, null, 5)]
        [AttrParametro(System.Data.SqlDbType.Int, 4, null, System.Data.ParameterDirection.Input, new[] { TIPO_QUERY.DETALLE, TIPO_QUERY.ELIMINAR, TIPO_QUERY.OBTENER })]
        public int folio
        {
            get { return _folio; }
            set { _folio = value; }
        }

        // Unlike the fields above, fecha and fechaModificacion carry no AttPropiedad or
        // AttrParametro attributes.
        public DateTime fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }

        public DateTime fechaModificacion
        {
            get { return _fechaModificacion; }
            set { _fechaModificacion = value; }
        }

        public ItemGral ObtenerItem(int fila, Cat_tipo_gral configUsers)
        {
            ItemGral item = new ItemGral();

            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops LoadXml from fetching external entities or DTDs referenced by
            // dato.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(this.dato);
            XmlNode xmlRaiz = xmlDoc.FirstChild;
            // Rows start at 1. With three rows, fila 2 reads ChildNodes[1], while fila 0 or 4
            // skips the block and returns the new, empty ItemGral.
            if (fila >= 1) if (fila <= xmlRaiz.ChildNodes.Count)
                {
                    XmlNode xmlFila = xmlRaiz.ChildNodes[fila - 1];
                    // The row's outer XML becomes the item's campos_user before the configuration
                    // is applied, and the ids copied from this table give the item the same keys.
                    item.campos_user = xmlFila.OuterXml;
                    item.FijarConfiguracionDinamica(configUsers);
                    item.id_tabla_gral = this.id_tabla_gral;
                    item.id_tipo_gral = this.id_tipo_gral;
                }
            return item;
        }

        public void EliminarFila(int fila)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(this.dato);
            XmlNode xmlRaiz = xmlDoc.FirstChild;
            // An out-of-range row leaves dato untouched. After a removal, the whole document is
            // serialized back into dato.
            if (fila >= 1) if (fila <= xmlRaiz.ChildNodes.Count)
                {
                    XmlNode xmlFila = xmlRaiz.ChildNodes[fila - 1];
                    xmlDoc.FirstChild.RemoveChild(xmlFila);
                    this.dato = xmlDoc.OuterXml;
                }

        }

        public void InsertarFila(ItemGral datos,int fila = 0)
        {
            String Dato = this.dato;
            // A null, empty or self-closed root is replaced by an explicit open and close pair, so
            // the closing tag can be found. This local copy reaches dato only when a row is
            // written.
            if (String.IsNullOrEmpty(this.dato) || this.dato == "<tabla />") Dato = "<tabla></tabla>";
            if (fila == 0)
            {
                // fila 0 appends as text: the item's XML is spliced in just before the first
                // "</tabla", with no parsing or checking.
                this.dato = Dato.Insert(Dato.IndexOf("</tabla"), datos.campos_user);
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(Dato);
            XmlNode xmlRaiz = xmlDoc.FirstChild;
            // A nonzero fila adds no row. It merges the item's root attributes into the existing
            // row, and attributes only the row has are kept. Example: row a=1 b=2 merged with b=3
            // c=4 gives a=1 b=3 c=4.
            if (fila >= 1) if (fila <= xmlRaiz.ChildNodes.Count)
                {
                    XmlNode xmlFila = xmlRaiz.ChildNodes[fila - 1];
                    XmlDocument xmlDocComp = new XmlDocument();
                    xmlDocComp.XmlResolver = null;
                    xmlDocComp.LoadXml(datos.campos_user);
                    foreach (XmlAttribute atts in xmlDocComp.FirstChild.Attributes)
                    {
                        if (xmlFila.Attributes[atts.Name] == null)
                        {
                            // New attributes are created by xmlDoc, the row's owner document,
                            // because nodes from xmlDocComp cannot be appended across documents.
                            XmlAttribute att = xmlDoc.CreateAttribute(atts.Name);
                            att.Value = atts.Value;
                            xmlFila.Attributes.Append(att);
                        }
                        else
                        {
                            xmlFila.Attributes[atts.Name].Value = atts.Value;
                        }
                    }
                    // Only a successful merge rewrites dato, so an out-of-range fila discards even
                    // the normalized empty table.
                    this.dato = xmlDoc.OuterXml;
                }
        }
    }
}
