/*
 * Implements ASP.NET roles on the Roles and UsersInRoles tables through DataBaseManager, and every
 * command is filtered by the applicationName set in Initialize. Membership is stored only as name
 * pairs in UsersInRoles. SelectNames serves lookups in both directions, IsUserInRole searches the
 * user's role list, and AddUsersToRoles checks the Roles table and the existing pairs before each
 * insert. Creating, deleting, listing and searching roles throw NotSupportedException.
 */
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Data.Odbc;
using System.Web.Security;

/// <summary>
/// Roles over the Roles and UsersInRoles tables that DatabaseTablesCreator makes.
/// </summary>
public class OdbcRoleProvider : RoleProvider
{
    /// <summary>
    /// Defaults to "/". Changing ApplicationName later changes which rows every command sees.
    /// </summary>
    private string applicationName = "/";

    public override void Initialize(string name, NameValueCollection config)
    {
        if (config["applicationName"] != null)
        {
            applicationName = config["applicationName"];
        }
        config.Remove("applicationName");
        base.Initialize(name, config);
    }

    public override string ApplicationName
    {
        get { return applicationName; }
        set { applicationName = value; }
    }

    /// <summary>
    /// Reads one column of UsersInRoles, filtered by another column. The column and where arguments
    /// are placed into the SQL text as identifiers, and only the value is a parameter, so both
    /// arguments must be column names of that table. The result keeps the row order the query
    /// returns and is an empty array when nothing matches.
    /// </summary>
    private string[] SelectNames(string column, string where, string value)
    {
        OdbcCommand cmd = new OdbcCommand("SELECT " + column + " FROM UsersInRoles WHERE (" + where + " = ? AND ApplicationName = ? )");
        cmd.Parameters.Add("@" + where, OdbcType.VarChar, 255).Value = value;
        cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 255).Value = applicationName;
        DataTable names = DataBaseManager.SelectCommand(cmd).Tables[0];
        string[] result = new string[names.Rows.Count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = names.Rows[i][column].ToString();
        }
        return result;
    }

    /// <summary>
    /// True when at least one Roles row has this name in this application.
    /// </summary>
    public override bool RoleExists(string roleName)
    {
        OdbcCommand cmd = new OdbcCommand("SELECT Rolename FROM Roles WHERE (Rolename = ? AND ApplicationName = ? )");
        cmd.Parameters.Add("@Rolename", OdbcType.VarChar, 255).Value = roleName;
        cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 255).Value = applicationName;
        return DataBaseManager.SelectCommand(cmd).Tables[0].Rows.Count > 0;
    }

    public override string[] GetRolesForUser(string username)
    {
        return SelectNames("Rolename", "Username", username);
    }

    public override string[] GetUsersInRole(string roleName)
    {
        return SelectNames("Username", "Rolename", roleName);
    }

    public override bool IsUserInRole(string username, string roleName)
    {
        // Array.IndexOf uses default string equality, so the role name must match exactly,
        // including case, whatever the database comparison did when the list was selected.
        return Array.IndexOf(GetRolesForUser(username), roleName) >= 0;
    }

    /// <summary>
    /// Roles are checked and pairs inserted one at a time, so a failure partway leaves the earlier
    /// pairs already written. For example, adding users a and b to role R when b is already in R
    /// inserts a, then throws at b. A name listed twice in usernames also throws, because the first
    /// insert makes the second look like a duplicate.
    /// </summary>
    public override void AddUsersToRoles(string[] usernames, string[] roleNames)
    {
        foreach (string roleName in roleNames)
        {
            if (!RoleExists(roleName))
            {
                throw new ProviderException("Role '" + roleName + "' does not exist.");
            }
            foreach (string username in usernames)
            {
                if (IsUserInRole(username, roleName))
                {
                    throw new ProviderException("User '" + username + "' is already in role '" + roleName + "'.");
                }
                OdbcCommand cmd = new OdbcCommand("INSERT INTO UsersInRoles ( Username, Rolename, ApplicationName ) VALUES ( ?, ?, ? )");
                cmd.Parameters.Add("@Username", OdbcType.VarChar, 255).Value = username;
                cmd.Parameters.Add("@Rolename", OdbcType.VarChar, 255).Value = roleName;
                cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 255).Value = applicationName;
                DataBaseManager.ExecuteCommand(cmd);
            }
        }
    }

    /// <summary>
    /// Deletes each pair without checking the role or the pair first. A pair that does not exist
    /// deletes nothing and raises no error.
    /// </summary>
    public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
    {
        foreach (string roleName in roleNames)
        {
            foreach (string username in usernames)
            {
                OdbcCommand cmd = new OdbcCommand("DELETE FROM UsersInRoles WHERE (Username = ? AND Rolename = ? AND ApplicationName = ? )");
                cmd.Parameters.Add("@Username", OdbcType.VarChar, 255).Value = username;
                cmd.Parameters.Add("@Rolename", OdbcType.VarChar, 255).Value = roleName;
                cmd.Parameters.Add("@ApplicationName", OdbcType.VarChar, 255).Value = applicationName;
                DataBaseManager.ExecuteCommand(cmd);
            }
        }
    }

    /// <summary>
    /// Role rows are never created, removed or listed through this provider; each of these members
    /// throws NotSupportedException.
    /// </summary>
    public override void CreateRole(string roleName) { throw new NotSupportedException(); }
    public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
    public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }
    public override string[] GetAllRoles() { throw new NotSupportedException(); }
}
