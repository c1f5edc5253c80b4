/*
 * A Panel-based document upload field that holds a FileUpload and an "Eliminar" check box. It
 * keeps three values in view state: the stored file's virtual path in Text, the target folder in
 * RutaCarpeta and the allowed extensions in ExtensionesValidas. On postback,
 * GuardandoDatoControlAntes saves a new upload into the folder, replacing the previous file, or
 * deletes the stored file when Eliminar is checked, and updates Text either way. RenderContents
 * then draws the inputs plus a link to the stored file, shown as an icon chosen by its extension.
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
    [ToolboxData("<{0}:CargadorDocs runat=server></{0}:CargadorDocs>")]
    public class CargadorDocs : System.Web.UI.WebControls.Panel
    {

        /// <summary>
        /// Child inputs are created once per instance, and the constructor adds them to Controls so
        /// they take part in postback and are drawn by RenderChildren.
        /// </summary>
        private FileUpload fl = new FileUpload();
        private CheckBox checkEliminar = new CheckBox() { Text = "Eliminar" };

        /// <summary>
        /// True when the file named by Text exists on disk; RenderContents uses it to show the
        /// Eliminar box only when there is something to delete.
        /// </summary>
        private Boolean ArchivoExistente
        {
            get { return System.IO.File.Exists(Page.Server.MapPath(Text)); }
        }

        public CargadorDocs() {
            fl.CssClass = "Edicion";
            this.Controls.Add(fl);
            this.Controls.Add(checkEliminar);
        }

        /// <summary>
        /// Virtual folder that receives uploads, such as "~/Docs", stored in view state under
        /// "Ruta"; it reads as empty when never set.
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
        /// Virtual path of the stored file, such as "~/Docs/Informe.pdf"; empty means no file.
        /// GuardandoDatoControlAntes sets it, and view state carries it across postbacks.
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
        /// Allowed extensions without dots, matched case-insensitively against whole entries, such
        /// as "pdf, docx;xlsx".
        /// </summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Localizable(true)
        ]
        public String ExtensionesValidas
        {
            get
            {
                String s = (String)ViewState["ExtensionesValidas"];
                return (s == null) ? String.Empty : s;
            }

            set
            {
                ViewState["ExtensionesValidas"] = value;
            }
        }


        /// <summary>
        /// Reads the upload from objeto, but the folder, Text and Eliminar box from this instance.
        /// The folder is created first, so a rejected extension throws after the directory exists
        /// but before any file is deleted or saved; the previous file and Text then stay as they
        /// were.
        /// </summary>
        public void GuardandoDatoControlAntes(CargadorDocs objeto, object entidad)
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

                // GetFileName keeps only the name part of the client-sent path, so the file is
                // saved directly in the folder.
                String fileName = Path.GetFileName(objeto.fl.PostedFile.FileName);
                // "Informe.PDF" gives "pdf", which matches the dot-free entries of
                // ExtensionesValidas.
                String extension = Path.GetExtension(fileName).TrimStart('.').ToLower();

                // La extensión debe ser una de la lista (separada por espacios, comas o punto y coma), no solo parte de su texto.
                if (Array.IndexOf(ExtensionesValidas.ToLower().Split(new char[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries), extension) < 0)
                {                    
                    throw new Exception("No se permite el tipo de archivo, los tipos permitidos son :" + ExtensionesValidas);
                }


                // Text still names the previous file at this point, so that file is deleted before
                // Text is replaced.
                if (!String.IsNullOrWhiteSpace(Text))
                {
                    FileInfo fi = new FileInfo(Page.Server.MapPath(Text));
                    if (fi.Exists)
                    {
                        fi.Delete();
                    }
                }
                // Adds the separator only when it is missing: "~/Docs" and "~/Docs/" both lead to
                // "~/Docs/Informe.pdf".
                rutaCarpetaRelativa = RutaCarpeta + (RutaCarpeta.EndsWith("/") ? "" : "/");

                Text = rutaCarpetaRelativa + fileName;

                objeto.fl.PostedFile.SaveAs(dir.FullName + "\\" + fileName);
            }


            // This runs after the upload block, so if a file was just uploaded and Eliminar is
            // also checked, the new file is deleted and Text is cleared.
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
           
            if (!String.IsNullOrWhiteSpace(Text))
            {
                String extension;
                // The ImageUrl taken from Text is replaced below by the embedded icon.
                Image img = new Image() { Height = 20, Width = 20, ImageUrl = Text };
                extension= Text.Substring(Text.LastIndexOf('.') + 1).ToLower();
                // The href is Text with "~/" replaced by the value of Utilerias.ObtenerHttpServer,
                // HTML-encoded for the attribute.
                output.Write("<a href='" + HttpUtility.HtmlEncode(Text.Replace("~/", Fenvimex.Clases.Utilerias.ObtenerHttpServer(Page))) + "' target='_blank'>");
                
                // The icon resource is named after the extension, so "a.pdf" gives
                // "Delta_editoresWeb.Imagenes.pdf.png".
                img.ImageUrl = Page.ClientScript.GetWebResourceUrl(GetType(), "Delta_editoresWeb.Imagenes." + extension + ".png");
                img.RenderControl(output);
                output.Write("</a>");
            }

        }

    }
}
