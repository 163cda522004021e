// Example host for the add-in: does Excel's part of loading it and no more. It starts the Excel
// stand-in, opens the workbooks named on the command line, connects XlDiffLib's ExcelConnect as
// Excel connects a COM add-in, and shows the add-in's ribbon (version 12 and above, built from
// GetCustomUI) or its command bars (older versions). The Add-ins menu switches the add-in off and on.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Extensibility;
using XlDiffShimLib;
using XlDiffLib.Extensibility;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace ExcelHost
{
  /// <summary>
  /// The form implements IRibbonUI itself, so the add-in's onLoad callback receives it and can call
  /// Invalidate later.
  /// </summary>
  class HostForm : Form, IRibbonUI
  {
    /// <summary>
    /// Both Excel's COM objects and the WinForms controls need a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      // As .NET does inside Excel: an exception that a handler lets through is shown, and the host
      // goes on unless the dialog's Abort is chosen.
      Application.ThreadException += delegate (object sender, System.Threading.ThreadExceptionEventArgs e)
      {
        using (ThreadExceptionDialog dialog = new ThreadExceptionDialog(e.Exception))
          if (dialog.ShowDialog() == DialogResult.Abort)
            Application.Exit();
      };
      Excel.Application app = new Excel.ApplicationClass();
      foreach (string path in args)
        app.Workbooks.Open(Path.GetFullPath(path));
      // The workbooks are open before the form exists, so the add-in already finds them when it
      // connects in OnShown.
      Application.Run(new HostForm(app, args));
    }

    Excel.Application app;
    /// <summary>
    /// Major part of the Excel object's version, e.g. "12.0" gives 12; it decides between ribbon
    /// and command bars.
    /// </summary>
    int version;
    /// <summary>
    /// Null while the add-in is switched off; every ribbon callback goes through it.
    /// </summary>
    ExcelConnect addIn;
    /// <summary>
    /// Checked exactly while the add-in is connected; it is also handed to OnConnection as the
    /// add-in's own object.
    /// </summary>
    ToolStripMenuItem addInItem = new ToolStripMenuItem("Compare Spreadsheets");
    Panel client = new Panel();
    /// <summary>
    /// Holds one GroupBox per ribbon group, each with a single FlowLayoutPanel of buttons;
    /// Invalidate relies on this layout.
    /// </summary>
    FlowLayoutPanel ribbon = new FlowLayoutPanel();
    /// <summary>
    /// True from a left press on a bar's free area until the release; MouseMove does nothing
    /// otherwise.
    /// </summary>
    bool dragging;
    /// <summary>
    /// Where the press fell within the strip, kept so that the grab point stays under the pointer
    /// while the bar moves.
    /// </summary>
    Point dragStart;

    HostForm(Excel.Application app, string[] books)
    {
      this.app = app;
      version = int.Parse(app.Version.Split('.')[0]);
      Text = "Excel " + app.Version;
      Size = new Size(900, 500);

      Label label = new Label();
      label.Dock = DockStyle.Fill;
      label.TextAlign = ContentAlignment.MiddleCenter;
      // One line per workbook file name, without its folder.
      label.Text = string.Join("\n", Array.ConvertAll(books, Path.GetFileName));
      client.Controls.Add(label);
      ribbon.Dock = DockStyle.Top;
      ribbon.AutoSize = true;
      // Added after the label: docking lays out from the back of the z-order, so the ribbon takes
      // its strip at the top and the label fills the rest.
      client.Controls.Add(ribbon);
      client.Dock = DockStyle.Fill;
      Controls.Add(client);

      MenuStrip menu = new MenuStrip();
      ToolStripMenuItem addIns = new ToolStripMenuItem("Add-ins");
      addInItem.Click += new EventHandler(addInItem_Click);
      addIns.DropDownItems.Add(addInItem);
      menu.Items.Add(addIns);
      // Added after the client panel for the same reason, so the menu docks at the top before the
      // panel fills the form.
      Controls.Add(menu);
      MainMenuStrip = menu;
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // Paints the window now, so it is drawn before the add-in's OnConnection runs.
      Refresh();
      Connect(ext_ConnectMode.ext_cm_Startup);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      // Disconnect returns at once when the add-in was already switched off from the menu, so
      // OnDisconnection is never sent twice.
      Disconnect(ext_DisconnectMode.ext_dm_HostShutdown);
      base.OnFormClosed(e);
    }

    void addInItem_Click(object sender, EventArgs e)
    {
      // A connection made here is reported as after startup, and a removal as closed by the user.
      if (addIn == null)
        Connect(ext_ConnectMode.ext_cm_AfterStartup);
      else
        Disconnect(ext_DisconnectMode.ext_dm_UserClosed);
    }

    // The menu item stands for the add-in in the host's list, as Excel's add-in object does.
    void Connect(ext_ConnectMode mode)
    {
      addIn = new ExcelConnect();
      // An empty custom array, passed by reference as IDTExtensibility2 requires.
      Array custom = new object[0];
      ((IDTExtensibility2)addIn).OnConnection(app, mode, addInItem, ref custom);
      addInItem.Checked = true;
      // Only version 12 and above load the ribbon; command bars are rebuilt in every case, so bars
      // created during OnConnection show up.
      if (version >= 12)
        LoadRibbon();
      ShowCommandBars();
    }

    void Disconnect(ext_DisconnectMode mode)
    {
      if (addIn == null)
        return;
      Array custom = new object[0];
      ((IDTExtensibility2)addIn).OnDisconnection(mode, ref custom);
      // Cleared only after OnDisconnection returns, so the next menu click connects a fresh
      // ExcelConnect.
      addIn = null;
      addInItem.Checked = false;
      // Drops the ribbon groups; the strips are then rebuilt from app.CommandBars to match what
      // remains after OnDisconnection.
      ribbon.Controls.Clear();
      ShowCommandBars();
    }

    #region Ribbon

    void LoadRibbon()
    {
      // A null or empty result means the add-in brings no ribbon, and nothing is built.
      string xml = ((IRibbonExtensibility)addIn).GetCustomUI("Microsoft.Excel.Workbook");
      if (string.IsNullOrEmpty(xml))
        return;

      XmlDocument doc = new XmlDocument();
      doc.LoadXml(xml);
      // Elements are looked up in the root's own namespace, so the search matches whichever
      // namespace the markup declares.
      string ns = doc.DocumentElement.NamespaceURI;
      foreach (XmlElement group in doc.GetElementsByTagName("group", ns))
      {
        GroupBox box = new GroupBox();
        box.Text = group.GetAttribute("label");
        box.AutoSize = true;
        box.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        FlowLayoutPanel buttons = new FlowLayoutPanel();
        buttons.AutoSize = true;
        buttons.WrapContents = false;
        // Offset inside the box so the buttons sit below its caption.
        buttons.Location = new Point(6, 18);
        // GetElementsByTagName searches all descendants, so buttons nested deeper inside the group
        // land in the same row.
        foreach (XmlElement element in group.GetElementsByTagName("button", ns))
        {
          Button button = new Button();
          button.Text = element.GetAttribute("label");
          // The element rides on the button; clicks and Invalidate read the callback names from
          // it.
          button.Tag = element;
          button.AutoSize = true;
          button.TextImageRelation = TextImageRelation.ImageAboveText;
          button.Click += new EventHandler(ribbonButton_Click);
          buttons.Controls.Add(button);
        }
        box.Controls.Add(buttons);
        ribbon.Controls.Add(box);
      }

      ((IRibbonUI)this).Invalidate();
      if (doc.DocumentElement.HasAttribute("onLoad"))
        Call(doc.DocumentElement.GetAttribute("onLoad"), this);
    }

    void ribbonButton_Click(object sender, EventArgs e)
    {
      XmlElement element = (XmlElement)((Button)sender).Tag;
      // onAction gets a RibbonControl built around the same element, so the callback sees its id
      // and tag.
      Call(element.GetAttribute("onAction"), new RibbonControl(element));
    }

    // Asks every getVisible and getImage callback again.
    void IRibbonUI.Invalidate()
    {
      // box.Controls[0] is the FlowLayoutPanel that LoadRibbon put into each GroupBox.
      foreach (Control box in ribbon.Controls)
        foreach (Button button in box.Controls[0].Controls)
        {
          XmlElement element = (XmlElement)button.Tag;
          if (element.HasAttribute("getVisible"))
            button.Visible = (bool)Call(element.GetAttribute("getVisible"), new RibbonControl(element));
          if (element.HasAttribute("getImage"))
            button.Image = ImageOf(Call(element.GetAttribute("getImage"), new RibbonControl(element)));
        }
    }

    object Call(string method, object argument)
    {
      // Looks the callback up by name among the public methods of the add-in's type and passes it
      // the one argument; an exception it throws comes back wrapped in a
      // TargetInvocationException.
      return addIn.GetType().GetMethod(method).Invoke(addIn, new object[] { argument });
    }

    /// <summary>
    /// A new instance is made for each call; Id and Tag read the element's attributes when asked.
    /// </summary>
    class RibbonControl : IRibbonControl
    {
      XmlElement element;

      public RibbonControl(XmlElement element)
      {
        this.element = element;
      }

      public string Id { get { return element.GetAttribute("id"); } }
      public string Tag { get { return element.GetAttribute("tag"); } }
    }

    #endregion

    #region Command bars

    // Left and Top of a floating bar are taken in the host window's client area.
    void ShowCommandBars()
    {
      // Runs backwards because disposing a strip removes it from client.Controls and shifts the
      // later indexes. The menu strip sits on the form itself and the ribbon panel is no
      // ToolStrip, so neither is removed.
      for (int i = client.Controls.Count - 1; i >= 0; i--)
        if (client.Controls[i] is ToolStrip)
          client.Controls[i].Dispose();

      // Each visible bar of the Excel object becomes a strip, with its CommandBar kept in Tag for
      // PlaceBar and the drag handlers.
      foreach (Office.CommandBar bar in app.CommandBars)
        if (bar.Visible)
        {
          ToolStrip strip = new ToolStrip();
          strip.Tag = bar;
          AddControls(strip.Items, bar.Controls);
          strip.MouseDown += new MouseEventHandler(strip_MouseDown);
          strip.MouseMove += new MouseEventHandler(strip_MouseMove);
          strip.MouseUp += new MouseEventHandler(strip_MouseUp);
          client.Controls.Add(strip);
          // PlaceBar runs after the add, so BringToFront acts within the client panel.
          PlaceBar(strip);
        }
    }

    void AddControls(ToolStripItemCollection items, Office.CommandBarControls controls)
    {
      foreach (Office.CommandBarControl control in controls)
      {
        // Popups become drop-down buttons, filled by recursing on their controls; every other
        // control is cast to CommandBarButton.
        Office.CommandBarPopup popup = control as Office.CommandBarPopup;
        if (popup != null)
        {
          ToolStripDropDownButton dropDown = new ToolStripDropDownButton(popup.Caption);
          AddControls(dropDown.DropDownItems, popup.Controls);
          items.Add(dropDown);
          continue;
        }

        // Declared inside the loop body, so each click delegate keeps its own button.
        Office.CommandBarButton button = (Office.CommandBarButton)control;
        ToolStripItem item = items.Add(button.Caption, ImageOf(button.Picture));
        item.Click += delegate
        {
          // Execute runs the bar button as a click in Excel would.
          button.Execute();
          // The rebuild is posted rather than called because it disposes the strip that owns the
          // clicked item, which must not happen while that item's Click is still running. The
          // rebuild also shows any changes the action made to the bars.
          BeginInvoke(new MethodInvoker(ShowCommandBars));
        };
      }
    }

    void PlaceBar(ToolStrip strip)
    {
      Office.CommandBar bar = (Office.CommandBar)strip.Tag;
      switch (bar.Position)
      {
        case Office.MsoBarPosition.msoBarLeft:
          strip.Dock = DockStyle.Left;
          break;
        case Office.MsoBarPosition.msoBarRight:
          strip.Dock = DockStyle.Right;
          break;
        case Office.MsoBarPosition.msoBarBottom:
          strip.Dock = DockStyle.Bottom;
          break;
        case Office.MsoBarPosition.msoBarFloating:
          strip.Dock = DockStyle.None;
          strip.Location = new Point(bar.Left, bar.Top);
          // Keeps a floating strip drawn above the docked strips and the label.
          strip.BringToFront();
          break;
        // msoBarTop and any position not listed above dock at the top.
        default:
          strip.Dock = DockStyle.Top;
          break;
      }
    }

    // A bar is moved by its grip: dragged it floats, dropped at an edge of the window it docks there.
    void strip_MouseDown(object sender, MouseEventArgs e)
    {
      // A null item means the press fell on the grip or on free space; a press on an item clicks
      // it and never starts a drag.
      dragging = e.Button == MouseButtons.Left && ((ToolStrip)sender).GetItemAt(e.Location) == null;
      dragStart = e.Location;
    }

    void strip_MouseMove(object sender, MouseEventArgs e)
    {
      if (!dragging)
        return;
      ToolStrip strip = (ToolStrip)sender;
      Office.CommandBar bar = (Office.CommandBar)strip.Tag;
      // Goes through screen coordinates because the strip itself moves, e.g. grabbed at (5, 3)
      // with the pointer at (200, 100) in the panel, the bar goes to (195, 97).
      Point p = client.PointToClient(strip.PointToScreen(e.Location));
      // Written to the bar itself, so the next ShowCommandBars rebuilds the strip where it was
      // left.
      bar.Position = Office.MsoBarPosition.msoBarFloating;
      bar.Left = p.X - dragStart.X;
      bar.Top = p.Y - dragStart.Y;
      PlaceBar(strip);
    }

    void strip_MouseUp(object sender, MouseEventArgs e)
    {
      if (!dragging)
        return;
      dragging = false;
      ToolStrip strip = (ToolStrip)sender;
      Office.CommandBar bar = (Office.CommandBar)strip.Tag;
      Point p = client.PointToClient(strip.PointToScreen(e.Location));
      // A drop within 10 pixels of an edge docks the bar there; top and bottom are tested first,
      // so a corner docks at top or bottom. With a panel height of 400, p.Y 395 is above 390 and
      // docks at the bottom. Elsewhere the position stays as the last move set it.
      if (p.Y < 10)
        bar.Position = Office.MsoBarPosition.msoBarTop;
      else if (p.Y > client.Height - 10)
        bar.Position = Office.MsoBarPosition.msoBarBottom;
      else if (p.X < 10)
        bar.Position = Office.MsoBarPosition.msoBarLeft;
      else if (p.X > client.Width - 10)
        bar.Position = Office.MsoBarPosition.msoBarRight;
      PlaceBar(strip);
    }

    #endregion

    static Image ImageOf(object picture)
    {
      // Reads an Image property by reflection, so any object is accepted; a null picture, a
      // missing property or a value that is not an Image each give null.
      PropertyInfo image = picture == null ? null : picture.GetType().GetProperty("Image");
      return image == null ? null : image.GetValue(picture, null) as Image;
    }
  }
}
