// Stands in for SQL Server's ADO.NET client (System.Data.SqlClient): a provider over Npgsql that runs
// the T-SQL of LINQ to SQL and of the code's own SQL strings on PostgreSQL (see TSqlTranslator).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace SqlServer
{
    /// <summary>
    /// Only connections, commands, parameters and data adapters are made, and the other factory
    /// methods keep DbProviderFactory's default of null, where SqlClientFactory returns its own
    /// command builder and connection string builder.
    /// </summary>
    public sealed class PgSqlClientFactory : DbProviderFactory
    {
        public static readonly PgSqlClientFactory Instance = new PgSqlClientFactory();
        public override DbConnection CreateConnection() { return new PgSqlConnection(); }
        public override DbCommand CreateCommand() { return new PgSqlCommand(); }
        public override DbParameter CreateParameter() { return new PgSqlParameter(); }
        public override DbDataAdapter CreateDataAdapter() { return new PgSqlDataAdapter(); }
    }

    /// <summary>SqlDataSource controls in the markup fill their DataSet through it.</summary>
    public sealed class PgSqlDataAdapter : DbDataAdapter { }

    public class PgSqlConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();
        internal PgSqlDataReader OpenReader;
        string connectionString;

        public PgSqlConnection() { }
        public PgSqlConnection(string connectionString) { ConnectionString = connectionString; }

        /// <summary>OFFICE_DATABASE, when set, names the database in place of the connection string's.
        /// Read back with MultipleActiveResultSets, which the readers allow (so LINQ to SQL does not buffer them itself).</summary>
        public override string ConnectionString
        {
            get { return connectionString == null ? null : connectionString.TrimEnd(';') + ";MultipleActiveResultSets=True"; }
            set
            {
                var plain = new DbConnectionStringBuilder { ConnectionString = value };
                plain.Remove("MultipleActiveResultSets");
                connectionString = plain.ConnectionString;
                var builder = new NpgsqlConnectionStringBuilder(connectionString);
                string database = Environment.GetEnvironmentVariable("OFFICE_DATABASE");
                if (!string.IsNullOrEmpty(database)) builder.Database = database;
                Inner.ConnectionString = builder.ConnectionString;
            }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        // SQL Server 2008 R2, so that LINQ to SQL emits its SQL Server 2008 dialect.
        public override string ServerVersion { get { return "10.50.1600.1"; } }
        public override ConnectionState State { get { return Inner.State; } }
        protected override DbProviderFactory DbProviderFactory { get { return PgSqlClientFactory.Instance; } }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        protected override DbCommand CreateDbCommand() { return new PgSqlCommand { Connection = this }; }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // SqlConnection refuses Chaos, but here Chaos and Unspecified become ReadCommitted,
            // and Snapshot becomes RepeatableRead before the level reaches Npgsql.
            if (isolationLevel == IsolationLevel.Unspecified || isolationLevel == IsolationLevel.Chaos) isolationLevel = IsolationLevel.ReadCommitted;
            if (isolationLevel == IsolationLevel.Snapshot) isolationLevel = IsolationLevel.RepeatableRead;
            if (OpenReader != null) OpenReader.Detach();
            return new PgSqlTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public class PgSqlTransaction : DbTransaction
    {
        readonly PgSqlConnection connection;
        internal readonly NpgsqlTransaction Inner;

        internal PgSqlTransaction(PgSqlConnection connection, NpgsqlTransaction inner) { this.connection = connection; Inner = inner; }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A PostgreSQL error, with the translated SQL that met it.</summary>
    public class PgSqlException : DbException
    {
        /// <summary>
        /// Unlike SqlException it carries no Number, Errors or Class, so code that branches on SQL
        /// Server error numbers finds nothing to test here.
        /// </summary>
        public PgSqlException(string message, Exception inner) : base(message, inner) { }
    }

    public class PgSqlCommand : DbCommand
    {
        readonly PgSqlParameterCollection parameters = new PgSqlParameterCollection();
        PgSqlConnection connection;
        PgSqlTransaction transaction;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (PgSqlConnection)value; } }
        protected override DbTransaction DbTransaction { get { return transaction; } set { transaction = (PgSqlTransaction)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbParameter CreateDbParameter() { return new PgSqlParameter(); }
        /// <summary>
        /// Cancel and Prepare do nothing, where SqlCommand tries to stop a running command and to
        /// prepare it on the server.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }

        NpgsqlCommand Build()
        {
            if (connection.OpenReader != null) connection.OpenReader.Detach();
            string sql = CommandType == CommandType.Text ? TSqlTranslator.Translate(CommandText) : CommandText;
            var command = new NpgsqlCommand(sql, connection.Inner, transaction == null ? null : transaction.Inner)
            {
                CommandType = CommandType,
                CommandTimeout = CommandTimeout
            };
            foreach (PgSqlParameter p in parameters) command.Parameters.Add(p.ToNpgsql());
            return command;
        }

        T Run<T>(Func<NpgsqlCommand, T> run, bool keepCommand = false)
        {
            NpgsqlCommand command = Build();
            bool done = false;
            // Only PostgresException is wrapped, with the translated SQL added to its message; any
            // other exception passes through as Npgsql raised it, where SqlCommand reports server
            // errors as SqlException without the statement.
            try { T result = run(command); done = true; return result; }
            catch (PostgresException e) { throw new PgSqlException(e.Message + Environment.NewLine + command.CommandText, e); }
            finally { if (!done || !keepCommand) command.Dispose(); }
        }

        public override int ExecuteNonQuery() { return Run(c => c.ExecuteNonQuery()); }
        public override object ExecuteScalar() { return Run(c => c.ExecuteScalar()); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Run(c => new PgSqlDataReader(c.ExecuteReader(behavior), c, connection), true);
        }
    }

    public class PgSqlParameter : DbParameter
    {
        SqlDbType sqlDbType = SqlDbType.NVarChar;
        bool hasSqlDbType;

        /// <summary>Set by LINQ to SQL through reflection; chooses the PostgreSQL type sent.</summary>
        public SqlDbType SqlDbType { get { return sqlDbType; } set { sqlDbType = value; hasSqlDbType = true; } }
        /// <summary>
        /// DbType is stored but never sent, and it is not tied to SqlDbType as in SqlParameter,
        /// where setting either changes the other; Size is likewise not passed on.
        /// </summary>
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.String; hasSqlDbType = false; }

        internal NpgsqlParameter ToNpgsql()
        {
            object value = Value ?? DBNull.Value;
            NpgsqlDbType? type = hasSqlDbType ? Map(sqlDbType) : null;
            // A bool always goes as smallint, even over an explicit SqlDbType, where SqlParameter
            // sends bit.
            if (value is bool) type = NpgsqlDbType.Smallint;
            else if (value is char) value = value.ToString();
            else if (value is byte || value is sbyte) type = type ?? NpgsqlDbType.Smallint;
            else if (value is string) type = type ?? NpgsqlDbType.Text;
            if (value != DBNull.Value && type.HasValue)
            {
                switch (type.Value)
                {
                    case NpgsqlDbType.Smallint: value = Convert.ToInt16(value); break;
                    case NpgsqlDbType.Integer: value = Convert.ToInt32(value); break;
                    case NpgsqlDbType.Bigint: value = Convert.ToInt64(value); break;
                    case NpgsqlDbType.Numeric: value = Convert.ToDecimal(value); break;
                    case NpgsqlDbType.Double: value = Convert.ToDouble(value); break;
                    case NpgsqlDbType.Text: value = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture); break;
                }
            }
            var parameter = new NpgsqlParameter(ParameterName, value) { Direction = Direction };
            if (type.HasValue) parameter.NpgsqlDbType = type.Value;
            return parameter;
        }

        static NpgsqlDbType? Map(SqlDbType type)
        {
            switch (type)
            {
                case SqlDbType.BigInt: return NpgsqlDbType.Bigint;
                case SqlDbType.Int: return NpgsqlDbType.Integer;
                case SqlDbType.SmallInt: case SqlDbType.TinyInt: case SqlDbType.Bit: return NpgsqlDbType.Smallint;
                case SqlDbType.Decimal: case SqlDbType.Money: case SqlDbType.SmallMoney: return NpgsqlDbType.Numeric;
                case SqlDbType.Float: return NpgsqlDbType.Double;
                case SqlDbType.Real: return NpgsqlDbType.Real;
                case SqlDbType.DateTime: case SqlDbType.DateTime2: case SqlDbType.SmallDateTime: return NpgsqlDbType.Timestamp;
                case SqlDbType.Date: return NpgsqlDbType.Date;
                case SqlDbType.UniqueIdentifier: return NpgsqlDbType.Uuid;
                case SqlDbType.Binary: case SqlDbType.VarBinary: case SqlDbType.Image: case SqlDbType.Timestamp: return NpgsqlDbType.Bytea;
                case SqlDbType.Char: case SqlDbType.NChar: case SqlDbType.VarChar: case SqlDbType.NVarChar:
                case SqlDbType.Text: case SqlDbType.NText: case SqlDbType.Xml: return NpgsqlDbType.Text;
                default: return null;
            }
        }
    }

    public class PgSqlParameterCollection : DbParameterCollection
    {
        readonly List<PgSqlParameter> items = new List<PgSqlParameter>();

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return items; } }
        public override int Add(object value) { items.Add((PgSqlParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object value in values) Add(value); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as PgSqlParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as PgSqlParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => Same(p.ParameterName, parameterName)); }
        public override void Insert(int index, object value) { items.Insert(index, (PgSqlParameter)value); }
        public override void Remove(object value) { items.Remove(value as PgSqlParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (PgSqlParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (PgSqlParameter)value; }

        static bool Same(string a, string b)
        {
            return string.Equals((a ?? "").TrimStart('@'), (b ?? "").TrimStart('@'), StringComparison.OrdinalIgnoreCase);
        }
    }
}
