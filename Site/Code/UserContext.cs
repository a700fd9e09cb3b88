/*
 * Identifies the current requester and manages admin-related flags for an ASP.NET site.
 * Authenticated users are identified by their login name. Anonymous visitors get a one-year cookie
 * holding a prefixed GUID, which is checked on each read, reissued when malformed, and counted
 * through AppConfig.IncrementCounter when created. The remaining methods wrap user and group
 * queries and an eleven-column user insert through DataAccess. IsAdminRole and IsPreviewMode read
 * and write role membership and a short-lived preview cookie for the current user.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Data.Odbc;

public class UserContext
{
    public static string GetUserOrVisitorId()
    {
        string userName = "";
        if (HttpContext.Current.User.Identity.IsAuthenticated)
        {
            userName = HttpContext.Current.User.Identity.Name;
        }
        else
        {
            userName = GetOrCreateVisitorId();
        }
        return userName;
    }

    public static string GetOrCreateVisitorId()
    {
        string userName = "";
        HttpCookie visitorCookie = HttpContext.Current.Request.Cookies["cytatroUser"];
        if (visitorCookie != null)
        {
            userName = visitorCookie.Value;
            // A value not in the prefix-plus-GUID form is treated as absent, so a fresh identifier
            // is issued below.
            if (!IsVisitorId(userName))
            {
                userName = "";
            }
        }
        if (userName == "")
        {
            userName = "COOK_" + Guid.NewGuid().ToString();
            var cookie = new HttpCookie("cytatroUser");
            cookie.Value = userName;
            // The one-year expiry keeps the identifier across browser restarts. Set replaces any
            // outgoing cookie of the same name in this response.
            cookie.Expires = DateTime.Now.AddYears(1);
            HttpContext.Current.Response.Cookies.Set(cookie);
            // Reached only when a new identifier is minted, so returning visitors with a valid
            // cookie are not counted again.
            AppConfig.IncrementCounter();
        }
        return userName;
    }

    private static bool IsVisitorId(string value)
    {
        Guid parsed;
        // The && chain stops early on null or on a missing prefix. Substring(5) drops the
        // five-character prefix, and format "D" accepts only the hyphenated 8-4-4-4-12 form that
        // Guid.ToString() produces.
        return value != null
            && value.StartsWith("COOK_", StringComparison.Ordinal)
            && Guid.TryParseExact(value.Substring(5), "D", out parsed);
    }

    public static DataSet QueryNamedRecords(String userName)
    {
        OdbcCommand myCommand = new OdbcCommand("Select userID from Users where username = ?");
        myCommand.Parameters.Add("@userName", OdbcType.VarChar).Value = userName ?? "";
        return DataAccess.ExecuteQuery(myCommand);
    }

    public static DataSet LoadSummary()
    {
        return DataAccess.ExecuteTextQuery("Select groupID from GroupsUsers where userID _=  @0");
    }

    public static DataSet LoadDetails()
    {
        return DataAccess.ExecuteTextQuery("select cytatroGroupID from CYTATRO_Groups");
    }

    public static DataSet LoadCatalog()
    {
        return DataAccess.ExecuteTextQuery("select * from CYTATRO_Groups");
    }

    public static int ExecuteWithParameters(params string[] commandArgs)
    {
        // Exactly eleven values are required, one per column in the insert list below. Any other
        // count throws before a command is built.
        if (commandArgs.Length != 11)
        {
            throw new Exception("Error! Wrong arguments to Command");
        }
        string commandText = "insert into Users(userID,email,password,passwordQuestion,passwordAnswer,PIN,createdDate,lastUpdateDate,userType,donorID,linkID) values (?,?,?,?,?,?,?,?,?,?,?)";
        OdbcCommand myCommand = new OdbcCommand(commandText);
        for (int count = 0; count < commandArgs.Length; count++)
        {
            // Every value binds as VarChar(50) by position, so commandArgs must follow the column
            // order of the insert. The shared parameter name has no effect under ODBC positional
            // binding.
            myCommand.Parameters.Add("@", OdbcType.VarChar, 50).Value = commandArgs[count];
        }
        return DataAccess.RunNonQuery(myCommand);
    }

    public static bool IsAdminRole
    {
        get
        {
            return HttpContext.Current.User.IsInRole("crownUsers");
        }
        set
        {
            if (value)
            {

                // Adds the user only if they are not already a member and the role exists.
                // Roles.IsUserInRole without a user name checks the current user.
                if (!IsAdminRole && Roles.RoleExists("crownUsers") && !Roles.IsUserInRole("crownUsers"))
                {
                    Roles.AddUserToRole(HttpContext.Current.User.Identity.Name, "crownUsers");
                }
            }
            else
            {
                // Clearing the flag removes the current user from the role only when they are a
                // member.
                if (Roles.IsUserInRole("crownUsers"))
                {
                    Roles.RemoveUserFromRole(HttpContext.Current.User.Identity.Name, "crownUsers");

                }
            }
        }
    }

    public static bool IsPreviewMode
    {
        get
        {
            // Preview mode requires both the admin role and a cookie holding exactly the value the
            // setter writes for true. Any other value, including the one written for false, reads
            // as off.
            if (IsAdminRole)
            {
                string adminCookieValue = null;
                if (HttpContext.Current.Request.Cookies.Get("CytatroAdmin") != null)
                {
                    adminCookieValue = HttpContext.Current.Request.Cookies.Get("CytatroAdmin").Value;
                    if (adminCookieValue == "YES39405")
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        set
        {
            if (IsAdminRole)
            {
                HttpContext.Current.Response.Buffer = false;
                HttpContext.Current.Response.BufferOutput = false;
                HttpCookie cookie = new HttpCookie("CytatroAdmin");
                // Preview lapses after thirty minutes unless it is set again. For users outside
                // the admin role, the setter does nothing.
                cookie.Expires = DateTime.Now.AddMinutes(30);
		if (value){
                	cookie.Value = "YES39405";
		}
		else{
			 cookie.Value = "NO134";
		}
                HttpContext.Current.Response.SetCookie(cookie);
            }
        }
    }
}
