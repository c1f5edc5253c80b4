// Part of the stand-in for SQL Server (see Programa.cs): the TDS data types. Reads the type info and
// values of SqlClient's RPC parameters and writes the column metadata, rows and output values back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>
    /// TYPE_INFO of one TDS value: type id, maximum length in bytes, precision, scale and collation.
    /// </summary>
    public class TipoTds
    {
        public const byte INTN = 0x26, BITN = 0x68, FLTN = 0x6D, MONEYN = 0x6E, DATETIMN = 0x6F, DECIMALN = 0x6A, NUMERICN = 0x6C,
            GUID = 0x24, DATEN = 0x28, TIMEN = 0x29, DATETIME2N = 0x2A, DATETIMEOFFSETN = 0x2B, BIGVARBIN = 0xA5, BIGVARCHR = 0xA7,
            BIGBINARY = 0xAD, BIGCHAR = 0xAF, NVARCHAR = 0xE7, NCHAR = 0xEF, XML = 0xF1, TEXT = 0x23, NTEXT = 0x63, IMAGE = 0x22;

        /// <summary>SQL_Latin1_General_CP1_CI_AS: the server's collation, so varchar data is code page 1252.</summary>
        public static readonly byte[] Colacion1252 = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static readonly Encoding Ansi = CodePagesEncodingProvider.Instance.GetEncoding(1252);
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        static readonly CultureInfo Ci = CultureInfo.InvariantCulture;

        public byte Id, Precision, Escala;
        public int Largo;
        public byte[] Colacion = Colacion1252;

        public TipoTds(byte id, int largo = 0, byte precision = 0, byte escala = 0) {
            Id = id; Largo = largo; Precision = precision; Escala = escala;
        }

        bool EsCorto { get { return Id == BIGVARBIN || Id == BIGVARCHR || Id == BIGBINARY || Id == BIGCHAR || Id == NVARCHAR || Id == NCHAR; } }
        bool EsLargo { get { return Id == TEXT || Id == NTEXT || Id == IMAGE; } }
        bool EsCaracter { get { return Id == BIGVARCHR || Id == BIGCHAR || Id == NVARCHAR || Id == NCHAR || Id == TEXT || Id == NTEXT; } }
        bool EsUnicode { get { return Id == NVARCHAR || Id == NCHAR || Id == NTEXT || Id == XML; } }
        bool EsPlp { get { return Id == XML || (EsCorto && Largo == 0xFFFF); } }

        #region Lectura

        public static string Texto(BinaryReader r, int caracteres) {
            return Encoding.Unicode.GetString(r.ReadBytes(caracteres * 2));
        }

        public static TipoTds Leer(BinaryReader r) {
            TipoTds t = new TipoTds(r.ReadByte());
            switch (t.Id) {
                case DATEN: break;
                case TIMEN: case DATETIME2N: case DATETIMEOFFSETN: t.Escala = r.ReadByte(); break;
                case DECIMALN: case NUMERICN: t.Largo = r.ReadByte(); t.Precision = r.ReadByte(); t.Escala = r.ReadByte(); break;
                case XML:
                    // Typed XML gives a database, schema and collection name here; this stub reads
                    // and drops them, while SQL Server keeps the schema with the parameter.
                    if (r.ReadByte() != 0) { Texto(r, r.ReadByte()); Texto(r, r.ReadByte()); Texto(r, r.ReadUInt16()); }
                    break;
                default:
                    t.Largo = t.EsCorto ? r.ReadUInt16() : t.EsLargo ? r.ReadInt32() : r.ReadByte();
                    if (t.EsCaracter) t.Colacion = r.ReadBytes(5);
                    break;
            }
            return t;
        }

        /// <summary>Reads one value as the CLR value Npgsql sends for it (DBNull for NULL).</summary>
        public object LeerValor(BinaryReader r) {
            byte[] b;
            if (EsPlp) {
                if (r.ReadUInt64() == ulong.MaxValue) return DBNull.Value;
                MemoryStream ms = new MemoryStream();
                for (int n; (n = r.ReadInt32()) > 0;) ms.Write(r.ReadBytes(n));
                b = ms.ToArray();
            }
            else {
                int n = EsCorto ? r.ReadUInt16() : EsLargo ? r.ReadInt32() : r.ReadByte();
                if (EsCorto ? n == 0xFFFF : EsLargo ? n == -1 : n == 0) return DBNull.Value;
                b = r.ReadBytes(n);
            }
            switch (Id) {
                case INTN: return b.Length == 1 ? (short)b[0] : b.Length == 2 ? BitConverter.ToInt16(b) : b.Length == 4 ? BitConverter.ToInt32(b) : (object)BitConverter.ToInt64(b);
                case BITN: return b[0] != 0;
                case FLTN: return b.Length == 4 ? BitConverter.ToSingle(b) : (object)BitConverter.ToDouble(b);
                case MONEYN: return (b.Length == 4 ? BitConverter.ToInt32(b) : (long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
                case DATETIMN:
                    return b.Length == 4 ? Base1900.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : Base1900.AddDays(BitConverter.ToInt32(b)).AddMilliseconds(Math.Floor(BitConverter.ToUInt32(b, 4) / 0.3 + 0.5));
                case DECIMALN: case NUMERICN: {
                        byte[] e = new byte[16];
                        Array.Copy(b, 1, e, 0, b.Length - 1);
                        return new decimal(BitConverter.ToInt32(e, 0), BitConverter.ToInt32(e, 4), BitConverter.ToInt32(e, 8), b[0] == 0, Escala);
                    }
                case GUID: return new Guid(b);
                case DATEN: return Fecha(b, 0);
                case TIMEN: return new TimeSpan(Hora(b, b.Length));
                case DATETIME2N: return Fecha(b, b.Length - 3).AddTicks(Hora(b, b.Length - 3));
                // The two trailing bytes (offset in minutes) are ignored, so the offset is lost;
                // the date and time before them are already UTC in TDS.
                case DATETIMEOFFSETN: return DateTime.SpecifyKind(Fecha(b, b.Length - 5).AddTicks(Hora(b, b.Length - 5)), DateTimeKind.Utc);
            }
            if (EsUnicode) return Encoding.Unicode.GetString(b).TrimStart('\uFEFF');
            return EsCaracter ? Ansi.GetString(b) : b;
        }

        static DateTime Fecha(byte[] b, int pos) {
            return DateTime.MinValue.AddDays(b[pos] | b[pos + 1] << 8 | b[pos + 2] << 16);
        }

        long Hora(byte[] b, int largo) {
            long v = 0;
            for (int i = largo - 1; i >= 0; i--) v = v << 8 | b[i];
            return v * (long)Math.Pow(10, 7 - Escala);
        }

        #endregion

        #region Escritura

        public void Escribir(BinaryWriter w) {
            w.Write(Id);
            switch (Id) {
                case DATEN: break;
                case TIMEN: case DATETIME2N: case DATETIMEOFFSETN: w.Write(Escala); break;
                case DECIMALN: case NUMERICN: w.Write((byte)Largo); w.Write(Precision); w.Write(Escala); break;
                // The schema-present byte is always 0 here, so no column is reported as typed XML.
                case XML: w.Write((byte)0); break;
                default:
                    if (EsCorto) w.Write((ushort)Largo); else if (EsLargo) w.Write(Largo); else w.Write((byte)Largo);
                    if (EsCaracter) w.Write(Colacion);
                    break;
            }
        }

        public void EscribirValor(BinaryWriter w, object v) {
            bool nulo = v == null || v is DBNull;
            if (EsPlp) {
                if (nulo) { w.Write(ulong.MaxValue); return; }
                byte[] b = Bytes(v);
                w.Write((ulong)b.Length);
                if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                w.Write(0);
            }
            else if (EsCorto || EsLargo) {
                byte[] b = nulo ? null : Bytes(v);
                if (EsCorto) w.Write((ushort)(nulo ? 0xFFFF : b.Length)); else w.Write(nulo ? -1 : b.Length);
                if (!nulo) w.Write(b);
            }
            else if (nulo) {
                w.Write((byte)0);
            }
            else {
                byte[] b = Bytes(v);
                w.Write((byte)b.Length);
                w.Write(b);
            }
        }

        byte[] Bytes(object v) {
            switch (Id) {
                case INTN:
                    return Largo == 1 ? new[] { Convert.ToByte(v, Ci) } : Largo == 2 ? BitConverter.GetBytes(Convert.ToInt16(v, Ci))
                        : Largo == 4 ? BitConverter.GetBytes(Convert.ToInt32(v, Ci)) : BitConverter.GetBytes(Convert.ToInt64(v, Ci));
                case BITN: return new[] { (byte)(Convert.ToBoolean(v, Ci) ? 1 : 0) };
                case FLTN: return Largo == 4 ? BitConverter.GetBytes(Convert.ToSingle(v, Ci)) : BitConverter.GetBytes(Convert.ToDouble(v, Ci));
                case MONEYN: {
                        long m = (long)Math.Round(Convert.ToDecimal(v, Ci) * 10000);
                        return Largo == 4 ? BitConverter.GetBytes((int)m) : BitConverter.GetBytes((int)(m >> 32)).Concat(BitConverter.GetBytes((uint)m)).ToArray();
                    }
                case DATETIMN: {
                        DateTime f = AFecha(v);
                        int dias = (int)Math.Floor((f - Base1900).TotalDays);
                        TimeSpan resto = f - Base1900.AddDays(dias);
                        return Largo == 4 ? BitConverter.GetBytes((ushort)dias).Concat(BitConverter.GetBytes((ushort)Math.Round(resto.TotalMinutes))).ToArray()
                            : BitConverter.GetBytes(dias).Concat(BitConverter.GetBytes((uint)Math.Round(resto.Ticks * 300.0 / TimeSpan.TicksPerSecond))).ToArray();
                    }
                case DECIMALN: case NUMERICN: {
                        decimal d = Convert.ToDecimal(v, Ci);
                        byte[] m = BigInteger.Parse(Math.Abs(d).ToString("F" + Escala, Ci).Replace(".", "")).ToByteArray(), b = new byte[Largo];
                        b[0] = (byte)(d < 0 ? 0 : 1);
                        Array.Copy(m, 0, b, 1, Math.Min(m.Length, Largo - 1));
                        return b;
                    }
                case GUID: return (v is Guid g ? g : Guid.Parse(v.ToString())).ToByteArray();
                case DATEN: return Dias(AFecha(v));
                case TIMEN: return HoraBytes(v is TimeSpan t ? t.Ticks : v is TimeOnly h ? h.Ticks : AFecha(v).TimeOfDay.Ticks);
                case DATETIME2N: return HoraBytes(AFecha(v).TimeOfDay.Ticks).Concat(Dias(AFecha(v))).ToArray();
            }
            if (EsUnicode) return Encoding.Unicode.GetBytes(ATexto(v));
            return EsCaracter ? Ansi.GetBytes(ATexto(v)) : v as byte[] ?? Encoding.UTF8.GetBytes(ATexto(v));
        }

        static string ATexto(object v) {
            return v is DateTime f ? f.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", Ci) : Convert.ToString(v, Ci);
        }

        static DateTime AFecha(object v) {
            if (v is DateOnly o) return o.ToDateTime(TimeOnly.MinValue);
            DateTime f = v is DateTimeOffset x ? x.UtcDateTime : Convert.ToDateTime(v, Ci);
            return f.Kind == DateTimeKind.Utc ? f.ToLocalTime() : f;
        }

        static byte[] Dias(DateTime f) {
            return BitConverter.GetBytes((f.Date - DateTime.MinValue).Days).Take(3).ToArray();
        }

        byte[] HoraBytes(long ticks) {
            return BitConverter.GetBytes(ticks / (long)Math.Pow(10, 7 - Escala)).Take(Escala <= 2 ? 3 : Escala <= 4 ? 4 : 5).ToArray();
        }

        #endregion

        /// <summary>
        /// The TDS type of a result column, from the CLR type Npgsql gives and the PostgreSQL type
        /// name; the values of the column choose the scale of decimals and whether text needs (max).
        /// </summary>
        public static TipoTds ParaColumna(Type clr, string tipoPg, IEnumerable<object> valores) {
            switch (tipoPg) {
                case "xml": return new TipoTds(XML);
                case "money": return new TipoTds(MONEYN, 8);
                case "date": return new TipoTds(DATEN);
                case "time without time zone": return new TipoTds(TIMEN, 0, 0, 7);
            }
            switch (Type.GetTypeCode(clr)) {
                case TypeCode.Boolean: return new TipoTds(BITN, 1);
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: return new TipoTds(INTN, 2);
                case TypeCode.Int32: case TypeCode.UInt16: return new TipoTds(INTN, 4);
                case TypeCode.Int64: case TypeCode.UInt32: return new TipoTds(INTN, 8);
                case TypeCode.Single: return new TipoTds(FLTN, 4);
                case TypeCode.Double: return new TipoTds(FLTN, 8);
                case TypeCode.DateTime: return new TipoTds(DATETIME2N, 0, 0, 7);
                case TypeCode.Decimal:
                    return new TipoTds(DECIMALN, 17, 38, (byte)valores.OfType<decimal>().Select(d => decimal.GetBits(d)[3] >> 16 & 0xFF).DefaultIfEmpty(0).Max());
            }
            if (clr == typeof(Guid)) return new TipoTds(GUID, 16);
            if (clr == typeof(byte[])) return new TipoTds(BIGVARBIN, valores.OfType<byte[]>().All(b => b.Length <= 8000) ? 8000 : 0xFFFF);
            return new TipoTds(NVARCHAR, valores.All(x => x is DBNull || ATexto(x).Length <= 4000) ? 8000 : 0xFFFF);
        }
    }
}
