// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase (see Database.cs):
// the SQL Server flavour, on System.Data.SqlClient.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString)
        {
        }

        protected override DbConnection CreateConnection()
        {
            return new SqlConnection();
        }

        protected override DbCommand CreateCommand(string commandText, CommandType commandType)
        {
            return new SqlCommand(commandText) { CommandType = commandType };
        }

        protected override DbDataAdapter CreateDataAdapter()
        {
            return new SqlDataAdapter();
        }

        public void AddParameter(DbCommand command, string name, SqlDbType dbType, ParameterDirection direction, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            // The name is used as given. Enterprise Library's SqlDatabase adds a leading @ when it
            // is missing, and this stub does not.
            SqlParameter parameter = new SqlParameter(name, dbType);
            parameter.Direction = direction;
            parameter.SourceColumn = sourceColumn;
            parameter.SourceVersion = sourceVersion;
            parameter.IsNullable = true;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Asks the server for the procedure's parameters (return value included) on a connection
        /// of its own, and adds them to the command.
        /// </summary>
        public void DiscoverParameters(DbCommand command)
        {
            using (SqlConnection connection = (SqlConnection)OpenConnection())
            using (SqlCommand discovery = new SqlCommand(command.CommandText, connection) { CommandType = command.CommandType })
            {
                SqlCommandBuilder.DeriveParameters(discovery);
                foreach (SqlParameter parameter in discovery.Parameters)
                {
                    command.Parameters.Add((SqlParameter)((ICloneable)parameter).Clone());
                }
            }
        }
    }
}
