using System;
using System.Data.Linq;
using System.Diagnostics;
using System.IO;
using System.Linq;
using VOfficeProject;
using Xunit;

namespace Office.ModelTests
{
    public class DataModelTests
    {
        /// <summary>
        /// Loads the scripts into a fresh database and reads one row of every table of the DataContext,
        /// so a table or column that the mapping names and the schema lacks fails the query.
        /// </summary>
        [Fact]
        public void EveryTableOfTheDataContextReadsAllItsMappedColumns()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Office.sln"))) root = Path.GetDirectoryName(root);
            var db = Process.Start(new ProcessStartInfo("bash", "db.sh zallelio_model recreate") { WorkingDirectory = root, UseShellExecute = false });
            db.WaitForExit();
            Assert.Equal(0, db.ExitCode);

            var tables = typeof(DataClassesDataContext).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Table<>)).ToList();
            Assert.Equal(81, tables.Count);
            using (var context = new DataClassesDataContext())
            {
                foreach (var table in tables)
                {
                    var rows = (IQueryable<object>)table.GetValue(context);
                    var failure = Record.Exception(() => rows.Take(1).ToList());
                    Assert.True(failure == null, table.Name + ": " + failure?.Message);
                }
            }
        }
    }
}
