using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Fenvimex.Clases;
using Delta_webControl.Templates;

namespace SitioRenlaTec.Componentes
{
   /// <summary>
   /// Su principal objetivo es colocar un img antes de la fila de fecha y si la fecha es nula no colocar el img
   /// </summary>
   public class ColumnaGridFecha : ColumnaGridDG
   {
      public ColumnaGridFecha()
      {
         // The drawing delegate is set in the constructor so the base class uses this layout
         // whenever it builds cells.
         dlDibujarControles = ConfigurarControles;
      }

      public void ConfigurarControles(Control contenedor)
      {
         LiteralControl lt = new LiteralControl();
         // A new image is created for each container, so hiding it in one row leaves other rows
         // unaffected.
         Image img = new Image { ImageUrl = "~/imagenes/cumple.png", Width = 50, Height = 50 };

         // Le asignamos a la propiedad texto le valor en la fuente de datos
         ConfigurarEnlace(lt, delegate(object sender, EventArgs e, object valorPropiedad, string tag, GridView grid, IDataItemContainer contenedorobj, object item)
         {
            DateTime? fecha = Comun.Convertir<DateTime?>(valorPropiedad);

            // For a null or unconvertible date the image is hidden and the literal keeps its empty
            // text.
            if (!fecha.HasValue)
            {
               img.Visible = false;
               return;
            }

            lt.Text = fecha.Value.ToShortDateString();
         });

         // The image is added before the literal, so the icon appears to the left of the date.
         contenedor.Controls.Add(img);
         contenedor.Controls.Add(lt);
      }
   }
}
