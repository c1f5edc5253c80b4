/*
 * Answers with a bare HTML fragment of list items, one for each photo whose group comes from the
 * "grupo" query value. Each item holds an h4 title, a description div, and a link to the full
 * image that wraps its thumbnail. VisorImagen downloads this output from another server and
 * appends it to its own list.
 */
using System;
using System.Web;
using System.Text;
using Fenvimex.Clases;
using SitioRenlaTec.Entidades;
using Delta_control.Base;

namespace SitioRenlaTec.Handler
{
	/// <summary>
	/// Descripción breve de HImagenes
	/// </summary>
    public class HImagenes : IHttpHandler
	{
        public void ProcessRequest(HttpContext context)
		{
            ControlBase<cat_fotografias> ctrlFoto = new ControlBase<cat_fotografias>();
			string grupo = Fenvimex.Clases.Utilerias.ObtenerValorGET(context, "grupo");
			string host = Fenvimex.Clases.Utilerias.ObtenerHttpServer(context);
			StringBuilder resultado = new StringBuilder();
			ctrlFoto.ObtenerListado(new cat_fotografias { grupo = grupo }, 0);
			foreach (cat_fotografias item in ctrlFoto.Lista)
			{
				resultado.AppendLine("<li>");
				resultado.AppendLine("<h4>" + HttpUtility.HtmlEncode(item.titulo) + "</h4>");
				resultado.AppendLine("<div class=\"tn3 description\">" + HttpUtility.HtmlEncode(item.descripcion) + "</div>");
				resultado.AppendLine("<a href=\"" + HttpUtility.HtmlEncode(item.url.Replace("~/", host)) + "\">");
				resultado.AppendLine("<img src=\"" + HttpUtility.HtmlEncode(item.url_th.Replace("~/", host)) + "\" />");
				resultado.AppendLine("</a></li>");
			}
			context.Response.Write(resultado.ToString());
		}

		public bool IsReusable
		{
			// False makes ASP.NET create a new handler for each request.
			get { return false; }
		}
	}
}
