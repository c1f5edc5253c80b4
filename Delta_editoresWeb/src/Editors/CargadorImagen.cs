/*
 * A Panel-based image upload field with a FileUpload and an "Eliminar" check box, keeping the
 * stored image's virtual path in Text and the target folder in RutaCarpeta, both in view state. On
 * postback, GuardandoDatoControlAntes accepts only the fixed image extensions, replaces the
 * previous image with the new upload and updates Text, or deletes the stored image when Eliminar
 * is checked. RenderContents draws the inputs and, when the file exists, a 50x50 thumbnail linked
 * to the full image and wired to the colorbox jQuery plugin.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Fenvimex.Clases;
using System.ComponentModel;

namespace Delta_editoresWeb.Editors
{
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:CargadorImagen runat=server></{0}:CargadorImagen>")]
    public class CargadorImagen : System.Web.UI.WebControls.Panel
    {

        /// <summary>
        /// Created once per instance and added to Controls by the constructor, so they post back
        /// and are drawn through RenderChildren.
        /// </summary>
        private FileUpload fl = new FileUpload();
        private CheckBox checkEliminar = new CheckBox() { Text = "Eliminar" };

        public CargadorImagen()
        {
            fl.CssClass = "Edicion";
            this.Controls.Add(fl);
            this.Controls.Add(checkEliminar);
        }


        /// <summary>
        /// Virtual path of the stored image; empty means none. It is set by
        /// GuardandoDatoControlAntes and carried across postbacks in view state.
        /// </summary>
        [
        Bindable(true),
        Category("Appearance"),
        DefaultValue(""),
        Localizable(true)
    ]
        public String Text
        {
            get
            {
                String s = (String)ViewState["Text"];
                return (s == null) ? String.Empty : s;
            }

            set
            {
                ViewState["Text"] = value;
            }
        }



        /// <summary>
        /// Upload folder, stored in view state under "Ruta"; it reads as empty when never set.
        /// </summary>
        [
Bindable(true),
Category("Appearance"),
DefaultValue(""),
Localizable(true)
]
        public String RutaCarpeta
        {
            get
            {
                String s = (String)ViewState["Ruta"];
                return (s == null) ? String.Empty : s;
            }

            set
            {
                ViewState["Ruta"] = value;
            }
        }

        /// <summary>
        /// Decides whether the Eliminar box is visible when rendering.
        /// </summary>
        private Boolean ArchivoExistente
        {
            get
            {
        return  System.IO.File.Exists(Page.Server.MapPath(Text));
            }
        }



        /// <summary>
        /// Takes the upload from objeto, but the folder, Text and Eliminar box from this instance,
        /// and creates the folder before checking the file type.
        /// </summary>
        public void GuardandoDatoControlAntes(CargadorImagen objeto, object entidad)
        {
            if (objeto.fl.HasFile)
            {
                String rutaCarpetaRelativa;
                String rutaCarpetaFisica = objeto.Page.Server.MapPath(RutaCarpeta);
                DirectoryInfo dir = new DirectoryInfo(rutaCarpetaFisica);

                if (!dir.Exists)
                {
                    dir.Create();
                }


                if (objeto.fl.HasFile)
                {
                    // Solo imágenes: el archivo queda bajo su nombre en una carpeta que el sitio sirve.
                    if (Array.IndexOf(new String[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" }, Path.GetExtension(objeto.fl.PostedFile.FileName).ToLower()) < 0)
                    {
                        // Thrown before anything is deleted, so a rejected file leaves the
                        // previous image and Text untouched. The comparison includes the dot, so
                        // "Foto.JPG" becomes ".jpg".
                        throw new Exception("No se permite el tipo de archivo, los tipos permitidos son :jpg jpeg png gif bmp");
                    }

                    // Text still names the old image here, so that image is removed before Text
                    // points to the new one.
                    if (!String.IsNullOrWhiteSpace(Text))
                    {
                        FileInfo fi = new FileInfo(Page.Server.MapPath(Text));
                        if (fi.Exists)
                        {
                            fi.Delete();
                        }
                    }
                    // "~/Fotos" and "~/Fotos/" both give "~/Fotos/" plus the file name.
                    rutaCarpetaRelativa = RutaCarpeta + (RutaCarpeta.EndsWith("/") ? "" : "/");

                    String fileName = Path.GetFileName(objeto.fl.PostedFile.FileName);

                    Text = rutaCarpetaRelativa + fileName;

                    objeto.fl.PostedFile.SaveAs(dir.FullName + "\\" + fileName);
                }
                else
                {
                    Text = "";
                }
            }



            // Runs after the upload, so checking Eliminar during an upload deletes the image just
            // saved and clears Text.
            if (checkEliminar.Checked && !String.IsNullOrWhiteSpace(Text))
            {
                FileInfo fi = new FileInfo(Page.Server.MapPath(Text));
                if (fi.Exists)
                {
                    fi.Delete();
                }
                Text = "";
            }

        }

        protected override void RenderContents(HtmlTextWriter output)
        {


            checkEliminar.Visible = ArchivoExistente;
            RenderChildren(output);
            // Without a file on disk, only the inputs are drawn.
            if (!File.Exists(Page.Server.MapPath(Text)))
                return;
            

            Image img = new Image() { Height = 50, Width = 50, ImageUrl = Text};
            // The class is derived from the control's ID, so the colorbox call and its rel group
            // reach only this control's link.
            String cssImg = "img_css_" + Comun.getMD5(ID);
            Utilerias.ExecScript(Page, "$('." + cssImg + "').colorbox({rel:'" + cssImg + "'});", "scriptcolumnaEditor", true);

            // The stylesheet and plugin script tags are written inline on every render that shows
            // an image.
            output.Write("<link  rel='stylesheet' type='text/css' href='" + Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_editoresWeb.Plugins.css.colorbox.css") + "' />");
            output.Write("<script languaje='javascript' type='text/javascript' src='" + Page.ClientScript.GetWebResourceUrl(this.GetType(), "Delta_editoresWeb.Plugins.js.jquery.colorbox-min.js") + "' ></script>");
            output.Write("<br/>");
            // The href is Text with "~/" replaced by the value of Utilerias.ObtenerHttpServer,
            // HTML-encoded.
            output.Write("<a class='" + cssImg + "' href='" + HttpUtility.HtmlEncode(Text.Replace("~/", Utilerias.ObtenerHttpServer(Page))) + "'  >");
            img.RenderControl(output);
            output.Write("</a>");

        }


    }
}
