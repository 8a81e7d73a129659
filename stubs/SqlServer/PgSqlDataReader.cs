// Stands in for SqlDataReader: reads Npgsql results leniently, the way code written for SQL Server
// expects them (GetInt32 on a bigint COUNT, GetBoolean on a smallint bit column, GetDouble on numeric...).
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;

namespace SqlServer
{
    public class PgSqlDataReader : DbDataReader
    {
        readonly NpgsqlDataReader inner;
        readonly NpgsqlCommand command;
        readonly PgSqlCommand owner;
        readonly PgSqlConnection connection;
        bool closed;

        internal PgSqlDataReader(NpgsqlDataReader inner, NpgsqlCommand command, PgSqlCommand owner)
        {
            this.inner = inner;
            this.command = command;
            this.owner = owner;
            connection = (PgSqlConnection)owner.Connection;
            connection.OpenReaders++;
        }

        static readonly IFormatProvider Invariant = CultureInfo.InvariantCulture;
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this, false); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override object GetValue(int ordinal) { return inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return inner.GetValues(values); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }

        public override bool GetBoolean(int ordinal)
        {
            object value = GetValue(ordinal);
            var text = value as string;
            return text != null ? text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) : Convert.ToBoolean(value, Invariant);
        }

        public override byte GetByte(int ordinal) { return Convert.ToByte(Integral(ordinal), Invariant); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(Integral(ordinal), Invariant); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(Integral(ordinal), Invariant); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(Integral(ordinal), Invariant); }
        /// <summary>A fraction read as an integer is cut, as SQL Server's AVG of an int column is.</summary>
        object Integral(int ordinal)
        {
            object value = GetValue(ordinal);
            return value is decimal || value is double || value is float ? Math.Truncate(Convert.ToDecimal(value)) : value;
        }

        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal), Invariant); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal), Invariant); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal), Invariant); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal), Invariant); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), Invariant); }
        public override char GetChar(int ordinal) { return GetString(ordinal)[0]; }

        public override Guid GetGuid(int ordinal)
        {
            object value = GetValue(ordinal);
            return value is Guid ? (Guid)value : value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
        }

        public override void Close()
        {
            inner.Close();
            if (closed) return;
            closed = true;
            connection.OpenReaders--;
            owner.Release(command);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
