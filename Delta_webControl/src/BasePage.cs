/*
 * Page base class that builds its control tree from an embedded .aspx resource named after the
 * concrete page type, instead of from a file on disk. ConfigProy supplies the key pair used to
 * decrypt query-string values. It first looks for one through reflection and otherwise uses
 * built-in defaults.
 */
using Fenvimex.Clases;
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Web.UI;

namespace Delta_webControl
{
    public class BasePage : Page
    {
        protected override void Construct()
        {
            base.Construct();
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();

            string fileContent = string.Empty;
            Type type = GetType();
            // The resource is looked up in the namespace of the runtime type, so a page Foo in
            // namespace A.B needs an embedded resource named "A.B.Foo.aspx" in the assembly that
            // holds BasePage.
            string nameContent = type.Name + ".aspx";
            Stream recurso = Assembly.GetExecutingAssembly().GetManifestResourceStream(type, nameContent);
            // If the resource is missing, the stream is null and the StreamReader constructor
            // throws, so the page fails during initialization.
            using (StreamReader lector = new StreamReader(recurso))
            {
                fileContent = lector.ReadToEnd();
            }
            {
                // The markup is parsed at run time and added as one child control after the base
                // initialization.
                Control item = this.Page.ParseControl(fileContent);
                this.Controls.Add(item);
            }
        }
    }

    class ConfigProy
    {
        #region "Parametros seguridad clases utilerias"
        protected internal static string[] _claveKey_default = new string[] {
            "CHANGE_ME_KEY_16",
            "CHANGE_ME_IV_15"
        };

        /// <summary>
        /// The current key pair; the getter replaces it whenever a loaded key value is found.
        /// </summary>
        protected internal static string[] _claveKey = new string[] { 
            "CHANGE_ME_KEY_16",
            "CHANGE_ME_IV_15" 
        };
        /// <summary>
        /// Claves de encriptacion DES les ofrece protecion a los datos que cursan por un GET para que no sean manipulados
        /// </summary>
        protected internal static string[] claveKey{ 
        // Each read repeats the reflection lookup. A loaded string[] is saved in _claveKey, so
        // later reads whose lookup returns nothing get the last loaded keys.
        get{
            try
            {
                object entidadInfo = Comun.ObtenerTipo("info_keys", "info_keys.clavesKey");
                object valorClave = Comun.EjecutarMetodoObjGet(entidadInfo, "claves", null);
                if(valorClave != null && valorClave is string[]){
                    _claveKey = (string[])valorClave;
                }
                return _claveKey;
            }
            catch (Exception )
            {
                // If the lookup throws, the defaults are returned, not the last loaded keys.
                return _claveKey_default;
            }
        } }
        #endregion
    }
}
