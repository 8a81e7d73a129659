// Stands in for the document exchange hub: its store, schema hub of the site's database (hub.sql) and
// the attachments under Files/, which the host serves at /Files/.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using Npgsql;

namespace Hub
{
    public static class Store
    {
        /// <summary>The connection string "Hub"; OFFICE_DATABASE, when set, names the database in its place.</summary>
        static NpgsqlConnection Open()
        {
            var builder = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["Hub"].ConnectionString);
            string database = Environment.GetEnvironmentVariable("OFFICE_DATABASE");
            if (!string.IsNullOrEmpty(database)) builder.Database = database;
            var connection = new NpgsqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        static NpgsqlCommand Command(NpgsqlConnection connection, string sql, object[] args)
        {
            var command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
            return command;
        }

        /// <summary>Rows of a query whose values are @p0, @p1 ...; DBNull comes back as null.</summary>
        public static List<object[]> Query(string sql, params object[] args)
        {
            var rows = new List<object[]>();
            using (var connection = Open())
            using (var reader = Command(connection, sql, args).ExecuteReader())
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
            return rows;
        }

        public static int Execute(string sql, params object[] args)
        {
            using (var connection = Open()) return Command(connection, sql, args).ExecuteNonQuery();
        }

        public static string ToXml<T>(T value)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        public static T FromXml<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        /// <summary>Keeps a file sent with a document, when there is one.</summary>
        public static void SaveFile(string loai, string vanbanId, string name, byte[] content)
        {
            if (content == null || string.IsNullOrEmpty(name)) return;
            name = Path.GetFileName(name);
            string folder = Guid.NewGuid().ToString("N"), dir = Path.Combine(HttpRuntime.AppDomainAppPath, "Files", folder);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, name), content);
            Execute("INSERT INTO hub.tep (loai, vanban_id, name, path) VALUES (@p0, @p1, @p2, @p3)", loai, vanbanId, name, "/Files/" + folder + "/" + name);
        }

        public static T[] Files<T>(string loai, string vanbanId) where T : Tep, new()
        {
            var list = new List<T>();
            foreach (var r in Query("SELECT id, name, path FROM hub.tep WHERE loai = @p0 AND vanban_id = @p1 ORDER BY id", loai, vanbanId))
                list.Add(new T { Id = (int)r[0], DocId = vanbanId, Name = (string)r[1], Path = (string)r[2] });
            return list.ToArray();
        }

        public static void DeleteFiles(string loai, string vanbanId, int? id = null)
        {
            foreach (var r in Query("DELETE FROM hub.tep WHERE loai = @p0 AND vanban_id = @p1 AND (@p2::integer IS NULL OR id = @p2) RETURNING path", loai, vanbanId, id))
            {
                string file = Path.Combine(HttpRuntime.AppDomainAppPath, ((string)r[0]).TrimStart('/'));
                if (File.Exists(file)) File.Delete(file);
            }
        }

        /// <summary>Adds an account to a list "a;b;" once.</summary>
        public static string With(string list, string account)
        {
            list = list ?? "";
            return (";" + list).Contains(";" + account + ";") ? list : list + account + ";";
        }

        public static bool Has(string list, string account)
        {
            return (";" + list).Contains(";" + account + ";");
        }

        /// <summary>Takes the account out of the list, or adds it when it is not there.</summary>
        public static string Toggle(string list, string account)
        {
            return Has(list, account) ? (";" + list).Replace(";" + account + ";", ";").Substring(1) : With(list, account);
        }

        /// <summary>Whether any of the texts holds the key, without regard to case; an empty key matches all.</summary>
        public static bool Matches(string key, params string[] texts)
        {
            return string.IsNullOrEmpty(key) || texts.Any(t => t != null && t.IndexOf(key, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }
    }
}
