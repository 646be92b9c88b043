// Stand-in for the Oracle managed client (Oracle.ManagedDataAccess.Client): only the members the
// project calls. Every call is handed on to Npgsql, so a PostgreSQL server stands in for Oracle.
// "Data Source=host:port/database" becomes Npgsql's Host, Port and Database.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Inner;

        public OracleConnection()
        {
            Inner = new NpgsqlConnection();
        }

        readonly string asGiven;

        public OracleConnection(string connectionString)
        {
            Inner = new NpgsqlConnection(ToNpgsql(connectionString, true));
            asGiven = ToNpgsql(connectionString, false);
        }

        /// <summary>An unquoted login is tried first as PostgreSQL folds names (lower case), then as written: Oracle matches it whatever its case.</summary>
        public void Open()
        {
            try { Inner.Open(); }
            catch (PostgresException e) when (e.SqlState.StartsWith("28") && asGiven != Inner.ConnectionString)
            {
                Inner.ConnectionString = asGiven;
                Inner.Open();
            }
        }

        public void Close() { Inner.Close(); }

        public OracleCommand CreateCommand() { return new OracleCommand("", this); }

        public void Dispose() { Inner.Dispose(); }

        static string ToNpgsql(string connectionString, bool fold)
        {
            var oracle = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var npgsql = new NpgsqlConnectionStringBuilder();
            // "datasource" is the same key spelt without its space; Oracle's own tuning keys are set aside.
            string source = Convert.ToString(oracle.ContainsKey("Data Source") ? oracle["Data Source"] : oracle["datasource"]);
            string[] hostAndDb = source.Split('/');
            string[] hostAndPort = hostAndDb[0].Split(':');
            npgsql.Host = hostAndPort[0];
            if (hostAndPort.Length > 1)
                npgsql.Port = int.Parse(hostAndPort[1]);
            if (hostAndDb.Length > 1)
                npgsql.Database = hostAndDb[1];
            string user = Convert.ToString(oracle["User Id"]);
            npgsql.Username = user.StartsWith("\"") ? user.Trim('"') : fold ? user.ToLowerInvariant() : user;
            npgsql.Password = Convert.ToString(oracle["Password"]);
            // Under Mono the site's connections were seen enlisting in an ambient transaction that nothing
            // ends, and staying open in it; the project uses no ambient transaction, so none is joined.
            npgsql.Enlist = false;
            // Npgsql sends what outgrows its first write buffer asynchronously, and under Mono that send was seen to stall until the command
            // timed out (the server waiting on the client) for a command of many statements, such as a code change's update of every client-code
            // table: one buffer holds such a command whole.
            npgsql.WriteBufferSize = 131072;
            return npgsql.ConnectionString;
        }
    }

    public class OracleParameter
    {
        internal readonly NpgsqlParameter Inner;

        public OracleParameter()
        {
            Inner = new NpgsqlParameter();
        }

        public OracleParameter(string parameterName, object value)
        {
            Inner = new NpgsqlParameter(parameterName.TrimStart(':'), value ?? DBNull.Value);
        }

        public string ParameterName
        {
            get { return Inner.ParameterName; }
            set { Inner.ParameterName = value.TrimStart(':'); }
        }

        public object Value
        {
            get { return Inner.Value; }
            set { Inner.Value = value ?? DBNull.Value; }
        }

        public OracleDbType OracleDbType
        {
            set
            {
                Inner.NpgsqlDbType = value == OracleDbType.Blob ? NpgsqlTypes.NpgsqlDbType.Bytea : value == OracleDbType.Double ? NpgsqlTypes.NpgsqlDbType.Double
                    : value == OracleDbType.Char ? NpgsqlTypes.NpgsqlDbType.Char : NpgsqlTypes.NpgsqlDbType.Varchar;
            }
        }
    }

    public enum OracleDbType
    {
        Blob,
        Char,
        Double,
        Varchar2
    }

    /// <summary>An error the Oracle server reports, with its ORA- number.</summary>
    public class OracleException : DbException
    {
        public OracleException(string message, int number) : base(message, number)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }

    public class OracleParameterCollection
    {
        readonly NpgsqlParameterCollection inner;

        internal OracleParameterCollection(NpgsqlParameterCollection inner) { this.inner = inner; }

        public OracleParameter Add(OracleParameter parameter)
        {
            inner.Add(parameter.Inner);
            return parameter;
        }
    }

    public class OracleCommand : IDisposable
    {
        internal readonly NpgsqlCommand Inner;

        public OracleCommand(string commandText, OracleConnection connection)
        {
            Inner = new NpgsqlCommand(commandText, connection.Inner);
            Parameters = new OracleParameterCollection(Inner.Parameters);
        }

        public OracleParameterCollection Parameters { get; private set; }

        public bool BindByName { get; set; }

        public string CommandText
        {
            get { return Inner.CommandText; }
            set { Inner.CommandText = value; }
        }

        public int ExecuteNonQuery() { return Inner.ExecuteNonQuery(); }

        public object ExecuteScalar() { return Inner.ExecuteScalar(); }

        public OracleDataReader ExecuteReader() { return new OracleDataReader(Inner.ExecuteReader()); }

        public void Dispose() { Inner.Dispose(); }
    }

    public class OracleDataReader : IDisposable
    {
        readonly NpgsqlDataReader inner;

        internal OracleDataReader(NpgsqlDataReader inner) { this.inner = inner; }

        public bool Read() { return inner.Read(); }

        public object this[int ordinal] { get { return inner[ordinal]; } }

        public void Close() { inner.Close(); }

        public void Dispose() { inner.Dispose(); }
    }

    public class OracleDataAdapter : IDisposable
    {
        readonly NpgsqlDataAdapter inner;

        public OracleDataAdapter(OracleCommand command)
        {
            inner = new NpgsqlDataAdapter(command.Inner);
        }

        public OracleDataAdapter(string selectCommandText, string connectionString) : this(new OracleCommand(selectCommandText, new OracleConnection(connectionString)))
        {
        }

        public int Fill(DataTable table) { return inner.Fill(table); }

        public int Fill(DataSet dataSet) { return inner.Fill(dataSet); }

        public void Dispose() { inner.Dispose(); }
    }
}
