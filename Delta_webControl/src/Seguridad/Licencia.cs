/*
 * Decides whether the application is licensed from the licenciaDG XML file in the site's bin
 * folder. ValidarLicencia takes a key and IV from the end of the key node's text and decrypts the
 * rest into a ClLicencia. It then decrypts that license's serieDD with a second key pair stored in
 * the license and compares the result with Utilerias.ObtenerSerieDD. A missing HTTP context, a
 * missing file, any exception or a mismatch gives false.
 */
using System;
using System.Web;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Fenvimex;
using Fenvimex.Clases;


namespace Delta_webControl.Seguridad
{
    [Serializable()]
    class Licencia
    {

        [DllImport("Encriptacion.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void LicenciaValida(string cadena, out byte[] salida);

        public bool ValidarLicencia()
        {
            if (HttpContext.Current == null)
            {
                return false;
            }

            FileInfo fi = new FileInfo(HttpContext.Current.Server.MapPath("~").ToString() + @"bin\licenciaDG");

            if (fi.Exists)
            {
                #region Licenciamiento
                try
                {
                    XmlDocument Con_Xml = new XmlDocument();
                    using (StreamReader sr = fi.OpenText())
                    {
                        Con_Xml.LoadXml(sr.ReadToEnd());
                    }

                    var nodoConf = Con_Xml.SelectSingleNode("/configuracion/key");

                    int version = Comun.Convertir<int>(nodoConf.Attributes["version"].Value);
                    int maxKey = Comun.Convertir<int>(nodoConf.Attributes["maxKey"].Value);
                    int maxKeyIV = Comun.Convertir<int>(nodoConf.Attributes["maxKeyIV"].Value);
                    string rellenoKey = Comun.Convertir<string>(nodoConf.Attributes["rellenoKey"].Value);
                    string rellenoKeyIV = Comun.Convertir<string>(nodoConf.Attributes["rellenoKeyIV"].Value);
                    string datosencriptados = Comun.Convertir<string>(nodoConf.InnerText);

                    // The last maxKey + maxKeyIV characters are the key followed by the IV: with
                    // 20 characters, maxKey 4 and maxKeyIV 3, the key is characters 13 to 16 and
                    // the IV 17 to 19.
                    string key = datosencriptados.Substring(datosencriptados.Length - (maxKey + maxKeyIV), maxKey);
                    string iv = datosencriptados.Substring(datosencriptados.Length - maxKeyIV, maxKeyIV);
                    Fenvimex.Clases.Encriptacion ec = new Fenvimex.Clases.Encriptacion(key, iv);
                    Fenvimex.Clases.Encriptacion ec2 = null;
                    // Replace strips every occurrence of the key and IV, leaving the encrypted
                    // JSON payload.
                    ClLicencia mylic = Utilerias.DeserializarJsonTo<ClLicencia>(ec.Desencriptar(datosencriptados.Replace(key, "").Replace(iv, "")));

                    if (mylic != null)
                    {   
                        // clave decrypts to key|iv text for the second decryption.
                        string[] clavesEncrip = ec.Desencriptar(mylic.clave).Split('|');                        
                        ec2 = new Fenvimex.Clases.Encriptacion(clavesEncrip[0], clavesEncrip[1]);
                        mylic.serieDD = ec2.Desencriptar(mylic.serieDD);
                    }

                    bool flagLicencia = false;
                    if (mylic != null)
                    {
                        string datosdd = Utilerias.ObtenerSerieDD();
                        if (mylic.serieDD == datosdd)
                            flagLicencia = true;
                    }
                    return flagLicencia;
                }
                catch
                {
                    // A missing node or attribute, or a failed decryption, lands here as false.
                    return false;
                }              
                #endregion
            }
            else
            {
                return false;
            }
        }
    }
}
