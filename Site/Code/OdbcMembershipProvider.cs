/*
 * Implements ASP.NET membership on the Users table through DataBaseManager, with every lookup and
 * write filtered by applicationName. Initialize has to run first, because it sets the application
 * name and the minimum password length that the other members read. GetUserRow is the shared
 * lookup behind ValidateUser, GetUser, GetPassword and CreateUser. ChangePassword and
 * ResetPassword both end in SetPassword, and a single-row update count there decides whether they
 * succeed. The paging, search, delete, unlock, update and lookup-by-key members throw
 * NotSupportedException.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.Odbc;
using System.Web.Security;

/// <summary>
/// Membership over the Users table that DatabaseTablesCreator makes. Passwords are kept as they
/// are typed; PasswordRecover resets a forgotten one and mails the new one.
/// </summary>
public class OdbcMembershipProvider : MembershipProvider
{
    /// <summary>
    /// Starts as "/" and is replaced only when configuration supplies applicationName. It is sent
    /// as a parameter in every command, so users stored under another application name are never
    /// seen.
    /// </summary>
    private string applicationName = "/";
    /// <summary>
    /// Used when configuration has no minRequiredPasswordLength. CreateUser, ChangePassword and
    /// ResetPassword read it through MinRequiredPasswordLength.
    /// </summary>
    private int minRequiredPasswordLength = 6;

    /// <summary>
    /// Reads the two optional settings, then removes them so base.Initialize gets only the
    /// remaining attributes. A non-numeric minRequiredPasswordLength makes int.Parse throw a
    /// FormatException, and initialization fails.
    /// </summary>
    public override void Initialize(string name, NameValueCollection config)
    {
        if (config["applicationName"] != null)
        {
            applicationName = config["applicationName"];
        }
        if (config["minRequiredPasswordLength"] != null)
        {
            minRequiredPasswordLength = int.Parse(config["minRequiredPasswordLength"]);
        }
        config.Remove("applicationName");
        config.Remove("minRequiredPasswordLength");
        base.Initialize(name, config);
    }

    public override string ApplicationName
    {
        get { return applicationName; }
        set { applicationName = value; }
    }
    /// <summary>
    /// These policy values are fixed, and only MinRequiredPasswordLength comes from configuration.
    /// The Clear format matches how the code treats the Password column: ValidateUser compares it
    /// directly with the typed text and GetPassword returns it as stored.
    /// </summary>
    public override bool EnablePasswordReset { get { return true; } }
    public override bool EnablePasswordRetrieval { get { return true; } }
    public override int MaxInvalidPasswordAttempts { get { return 5; } }
    public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
    public override int MinRequiredPasswordLength { get { return minRequiredPasswordLength; } }
    public override int PasswordAttemptWindow { get { return 10; } }
    public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Clear; } }
    public override string PasswordStrengthRegularExpression { get { return ""; } }
    public override bool RequiresQuestionAndAnswer { get { return false; } }
    public override bool RequiresUniqueEmail { get { return true; } }

    /// <summary>
    /// Returns a row only when exactly one user matches both name and application. No match and
    /// several matches both give null. A null username is sent as an empty string. ODBC binds the ?
    /// markers by position, so parameters must be added in the order the markers appear; their
    /// names are only labels.
    /// </summary>
    private DataRow GetUserRow(string username)
    {
        OdbcCommand cmd = new OdbcCommand("SELECT * FROM Users WHERE (Username = ? AND ApplicationName = ? )");
        cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = username ?? "";
        cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 50).Value = applicationName;
        DataTable users = DataBaseManager.SelectCommand(cmd).Tables[0];
        return users.Rows.Count == 1 ? users.Rows[0] : null;
    }

    /// <summary>
    /// Turns a NULL date column into DateTime.MinValue so that MembershipUser always gets a value.
    /// Any non-null value must already be a DateTime, or the cast throws InvalidCastException.
    /// </summary>
    private static DateTime GetDate(DataRow row, string column)
    {
        return row[column] == DBNull.Value ? DateTime.MinValue : (DateTime)row[column];
    }

    public override bool ValidateUser(string username, string password)
    {
        DataRow row = GetUserRow(username);
        // true.Equals succeeds only when the column comes back as a Boolean true. DBNull or any
        // other type counts as not set, so a NULL IsApproved rejects the user while a NULL
        // IsLockedOut does not. The password comparison is an exact, case-sensitive string
        // comparison.
        if (row == null || row["Password"].ToString() != password || !true.Equals(row["IsApproved"]) || true.Equals(row["IsLockedOut"]))
        {
            return false;
        }
        // Only a successful check stamps LastLoginDate, using local time and keyed by UserID.
        OdbcCommand cmd = new OdbcCommand("UPDATE Users SET LastLoginDate = ? WHERE (UserID = ? )");
        cmd.Parameters.Add("@LastLoginDate", OdbcType.DateTime).Value = DateTime.Now;
        cmd.Parameters.Add("@UserID", OdbcType.Int).Value = row["UserID"];
        DataBaseManager.ExecuteCommand(cmd);
        return true;
    }

    /// <summary>
    /// Takes the Username of the first matching row, or null when there is none. CreateUser treats
    /// a non-null result as a duplicate email.
    /// </summary>
    public override string GetUserNameByEmail(string email)
    {
        OdbcCommand cmd = new OdbcCommand("SELECT Username FROM Users WHERE (Email = ? AND ApplicationName = ? )");
        cmd.Parameters.Add("@Email", OdbcType.VarChar, 100).Value = email ?? "";
        cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 50).Value = applicationName;
        DataTable users = DataBaseManager.SelectCommand(cmd).Tables[0];
        return users.Rows.Count > 0 ? users.Rows[0]["Username"].ToString() : null;
    }

    /// <summary>
    /// Builds the user from the row; userIsOnline is ignored. The PKID column, as text, becomes the
    /// provider user key. NULL text columns become empty strings, because DBNull.ToString returns
    /// "".
    /// </summary>
    public override MembershipUser GetUser(string username, bool userIsOnline)
    {
        DataRow row = GetUserRow(username);
        if (row == null)
        {
            return null;
        }
        return new MembershipUser(Name, row["Username"].ToString(), row["PKID"].ToString(), row["Email"].ToString(),
            row["PasswordQuestion"].ToString(), row["Comment"].ToString(), true.Equals(row["IsApproved"]), true.Equals(row["IsLockedOut"]),
            GetDate(row, "CreationDate"), GetDate(row, "LastLoginDate"), GetDate(row, "LastActivityDate"),
            GetDate(row, "LastPasswordChangedDate"), GetDate(row, "LastLockedOutDate"));
    }

    /// <summary>
    /// An unknown user throws MembershipPasswordException instead of returning null or an empty
    /// string.
    /// </summary>
    public override string GetPassword(string username, string answer)
    {
        DataRow row = GetUserRow(username);
        if (row == null)
        {
            throw new MembershipPasswordException("The user is not found.");
        }
        return row["Password"].ToString();
    }

    public override bool ChangePassword(string username, string oldPassword, string newPassword)
    {
        // The new-password checks run before the old password is validated. With a minimum of 6, a
        // new password of "abc12" (5 characters) returns false without ever calling ValidateUser.
        // When ValidateUser does succeed, it stamps LastLoginDate before SetPassword runs.
        if (newPassword == null || newPassword.Length < MinRequiredPasswordLength || !ValidateUser(username, oldPassword))
        {
            return false;
        }
        return SetPassword(username, newPassword);
    }

    public override string ResetPassword(string username, string answer)
    {
        string newPassword;
        do
        {
            // The length is the larger of MinRequiredPasswordLength and 10, so a minimum of 6
            // gives 10 characters and a minimum of 12 gives 12. The loop draws again while the
            // password contains "<" or "&#". ASP.NET request validation refuses form input that
            // holds such sequences, so the user could not type such a password back into a page.
            newPassword = Membership.GeneratePassword(Math.Max(MinRequiredPasswordLength, 10), MinRequiredNonAlphanumericCharacters);
        }
        while (newPassword.Contains("<") || newPassword.Contains("&#"));
        // An unknown user changes no rows, and this becomes a MembershipPasswordException.
        if (!SetPassword(username, newPassword))
        {
            throw new MembershipPasswordException("The user is not found.");
        }
        return newPassword;
    }

    private bool SetPassword(string username, string newPassword)
    {
        OdbcCommand cmd = new OdbcCommand("UPDATE Users SET Password = ?, LastPasswordChangedDate = ? WHERE (Username = ? AND ApplicationName = ? )");
        cmd.Parameters.Add("@Password", OdbcType.VarChar, 50).Value = newPassword;
        cmd.Parameters.Add("@LastPasswordChangedDate", OdbcType.DateTime).Value = DateTime.Now;
        cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = username;
        cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 50).Value = applicationName;
        // Succeeds only when exactly one row was updated. Zero rows (an unknown user) and several
        // rows both return false.
        return DataBaseManager.ExecuteCommand(cmd) == 1;
    }

    public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
    {
        // The checks run in this order, and the first one that fails sets the status. For example,
        // an empty username with a short password reports InvalidUserName, not InvalidPassword.
        if (string.IsNullOrEmpty(username))
        {
            status = MembershipCreateStatus.InvalidUserName;
            return null;
        }
        if (password == null || password.Length < MinRequiredPasswordLength)
        {
            status = MembershipCreateStatus.InvalidPassword;
            return null;
        }
        if (string.IsNullOrEmpty(email))
        {
            status = MembershipCreateStatus.InvalidEmail;
            return null;
        }
        if (GetUserRow(username) != null)
        {
            status = MembershipCreateStatus.DuplicateUserName;
            return null;
        }
        if (GetUserNameByEmail(email) != null)
        {
            status = MembershipCreateStatus.DuplicateEmail;
            return null;
        }
        DateTime now = DateTime.Now;
        OdbcCommand cmd = new OdbcCommand("INSERT INTO Users ( PKID, Username, ApplicationName, Email, Comment, Password, PasswordQuestion, PasswordAnswer, IsApproved, " +
                                          "LastActivityDate, LastLoginDate, LastPasswordChangedDate, CreationDate, IsOnLine, IsLockedOut, LastLockedOutDate, " +
                                          "FailedPasswordAttemptCount, FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart ) " +
                                          "VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ? )");
        // A key supplied by the caller is stored as its ToString text. Otherwise a new Guid is
        // stored in its default hyphenated form, and GetUser later returns that text as the
        // provider user key.
        cmd.Parameters.Add("@PKID", OdbcType.VarChar, 50).Value = (providerUserKey ?? Guid.NewGuid()).ToString();
        cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = username;
        cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 50).Value = applicationName;
        cmd.Parameters.Add("@Email", OdbcType.VarChar, 100).Value = email;
        cmd.Parameters.Add("@Comment", OdbcType.VarChar, 50).Value = "";
        cmd.Parameters.Add("@Password", OdbcType.VarChar, 50).Value = password;
        cmd.Parameters.Add("@PasswordQuestion", OdbcType.VarChar, 50).Value = passwordQuestion ?? "";
        cmd.Parameters.Add("@PasswordAnswer", OdbcType.VarChar, 50).Value = passwordAnswer ?? "";
        cmd.Parameters.Add("@IsApproved", OdbcType.Bit).Value = isApproved;
        cmd.Parameters.Add("@LastActivityDate", OdbcType.DateTime).Value = now;
        cmd.Parameters.Add("@LastLoginDate", OdbcType.DateTime).Value = now;
        cmd.Parameters.Add("@LastPasswordChangedDate", OdbcType.DateTime).Value = now;
        cmd.Parameters.Add("@CreationDate", OdbcType.DateTime).Value = now;
        cmd.Parameters.Add("@IsOnLine", OdbcType.Bit).Value = false;
        cmd.Parameters.Add("@IsLockedOut", OdbcType.Bit).Value = false;
        // LastLockedOutDate and both attempt-window starts get the creation time instead of NULL.
        // As a result, every date column that GetUser reads has a value in a newly created row.
        cmd.Parameters.Add("@LastLockedOutDate", OdbcType.DateTime).Value = now;
        cmd.Parameters.Add("@FailedPasswordAttemptCount", OdbcType.Int).Value = 0;
        cmd.Parameters.Add("@FailedPasswordAttemptWindowStart", OdbcType.DateTime).Value = now;
        cmd.Parameters.Add("@FailedPasswordAnswerAttemptCount", OdbcType.Int).Value = 0;
        cmd.Parameters.Add("@FailedPasswordAnswerAttemptWindowStart", OdbcType.DateTime).Value = now;
        // Any result other than one inserted row reports ProviderError. Exceptions thrown by
        // DataBaseManager are not caught here and reach the caller.
        if (DataBaseManager.ExecuteCommand(cmd) != 1)
        {
            status = MembershipCreateStatus.ProviderError;
            return null;
        }
        status = MembershipCreateStatus.Success;
        // The returned user is read back from the table, so its dates and flags are the stored
        // values.
        return GetUser(username, false);
    }

    /// <summary>
    /// Pages that list, search, delete, unlock or update users fail at run time with this provider.
    /// </summary>
    public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
    public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
    public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
    public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
    public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
    public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
}
