// Part of the stand-in for SQL Server (see Programa.cs): one client connection. It reads the TDS
// requests of System.Data.SqlClient and runs each on the client's own PostgreSQL connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn
{
    public class Sesion
    {
        class Parametro
        {
            public string Nombre;
            public byte Estado;
            public TipoTds Tipo;
            public object Valor;
        }

        class Funcion
        {
            public string Nombre, Retorno;
            public string[] Argumentos, Modos, Tipos;
            public bool Conjunto;
        }

        readonly Stream red;
        readonly string cadenaPg;
        readonly MemoryStream salida = new MemoryStream();
        readonly BinaryWriter w;
        NpgsqlConnection pg;
        NpgsqlTransaction tx;
        int tamPaquete = 4096;
        long folioTx;
        string procActual = "";

        public Sesion(TcpClient cliente, string cadenaPg) {
            red = cliente.GetStream();
            this.cadenaPg = cadenaPg;
            w = new BinaryWriter(salida, Encoding.Unicode);
        }

        #region Paquetes

        public void Atender() {
            try {
                while (true) {
                    MemoryStream mensaje = new MemoryStream();
                    byte[] cab;
                    bool reiniciar = false;
                    do {
                        cab = Leer(8);
                        if (cab == null) return;
                        reiniciar |= (cab[1] & 0x08) != 0;
                        mensaje.Write(Leer((cab[2] << 8 | cab[3]) - 8));
                    } while ((cab[1] & 0x01) == 0);
                    // A connection taken again from SqlClient's pool starts clean: no open transaction.
                    if (reiniciar && tx != null) { tx.Dispose(); tx = null; }
                    mensaje.Position = 0;
                    BinaryReader r = new BinaryReader(mensaje, Encoding.Unicode);
                    switch (cab[0]) {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(mensaje.ToArray()); break;
                        case 0x01: SaltarEncabezados(r); Lote(TipoTds.Texto(r, (int)(mensaje.Length - mensaje.Position) / 2)); break;
                        case 0x03: SaltarEncabezados(r); Rpc(r); break;
                        case 0x0E: SaltarEncabezados(r); Transaccion(r); break;
                        // SQL Server would use an attention to stop the running request, but here
                        // it stops nothing. Requests are handled one at a time on this thread, so
                        // the previous one has already finished. This DONE with the attention bit
                        // only lets SqlClient complete its cancel.
                        case 0x06: Done(0xFD, 0x20, 0, 0); break;
                        default: throw new InvalidDataException("Tipo de paquete TDS no soportado: " + cab[0]);
                    }
                    Enviar();
                }
            }
            catch (Exception ex) {
                Console.Error.WriteLine("Conexion terminada: " + ex.Message);
            }
            finally {
                tx?.Dispose();
                pg?.Dispose();
                red.Dispose();
            }
        }

        byte[] Leer(int n) {
            byte[] b = new byte[n];
            for (int leidos = 0, k; leidos < n; leidos += k) {
                if ((k = red.Read(b, leidos, n - leidos)) == 0) return null;
            }
            return b;
        }

        /// <summary>Sends the tokens written so far as tabular-result packets of the agreed size.</summary>
        void Enviar() {
            byte[] datos = salida.ToArray();
            salida.SetLength(0);
            int pos = 0, max = tamPaquete - 8;
            byte folio = 1;
            do {
                int trozo = Math.Min(max, datos.Length - pos);
                red.Write(new byte[] { 0x04, (byte)(pos + trozo >= datos.Length ? 1 : 0), (byte)((trozo + 8) >> 8), (byte)(trozo + 8), 0, 0, folio++, 0 });
                red.Write(datos, pos, trozo);
                pos += trozo;
            } while (pos < datos.Length);
            red.Flush();
        }

        static void SaltarEncabezados(BinaryReader r) {
            int largo = r.ReadInt32();
            r.BaseStream.Position += largo - 4;
        }

        #endregion

        #region Tokens

        void BVar(string s) {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        /// <summary>Writes a token whose body starts with its length in two bytes.</summary>
        void Token(byte id, Action cuerpo) {
            w.Write(id);
            long inicio = salida.Position;
            w.Write((ushort)0);
            cuerpo();
            long fin = salida.Position;
            salida.Position = inicio;
            w.Write((ushort)(fin - inicio - 2));
            salida.Position = fin;
        }

        void Ambiente(byte tipo, byte[] nuevo, byte[] anterior) {
            Token(0xE3, () => { w.Write(tipo); w.Write((byte)nuevo.Length); w.Write(nuevo); w.Write((byte)anterior.Length); w.Write(anterior); });
        }

        void Ambiente(byte tipo, string nuevo, string anterior) {
            Token(0xE3, () => { w.Write(tipo); BVar(nuevo); BVar(anterior); });
        }

        void Done(byte token, int estado, int comando, long filas) {
            w.Write(token);
            w.Write((ushort)estado);
            w.Write((ushort)comando);
            w.Write(filas);
        }

        /// <summary>An ERROR token of class 16, so SqlClient throws a SqlException with PostgreSQL's message.</summary>
        void Error(Exception ex) {
            PostgresException pe = ex as PostgresException;
            string msg = pe == null ? ex.Message : pe.MessageText + (pe.Detail == null ? "" : " (" + pe.Detail + ")");
            if (msg.Length > 4000) msg = msg.Substring(0, 4000);
            Console.Error.WriteLine(procActual + ": " + msg);
            Token(0xAA, () => {
                w.Write(50000); w.Write((byte)1); w.Write((byte)16);
                w.Write((ushort)msg.Length); w.Write(Encoding.Unicode.GetBytes(msg));
                BVar("SqlServerStandIn"); BVar(procActual.Length > 128 ? "" : procActual); w.Write(1);
            });
        }

        /// <summary>COLMETADATA, one ROW per row and the DONE (or DONEINPROC) that closes the result set.</summary>
        void EnviarTabla(string[] nombres, TipoTds[] tipos, List<object[]> filas, byte token) {
            w.Write((byte)0x81);
            w.Write((ushort)nombres.Length);
            for (int i = 0; i < nombres.Length; i++) {
                w.Write(0); w.Write((ushort)1);
                tipos[i].Escribir(w);
                BVar(nombres[i]);
            }
            foreach (object[] fila in filas) {
                w.Write((byte)0xD1);
                for (int i = 0; i < fila.Length; i++) tipos[i].EscribirValor(w, fila[i]);
            }
            Done(token, 0x11, 0xC1, filas.Count);
        }

        #endregion

        #region Peticiones

        void PreLogin() {
            // VERSION 11.0.2100, ENCRYPTION not supported (no TLS), INSTOPT, MARS off.
            byte[][] datos = { new byte[] { 11, 0, 8, 52, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
            byte[] opciones = { 0, 1, 2, 4 };
            int pos = opciones.Length * 5 + 1;
            for (int i = 0; i < opciones.Length; i++) {
                w.Write(opciones[i]);
                w.Write(new byte[] { (byte)(pos >> 8), (byte)pos, 0, (byte)datos[i].Length });
                pos += datos[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (byte[] d in datos) w.Write(d);
        }

        /// <summary>LOGIN7: any user and password; the catalog is only echoed, the database is PostgreSQL's.</summary>
        void Login(byte[] b) {
            int tam = BitConverter.ToInt32(b, 8);
            string bd = Encoding.Unicode.GetString(b, BitConverter.ToUInt16(b, 68), BitConverter.ToUInt16(b, 70) * 2);
            try {
                pg = new NpgsqlConnection(cadenaPg);
                pg.Open();
            }
            catch (Exception ex) {
                Error(ex);
                Done(0xFD, 0x02, 0, 0);
                return;
            }
            Ambiente(1, bd == "" ? pg.Database : bd, "master");
            Ambiente(7, TipoTds.Colacion1252, new byte[0]);
            Ambiente(4, (tam > 512 ? tam : 4096).ToString(), "4096");
            Token(0xAD, () => { w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVar("Microsoft SQL Server"); w.Write(new byte[] { 11, 0, 8, 52 }); });
            Done(0xFD, 0, 0, 0);
            if (tam > 512) tamPaquete = tam;
        }

        /// <summary>
        /// Runs one request inside a savepoint when a transaction is open, so that an error undoes
        /// only that request (as in SQL Server). On an error its partial answer is dropped and
        /// SqlClient gets the ERROR token alone.
        /// </summary>
        void Proteger(Action accion, byte tokenFin) {
            long inicio = salida.Length;
            try {
                tx?.Save("tds");
                accion();
                tx?.Release("tds");
            }
            catch (Exception ex) {
                try { tx?.Rollback("tds"); } catch { }
                salida.SetLength(inicio);
                Error(ex);
                Done(tokenFin, 0x02, 0, 0);
            }
        }

        /// <summary>
        /// A SQL batch goes to PostgreSQL as it is. Leading T-SQL session options (SET NOCOUNT ON,
        /// SET FMTONLY OFF, ...) have no PostgreSQL equivalent and are only acknowledged.
        /// </summary>
        void Lote(string sql) {
            procActual = "";
            // Only options at the very start of the batch are removed, so a SET further on reaches
            // PostgreSQL. The removed options are not applied. SET NOCOUNT ON does not hide counts
            // here: the DONE below still carries one, and ExecuteNonQuery returns it where SQL
            // Server would give -1.
            sql = Regex.Replace(sql, @"^(\s*SET\s+\w+(\s*,\s*\w+)*\s+(ON|OFF|-?\d+)\s*(;|$))+", "", RegexOptions.IgnoreCase);
            Proteger(() => {
                long filas = sql.Trim().Length == 0 ? -1 : Ejecutar(new NpgsqlCommand(sql, pg, tx), 0xFD);
                // One DONE closes the whole batch with the count Npgsql gives for the whole
                // command, where SQL Server sends a DONE per statement. An empty batch sends no
                // count.
                Done(0xFD, filas >= 0 ? 0x10 : 0, 0, Math.Max(filas, 0));
            }, 0xFD);
        }

        /// <summary>Sends every result set of the command; returns the rows the other statements changed.</summary>
        long Ejecutar(NpgsqlCommand cmd, byte token) {
            using (cmd)
            using (NpgsqlDataReader lector = cmd.ExecuteReader()) {
                do {
                    if (lector.FieldCount == 0) continue;
                    List<object[]> filas = new List<object[]>();
                    while (lector.Read()) {
                        object[] fila = new object[lector.FieldCount];
                        lector.GetValues(fila);
                        filas.Add(fila);
                    }
                    int[] cols = Enumerable.Range(0, lector.FieldCount).ToArray();
                    EnviarTabla(cols.Select(lector.GetName).ToArray(),
                        cols.Select(i => TipoTds.ParaColumna(lector.GetFieldType(i), lector.GetDataTypeName(i), filas.Select(f => f[i]))).ToArray(), filas, token);
                } while (lector.NextResult());
                return lector.RecordsAffected;
            }
        }

        void Rpc(BinaryReader r) {
            int largo = r.ReadUInt16();
            string nombre = largo == 0xFFFF ? "#" + r.ReadUInt16() : TipoTds.Texto(r, largo);
            r.ReadUInt16();
            List<Parametro> pars = new List<Parametro>();
            while (r.BaseStream.Position < r.BaseStream.Length) {
                Parametro p = new Parametro { Nombre = TipoTds.Texto(r, r.ReadByte()), Estado = r.ReadByte(), Tipo = TipoTds.Leer(r) };
                p.Valor = p.Tipo.LeerValor(r);
                pars.Add(p);
            }
            procActual = nombre;
            Proteger(() => {
                Dictionary<string, object> salidas = null;
                if (nombre == "#10" || nombre.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase)) {
                    EjecutarTexto(pars);
                }
                else if (nombre.Contains("sp_procedure_params_100_managed", StringComparison.OrdinalIgnoreCase)) {
                    DerivarParametros(Nombre((string)pars.First(p => p.Nombre == "@procedure_name").Valor));
                }
                else {
                    salidas = LlamarFuncion(Nombre(nombre), pars);
                }
                // The return status is always 0, because no function result is mapped to the
                // procedure's RETURN value, so a @RETURN_VALUE parameter reads 0.
                w.Write((byte)0x79);
                w.Write(0);
                for (int i = 0; i < pars.Count; i++) {
                    if ((pars[i].Estado & 0x01) == 0) continue;
                    object valor;
                    // An output parameter missing from the function's row, or any output when the
                    // call was not a function with OUT arguments, gets back the value the client
                    // sent.
                    if (salidas == null || !salidas.TryGetValue(pars[i].Nombre.TrimStart('@'), out valor)) valor = pars[i].Valor;
                    w.Write((byte)0xAC); w.Write((ushort)i); BVar(pars[i].Nombre); w.Write((byte)1); w.Write(0); w.Write((ushort)0);
                    pars[i].Tipo.Escribir(w);
                    pars[i].Tipo.EscribirValor(w, valor);
                }
                Done(0xFE, 0, 0, 0);
            }, 0xFE);
        }

        /// <summary>sp_executesql: @stmt, the declarations, then the values, named as in the text (@name).</summary>
        void EjecutarTexto(List<Parametro> pars) {
            NpgsqlCommand cmd = new NpgsqlCommand((string)pars[0].Valor, pg, tx);
            foreach (Parametro p in pars.Skip(2)) cmd.Parameters.AddWithValue(p.Nombre.TrimStart('@'), p.Valor);
            Ejecutar(cmd, 0xFF);
        }

        /// <summary>"[db].[dbo].[Nombre]" gives "nombre": the name PostgreSQL keeps for an unquoted function.</summary>
        static string Nombre(string procedimiento) {
            return procedimiento.Split(';')[0].Split('.').Last().Trim('[', ']', '"', ' ').ToLowerInvariant();
        }

        static string Cita(string identificador) {
            return "\"" + identificador.Replace("\"", "\"\"") + "\"";
        }

        static string Modo(Funcion f, int k) {
            return k < f.Modos.Length ? f.Modos[k] : "i";
        }

        /// <summary>The visible functions of that name, from pg_proc: argument names, modes and types.</summary>
        List<Funcion> Funciones(string nombre) {
            List<Funcion> lista = new List<Funcion>();
            using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT proname, coalesce(proargnames, '{}'), coalesce(proargmodes::text[], '{}'), " +
                "array(SELECT format_type(t, NULL) FROM unnest(coalesce(proallargtypes, proargtypes::oid[])) WITH ORDINALITY u(t, i) ORDER BY i), " +
                "proretset, format_type(prorettype, NULL) FROM pg_proc WHERE proname = $1 AND pg_function_is_visible(oid) ORDER BY oid", pg, tx)) {
                cmd.Parameters.AddWithValue(nombre);
                using (NpgsqlDataReader r = cmd.ExecuteReader()) {
                    while (r.Read()) {
                        lista.Add(new Funcion {
                            Nombre = r.GetString(0), Argumentos = (string[])r[1], Modos = (string[])r[2], Tipos = (string[])r[3],
                            Conjunto = r.GetBoolean(4), Retorno = r.GetString(5)
                        });
                    }
                }
            }
            return lista;
        }

        /// <summary>
        /// A stored procedure becomes SELECT * FROM nombre(arg => $n::type, ...). Output values come
        /// from the one row of a function with OUT/INOUT arguments; any other function sends its rows
        /// as a result set, and one returning refcursors sends each cursor as a result set.
        /// </summary>
        Dictionary<string, object> LlamarFuncion(string nombre, List<Parametro> pars) {
            // Parameters sent with the default-value flag are left out, so the function's own
            // default applies.
            List<Parametro> enviados = pars.Where(p => (p.Estado & 0x02) == 0).ToList();
            List<Funcion> funciones = Funciones(nombre);
            // PostgreSQL allows overloads and SQL Server does not. The chosen function is the one
            // whose argument names cover every parameter sent and that has the fewest arguments;
            // failing that, it is the first by oid.
            Funcion f = funciones.Where(x => enviados.All(p => x.Argumentos.Contains(p.Nombre.TrimStart('@'), StringComparer.OrdinalIgnoreCase)))
                .OrderBy(x => x.Tipos.Length).FirstOrDefault() ?? funciones.FirstOrDefault();
            NpgsqlCommand cmd = new NpgsqlCommand { Connection = pg };
            List<string> argumentos = new List<string>();
            foreach (Parametro p in enviados) {
                string n = p.Nombre.TrimStart('@');
                int k = f == null ? -1 : Array.FindIndex(f.Argumentos, a => a.Equals(n, StringComparison.OrdinalIgnoreCase));
                // Pure OUT and TABLE arguments are not passed in a PostgreSQL call, so they are
                // skipped here, while INOUT arguments are passed.
                if (k >= 0 && (Modo(f, k) == "o" || Modo(f, k) == "t")) continue;
                cmd.Parameters.Add(new NpgsqlParameter { Value = p.Valor });
                // Each value is cast to the argument's declared type. The type "character" becomes
                // bpchar, since ::character would cut the value to one character.
                argumentos.Add(Cita(k >= 0 ? f.Argumentos[k] : n) + " => $" + cmd.Parameters.Count + (k < 0 ? "" : f.Tipos[k] == "character" ? "::bpchar" : "::" + f.Tipos[k]));
            }
            cmd.CommandText = "SELECT * FROM " + Cita(f?.Nombre ?? nombre) + "(" + string.Join(", ", argumentos) + ")";
            // A function returning refcursors needs a transaction for its cursors to live until
            // the FETCH. Without a client transaction, a local one is opened here and committed
            // after the fetches.
            using (NpgsqlTransaction local = f?.Retorno == "refcursor" && tx == null ? pg.BeginTransaction() : null) {
                cmd.Transaction = tx ?? local;
                if (f != null && !f.Conjunto && f.Modos.Any(m => m == "o" || m == "b")) {
                    Dictionary<string, object> salidas = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    using (cmd)
                    using (NpgsqlDataReader r = cmd.ExecuteReader()) {
                        if (r.Read()) for (int i = 0; i < r.FieldCount; i++) salidas[r.GetName(i)] = r.GetValue(i);
                    }
                    return salidas;
                }
                if (f?.Retorno == "void") {
                    using (cmd) cmd.ExecuteNonQuery();
                }
                else if (local != null || f?.Retorno == "refcursor") {
                    List<string> cursores = new List<string>();
                    using (cmd)
                    using (NpgsqlDataReader r = cmd.ExecuteReader()) {
                        while (r.Read()) cursores.Add(r.GetString(0));
                    }
                    foreach (string c in cursores) Ejecutar(new NpgsqlCommand("FETCH ALL FROM " + Cita(c), pg, cmd.Transaction), 0xFF);
                    local?.Commit();
                }
                else {
                    Ejecutar(cmd, 0xFF);
                }
            }
            return null;
        }

        /// <summary>
        /// What SqlCommandBuilder.DeriveParameters asks (sys.sp_procedure_params_100_managed), answered
        /// from pg_proc: the return value, then each argument with its direction and SqlDbType.
        /// </summary>
        void DerivarParametros(string nombre) {
            Funcion f = Funciones(nombre).FirstOrDefault();
            string[] columnas = { "PARAMETER_NAME", "PARAMETER_TYPE", "MANAGED_DATA_TYPE", "CHARACTER_MAXIMUM_LENGTH", "NUMERIC_PRECISION", "NUMERIC_SCALE",
                "TYPE_CATALOG_NAME", "TYPE_SCHEMA_NAME", "TYPE_NAME", "XML_CATALOGNAME", "XML_SCHEMANAME", "XML_SCHEMACOLLECTIONNAME", "SS_DATETIME_PRECISION" };
            TipoTds texto = new TipoTds(TipoTds.NVARCHAR, 512), corto = new TipoTds(TipoTds.INTN, 2), entero = new TipoTds(TipoTds.INTN, 4);
            TipoTds[] tipos = { texto, corto, corto, entero, corto, corto, texto, texto, texto, texto, texto, texto, entero };
            List<object[]> filas = new List<object[]>();
            if (f != null) {
                // The return value is always declared as int, whatever the function returns.
                filas.Add(new object[] { "@RETURN_VALUE", (short)4, (short)8, null, (short)10, (short)0, null, null, "int", null, null, null, null });
                for (int k = 0; k < f.Tipos.Length; k++) {
                    string modo = Modo(f, k);
                    if (modo == "t") continue;
                    short tipo = TiposSql.TryGetValue(f.Tipos[k], out short t) ? t : (short)12;
                    // CHARACTER_MAXIMUM_LENGTH is sent as 0 for NVarChar and VarBinary, and
                    // decimal precision as 38, rather than the declared sizes.
                    filas.Add(new object[] { "@" + (k < f.Argumentos.Length ? f.Argumentos[k] : ""), (short)(modo == "b" ? 2 : modo == "o" ? 3 : 1), tipo,
                        tipo == 12 || tipo == 21 ? (object)0 : null, tipo == 5 ? (object)(short)38 : null, (short)0, null, null, f.Tipos[k], null, null, null,
                        tipo == 32 ? (object)7 : null });
                }
            }
            EnviarTabla(columnas, tipos, filas, 0xFF);
        }

        /// <summary>SqlDbType of each PostgreSQL argument type; any other type is NVarChar.</summary>
        static readonly Dictionary<string, short> TiposSql = new Dictionary<string, short> {
            { "smallint", 16 }, { "integer", 8 }, { "bigint", 0 }, { "boolean", 2 }, { "double precision", 6 }, { "real", 13 }, { "numeric", 5 },
            { "money", 9 }, { "timestamp without time zone", 4 }, { "timestamp with time zone", 4 }, { "date", 31 }, { "time without time zone", 32 },
            { "bytea", 21 }, { "xml", 25 }, { "uuid", 14 }
        };

        /// <summary>Transaction manager requests: begin, commit, rollback (to a savepoint) and save.</summary>
        void Transaccion(BinaryReader r) {
            int tipo = r.ReadUInt16();
            try {
                if (tipo == 5) {
                    Comenzar(r.ReadByte());
                }
                else if (tipo == 7 || tipo == 8) {
                    string nombre = TipoTds.Texto(r, r.ReadByte() / 2);
                    byte banderas = r.ReadByte();
                    if (tx == null) throw new InvalidOperationException("No hay una transaccion abierta.");
                    if (tipo == 8 && nombre != "") {
                        tx.Rollback(nombre);
                    }
                    else {
                        if (tipo == 7) tx.Commit(); else tx.Rollback();
                        tx.Dispose();
                        tx = null;
                        Ambiente((byte)(tipo == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(folioTx));
                        if ((banderas & 0x01) != 0) Comenzar(r.ReadByte());
                    }
                }
                else if (tipo == 9) {
                    tx.Save(TipoTds.Texto(r, r.ReadByte() / 2));
                }
                Done(0xFD, 0, 0, 0);
            }
            catch (Exception ex) {
                Error(ex);
                Done(0xFD, 0x02, 0, 0);
            }
        }

        void Comenzar(byte nivel) {
            tx = pg.BeginTransaction(nivel == 1 ? IsolationLevel.ReadUncommitted : nivel == 3 ? IsolationLevel.RepeatableRead
                : nivel == 4 ? IsolationLevel.Serializable : nivel == 5 ? IsolationLevel.Snapshot : IsolationLevel.ReadCommitted);
            Ambiente(8, BitConverter.GetBytes(++folioTx), new byte[0]);
        }

        #endregion
    }
}
