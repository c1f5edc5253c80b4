/*
 * Entity for one row of a general table stored in DG_tablas_gral and keyed by id_tabla_gral, with
 * dynamic user fields turned on and two records per page. Its id_tipo_gral has the same name and
 * type as the key of Cat_tipo_gral.
 */
using System;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

namespace Delta_entidad.EntidadesControl
{
    [AttEntidad("DG_tablas_gral", "id_tabla_gral", true, 2, true, true, TIPO_OPERACION_GRID.Editar, TIPO_OPERACION_GRID.Eliminar, TIPO_OPERACION_GRID.Lista)]
    [Serializable]
    public class ItemGral : TipoBase, ITipo
    {
        public ItemGral()
        {
            this.EsEntidadControl = true;
            
        }

        private Int32 _id_tipo_gral;
        [AttPropiedad("id_tipo_gral", false, true, false, false, TIPO_EDITOR.Numero, null, 1)]
        public Int32 id_tipo_gral
        {
            get { return _id_tipo_gral; }
            set { _id_tipo_gral = value; }
        }

        private Int32 _id_tabla_gral;
        [AttPropiedad("id_tabla_gral", false, true, false, false, TIPO_EDITOR.Numero, null, 2)]
        public Int32 id_tabla_gral
        {
            get { return _id_tabla_gral; }
            set { _id_tabla_gral = value; }
        }

        /// <summary>
        /// Fila has no attributes, so it is declared neither as an editor field nor as a query
        /// parameter.
        /// </summary>
        public Int32 Fila { get; set; }
    }
}
