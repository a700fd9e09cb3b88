/*
 * Identifies the current visitor and reads or edits user data. A signed-in user is known by the
 * authenticated identity name. Anyone else gets a guest name of the form "guest-" plus a GUID,
 * kept in a one-year cookie and checked by IsGuestUsername. The remaining members wrap queries on
 * the Users and role tables, plus the CartAdmin role and the CartEditing cookie that gate cart
 * editing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Odbc;

public class UsersProvider
{
    /// <summary>
    /// Returns the authenticated name, or else the guest cookie name, which this call may create.
    /// </summary>
    public static string GetCurrentUserName()
    {
        string username = "";

        if (HttpContext.Current.User.Identity.IsAuthenticated)
        {
            username = HttpContext.Current.User.Identity.Name;
        }
        else
        {
            //Current user is a guest with a cookie.
            username = GetCookieUsername();
        }
        return username;
    }

    public static string GetCookieUsername()
    {
        string username = "";

        HttpCookie myCookie = HttpContext.Current.Request.Cookies["ObnodexShopCart"];
        if (myCookie != null)
        {
            username = myCookie.Value;
        }
        // A missing cookie and a malformed value are treated alike: both get a fresh guest name,
        // and the visitor counter is raised.
        if (!IsGuestUsername(username))
        {
            username = "guest-" + Guid.NewGuid().ToString();
            HttpCookie cookie = new HttpCookie("ObnodexShopCart");
            cookie.Value = username;
            cookie.Expires = DateTime.Now.AddYears(1);
            HttpContext.Current.Response.Cookies.Set(cookie);
            // Mono does not copy response cookies into Request.Cookies as IIS does, so later calls in
            // the same request made another guest; keep the new one for the rest of the request.
            HttpContext.Current.Request.Cookies.Set(cookie);
            AppSettingsProvider.IncementUniqueVisitors();
        }
        return username;
    }

    private static bool IsGuestUsername(string value)
    {
        const string prefix = "guest-";
        if (value == null || !value.StartsWith(prefix, StringComparison.Ordinal))
        {
            return false;
        }
        string id = value.Substring(prefix.Length);
        try
        {
            // The text after the prefix must round-trip through the default lower-case hyphenated
            // Guid format, so upper-case or braced GUID text is rejected even though Guid parses
            // it.
            return new Guid(id).ToString() == id;
        }
        catch (FormatException)
        {
            return false;
        }
        catch (OverflowException)
        {
            return false;
        }
    }

    public static DataSet GetUserByUsername(string username)
    {
        OdbcCommand cmd = new OdbcCommand("SELECT * FROM Users WHERE (Username = ? ) ");
        cmd.Parameters.Add("@Username", OdbcType.VarChar, 50).Value = username ?? "";
        return DataBaseManager.SelectCommand(cmd);
    }

    public static DataSet GetAllUsers()
    {
        return DataBaseManager.Select("SELECT * FROM Users");
    }

    public static DataSet GetAllRoles()
    {
        return DataBaseManager.Select("SELECT * FROM Roles");
    }

    public static DataSet GetUsersInRoles()
    {
        return DataBaseManager.Select("SELECT * FROM UsersInRoles");
    }
  
    public static int UpdateUserData(params string[] data)
    {
        // Exactly 11 values are required: the ten SET columns in statement order, then the
        // username for the WHERE clause.
        if (data.Length != 11)
        {
            throw new Exception("Incorrect number of parameters! Must be 11 parameters!");
        }

        string strCommand = "UPDATE Users SET FirstName = ?, LastName = ?, Email = ?, Address = ?, Address2 = ?, City = ?, " +
            "Zip = ?, Country = ?, State = ?, Phone = ? WHERE (Username = ? )";
        OdbcCommand cmd = new OdbcCommand(strCommand);

        for (int i = 0; i < data.Length; i++)
        {
            // Every parameter shares one name; ODBC binds them by position, so data[i] fills the
            // i-th placeholder.
            cmd.Parameters.Add("@param", OdbcType.VarChar, 50).Value = data[i];
        }

        return DataBaseManager.ExecuteCommand(cmd);
    }

    public static bool IsCartAdmin
    {
        get
        {
            return HttpContext.Current.User.IsInRole("CartAdmin");
        }

        set
        {
            if (value) //add user to Roles if not already one
            {
                // The current user is added only when not already in the role and the role exists;
                // Roles.IsUserInRole with one argument checks the signed-in user.
                if (!IsCartAdmin && Roles.RoleExists("CartAdmin") && !Roles.IsUserInRole("CartAdmin"))
                {
                    Roles.AddUserToRole(HttpContext.Current.User.Identity.Name, "CartAdmin");
                }
            }
            else //remove user from role
            {
                if (Roles.IsUserInRole("CartAdmin"))
                {
                    Roles.RemoveUserFromRole(HttpContext.Current.User.Identity.Name, "CartAdmin");
                }
            }
        }
    }

    public static bool IsCartEditor
    {
        get
        {
            // Editing mode needs both the CartAdmin role and a CartEditing cookie whose value is
            // exactly "true".
            if (IsCartAdmin)
            {
                string editMode = null;
                HttpCookie myCookie = HttpContext.Current.Request.Cookies.Get("CartEditing");
                if (myCookie != null)
                {
                    editMode = myCookie.Value;

                    if (editMode == "true")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        set
        {
            // Non-admins change nothing. For admins the cookie is rewritten with a 30-minute
            // expiry, so editing mode lapses unless it is set again.
            if (IsCartAdmin)
            {
                HttpContext.Current.Response.Buffer = false;
                HttpContext.Current.Response.BufferOutput = false;
                HttpCookie cookie = new HttpCookie("CartEditing");
                cookie.Expires = DateTime.Now.AddMinutes(30);
                cookie.Value = "false";
                if (value)
                {
                    cookie.Value = "true";
                }
                HttpContext.Current.Response.SetCookie(cookie);
            }
        }
    }
}
