using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace VOfficeProject
{
    /// <summary>
    /// Opens the connection that a connection string's providerName names: SqlClient when it is
    /// empty or System.Data.SqlClient, else the DbProviderFactories entry of that name.
    /// </summary>
    public static class ConnectionFactory
    {
        public static IDbConnection Create(ConnectionStringSettings settings)
        {
            if (string.IsNullOrEmpty(settings.ProviderName) || settings.ProviderName == "System.Data.SqlClient")
                return new SqlConnection(settings.ConnectionString);
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }
    }
}
