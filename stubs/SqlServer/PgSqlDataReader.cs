// Stands in for SqlDataReader: reads Npgsql results leniently, the way code written for SQL Server
// expects them (GetInt32 on a bigint COUNT, GetBoolean on a smallint bit column, GetDouble on numeric...).
// PostgreSQL runs one command at a time on a connection: when another command starts while this reader is
// open, the reader first reads its remaining rows into memory (Detach), as SQL Server with MARS lets both run.
using System;
using System.Collections;
using System.Collections.Generic;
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
        readonly PgSqlConnection connection;
        // Once detached: the columns, the rows still to read and the current row.
        string[] names, typeNames;
        Type[] types;
        Queue<object[]> rest;
        object[] row;
        bool closed;

        internal PgSqlDataReader(NpgsqlDataReader inner, NpgsqlCommand command, PgSqlConnection connection)
        {
            this.inner = inner;
            this.command = command;
            this.connection = connection;
            connection.OpenReader = this;
        }

        bool Detached { get { return rest != null; } }

        internal void Detach()
        {
            int n = inner.FieldCount;
            names = new string[n]; typeNames = new string[n]; types = new Type[n];
            for (int i = 0; i < n; i++) { names[i] = inner.GetName(i); typeNames[i] = inner.GetDataTypeName(i); types[i] = inner.GetFieldType(i); }
            if (row != null) inner.GetValues(row = new object[n]);
            rest = new Queue<object[]>();
            while (inner.Read()) { var values = new object[n]; inner.GetValues(values); rest.Enqueue(values); }
            inner.Close();
            connection.OpenReader = null;
        }

        static readonly IFormatProvider Invariant = CultureInfo.InvariantCulture;
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return Detached ? names.Length : inner.FieldCount; } }
        public override bool HasRows { get { return Detached ? row != null || rest.Count > 0 : inner.HasRows; } }
        public override bool IsClosed { get { return Detached ? closed : inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override bool Read()
        {
            if (Detached) return (row = rest.Count > 0 ? rest.Dequeue() : null) != null;
            row = inner.Read() ? new object[0] : null;
            return row != null;
        }
        /// <summary>
        /// Once detached this is always false, because Detach keeps only the current result and
        /// closes the rest, where SqlDataReader under MARS would still move on to later result
        /// sets.
        /// </summary>
        public override bool NextResult() { return !Detached && inner.NextResult(); }
        public override string GetName(int ordinal) { return Detached ? names[ordinal] : inner.GetName(ordinal); }
        /// <summary>
        /// A name that is not found gives -1 once detached, where SqlDataReader throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override int GetOrdinal(string name) { return Detached ? Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) : inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return Detached ? typeNames[ordinal] : inner.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return Detached ? types[ordinal] : inner.GetFieldType(ordinal); }
        // Once detached there is no Npgsql schema; a DataSet filled from it (LINQ to SQL buffers open readers
        // when SubmitChanges runs) then takes the columns from GetName/GetFieldType.
        public override DataTable GetSchemaTable() { return Detached ? null : inner.GetSchemaTable(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this, false); }
        public override bool IsDBNull(int ordinal) { return Detached ? row[ordinal] is DBNull : inner.IsDBNull(ordinal); }
        public override object GetValue(int ordinal) { return Detached ? row[ordinal] : inner.GetValue(ordinal); }
        public override int GetValues(object[] values)
        {
            if (!Detached) return inner.GetValues(values);
            int n = Math.Min(values.Length, row.Length);
            Array.Copy(row, values, n);
            return n;
        }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            if (!Detached) return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
            var bytes = (byte[])row[ordinal];
            if (buffer == null) return bytes.Length;
            int n = (int)Math.Max(0, Math.Min(length, bytes.Length - dataOffset));
            Array.Copy(bytes, dataOffset, buffer, bufferOffset, n);
            return n;
        }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            if (!Detached) return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
            string text = (string)row[ordinal];
            if (buffer == null) return text.Length;
            int n = (int)Math.Max(0, Math.Min(length, text.Length - dataOffset));
            text.CopyTo((int)dataOffset, buffer, bufferOffset, n);
            return n;
        }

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
        /// <summary>
        /// SqlDataReader does not support GetChar and throws NotSupportedException; here it is the
        /// first character of the text, and empty text throws IndexOutOfRangeException.
        /// </summary>
        public override char GetChar(int ordinal) { return GetString(ordinal)[0]; }

        public override Guid GetGuid(int ordinal)
        {
            object value = GetValue(ordinal);
            // A byte array or text is turned into a Guid, where SqlDataReader throws
            // InvalidCastException for a column that is not uniqueidentifier.
            return value is Guid ? (Guid)value : value is byte[] ? new Guid((byte[])value) : new Guid(value.ToString());
        }

        public override void Close()
        {
            if (!Detached) inner.Close();
            closed = true;
            if (connection.OpenReader == this) connection.OpenReader = null;
            // Closing also disposes the command, which SqlDataReader.Close leaves to its caller.
            command.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }
    }
}
