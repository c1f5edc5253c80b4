/*
 * A plain text and value pair derived from TipoBase. It has no attributes and does not set
 * EsEntidadControl, unlike the catalog entities.
 */
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;
using Fenvimex;using Fenvimex.Clases;

namespace Delta_entidad.EntidadesControl
{
    public class EntLista : TipoBase, ITipo
    {
        /// <summary>
        /// Both fields start null.
        /// </summary>
        string _texto;
        string _valor;

        public string texto
        {
            get { return _texto; }
            set { _texto = value; }
        }

        public string valor
        {
            get { return _valor; }
            set { _valor = value; }
        }

        public EntLista()
            : base()
        {

        }
    }
}
