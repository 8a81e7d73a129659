// Stand-in for the ASP.NET SQL membership store (SqlMembershipProvider and its aspnet_* tables).
// Accounts live in the table membership_users of the site's own database, reached through the
// DbProviderFactories entry that the connection string names. Passwords are salted PBKDF2 hashes;
// an account is locked after maxInvalidPasswordAttempts wrong passwords within passwordAttemptWindow.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Security.Cryptography;
using System.Web.Security;

namespace DbMembership
{
    public class DbMembershipProvider : MembershipProvider
    {
        ConnectionStringSettings connection;
        int maxInvalidPasswordAttempts, passwordAttemptWindow, minRequiredPasswordLength, minRequiredNonAlphanumericCharacters;
        bool enablePasswordReset, requiresQuestionAndAnswer, requiresUniqueEmail;

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name ?? "DbMembershipProvider", config);
            connection = ConfigurationManager.ConnectionStrings[config["connectionStringName"]];
            if (connection == null)
                throw new ProviderException("Connection string not found: " + config["connectionStringName"]);
            // ApplicationName is stored but no query filters by it, so every application shares
            // one set of accounts, unlike SqlMembershipProvider, which scopes users by application
            // name.
            ApplicationName = config["applicationName"] ?? "/";
            maxInvalidPasswordAttempts = Number(config, "maxInvalidPasswordAttempts", 5);
            passwordAttemptWindow = Number(config, "passwordAttemptWindow", 10);
            // These defaults differ from SqlMembershipProvider's: a minimum length of 3 and no
            // non-alphanumeric characters here against 7 and 1 there, and question-and-answer and
            // unique e-mail are off here but on there.
            minRequiredPasswordLength = Number(config, "minRequiredPasswordLength", 3);
            minRequiredNonAlphanumericCharacters = Number(config, "minRequiredNonalphanumericCharacters", 0);
            enablePasswordReset = config["enablePasswordReset"] != "false";
            requiresQuestionAndAnswer = config["requiresQuestionAndAnswer"] == "true";
            requiresUniqueEmail = config["requiresUniqueEmail"] == "true";
        }

        /// <summary>
        /// A value that is not a whole number silently gives the fallback, where
        /// SqlMembershipProvider throws a ProviderException.
        /// </summary>
        static int Number(NameValueCollection config, string key, int fallback)
        {
            int value;
            return int.TryParse(config[key], out value) ? value : fallback;
        }

        DbConnection Open()
        {
            DbConnection c = DbProviderFactories.GetFactory(connection.ProviderName).CreateConnection();
            c.ConnectionString = connection.ConnectionString;
            c.Open();
            return c;
        }

        int Execute(string sql, params object[] values)
        {
            using (DbConnection c = Open())
                return Command(c, sql, values).ExecuteNonQuery();
        }

        static DbCommand Command(DbConnection c, string sql, object[] values)
        {
            DbCommand cmd = c.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }

        static string Hash(string password, string salt)
        {
            using (var kdf = new Rfc2898DeriveBytes(password, Convert.FromBase64String(salt), 10000))
                return Convert.ToBase64String(kdf.GetBytes(32));
        }

        static string NewSalt()
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            return Convert.ToBase64String(salt);
        }

        const string Columns = "username, email, is_approved, is_locked_out, created, last_login, last_lockout, password_changed";

        MembershipUser Read(string where, object key)
        {
            using (DbConnection c = Open())
            using (DbDataReader r = Command(c, "SELECT " + Columns + " FROM membership_users WHERE " + where, new[] { key }).ExecuteReader())
            {
                if (!r.Read()) return null;
                string name = r.GetString(0);
                // The user name also serves as ProviderUserKey, where SqlMembershipProvider uses a
                // Guid, and the last login date doubles as the last activity date.
                return new MembershipUser(Name, name, name, r.IsDBNull(1) ? null : r.GetString(1), null, null,
                    Convert.ToInt32(r.GetValue(2)) != 0, Convert.ToInt32(r.GetValue(3)) != 0,
                    r.GetDateTime(4), Date(r, 5), Date(r, 5), Date(r, 7), Date(r, 6));
            }
        }

        static DateTime Date(DbDataReader r, int i)
        {
            return r.IsDBNull(i) ? DateTime.MinValue : r.GetDateTime(i);
        }

        bool CheckPassword(string username, string password)
        {
            string hash = null, salt = null;
            using (DbConnection c = Open())
            using (DbDataReader r = Command(c, "SELECT password_hash, password_salt FROM membership_users WHERE username = @p0", new object[] { username }).ExecuteReader())
            {
                if (r.Read()) { hash = r.GetString(0); salt = r.GetString(1); }
            }
            return hash != null && Hash(password ?? "", salt) == hash;
        }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            if (string.IsNullOrEmpty(username)) { status = MembershipCreateStatus.InvalidUserName; return null; }
            // Only the length is checked: unlike SqlMembershipProvider, the non-alphanumeric
            // count, unique e-mail and question and answer are not enforced, and passwordQuestion,
            // passwordAnswer and providerUserKey are ignored.
            if (password == null || password.Length < minRequiredPasswordLength) { status = MembershipCreateStatus.InvalidPassword; return null; }
            if (Read("username = @p0", username) != null) { status = MembershipCreateStatus.DuplicateUserName; return null; }
            string salt = NewSalt();
            Execute("INSERT INTO membership_users (username, email, password_hash, password_salt, is_approved, is_locked_out, failed_attempts, created, password_changed) VALUES (@p0, @p1, @p2, @p3, @p4, 0, 0, @p5, @p5)",
                username, email, Hash(password, salt), salt, isApproved ? 1 : 0, DateTime.Now);
            status = MembershipCreateStatus.Success;
            return Read("username = @p0", username);
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            return Execute("DELETE FROM membership_users WHERE username = @p0", username) > 0;
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            // userIsOnline is ignored, so no activity date is updated as SqlMembershipProvider
            // does.
            return username == null ? null : Read("username = @p0", username);
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            return GetUser(providerUserKey as string, userIsOnline);
        }

        public override bool ValidateUser(string username, string password)
        {
            MembershipUser user = GetUser(username, false);
            if (user == null || user.IsLockedOut || !user.IsApproved) return false;
            if (CheckPassword(username, password))
            {
                Execute("UPDATE membership_users SET failed_attempts = 0, last_login = @p1 WHERE username = @p0", username, DateTime.Now);
                return true;
            }
            DateTime now = DateTime.Now;
            Execute("UPDATE membership_users SET failed_attempts = CASE WHEN first_failure IS NULL OR first_failure < @p1 THEN 1 ELSE failed_attempts + 1 END, first_failure = CASE WHEN first_failure IS NULL OR first_failure < @p1 THEN @p2 ELSE first_failure END WHERE username = @p0",
                username, now.AddMinutes(-passwordAttemptWindow), now);
            Execute("UPDATE membership_users SET is_locked_out = 1, last_lockout = @p2 WHERE username = @p0 AND failed_attempts >= @p1", username, maxInvalidPasswordAttempts, now);
            return false;
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            if (newPassword == null || newPassword.Length < minRequiredPasswordLength || !CheckPassword(username, oldPassword)) return false;
            string salt = NewSalt();
            return Execute("UPDATE membership_users SET password_hash = @p1, password_salt = @p2, password_changed = @p3 WHERE username = @p0",
                username, Hash(newPassword, salt), salt, DateTime.Now) > 0;
        }

        public override string ResetPassword(string username, string answer)
        {
            // The answer is never checked, even when RequiresQuestionAndAnswer is set, where
            // SqlMembershipProvider throws MembershipPasswordException for a wrong answer.
            if (!enablePasswordReset) throw new NotSupportedException("Password reset is not enabled.");
            string password = Membership.GeneratePassword(Math.Max(minRequiredPasswordLength, 10), minRequiredNonAlphanumericCharacters);
            string salt = NewSalt();
            if (Execute("UPDATE membership_users SET password_hash = @p1, password_salt = @p2, password_changed = @p3 WHERE username = @p0",
                username, Hash(password, salt), salt, DateTime.Now) == 0)
                throw new ProviderException("User not found: " + username);
            return password;
        }

        public override bool UnlockUser(string userName)
        {
            return Execute("UPDATE membership_users SET is_locked_out = 0, failed_attempts = 0, first_failure = NULL WHERE username = @p0", userName) > 0;
        }

        public override void UpdateUser(MembershipUser user)
        {
            // Only e-mail and approval are saved; SqlMembershipProvider also stores Comment and
            // the login and activity dates.
            Execute("UPDATE membership_users SET email = @p1, is_approved = @p2 WHERE username = @p0", user.UserName, user.Email, user.IsApproved ? 1 : 0);
        }

        public override bool EnablePasswordReset { get { return enablePasswordReset; } }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return maxInvalidPasswordAttempts; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return minRequiredNonAlphanumericCharacters; } }
        public override int MinRequiredPasswordLength { get { return minRequiredPasswordLength; } }
        public override int PasswordAttemptWindow { get { return passwordAttemptWindow; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override string PasswordStrengthRegularExpression { get { return ""; } }
        public override bool RequiresQuestionAndAnswer { get { return requiresQuestionAndAnswer; } }
        public override bool RequiresUniqueEmail { get { return requiresUniqueEmail; } }

        // Members of the provider contract that the site never calls.
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
    }
}
