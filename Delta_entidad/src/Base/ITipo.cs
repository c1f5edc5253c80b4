/*
 * Contract for entities read and written by property name, with a string property campos_user that
 * is the default target of BD_a_XML's SQL XML input.
 */
using System;
using Delta_entidad.Atributos;

namespace Delta_entidad.Base
{
    public interface ITipo
    {
        void FijarValor(String propiedad, object valor);
        T ObtenerValor<T>(String propiedad);

        void FijarConfiguracionDinamica(EntidadesControl.Cat_tipo_gral configuracion);

        String campos_user { get; set; }

        void BD_a_XML(System.Data.SqlTypes.SqlXml fuente, String propiedadXML = "campos_user");

        Boolean EsEntidadControl { get; }
    }
}
