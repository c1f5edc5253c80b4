/*
 * A date-entry control: each load sends Utilerias.ExecScript a script that turns txt_fecha into a
 * jQuery UI datepicker using formatoJQuery. FechaSeleccionada reads and writes the same box as a
 * nullable date using formato. Both formats live in ViewState, so a format set by the page
 * survives postbacks.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Threading;

using Fenvimex.Clases;

namespace SitioRenlaTec.Componentes
{
	public partial class editorFecha : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			Utilerias.ExecScript(this.Page, "$('#" + txt_fecha.ClientID + "').datepicker({ changeMonth: true,changeYear: true, dateFormat: \"" + formatoJQuery + "\"});", "configurarfecha_" + this.ID, false);
		}

		public string formato
		{
			get
			{
				if(this.ViewState["formatoCS"] == null)
					this.ViewState["formatoCS"] = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
				return (string)this.ViewState["formatoCS"];
			}
			set { this.ViewState["formatoCS"] = value; }
		}

		public string formatoJQuery
		{
			get
			{
				// This default is in datepicker syntax, not .NET syntax. It must describe the same
				// layout as formato, or the text the setter writes will not match what the picker
				// parses.
				if (this.ViewState["formato"] == null)
					this.ViewState["formato"] = "dd/mm/yy";
				return (string)this.ViewState["formato"];
			}
			set { this.ViewState["formato"] = value; }
		}

		public DateTime? FechaSeleccionada
		{
			get { return Comun.Convertir<DateTime?>(txt_fecha.Text); }
			// A null value clears the box.
			set { if (!value.HasValue) txt_fecha.Text = ""; else txt_fecha.Text = value.Value.ToString(formato); }
		}
	}
}
