/*
 * Builds the add-in's command bar when the host has no ribbon. Any earlier bar of the same name is
 * deleted, and a new bar is added with a Diff button, a help popup and a language popup, each
 * button's Click wired to its handler. RefreshRegButton is then called, and the saved position is
 * applied last, over the top position the bar was added with.
 */
using Office = Microsoft.Office.Core;

namespace XlDiffLib.Extensibility
{
  public partial class ExcelConnect
  {
    /// <summary>
    /// Hosts without the ribbon get the add-in's command bar. A bar kept from an earlier session
    /// is replaced; the position comes back from the one saved at the last disconnect.
    /// </summary>
    void CreateCommandBar()
    {
      if (UsingRibbon())
        return;

      Office.CommandBars commandBars = InstData.ExcelApp.CommandBars;
      try
      {
        // Any failure here, such as there being no bar of that name, is ignored.
        commandBars[CmdBarButtons.CmdBarName].Delete();
      }
      catch
      {
      }

      // Added as a plain bar rather than a menu bar, and not temporary, so Excel keeps it between
      // sessions; that is why the delete above is needed.
      CmdBar = commandBars.Add(CmdBarButtons.CmdBarName, Office.MsoBarPosition.msoBarTop, false, false);

      DiffButton = CreateButton(CmdBar.Controls, CmdBarButtons.Diff, XlDiffLib.Properties.Resources.main, 0);
      DiffButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(DiffButton_Click);

      // The popups are added as temporary controls, which is what the last argument of Add sets.
      Office.CommandBarPopup helpPopup = (Office.CommandBarPopup)CmdBar.Controls.Add(Office.MsoControlType.msoControlPopup,
        System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
      helpPopup.Caption = CmdBarButtons.HelpPopup;

      helpButton = CreateButton(helpPopup.Controls, CmdBarButtons.Help, CmdBarButtons.help1, 0);
      helpButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(helpButton_Click);
      // The about item is the only one here without a picture.
      aboutButton = CreateButton(helpPopup.Controls, CmdBarButtons.About, null, 0);
      aboutButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(aboutButton_Click);
      registrationButton = CreateButton(helpPopup.Controls, CmdBarButtons.Registration, CmdBarButtons.register, 0);
      registrationButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(registrationButton_Click);
      licenseButton = CreateButton(helpPopup.Controls, CmdBarButtons.License, CmdBarButtons.license_agreement, 0);
      licenseButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(licenseButton_Click);
      homepageButton = CreateButton(helpPopup.Controls, CmdBarButtons.Homepage, CmdBarButtons.web_page, 0);
      homepageButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(homepageButton_Click);

      Office.CommandBarPopup langPopup = (Office.CommandBarPopup)CmdBar.Controls.Add(Office.MsoControlType.msoControlPopup,
        System.Type.Missing, System.Type.Missing, System.Type.Missing, true);
      langPopup.Caption = CmdBarButtons.Language;

      // Both language buttons take the same image and differ only in the code passed.
      enLangButton = CreateLangButton(langPopup.Controls, "en", CmdBarButtons.language1, 0);
      enLangButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(enLangButton_Click);
      ruLangButton = CreateLangButton(langPopup.Controls, "ru", CmdBarButtons.language1, 0);
      ruLangButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(ruLangButton_Click);

      RefreshRegButton();
      // This runs after every control exists, so the restored position is the last thing set on
      // the bar.
      CmdBarPosition.Load(CmdBar);
    }
  }
}
