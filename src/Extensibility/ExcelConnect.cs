/*
 * Connects the diff add-in to a running Excel instance. OnConnection sets the cultures, stops
 * early if a named mutex already exists or the license check fails, stores the Excel application
 * and then builds the command bar. Two front ends reach the same actions: command bar click
 * handlers and public ribbon callbacks, with UsingRibbon choosing the ribbon for major version 12
 * or higher. Nearly every handler first calls InstData.RestoreUICulture so dialogs and help show
 * in the chosen language. GetExcelVersion reads InstData.ExcelApp, so button creation and version
 * checks only work after OnConnection has stored it; OnDisconnection saves the bar position and
 * drops the COM references.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Globalization;
using System.Threading;
using Extensibility;
using Excel = Microsoft.Office.Interop.Excel;
using ExcelShimLib = XlDiffShimLib;
using Office = Microsoft.Office.Core;
using PelriRia.Tools;
using PelriRia.Licensing;
using XlDiffLib.TaskWizard;
using XlDiffLib.Licensing;

namespace XlDiffLib.Extensibility
{
  using PelriRia.HTMLHelp;
  using PelriRia.Dialogs;

  /// <summary>
  /// The object for implementing an Add-in.
  /// </summary>
  public partial class ExcelConnect : IDTExtensibility2, ExcelShimLib.IRibbonExtensibility
  {
    [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
    public static extern IntPtr GetActiveWindow();

    /// <summary>
    /// Set only after the license check passes in OnConnection; GetCustomUI returns an empty ribbon
    /// while it is null.
    /// </summary>
    object AddInInstance;    

    /// <summary>
    /// Command bar buttons, all cleared on disconnection; registrationButton is deleted by
    /// RefreshRegButton once a commercial license is found.
    /// </summary>
    Office.CommandBarButton DiffButton;
    Office.CommandBarButton helpButton;
    Office.CommandBarButton aboutButton;
    Office.CommandBarButton registrationButton;
    Office.CommandBarButton licenseButton;
    Office.CommandBarButton homepageButton;
    Office.CommandBarButton enLangButton;
    Office.CommandBarButton ruLangButton;

    Office.CommandBar CmdBar;
    /// <summary>
    /// Ribbon handle received in OnLoad; RefreshRibbonRegButton invalidates it so Office asks
    /// GetRegistrationVisible again.
    /// </summary>
    ExcelShimLib.IRibbonUI ribbonUI;

    public ExcelConnect() 
    {
      Application.EnableVisualStyles();
    }

    #region IDTExtensibility2 members

    void IDTExtensibility2.OnAddInsUpdate(ref Array custom)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void IDTExtensibility2.OnBeginShutdown(ref Array custom)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void IDTExtensibility2.OnStartupComplete(ref Array custom)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void IDTExtensibility2.OnConnection(object application, global::Extensibility.ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
    {
      try
      {
        // An empty stored culture name leaves the thread's UI culture unchanged.
        if (InstData.productSettings.cultureInfo.Length > 0)
        {
          Thread.CurrentThread.CurrentUICulture = InstData.productSettings.UserCultureInfo;
        }

        Mutex aMutex = null;

        // Mutex.OpenExisting throws when no mutex of that name exists, so the empty catch below is
        // the normal path and loading continues; if the mutex opens, this connection returns
        // without building any UI.
        try
        {
          aMutex = Mutex.OpenExisting("PelriRiaDiffForExcel");
          if (aMutex != null)
          {
            aMutex.Close();
            return;
          }
        }
        catch
        {
        }

        // Formatting culture is fixed to en-US for this thread, independently of the UI culture
        // restored next.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

        InstData.RestoreUICulture();

        // A failed license check returns before ExcelApp and AddInInstance are stored, so no
        // command bar is made and GetCustomUI returns an empty ribbon.
        if(LicenseHelper.InitiazeLicense(this) == false)
          return;

        InstData.ExcelApp = (Excel.Application)application;        
        AddInInstance = AddInInst;

        InstData.StandAlone = false;

        CreateCommandBar();
      }
      catch (Exception exc)
      {
        // Any error during connection is shown with its message and stack trace instead of
        // reaching Excel.
        string str = string.Format("Message: {0}\n\nStackTrace:\n{1}", exc.Message, exc.StackTrace);
        MessageBox.Show(str, exc.Source);
      }
    }

    //Office usage
    bool UsingRibbon()
    {
      // Example: a version of "12.0" gives 12 and selects the ribbon, while "11.0" gives 11 and
      // the command bar.
      return GetExcelVersion() >= 12;
    }

    void helpButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();
      Helper.ShowTopic(this, "cse", 101);
    }

    void aboutButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();

      ShowAbout();

      RefreshRegButton();
    }

    void ShowAbout()
    {
      InstData.RestoreUICulture();
      AboutDiff dlg = new AboutDiff();
      dlg.RegistrationHelpClick += new EventHandler(dlg_RegistrationHelpClick);
      dlg.ShowDialog();
    }

    /// <summary>
    /// The about dialog and the registration dialog both route their help request to the same topic
    /// id.
    /// </summary>
    void dlg_RegistrationHelpClick(object sender, EventArgs e)
    {
      InstData.RestoreUICulture();
      Helper.ShowTopic(this, "cse", 106);
    }

    void registrationButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();
      ShowRegistration();
      RefreshRegButton();
    }

    void ShowRegistration()
    {
      Registration dialog = new Registration();
      dialog.HelpClick += new EventHandler(dialog_HelpClick);
      dialog.ShowDialog();
    }

    void dialog_HelpClick(object sender, EventArgs e)
    {
      InstData.RestoreUICulture();
      Helper.ShowTopic(this, "cse", 106);
    }

    /// <summary>
    /// Loads the license on each call; only a commercial license deletes the registration button,
    /// and the null check covers a bar built without that button or after disconnection.
    /// </summary>
    void RefreshRegButton()
    {
      MlLicense license = MlLicenseManager.LoadLicense();

      if (license != null &&
        license.LicenseType == LicenseType.commercial &&
        registrationButton != null)
      {
        registrationButton.Delete(false);
      }
    }

    void licenseButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();
      Helper.ShowTopic(this, "cse", 102);
    }

    void homepageButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();
      System.Diagnostics.Process.Start(ProductInfoHelper.Homepage);
    }

    void enLangButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();
      InstData.ChangeLanguage("en");
    }

    void ruLangButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();
      InstData.ChangeLanguage("ru");
    }

    Office.CommandBarButton CreateLangButton(Office.CommandBarControls controls, string cultureId, System.Drawing.Icon btnIcon, int iconIndex)
    {
      // The caption is the language's own name from CultureInfo.NativeName, so each language
      // button reads in its language; an unknown culture id throws here.
      CultureInfo ci = new CultureInfo(cultureId);
      return CreateButton(controls, ci.NativeName, btnIcon, iconIndex);
    }

    Office.CommandBarButton CreateButton(Office.CommandBarControls controls, string caption, System.Drawing.Icon btnIcon, int iconIndex)
    {
      // Adds a temporary control (last argument true) at the end of the given controls collection.
      Office.CommandBarButton newButton = (Office.CommandBarButton)controls.Add(Office.MsoControlType.msoControlButton,
        System.Type.Missing, System.Type.Missing, System.Type.Missing, true);

      newButton.Caption = caption;
   
      // Versions 9 and below get a caption-only button with no picture; later versions also get
      // the icon when one is given. An unparsable version counts as 9.
      if (GetExcelVersion() <= 9)
        newButton.Style = Office.MsoButtonStyle.msoButtonCaption;
      else
      {
        newButton.Style = Office.MsoButtonStyle.msoButtonIconAndCaption;
        if (btnIcon != null)
          SetButtonPicture(newButton, btnIcon, iconIndex);
      }

      return newButton;
    }

    void SetButtonPicture(Office.CommandBarButton button, System.Drawing.Icon btnIcon, int iconIndex)
    {
      try
      {
        // A missing icon or button, or any failure below, leaves the button showing its caption
        // without a picture.
        if (btnIcon == null || button == null)
          return;

        // Builds the image at iconIndex from the multi-image icon and a mask from that image; both
        // are then set on the button through late-bound Picture and Mask property writes.
        MultiIcon mi = new MultiIcon(btnIcon);
        System.Drawing.Icon ic = mi.BuildIcon(iconIndex);

        System.Drawing.Bitmap bitmap = ic.ToBitmap();
        System.Drawing.Bitmap bitmapMask = MultiIcon.GetIconMaskEx(ic, 90);

        InvokeMemberHelper.SetPropertyInternational(button, "Picture",
                new object[] { CustomAxHost.GetIPictureDispFromImage(bitmap) });

        InvokeMemberHelper.SetPropertyInternational(button, "Mask",
                  new object[] { CustomAxHost.GetIPictureDispFromImage(bitmapMask) });
        ic.Dispose();
        bitmap.Dispose();
        bitmapMask.Dispose();
      }
      catch
      {
      }
    }

    void IDTExtensibility2.OnDisconnection(global::Extensibility.ext_DisconnectMode RemoveMode, ref Array custom)
    {
      try
      {
        if (CmdBar != null)
        {
          // The position is saved on every disconnect, but the bar itself is deleted only when the
          // user unloads the add-in.
          CmdBarPosition.Save(CmdBar);

          if (RemoveMode == global::Extensibility.ext_DisconnectMode.ext_dm_UserClosed)
          {
            CmdBar.Delete();
            CmdBar = null;
          }
        }

        // Dropping the instance and every button reference lets the forced collection below
        // release their COM wrappers.
        AddInInstance = null;

        DiffButton = null;
        helpButton = null;
        aboutButton = null;
        registrationButton = null;
        licenseButton = null;
        homepageButton = null;
        enLangButton = null;
        ruLangButton = null;
      }
      catch
      {}

      // Runs outside the try, so the collection happens even if saving or deleting the bar failed.
      GC.Collect();
      GC.WaitForPendingFinalizers();
    }

    void DiffButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      InstData.RestoreUICulture();
      try
      {
        // Each click creates and shows a new wizard; any error is shown in a message box instead
        // of reaching Office.
        TaskWizard.TaskWizard tr = new TaskWizard.TaskWizard();
        tr.Show();
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }

    int GetExcelVersion()
    {
      // Takes the text before the first dot of Application.Version; empty or non-numeric text
      // falls back to 9. Example: "12.0" splits to "12" and returns 12.
      int retVal = 9;
      string strVer = InstData.ExcelApp.Version;
      if (!string.IsNullOrEmpty(strVer))
      {
        string[] versions = strVer.Split('.');
        string firstLevelVersion = versions[0];

        int i1stLevelVersion;
        if (int.TryParse(firstLevelVersion, out i1stLevelVersion))
        {
          retVal = i1stLevelVersion;
        }
      }

      return retVal;
    }

    #endregion

    #region IRibbonExtensibility Members

    public string GetCustomUI(string RibbonID)
    {
      InstData.RestoreUICulture();

      // Still null when OnConnection stopped early, for example on an existing mutex or a failed
      // license, so no ribbon XML is returned.
      if (AddInInstance == null)
        return "";
      else
        return CmdBarButtons.RibbonPelriRia;
    }

    public void OnLoad(ExcelShimLib.IRibbonUI ribbonUI)
    {
      this.ribbonUI = ribbonUI;
    }

    public void OnStart(ExcelShimLib.IRibbonControl ctrl)
    {
      InstData.RestoreUICulture();

      try
      {
        TaskWizard.TaskWizard tr = new TaskWizard.TaskWizard();
        tr.Show();
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }

    public void OnHelp(ExcelShimLib.IRibbonControl ctrl)
    {
      InstData.RestoreUICulture();

      try
      {
        Helper.ShowTopic(this, "cse", 101);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }

    public void OnAbout(ExcelShimLib.IRibbonControl ctrl)
    {
      InstData.RestoreUICulture();

      try
      {
        ShowAbout();
        RefreshRibbonRegButton();
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }

    public void OnRegistration(ExcelShimLib.IRibbonControl ctrl)
    {
      InstData.RestoreUICulture();

      try
      {
        ShowRegistration();
        RefreshRibbonRegButton();
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }

    /// <summary>
    /// Invalidating the ribbon makes Office call GetRegistrationVisible again, the ribbon
    /// counterpart of deleting the command bar button.
    /// </summary>
    void RefreshRibbonRegButton()
    {
      MlLicense license = MlLicenseManager.LoadLicense();

      if (license != null &&
        license.LicenseType == LicenseType.commercial && ribbonUI != null)
      {
        ribbonUI.Invalidate();
      }
    }

    public bool GetRegistrationVisible(ExcelShimLib.IRibbonControl ctrl)
    {
      MlLicense license = MlLicenseManager.LoadLicense();

      // Returns false only for a loaded commercial license; no license, or any other type, keeps
      // the registration control shown.
      if (license != null && license.LicenseType == LicenseType.commercial)
        return false;
      return true;
    }

    public void OnLicense(ExcelShimLib.IRibbonControl ctrl)
    {
      InstData.RestoreUICulture();

      try
      {
        Helper.ShowTopic(this, "cse", 102);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }

    public void OnHomepage(ExcelShimLib.IRibbonControl ctrl)
    {
      InstData.RestoreUICulture();

      try
      {
        System.Diagnostics.Process.Start(ProductInfoHelper.Homepage);
      }
      catch (Exception exc)
      {
        MessageBox.Show(exc.Message);
      }
    }

      public void OnLanguageChange(ExcelShimLib.IRibbonControl ctrl)
      {
          InstData.RestoreUICulture();

          try
          {
              // The control's Tag carries the language code, like the fixed "en" and "ru" passed
              // by the command bar buttons.
              InstData.ChangeLanguage(ctrl.Tag);
          }
          catch (Exception exc)
          {
              MessageBox.Show(exc.Message);
          }
      }

    public stdole.IPictureDisp GetRibbonImage(System.Drawing.Icon btnIcon, int iconIndex)
    {
      InstData.RestoreUICulture();

      // Stays null when no icon is given or building the picture fails, which leaves the ribbon
      // control without an image.
      stdole.IPictureDisp result = null;
      try
      {
        if (btnIcon == null)
          return null;

        MultiIcon mi = new MultiIcon(btnIcon);
        System.Drawing.Icon ic = mi.BuildIcon(iconIndex);
        System.Drawing.Bitmap bitmap = ic.ToBitmap();

        // Unlike SetButtonPicture, no mask is built here.
        result = (stdole.IPictureDisp)CustomAxHost.GetIPictureDispFromImage(bitmap);
        ic.Dispose();
        bitmap.Dispose();
      }
      catch
      {
      }

      return result;
    }

    public stdole.IPictureDisp GetImage(ExcelShimLib.IRibbonControl control)
    {
      // Each image callback picks a resource icon and an image index within it, then goes through
      // GetRibbonImage.
      return GetRibbonImage(XlDiffLib.Properties.Resources.main, 4);
    }

    public stdole.IPictureDisp GetHelpImage(ExcelShimLib.IRibbonControl control)
    {
      return GetRibbonImage(CmdBarButtons.help1, 4);
    }

    public stdole.IPictureDisp GetRegistrationImage(ExcelShimLib.IRibbonControl control)
    {
      return GetRibbonImage(CmdBarButtons.register, 2);
    }

    public stdole.IPictureDisp GetLicenseImage(ExcelShimLib.IRibbonControl control)
    {
      return GetRibbonImage(CmdBarButtons.license_agreement, 2);
    }

    public stdole.IPictureDisp GetInternetImage(ExcelShimLib.IRibbonControl control)
    {
      return GetRibbonImage(CmdBarButtons.web_page, 2);
    }

    public stdole.IPictureDisp GetLanguageImage(ExcelShimLib.IRibbonControl control)
    {
      return GetRibbonImage(CmdBarButtons.language1, 2);
    }

    #endregion
  }
}
