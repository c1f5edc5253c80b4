/*
 * Serializable data holder derived from TipoBase, with six string properties that pair a table and
 * a column with minimum and maximum values and their descriptions. It runs no checks of its own.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Delta_entidad.Base;

namespace DeltaGrid_v2_Imp.Entidades 
{
    [Serializable]
    public class Validar : TipoBase
    {
        /// <summary>
        /// All six values are kept as strings, so setting them parses nothing and checks no range;
        /// null or non-numeric text is stored unchanged.
        /// </summary>
        private string _tec_campo, _tec_valor_minimo, _tec_descripcion_minimo, _tec_tabla, _tec_valor_maximo, _tec_descripcion_maximo;
        public string tec_campo { get { return this._tec_campo; } set { this._tec_campo = value; } }
        public string tec_valor_minimo { get { return this._tec_valor_minimo; } set { this._tec_valor_minimo = value; } }
        public string tec_descripcion_minimo { get { return this._tec_descripcion_minimo; } set { this._tec_descripcion_minimo = value; } }
        public string tec_tabla { get { return this._tec_tabla; } set { this._tec_tabla = value; } }
        public string tec_valor_maximo { get { return this._tec_valor_maximo; } set { this._tec_valor_maximo = value; } }
        public string tec_descripcion_maximo { get { return this._tec_descripcion_maximo; } set { this._tec_descripcion_maximo = value; } }
    }
}
