using System;
using System.Data;
using System.Collections;
using CartAppCode;

public partial class Downloads : System.Web.UI.Page
{
  // keep the files in a list, so we won't add the same file
  // more than once
  private ArrayList alAddedFiles = new ArrayList();

    #region page events

  // page loaded
  protected void Page_Load(object sender, EventArgs e)
  {
    if (!Page.IsPostBack)
    {
      // get list of downloadable files for the current user
      ArrayList alDownload = GetDownloadableFilesForCurrentUser();
      // add files to downloadable files list
      foreach (object item in alDownload)
      {
        string[] products = (string[])item;
        AddProductsToDownloadList(products[0], products[1], products[2]);
      }
    }
  }

  protected void hdnFilename_ValueChanged(object sender, EventArgs e)
  {
    string filename = hdnFilename.Value;
    if (filename == "")
      return;
    // The allowed list is rebuilt for this request, so only a file named in the current user's
    // list is sent.
    if (!CanUserDownloadFile(filename))
      return;

    // Buffered page output is cleared so the response body holds only the file.
    Response.ClearContent();
    Response.AppendHeader("content-disposition", "attachment; filename=" + filename);
    Page.Response.ContentType = "application/x-compressed";

    try
    {
      // The counter is raised only if TransmitFile returns without throwing.
      Page.Response.TransmitFile("app_data/downloads/" + filename);
      // counter
      IncreaseCounter(filename);
      // end here, or the page's own markup is sent after the file: Response.End does not always
      // stop the page, so the file is flushed and what the page writes after it is suppressed
      Response.Flush();
      Response.SuppressContent = true;
      Response.End();
    }
    catch
    {
      // this is a solution to eliminate the error "cannot redirect after http
      // headers have been sent", which is non-dangerous, but would generate
      // an warning in the Application log
    }
  }

    #endregion

    #region private methods

  // returns an ArrayList of files for which the current user has download rights
  private ArrayList GetDownloadableFilesForCurrentUser()
  {
    // list of all the available files for downloading
    string sFilenames = AppSettingsProvider.ReadFromDbOrCache("DemoProducts");
    // Entries are separated by ';' and are compared with ProductID below; empty entries and
    // repeats are dropped, so "1;;2;1" gives 1 and 2.
    string[] arrFilenames = sFilenames.Split(';');
    ArrayList arrFilenamesFromConfig = new ArrayList();
    foreach (string filename in arrFilenames)
    {
      if (filename != "" && !arrFilenamesFromConfig.Contains(filename))
        arrFilenamesFromConfig.Add(filename);
    }
    
    // get list of downloadable files for the current user
    DataTable dtProductsDownloadable = ProductsProvider.GetDownloadableProductsFromDbOrCache().Tables[0];
    // get additionally files that may be purcahsed for the current user
    if (Page.User.Identity.IsAuthenticated)
    {

      // Product IDs from this user's orders, queried with "Y", are added to the configured IDs
      // without duplicates.
      DataTable dtProductIDsFromAllOrders = OrdersProvider.GetProductIDsFromAllOrders(Page.User.Identity.Name, "Y").Tables[0];
      // add purchased products to the list with available files
      for (int i = 0; i < dtProductIDsFromAllOrders.Rows.Count; i++)
      {
        if (!arrFilenamesFromConfig.Contains(dtProductIDsFromAllOrders.Rows[i]["ProductID"].ToString()))
          arrFilenamesFromConfig.Add(dtProductIDsFromAllOrders.Rows[i]["ProductID"].ToString());
      }
    }

    // return all downloadable files
    ArrayList toReturn = new ArrayList();

    // The result follows the row order of the downloadable products table, and each entry is
    // {name, files, image}; callers read indexes 0 to 2.
    for (int i = 0; i < dtProductsDownloadable.Rows.Count; i++)
      if (arrFilenamesFromConfig.Contains(dtProductsDownloadable.Rows[i]["ProductID"].ToString()))
        toReturn.Add(new string[3]{ dtProductsDownloadable.Rows[i]["ProductName"].ToString(),
                                    dtProductsDownloadable.Rows[i]["FileToDownload"].ToString(),
                                    dtProductsDownloadable.Rows[i]["ProductImage"].ToString()});
    // answer
    return toReturn;
  }

  // adds a product to the downloads list
  void AddProductsToDownloadList(string sProductName, string sFilesToDownload, string sProductImage)
  {
    // FileToDownload may list several files separated by ';', and empty entries are skipped.
    string[] sFiles = sFilesToDownload.Split(';');
    for (int j = 0; j < sFiles.Length; j++)
      if (sFiles[j] != "")
      {
        string sRelativeUrlPath = sFiles[j].Trim();

        // add file, if not already added
        if (!alAddedFiles.Contains(sFiles[j]))
        {
          // alAddedFiles belongs to this page instance, so a file shared by several products is
          // listed once per request.
          alAddedFiles.Add(sFiles[j]);
          AddDownloadableFile(sRelativeUrlPath, sProductName, sProductImage);
        }
      }
  }

  // adds the link to the download file's url
  void AddDownloadableFile(string file, string sProductName, string sProductImage)
  {
    // Each call appends one row, so earlier rows in the literal are kept.
    ltrContent.Text = ltrContent.Text + "<tr><td>" +
      "<table width=100% class=divlink " + "onclick=window.setfilename('" + file + "') >" +
      "<tr><td width=100px height=100px >" +
      "<img src='" + Root.GetSiteRoot() + "/images/productimages/" + sProductImage + "' />" +
      "</td><td><div>" + sProductName + "</div><br/><div><strong>" + file + "</strong></div>" +
      "</td><td width=0></td></tr>" +
      "</table>" +
      "</td></tr>";
  }

  // increases the number of times a file has been downloaded
  static void IncreaseCounter(string filename)
  {
    // read the app setting with the struncture downloaded files/counter
    string sDownloadedFiles = AppSettingsProvider.ReadFromDbOrCache("DownloadedFiles");
    // The setting holds "name=count" pairs, for example "a.zip=3;b.zip=1". Downloading a.zip
    // writes "a.zip=4;b.zip=1;", while a new c.zip appends "c.zip=1" with no trailing ';'.
    string[] sPairs = sDownloadedFiles.Split(';');
    bool bKeyFound = false;
    for (int i = 0; i < sPairs.Length; i++)
      if (sPairs[i] != "")
      {
        string[] sPair = sPairs[i].Split('=');
        string sKey = sPair[0];
        string sValue = sPair[1];
        if (sKey == filename)
        {
          // A count that is not an integer throws here; from the download handler this ends in its
          // empty catch, after the file was sent.
          int nValue = int.Parse(sValue);
          nValue++;
          sPairs[i] = sKey + "=" + nValue;
          bKeyFound = true;
        }
      }
    // rebuild the string
    string sNewValue = "";
    foreach (string sPair in sPairs)
      if (sPair != "")
        sNewValue = sNewValue + sPair + ";";

    if (!bKeyFound)
      sNewValue = sNewValue + filename + "=1";
    // The cache entry keyed "DownloadedFiles" is removed after the write.
    AppSettingsProvider.UpdateAppSetting("DownloadedFiles", sNewValue);
    // clean the cached app settings
    System.Web.HttpContext.Current.Cache.Remove("DownloadedFiles");
  }

  // checks if the user active in this session can download a certain file
  bool CanUserDownloadFile(string filename)
  {
    ArrayList alDownload = GetDownloadableFilesForCurrentUser();
    foreach (object item in alDownload)
    {
      string[] products = (string[])item;
      string[] sFiles = products[1].Split(';');
      foreach (string sFile in sFiles)
      {
        // Entries are trimmed before comparing, and a blank entry never matches.
        bool result = sFile.Trim() != "" && sFile.Trim() == filename;
        if (result == true)
          return true;
      }
    }

    // the file was not found
    return false;
  }

    #endregion
}
