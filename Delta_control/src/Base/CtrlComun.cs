using System;

namespace Delta_control.Base
{
    public class CtrlComun
    {
        /// <summary>
        /// Obtiene el tipo del Base Control
        /// </summary>
        /// <returns></returns>
        public Type ObtenerTipoBase()
        {
            // Returns the open generic definition, with no type argument bound.
            return typeof(ControlBase<>);
        }
    }
}
