// Stand-in for SQL Server: a small TDS server for System.Data.SqlClient that hands everything on to
// PostgreSQL through Npgsql. It keeps no data and answers nothing of its own beyond what the protocol
// needs: SQL batches go to PostgreSQL as they are, stored procedures are called as PostgreSQL functions
// of the same name, transactions are PostgreSQL transactions.
// Use: SqlServerStandIn <port> "<Npgsql connection string>"   (listens on 127.0.0.1 only)
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Programa
    {
        public static int Main(string[] args) {
            if (args.Length != 2) {
                Console.Error.WriteLine("Uso: SqlServerStandIn <puerto> \"<cadena de conexion de PostgreSQL>\"");
                return 1;
            }
            TcpListener escucha = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            escucha.Start();
            Console.WriteLine("SQL Server (sobre PostgreSQL) escuchando en 127.0.0.1:" + args[0]);
            while (true) {
                TcpClient cliente = escucha.AcceptTcpClient();
                cliente.NoDelay = true;
                new Thread(new Sesion(cliente, args[1]).Atender) { IsBackground = true }.Start();
            }
        }
    }
}
