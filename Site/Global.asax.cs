/*
 * When the application starts, it passes itself to AppSettingsProvider.StartBackThread.
 */
using System;
using System.Web;

public class global_asax : HttpApplication
{
    protected void Application_Start(object sender, EventArgs e)
    {
        AppSettingsProvider.StartBackThread(this);
    }
}
