/*
 * Builds the same photo list as HImagenes for the "grupo" query value and places it in ltImagenes.
 * It then appends the HImagenes output fetched from the image server set in configuration.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using SitioRenlaTec.Entidades;
using Delta_control.Base;

namespace SitioRenlaTec.Handler
{
	public partial class VisorImagen : System.Web.UI.Page
	{
		/// <summary>
		/// Created with each page instance, so each request gets a fresh controller and list.
		/// </summary>
		ControlBase<cat_fotografias> ctrlFoto = new ControlBase<cat_fotografias>();
        protected void Page_Load(object sender, EventArgs e)
		{
			string grupo = Fenvimex.Clases.Utilerias.ObtenerValorGET(this.Page,"grupo");
			string host = Fenvimex.Clases.Utilerias.ObtenerHttpServer(this.Page);
            Response.Write(host);
			StringBuilder resultado = new StringBuilder();
			ctrlFoto.ObtenerListado(new cat_fotografias { grupo = grupo }, 0);
			foreach (cat_fotografias item in ctrlFoto.Lista)
			{
                resultado.AppendLine("<li>");
                resultado.AppendLine("<h4>"+ HttpUtility.HtmlEncode(item.titulo) + "</h4>");
                resultado.AppendLine("<div class=\"tn3 description\">"+ HttpUtility.HtmlEncode(item.descripcion) + "</div>");
                resultado.AppendLine("<a href=\""+ HttpUtility.HtmlEncode(item.url.Replace("~/", host)) + "\">");
                resultado.AppendLine("<img src=\""+ HttpUtility.HtmlEncode(item.url_th.Replace("~/", host)) + "\" />");
                resultado.AppendLine("</a></li>"); 
            }
			// The markup goes into the literal, so it renders where ltImagenes sits in the page.
			ltImagenes.Text = resultado.ToString();
            string servidor = System.Configuration.ConfigurationManager.AppSettings["servidorImagenes"] ?? "http://demo.example/";
            // The gallery server's photos of the same group join the list, unless that server is this site (its photos are
            // the ones above); a server that does not answer leaves the page with its own list.
            if (servidor != host)
            {
                try
                {
                    // grupo is URL-encoded so spaces or "&" stay inside the query value. The
                    // downloaded text is already markup, so it is appended without encoding. Only
                    // WebException is caught; any other exception still propagates.
                    ltImagenes.Text += new WebClient().DownloadString(servidor + "Handler/HImagenes.ashx?grupo=" + HttpUtility.UrlEncode(grupo));
                }
                catch (WebException) { }
            }
		}
	}
}
