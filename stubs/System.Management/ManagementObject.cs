// Stand-in for System.Management.ManagementObject (Windows WMI), which Mono does not implement.
// It answers only what Utilerias.ObtenerSerieDD asks: the VolumeSerialNumber of
// win32_logicaldisk.deviceid="<unidad>", taken from the file system ID (statfs f_fsid) of that
// path on this machine, as eight hex digits like Windows' volume serial.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly string ruta;
        private readonly Dictionary<string, object> propiedades = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public ManagementObject(string path)
        {
            ruta = path;
        }

        public object this[string propertyName]
        {
            get
            {
                object valor;
                if (!propiedades.TryGetValue(propertyName, out valor))
                    throw new ManagementException("Not found: " + propertyName);
                return valor;
            }
        }

        /// <summary>
        /// Reads the logical disk named by deviceid; an empty deviceid means the root.
        /// </summary>
        public void Get()
        {
            Match m = Regex.Match(ruta ?? "", "^\\s*win32_logicaldisk\\.deviceid\\s*=\\s*\"([^\"]*)\"\\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Not found: " + ruta);
            string unidad = m.Groups[1].Value;
            if (unidad.Length == 0)
                unidad = "/";

            // struct statfs on 64-bit Linux: seven 8-byte words, then f_fsid (two ints).
            byte[] buffer = new byte[256];
            if (statfs(unidad, buffer) != 0)
                throw new ManagementException("Not found: " + unidad + " (errno " + Marshal.GetLastWin32Error() + ")");
            uint fsid = (uint)(BitConverter.ToInt32(buffer, 56) ^ BitConverter.ToInt32(buffer, 60));

            propiedades["DeviceID"] = unidad;
            propiedades["VolumeSerialNumber"] = fsid.ToString("X8");
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int statfs(string path, byte[] buf);
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
