using System.Web.UI;

// Recursos web incrustados que ColumnaFoto, ColumnaDocs, ColumnaBarraProgreso, CargadorImagen y
// CargadorDocs piden por nombre (GetWebResourceUrl, CrearLinkCSS); los archivos se incrustan en el
// csproj con LogicalName igual a este nombre. Los iconos de documento van por extension
// ("Delta_editoresWeb.Imagenes.<extension>.png").
#region Plugins
[assembly: WebResource("Delta_editoresWeb.Plugins.js.jquery.colorbox-min.js", "text/javascript")]
[assembly: WebResource("Delta_editoresWeb.Plugins.css.colorbox.css", "text/css", PerformSubstitution = true)]
[assembly: WebResource("Delta_editoresWeb.Plugins.css.images.controls.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Plugins.css.images.loading.gif", "image/gif")]
[assembly: WebResource("Delta_editoresWeb.Plugins.css.gral.css", "text/css")]
#endregion

#region Imagenes
[assembly: WebResource("Delta_editoresWeb.Imagenes.bmp.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.csv.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.doc.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.docx.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.gif.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.jpeg.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.jpg.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.pdf.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.png.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.ppt.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.pptx.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.rar.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.txt.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.xls.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.xlsx.png", "image/png")]
[assembly: WebResource("Delta_editoresWeb.Imagenes.zip.png", "image/png")]
#endregion
