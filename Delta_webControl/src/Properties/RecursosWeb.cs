using System.Web.UI;

// Recursos web incrustados que Delta_grid, Delta_editor, Delta_editor_dato, FrmImportarExcel y
// FormatoGrid piden por nombre (GetWebResourceUrl, CrearLinkCSS); los archivos se incrustan en el
// csproj con LogicalName igual a este nombre.
#region Scripts
[assembly: WebResource("Delta_webControl.js.jquery.window.min.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.jquery.contextmenu.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.pkCore.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.Notificacion.jquery.noty.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.Notificacion.topCenter.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.Notificacion.topRight.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.Notificacion.topLeft.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.Notificacion.inline.js", "text/javascript")]
[assembly: WebResource("Delta_webControl.js.Notificacion.default.js", "text/javascript")]
#endregion

#region Estilos
[assembly: WebResource("Delta_webControl.css.pkCSS.css", "text/css")]
[assembly: WebResource("Delta_webControl.css.jquery.window.css", "text/css")]
[assembly: WebResource("Delta_webControl.css.contextmenu.css", "text/css")]
[assembly: WebResource("Delta_webControl.css.jdMenu.slate.css", "text/css")]
[assembly: WebResource("Delta_webControl.css.layout-default-latest.css", "text/css")]
#endregion

#region Imagenes
[assembly: WebResource("Delta_webControl.imagenes.eliminar.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.seleccionar.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.editar.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.cancel_edicion.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.guardar.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.editores.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.config.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.check.png", "image/png")]
[assembly: WebResource("Delta_webControl.imagenes.tipos_dato.gif", "image/gif")]
[assembly: WebResource("Delta_webControl.imagenes.filtro.gif", "image/gif")]
#endregion
