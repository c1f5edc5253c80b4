/*
 * Entity that AttEntidad maps to DG_Cat_filtro_campo, with id_cat_filtro_campo as its key and add,
 * delete and update allowed in the grid. Each property has attributes for two jobs: AttrParametro
 * declares how it is sent as a database parameter, and AttPropiedad or AttEditor declares how it
 * is shown and edited. The key takes part in all five query types listed on it. The data fields
 * join only Agregable. The constructor marks each instance as a control entity, which matches the
 * flag on the class attribute.
 */
using System;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using Fenvimex.Estaticos;
using System.Data;

namespace Delta_entidad.EntidadesControl
{
     [Serializable]
     [AttEntidad("DG_Cat_filtro_campo", Clave: "id_cat_filtro_campo",
          EsEntidadControl: true,
          Operaciones: new [] { Enumerados.TIPO_OPERACION_GRID.Agregable, Enumerados.TIPO_OPERACION_GRID.Borrable, Enumerados.TIPO_OPERACION_GRID.Actualizable})]
    public class Cat_filtro_campo : TipoBase, ITipo
    {


         #region variable / propiedades


         // The key is nullable, so an instance can exist with no key yet. Its parameter is
         // InputOutput, so the stored procedure can send a value back through it.
         private Nullable<short> _id_cat_filtro_campo;
         [AttrParametro(SqlDbType.SmallInt, DireccionParametro: ParameterDirection.InputOutput,
             OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable, Enumerados.TIPO_QUERY.Actualizable, Enumerados.TIPO_QUERY.Borrable, Enumerados.TIPO_QUERY.Consultable, Enumerados.TIPO_QUERY.Filtro })]
         [AttPropiedad("Clave", true, false, false, false, Order: 1)]
         public Nullable<short> id_cat_filtro_campo
         {
             get { return _id_cat_filtro_campo; }
             set { _id_cat_filtro_campo = value; }
         }

         // The dropdown's items come from the ObtenerListado|Lista entry on the named generic
         // class, closed over Cat_editor. Each item uses id_editor as its value and nombre as its
         // text.
         private short _id_editor;
         [AttrParametro(SqlDbType.SmallInt, 4, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
         [
         AttPropiedad("Editor", false, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.DROP, Order: 2,
            DllObjeto: "Delta_control",
            ClaseObjeto: "Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_editor",
            ItemsObjeto: "ObtenerListado|Lista",
            ItemsId: "id_editor", ItemsDesc: "nombre"
            )]
         public short id_editor
         {
             get { return _id_editor; }
             set { _id_editor = value; }
         }


         private string _nombre;
         [AttrParametro(SqlDbType.VarChar, 50, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
         [AttPropiedad("Nombre", true, false, false, true, Order: 3)]
         public string nombre
         {
             get { return _nombre; }
             set { _nombre = value; }
         }


         // No DllObjeto or ClaseObjeto is given here. Instead, ItemsObjeto holds the five operator
         // choices, separated by commas.
         private string _operacion;
         [AttrParametro(SqlDbType.VarChar, 50, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
         [AttPropiedad("Operación", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.DROP,
         ItemsObjeto: ">,<,!=,=,LIKE",EsIdentificativa: true, Order: 4)]
         public string operacion
         {
             get { return _operacion; }
             set { _operacion = value; }
         }
    

         private bool _tomar_valor_grid;
         [AttrParametro(SqlDbType.Bit, 4, OperacionesAParticipar: new[] { Enumerados.TIPO_QUERY.Agregable })]
         [AttPropiedad("Tomar valores del grid", true, false, false, true, TipoEditor: Enumerados.TIPO_EDITOR.BOOLEAN, Order: 5,
         Help: "Indica si se quiere ver una lista con los distintos valores de la columna que contiene el grid")]
         public bool tomar_valor_grid
         {
             get { return _tomar_valor_grid; }
             set { _tomar_valor_grid = value; }

         }


         // This property has no AttrParametro, so it is declared as a parameter for no operation.
         // Its AttEditor leaves the editor fields null and sets only the grid column template.
         [AttPropiedad("Tipo Editor", true, true, false, false, Order: 6)]
         [AttEditor(DllEditor: null, TipoEditor: null, PropiedadValor: null, DLLColumnaGrid: "Delta_webControl", TipoColumnaGrid: "Delta_webControl.Templates.LinkTemplateTEdit")]
         public string nombre_editor { get; set; }

         #endregion

         #region Constructores
         // The flag is set on the instance as well as in the class attribute.
         public Cat_filtro_campo()
         {
             EsEntidadControl = true;
         }
         #endregion

    }

}
