// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data (Enterprise Library Data Access Block),
// which no package registry serves. Only the members that Delta_bussines (PerConfig) and
// DeltaGeneradorEntidad (Conexion_BD.cs) call; the work is handed on to ADO.NET. Without a
// transaction each call opens its own connection from the connection string and closes it (a
// reader closes it when it is closed); with one, the call runs on the transaction's connection.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;

        protected Database(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentException("The connection string is empty.", "connectionString");
            this.connectionString = connectionString;
        }

        protected string ConnectionString
        {
            get { return connectionString; }
        }

        protected abstract DbConnection CreateConnection();

        protected abstract DbCommand CreateCommand(string commandText, CommandType commandType);

        protected abstract DbDataAdapter CreateDataAdapter();

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return CreateCommand(storedProcedureName, CommandType.StoredProcedure);
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return CreateCommand(query, CommandType.Text);
        }

        public void SetParameterValue(DbCommand command, string parameterName, object value)
        {
            // The name is looked up exactly as given. Enterprise Library's SqlDatabase puts a
            // leading @ on a name that lacks one before the lookup, and this stub does not, so
            // callers must pass the full "@name".
            command.Parameters[parameterName].Value = value ?? DBNull.Value;
        }

        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = OpenConnection();
            try
            {
                command.Connection = connection;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Close();
                throw;
            }
        }

        public IDataReader ExecuteReader(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteReader();
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            using (DbConnection connection = OpenConnection())
            {
                command.Connection = connection;
                return Fill(command);
            }
        }

        public DataSet ExecuteDataSet(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return Fill(command);
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (DbConnection connection = OpenConnection())
            {
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }

        public int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            PrepareCommand(command, transaction);
            return command.ExecuteNonQuery();
        }

        protected DbConnection OpenConnection()
        {
            DbConnection connection = CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        private static void PrepareCommand(DbCommand command, DbTransaction transaction)
        {
            if (transaction == null)
                throw new ArgumentNullException("transaction");
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
        }

        private DataSet Fill(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            using (DbDataAdapter adapter = CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                adapter.Fill(dataSet);
            }
            return dataSet;
        }
    }
}
