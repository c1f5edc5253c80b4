/*
 * Loads a page whose content the query string names. Page_Load decrypts url with
 * ConfigProy.claveKey when enc converts to 0, and otherwise accepts a plain url only if it names a
 * BaseUserControl subclass. A url of the form METHOD:Name invokes that public method on this page;
 * any other url becomes a control added to the form. GenerarDatosExcel sets esArchivo so the
 * Page_Load catch stays silent once file output starts.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Fenvimex.Clases;
using Delta_entidad;
using OfficeOpenXml;
using System.Reflection;

namespace Delta_webControl.Handlers
{
    public class HLoader : System.Web.UI.Page
    {
        protected internal bool esArchivo = false;
            
        /// <summary>
        /// Looks only at direct children of Form, so a ScriptManager nested in another control is
        /// not seen.
        /// </summary>
        protected internal bool ExisteScriptManager(){
            foreach (Control c in Form.Controls){
                if (c is System.Web.UI.ScriptManager){
                    return true;
                }
            }
            return false;
        }
             
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {                    
                Int32 resEnc = Comun.Convertir<Int32>(Utilerias.ObtenerValorGET(this, "enc"));
                string url = "";
                if (resEnc == 0){
                    url = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this, "url"), ConfigProy.claveKey);
                }else{
                    url = Utilerias.ObtenerValorGET(this, "url");
                    // Sin cifrar solo se cargan las pantallas del control (BaseUserControl): ni otro tipo ni un METHOD:.
                    Type tipo = Type.GetType(url + ", " + url.Split('.')[0]);
                    // The assembly is taken as the first dot segment:
                    // Delta_webControl.Admin.FrmListaTipos is looked up in Delta_webControl, and
                    // GetType yields null if the type is not found.
                    if (tipo == null || !tipo.IsSubclassOf(typeof(BaseUserControl)))
                    {
                        throw new Exception("No se permite cargar " + url);
                    }
                }

                // GetMethod without flags finds only public members; an unknown name does nothing.
                if (url.StartsWith("METHOD:")){                    
                    MethodInfo metodoInfo = this.GetType().GetMethod(url.Replace("METHOD:", ""));
                    if (metodoInfo != null){
                        // No arguments are passed, so a method with parameters throws and ends in
                        // the catch below.
                        metodoInfo.Invoke(this, null);
                    }
                }
                else{

                    // Added only when absent, since a page may hold a single ScriptManager.
                    if (!ExisteScriptManager()) {                                                    
                        Form.Controls.Add(new System.Web.UI.ScriptManager());
                    }
                    
                    // The instance only supplies the runtime type; LoadControl builds the control
                    // that is added.
                    object instancia = Comun.CrearInstancia(url);
                    var tipocargador = instancia.GetType();
                    Control cargarControl = this.LoadControl(tipocargador, null);
                    Form.Controls.Add(cargarControl);
                }

            }
            catch (Exception ex)
            {
                if (!esArchivo) {
                    Response.Write("No se logro cargar la página:" + Utilerias.getMsgError(ex));
                }
            }         
        }
                
        public void GenerarDatosExcel() {
            try{
                esArchivo = true;
                // nm decrypts to a session key; the entry is overwritten with an empty string, so
                // a repeat request no longer gets the package.
                var valCache = Utilerias.DesEncriptar(Utilerias.ObtenerValorGET(this, "nm"), ConfigProy.claveKey);
                var archivoExcel = (ExcelPackage)this.Page.Session[valCache];
                Session[valCache] = "";
                if (archivoExcel != null){
                    this.Page.Response.ClearContent();
                    this.Page.Response.ClearHeaders();
                    this.Page.Response.ContentType = "application/vnd.ms-excel";
                    this.Page.Response.AddHeader("Content-Disposition", string.Format("attachment;filename={0}", "EditorArchivo.xlsx"));
                    this.Page.Response.Clear();
                    archivoExcel.SaveAs(this.Page.Response.OutputStream);
                    // Ends the response without Response.End: under Mono the thread abort of End intermittently
                    // surfaces again in a later request of the same thread (HTTP 500, "Unable to reset abort").
                    this.Page.Response.Flush();
                    this.Page.Response.SuppressContent = true;
                    this.Context.ApplicationInstance.CompleteRequest();
                }
            }
            catch (Exception ex){
                Response.Write("No se logro generar el archivo:" + Utilerias.getMsgError(ex));
            }
        }
    }
}
