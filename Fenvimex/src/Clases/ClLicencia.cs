/*
 * Holds license data in settable properties, with no validation or behavior of its own.
 */
using System;

namespace Fenvimex.Clases
{
    public class ClLicencia
    {

        public string usuario { get; set; }

        public string serieDD { get; set; }

        public DateTime fechaLicencia { get; set; }

        public string serieLicencia { get; set; }

        public string clave { get; set; }

    }
}
