/*
 * Entity with no table, empty keys, dynamic fields and ten rows per page, and no operations
 * allowed.
 */
using System;
using Delta_entidad.Base;
using Delta_entidad.Atributos;
using static Fenvimex.Estaticos.Enumerados;

namespace Delta_entidad.EntidadesControl
{
    [AttEntidad(null, "", true, 10, true, true)]
    [Serializable]
    public class Tabla_consulta : TipoBase, ITipo
    {
        public Tabla_consulta()
        {
        }
    }
}
