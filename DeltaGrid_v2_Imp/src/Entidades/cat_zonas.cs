/*
 * Serializable TipoBase entity that pairs an integer zone id with its description through plain
 * get/set properties.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_entidad.Base;

namespace DeltaGrid_v2_Imp.Entidades 
{
    [Serializable]
    public class cat_zonas : TipoBase
    {
        private int _tec_id_zona;
        private string _tec_descripcion_zona;
        /// <summary>
        /// Because this is an int, an unset instance reads 0, not null.
        /// </summary>
        public int tec_id_zona { get { return this._tec_id_zona; } set { this._tec_id_zona = value; } }
        public string tec_descripcion_zona { get { return this._tec_descripcion_zona; } set { this._tec_descripcion_zona = value; } }
    }
}
