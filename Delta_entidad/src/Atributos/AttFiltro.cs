/*
 * Defines a property attribute holding one Cat_filtro_campo, built from the constructor's name,
 * operation and take-value-from-grid flag. The filtro getter creates the instance on first read,
 * so all three writes go to the same object.
 */
using System;
using static Fenvimex.Estaticos.Enumerados;

namespace Delta_entidad.Atributos
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class AttFiltro : Attribute
    {

        Delta_entidad.EntidadesControl.Cat_filtro_campo _filtro;
        public Delta_entidad.EntidadesControl.Cat_filtro_campo filtro
        {
            get 
            {
                if (_filtro == null)
                {
                    _filtro = new Delta_entidad.EntidadesControl.Cat_filtro_campo();
                }
                return _filtro;
            }
        }

        public AttFiltro(string Nombre, string Operacion,bool TomarValorGrid)
        {
            filtro.nombre = Nombre;
            filtro.operacion = Operacion;
            filtro.tomar_valor_grid = TomarValorGrid;
        }
    }
}
