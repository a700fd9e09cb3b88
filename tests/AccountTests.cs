/*
 * End-to-end tests that drive the account pages through the Browser helper, filling forms by their
 * rendered control names. They check page text, redirect locations, rows returned by Db.Sql and
 * mail collected by Mail.All. Each test makes users with random names so repeated runs do not
 * collide, and each new Browser stands for a separate visitor. The tests cover registration and
 * where it continues, login with the guest cart carried over, password change and recovery, the
 * contact form, and what the master page shows to members and to the admin.
 */
using System.Net;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// The letter u plus the first 10 hex digits of a Guid without hyphens, giving 11 characters,
    /// for example u3f9a0c12be.
    /// </summary>
    static string NewName() => "u" + Guid.NewGuid().ToString("N").Substring(0, 10);

    static Page Register(Browser b, string name, string password, string email, string returnUrl = "/Default.aspx")
    {
        // ReturnUrl is URL-encoded so that a target with its own query string survives as one
        // value. The wizard fields are then posted under the full names that page.Name finds.
        var page = b.Get("/Register.aspx?ReturnUrl=" + WebUtility.UrlEncode(returnUrl));
        return b.PostBack(page, new Dictionary<string, string> {
            [page.Name("UserName")] = name, [page.Name("Password")] = password, [page.Name("ConfirmPassword")] = password,
            [page.Name("Email")] = email, [page.Name("StepNextButtonButton")] = "Create User" });
    }

    static Browser NewUser(string name, string password = "secret1")
    {
        var b = new Browser();
        // The user registers in one browser, and a different, new browser is returned, so the
        // caller starts as a visitor who has not signed in. The email address is built from the
        // user name.
        Register(b, name, password, name + "@mail.test");
        return new Browser();
    }

    [Fact]
    public void RegisterCreatesAccountRefusesTakenNameOrEmailAndContinuesToReturnUrl()
    {
        string name = NewName();
        var b = new Browser();
        var done = Register(b, name, "secret1", name + "@mail.test", "/ContactUs.aspx");
        Assert.Contains("Complete", done.Text);
        // Db.Sql returns the query result as text; here it is the single Email value.
        Assert.Equal(name + "@mail.test", Db.Sql($"SELECT Email FROM Users WHERE Username = '{name}'"));
        var next = b.PostBack(done, new Dictionary<string, string> { [done.Name("ContinueButtonButton")] = "Continue" });
        Assert.EndsWith("/ContactUs.aspx", next.Url.AbsolutePath);

        // Both a taken name with a new email and a new name with a taken email must be refused.
        // The count that follows proves neither attempt added a row.
        var sameName = Register(new Browser(), name, "secret1", "other-" + name + "@mail.test");
        Assert.Contains("Please enter a different user name.", sameName.Text);
        var sameEmail = Register(new Browser(), NewName(), "secret1", name + "@mail.test");
        Assert.Contains("The e-mail address that you entered is already in use.", sameEmail.Text);
        Assert.Equal("1", Db.Sql($"SELECT COUNT(*) FROM Users WHERE Email = '{name}@mail.test'"));

        // Opened with no query: the referring page, with all of its own query, is where Continue goes.
        string from = Browser.Root + "/ProductsList.aspx?cat=Books&search=Guide";
        var c = new Browser();
        var form = c.Get("/Register.aspx", referer: from);
        string other = NewName();
        var created = c.PostBack(form, new Dictionary<string, string> {
            [form.Name("UserName")] = other, [form.Name("Password")] = "secret1", [form.Name("ConfirmPassword")] = "secret1",
            [form.Name("Email")] = other + "@mail.test", [form.Name("StepNextButtonButton")] = "Create User" });
        // With follow: false the redirect is not followed, so its Location header can be compared
        // with the full referring URL, query string included.
        Assert.Equal(from, c.PostBack(created, new Dictionary<string, string> { [created.Name("ContinueButtonButton")] = "Continue" }, follow: false).Location);
    }

    [Fact]
    public void LoginSignsInMovesGuestCartAndReturnsWrongPasswordFails()
    {
        string name = NewName();
        var b = NewUser(name);
        // Puts product 2 in the cart while still a guest. After login, the user's ShoppingCart row
        // must read 2|1|1, that is ProductID 2, Quantity 1 and IsMember 1, with Db.Sql joining the
        // columns with '|'.
        b.Get("/AddToCart.aspx?pid=2");
        var login = b.Get("/LoginPage.aspx?ReturnUrl=/MyCart.aspx");
        var failed = b.PostBack(login, new Dictionary<string, string> {
            [login.Name("txtUserName")] = name, [login.Name("txtPassword")] = "wrong", [login.Name("LoginButton")] = "Log In" });
        Assert.Contains("Login failed.", failed.Text);
        var cart = b.PostBack(failed, new Dictionary<string, string> {
            [failed.Name("txtUserName")] = name, [failed.Name("txtPassword")] = "secret1", [failed.Name("LoginButton")] = "Log In" });
        Assert.EndsWith("/MyCart.aspx", cart.Url.AbsolutePath);
        Assert.Contains("Cook Book", cart.Text);
        Assert.Contains(name, cart.Text);
        Assert.Equal("2|1|1", Db.Sql($"SELECT ProductID, Quantity, IsMember FROM ShoppingCart WHERE Username = '{name}'"));
        // A user who is already signed in and opens the login page is sent straight to the site
        // root.
        Assert.Equal("/", b.Get("/LoginPage.aspx", follow: false).Location);

        var away = new Browser();
        // A ReturnUrl that points to another host is not followed; login sends the user to the
        // root instead.
        var outside = away.Get("/LoginPage.aspx?ReturnUrl=" + WebUtility.UrlEncode("http://shop.example/"));
        Assert.Equal("/", away.PostBack(outside, new Dictionary<string, string> {
            [outside.Name("txtUserName")] = name, [outside.Name("txtPassword")] = "secret1", [outside.Name("LoginButton")] = "Log In" }, follow: false).Location);
    }

    [Fact]
    public void PasswordChangeNeedsTheCurrentPasswordAndSignInThenUsesTheNewOne()
    {
        string name = NewName();
        var b = NewUser(name);
        // Without a sign-in, the change page redirects to the root.
        Assert.Equal("/", b.Get("/PasswordChange.aspx", follow: false).Location);
        b.SignIn(name, "secret1");
        var page = b.Get("/PasswordChange.aspx", referer: "http://shop.example/");
        Dictionary<string, string> Form(Page p, string current) => new Dictionary<string, string> {
            [p.Name("CurrentPassword")] = current, [p.Name("NewPassword")] = "newpass1", [p.Name("ConfirmNewPassword")] = "newpass1",
            [p.Name("ChangePasswordPushButton")] = "Change Password" };
        var failed = b.PostBack(page, Form(page, "wrong1"));
        Assert.Contains("Failed!", failed.Text);
        var changed = b.PostBack(failed, Form(failed, "secret1"));
        Assert.Contains("Your password has been changed!", changed.Text);
        // Continue goes to the root even though the referer of the change page was another host.
        Assert.Equal("/", b.PostBack(changed, new Dictionary<string, string> { [changed.Name("ContinuePushButton")] = "Continue" }, follow: false).Location);
        // After the change, only the new password signs in.
        Assert.Contains("Login failed.", new Browser().SignIn(name, "secret1").Text);
        Assert.DoesNotContain("Login failed.", new Browser().SignIn(name, "newpass1").Text);
    }

    [Fact]
    public void PasswordRecoverMailsANewPasswordToKnownAddressOnly()
    {
        string name = NewName();
        NewUser(name);
        var b = new Browser();
        int before = Mail.All().Length;
        Page Recover(string email)
        {
            var page = b.Get("/PasswordRecover.aspx");
            return b.PostBack(page, new Dictionary<string, string> { [page.Name("txtUserEmail")] = email, [page.Name("SubmitButton")] = "Submit" });
        }
        // An unknown address gets the same confirmation text, but no mail is sent, so the mail
        // count stays equal to before.
        Assert.Contains("your password has been sent", Recover("nobody-" + name + "@mail.test").Text);
        Assert.Equal(before, Mail.All().Length);
        Assert.Contains("your password has been sent", Recover(name + "@mail.test").Text);
        var mail = Mail.All().Last();
        Assert.Contains(name + "@mail.test", mail);
        Assert.Contains("Your username: " + name, mail);
        // Takes the generated password from the mail text. The two sign-ins that follow prove that
        // it replaced the old one.
        string password = System.Text.RegularExpressions.Regex.Match(mail, "Your password: (\\S+)").Groups[1].Value;
        Assert.NotEqual("secret1", password);
        Assert.Contains("Login failed.", new Browser().SignIn(name, "secret1").Text);
        Assert.DoesNotContain("Login failed.", new Browser().SignIn(name, password).Text);
    }

    [Fact]
    public void ContactUsMailsTheMessageOrShowsWhatIsWrong()
    {
        var b = new Browser();
        var page = b.Get("/ContactUs.aspx");
        Page Send(Page p, string email, string message) => b.PostBack(p, new Dictionary<string, string> {
            [p.Name("txtName")] = "Ann", [p.Name("txtEmail")] = email, [p.Name("txtSubject")] = "Question",
            [p.Name("txtMessage")] = message, [p.Name("btnSendmail")] = "Send" });
        int before = Mail.All().Length;
        // Each invalid form shows its own message and sends no mail, which the unchanged count
        // confirms.
        Assert.Contains("Valid email required!", Send(page, "not-an-address", "Hi").Text);
        Assert.Contains("Fields can't be empty!", Send(page, "ann@mail.test", "").Text);
        Assert.Equal(before, Mail.All().Length);
        var sent = Send(page, "ann@mail.test", "Do you ship abroad?");
        Assert.Contains("Message sent!", sent.Text);
        var mail = Mail.All().Last();
        // The mail goes to the shop owner's address and carries the subject, the sender's name and
        // the message body.
        Assert.Contains("owner@shop.test", mail);
        Assert.Contains("Subject: Question", mail);
        Assert.Contains("From: Ann", mail);
        Assert.Contains("Do you ship abroad?", mail);

        var admin = new Browser();
        // SignIn with no arguments signs in as the admin account. The contact form then comes
        // prefilled with that account's name and email.
        admin.SignIn();
        var filled = admin.Get("/ContactUs.aspx");
        Assert.Equal("admin", filled.Field(filled.Name("txtName")));
        Assert.Equal("admin@shop.test", filled.Field(filled.Name("txtEmail")));
    }

    [Fact]
    public void MasterShowsUserLogoutAndAdminPanelOnlyForCartAdmin()
    {
        string name = NewName();
        var user = NewUser(name);
        var home = user.SignIn(name, "secret1");
        Assert.Contains("loggeduser\">" + name, home.Html);
        Assert.DoesNotContain("Edit categories", home.Html);
        // A member who is not an admin and asks for an admin page is redirected to the login page.
        Assert.Contains("/LoginPage.aspx", user.Get("/Admin/Default3.aspx", follow: false).Location);
        // Posts back with no fields and passes the logout link's control name, ctl00$lnkLogOut, as
        // the third argument.
        var loggedOut = user.PostBack(home, new Dictionary<string, string>(), "ctl00$lnkLogOut");
        Assert.DoesNotContain("loggeduser", loggedOut.Html);

        var admin = new Browser();
        var adminHome = admin.SignIn();
        Assert.Contains("Edit categories", adminHome.Html);
        var product = admin.Get("/ProductPage.aspx?pid=1");
        // From a product page, the admin opens the category editor. Finish must return to that
        // same product URL with status 200.
        var edit = admin.PostBack(product, new Dictionary<string, string> { [product.Name("btnEditCategories")] = "Edit categories" });
        var back = admin.PostBack(edit, new Dictionary<string, string> { [edit.Name("btnFinish")] = "Finish" });
        Assert.Equal(HttpStatusCode.OK, back.Status);
        Assert.Equal(Browser.Root + "/ProductPage.aspx?pid=1", back.Url.ToString());
        // Posting the hidden hdnLogout field with the value Logout from any page also logs out.
        var viaHidden = admin.PostBack(adminHome, new Dictionary<string, string> { [adminHome.Name("hdnLogout")] = "Logout" });
        Assert.DoesNotContain("loggeduser", viaHidden.Html);
    }
}
