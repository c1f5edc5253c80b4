/*
 * Links an id_tipo_gral to an id_operacion, using both as the key of DG_Operaciones_tipo. Both ids
 * are edited through dropdowns that stay out of the grid, while the read-only nombre_tipo_gral and
 * nombre_operacion appear in it. The grid operations are Actualizar and Agregar, without Eliminar.
 */
#region using
using System;
using System.Data;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex;using Fenvimex.Clases;
#endregion
namespace Delta_entidad.EntidadesControl
{
    [Serializable]
    [AttEntidad("DG_Operaciones_tipo", "id_tipo_gral,id_operacion"
        , false
            , 0
            , true, true
            , TIPO_OPERACION_GRID.Actualizar, TIPO_OPERACION_GRID.Agregar
            )]
    public class Operaciones_tipo : TipoBase, ITipo
    {
        public Operaciones_tipo()
            : base()
        {
            EsEntidadControl = true;
        }
        #region Propiedades
        #region short id_tipo_gral
        private short _id_tipo_gral;
        /// <summary>
        /// This is SmallInt like Cat_campo_tecnico.id_tipo_gral, though held here as a short, and
        /// it is read-only in the form. Its data_source becomes
        /// "Delta_control|Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_tipo_gral|ObtenerListado|Lista".
        /// </summary>
        [AttrParametro(SqlDbType.SmallInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy, TIPO_QUERY.Select, TIPO_QUERY.SelectWhere
                , TIPO_QUERY.DeleteWhere)]
        [AttPropiedad("Tipo", false, true, false, true,  TIPO_EDITOR.DropDownList, null
            , "Delta_control", "Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_tipo_gral", "ObtenerListado|Lista"
            , "id_tipo_gral", "nombre", null, null, false, 1)]
        public short id_tipo_gral
        {
            get { return _id_tipo_gral; }
            set { _id_tipo_gral = value; }
        }
        #endregion
        #region byte id_operacion
        private byte _id_operacion;
        /// <summary>
        /// Of the two key columns, only id_tipo_gral is tagged DeleteWhere. This dropdown binds
        /// "id_operacion" and "nombre", the property names of Cat_operaciones, and matches its
        /// byte/TinyInt type.
        /// </summary>
        [AttrParametro(SqlDbType.TinyInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy, TIPO_QUERY.Select, TIPO_QUERY.SelectWhere)]
        [AttPropiedad("Operacion", false, false, false, true, TIPO_EDITOR.DropDownList, null
            , "Delta_control", "Delta_control.Base.ControlBase`1=Delta_entidad.EntidadesControl.Cat_operaciones", "ObtenerListado|Lista"
            , "id_operacion", "nombre", null, null, false, 2)]
        public byte id_operacion
        {
            get { return _id_operacion; }
            set { _id_operacion = value; }
        }
        #endregion
        #region string nombre_tipo_gral
        /// <summary>
        /// Like nombre_operacion, this has no backing field and no AttrParametro. It is the grid
        /// text for the dropdown ids.
        /// </summary>
        [AttPropiedad("Tipo", true, true, false, false, Orden: 3)]
        public string nombre_tipo_gral
        {
            get; set;
        }
        #endregion
        #region string nombre_operacion
        [AttPropiedad("Operación", true, true, false, false, Orden: 4)]
        public string nombre_operacion
        {
            get;set;
        }
        #endregion
        #endregion
    }
}
