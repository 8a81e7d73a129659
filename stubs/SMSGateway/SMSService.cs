// Stands in for the SMS gateway (web service SMSService at /SMSService.asmx): it takes each message the
// site sends (Old_App_Code/cslSMS.cs) and records it for its number in sms.tin_nhan, with the sender and
// the application named in the AuthHeader. Nothing goes to a phone.
using System;
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;
using Npgsql;

namespace SMSGateway
{
    public class AuthHeader : SoapHeader
    {
        public string Appname;
        public string Password;
    }

    [WebService(Namespace = "http://tempuri.org/")]
    public class SMSService : WebService
    {
        public AuthHeader AuthHeaderValue;

        [WebMethod, SoapHeader("AuthHeaderValue")]
        public bool SendSMS(string username, string mobile, string message)
        {
            // The connection string "SMS"; OFFICE_DATABASE, when set, names the database in its place.
            var builder = new NpgsqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["SMS"].ConnectionString);
            string database = Environment.GetEnvironmentVariable("OFFICE_DATABASE");
            if (!string.IsNullOrEmpty(database)) builder.Database = database;
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            {
                connection.Open();
                var command = new NpgsqlCommand("INSERT INTO sms.tin_nhan (so_dien_thoai, nguoi_gui, ung_dung, noi_dung) VALUES (@mobile, @username, @app, @message)", connection);
                command.Parameters.AddWithValue("mobile", mobile);
                command.Parameters.AddWithValue("username", (object)username ?? DBNull.Value);
                command.Parameters.AddWithValue("app", AuthHeaderValue == null ? (object)DBNull.Value : (object)AuthHeaderValue.Appname ?? DBNull.Value);
                command.Parameters.AddWithValue("message", (object)message ?? DBNull.Value);
                return command.ExecuteNonQuery() == 1;
            }
        }
    }
}
