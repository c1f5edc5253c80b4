/*
 * Defines an operations catalog entry with a one-byte key and a name, stored under
 * DG_Cat_operaciones. The Operaciones_tipo dropdown names this class and binds id_operacion as the
 * value and nombre as the text.
 */
#region using
using System;
using System.Data;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex; using Fenvimex.Clases;
#endregion
namespace Delta_entidad.EntidadesControl
{
    [Serializable]
    [AttEntidad("DG_Cat_operaciones", "id_operacion"
        , false
            , 0
            , true, true
            , TIPO_OPERACION_GRID.Actualizar, TIPO_OPERACION_GRID.Eliminar, TIPO_OPERACION_GRID.Agregar
            )]
    public class Cat_operaciones : TipoBase, ITipo
    {
        public Cat_operaciones()
            : base()
        {
            // This is set after the base constructor, so it ends true.
            EsEntidadControl = true;
        }
        #region Propiedades
        #region byte id_operacion
        /// <summary>
        /// This is a TinyInt key, so ids run from 0 to 255. It is used by UpdateBy, Select,
        /// SelectWhere and DeleteWhere, and is shown in the grid but kept out of the edit form.
        /// </summary>
        private byte _id_operacion;
        [AttrParametro(SqlDbType.TinyInt
                , 4
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy,TIPO_QUERY.Select,TIPO_QUERY.SelectWhere,TIPO_QUERY.DeleteWhere)]
        [AttPropiedad("Clave", true, false, false, false, TIPO_EDITOR.CajonTextoSinEspacios, null, 1)]
        public byte id_operacion
        {
            get { return _id_operacion; }
            set { _id_operacion = value; }
        }
        #endregion
        #region string nombre
        /// <summary>
        /// A VarChar(50) name, written only through UpdateBy.
        /// </summary>
        private string _nombre;
        [AttrParametro(SqlDbType.VarChar
                , 50
                , null
                , ParameterDirection.Input
                , TIPO_QUERY.UpdateBy
                )]
        [AttPropiedad("Nombre", true, false, false, true, TIPO_EDITOR.CajonTextoSinEspacios, null, 2)]
        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }
        #endregion
        #endregion
    }
}
