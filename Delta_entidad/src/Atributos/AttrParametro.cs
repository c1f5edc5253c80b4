using System;
using System.Collections.Generic;
using System.Linq;
using Fenvimex.Estaticos;
using System.Data;

namespace Delta_entidad.Atributos
{
    /// <summary>
    /// Describes how a property maps to a stored-procedure parameter: its SQL type, size, name
    /// override, direction and the operations it takes part in.
    /// </summary>
    [Serializable()]
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public class AttrParametro : Attribute
    {
        string _nombreParametro = null;
        public string propNombreParametro
        {
            get { return _nombreParametro; }
            set { _nombreParametro = value; }
        }

        int _precision;
        public int propPrecision
        {
            get { return _precision; }
            set { _precision = value; }
        }

        /// <summary>
        /// Starts as an empty list, so a property whose attribute lists no operations takes part in
        /// none.
        /// </summary>
        List<Enumerados.TIPO_QUERY> _tipos = new List<Enumerados.TIPO_QUERY>();
        public List<Enumerados.TIPO_QUERY> propTipos
        {
            get { return _tipos; }
            set { _tipos = value; }
        }

        /// <summary>
        /// Named-property form of OperacionesAParticipar.
        /// </summary>
        public Enumerados.TIPO_QUERY[] TipoOperacion
        {
            get { return _tipos.ToArray(); }
            set { _tipos = new List<Enumerados.TIPO_QUERY>(value); }
        }

        SqlDbType _tipoDato;
        public SqlDbType propTipoDato
        {
            get { return _tipoDato; }
            set { _tipoDato = value; }
        }

        ParameterDirection _direccionParametro;
        public ParameterDirection propDireccionPar
        {
            get { return _direccionParametro; }
            set { _direccionParametro = value; }
        }

        public AttrParametro(params Enumerados.TIPO_QUERY[] OperacionesAParticipar)
        {
            // The first two constructors default the size to 4, the type to VarChar (first
            // constructor only), the direction to Input, and a null name, which means the property
            // name is used.
            _precision = 4;
            _tipoDato = SqlDbType.VarChar;
            _direccionParametro = ParameterDirection.Input;
            _nombreParametro = null;
            _tipos.AddRange(OperacionesAParticipar);

        }
        public AttrParametro(SqlDbType TipoBD, params Enumerados.TIPO_QUERY[] OperacionesAParticipar)
        {
            _precision = 4;
            _tipoDato = TipoBD;
            _direccionParametro = ParameterDirection.Input;
            _nombreParametro = null;
            _tipos.AddRange(OperacionesAParticipar);

        }
        /// <summary>
        /// Constructor del atributo
        /// </summary>
        /// <param name="TipoBD">a que tipo de dato pertenece en la base de datos</param>
        /// <param name="PrecisionCampo">si es de tipo varchar en cuanto quieremos que vaya el maximo de día</param>
        /// <param name="NombreCampo">si sobre escribimos el nombre que tiene que coincidir con el proceso almacenado de la base de datos</param>
        /// <param name="OperacionesAParticipar">operaciones en las que participa el parámetro</param>
        public AttrParametro(SqlDbType TipoBD, int PrecisionCampo = 4, string NombreCampo = null, ParameterDirection DireccionParametro = ParameterDirection.Input, params Enumerados.TIPO_QUERY[] OperacionesAParticipar)
        {
            _tipoDato = TipoBD;
            _precision = PrecisionCampo;
            _direccionParametro = DireccionParametro;
            _nombreParametro = NombreCampo;
            // A null or empty params array leaves _tipos empty instead of throwing on AddRange.
            // The shorter constructors do not guard against an explicit null array.
            if (OperacionesAParticipar != null && OperacionesAParticipar.Count() > 0)
            {
                _tipos.AddRange(OperacionesAParticipar);
            }
        }//Fin de constructor
    }
}
