/*
 * A Windows Forms control that lets the user pick a workbook, one of its worksheets and a cell
 * range in the running Excel instance, for either the left or the right side of a comparison.
 * Setting the workbook path opens or reuses a workbook, loads its sheet names into the sheet list,
 * and clears sheet and range. Picking a sheet fills in its used range, and the Choose Range button
 * lets the user select cells directly in Excel. The chosen workbook sits in a shared left or right
 * slot in InstData, picked by RangeSide, so two selectors with opposite sides can see each other's
 * books. After each user change, UpdateBindings writes the CurrentRange value out through its data
 * binding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using Excel = Microsoft.Office.Interop.Excel;

using XlDiffLib.Tools;
using PelriRia.Tools;
using System.IO;

namespace XlDiffLib.Wizard
{
    public class XlRangeSelector : UserControl
    {
        #region Private types
        /// <summary>
        /// Picks which InstData workbook slot this selector owns and which prompt caption
        /// GetSheetAndRange shows.
        /// </summary>
        public enum RangeSideEnum
        {
            Left,
            Right
        }

        /// <summary>
        /// Result of GetSheetAndRange: the worksheet name and the absolute address of the first
        /// area of the clipped selection.
        /// </summary>
        private struct SheetAndRange
        {
            public string Sheet;
            public string Range;
        }

        #endregion Private types

        #region Private fields
        private RangeSideEnum SideValue;
        /// <summary>
        /// Reference style (A1 or R1C1) that the current range address was written in; it travels
        /// with the address inside CurrentRange.
        /// </summary>
        private Excel.XlReferenceStyle RangeRefStyle;
        /// <summary>
        /// Last path the WorkbookPath setter accepted; a repeated value skips reopening. It is not
        /// updated when opening fails, so retrying the same path tries again.
        /// </summary>
        private string PrevWorkbookPath;
        private IContainer components;
        public XlDiffLib.TaskWizard.TaskWizard Wizard
        {
            get
            {
                return TopLevelControl as XlDiffLib.TaskWizard.TaskWizard;
            }
        }

        /// <summary>
        /// Reads and writes the left or the right InstData slot according to RangeSide.
        /// </summary>
        private ActiveExcelWorkbook ActiveWorkbook
        {
            get
            {
                if (RangeSide == RangeSideEnum.Left)
                    return InstData.ActiveLeftWorkbook;
                else
                    return InstData.ActiveRightWorkbook;
            }
            set
            {
                if (RangeSide == RangeSideEnum.Left)
                    InstData.ActiveLeftWorkbook = value;
                else
                    InstData.ActiveRightWorkbook = value;
            }
        }
        /// <summary>
        /// The other side's slot. OpenWorkbook uses it to reuse an already wrapped book, and
        /// ReleaseActiveWorkbook uses it to avoid disposing a wrapper that both sides share.
        /// </summary>
        private ActiveExcelWorkbook InactiveWorkbook
        {
            get
            {
                if (RangeSide == RangeSideEnum.Left)
                    return InstData.ActiveRightWorkbook;
                else
                    return InstData.ActiveLeftWorkbook;
            }
        }

        #endregion Private fields

        #region Public properties
        [Localizable(true), Category("PelriRia")]
        public string RangeName
        {
            get { return SelectorGroup.Text; }
            set { SelectorGroup.Text = value; }
        }

        [Category("PelriRia")]
        public RangeSideEnum RangeSide
        {
            get { return SideValue; }
            set { SideValue = value; }
        }

        /// <summary>
        /// In design mode the getter returns null, so no range is built from empty controls. The
        /// setter ignores null. WorkbookPath must be assigned before sheet and range, because its
        /// setter clears both.
        /// </summary>
        [Bindable(true), Category("PelriRia"), DefaultValue(null),
        SettingsBindable(true)]
        public XlDiffTypes.TaskSettings.DiffRange CurrentRange
        {
            get
            {
                if (DesignMode)
                    return null;
                return new XlDiffTypes.TaskSettings.DiffRange(WorkbookPath,
                    WorkbookSheet, WorkbookRange, RangeRefStyle);
            }
            set
            {
                if (value != null)
                {
                    WorkbookPath = value.Workbook;
                    WorkbookSheet = value.Sheet;
                    WorkbookRange = value.Range;
                    RangeRefStyle = value.RangeRefStyle;
                }
            }
        }

        /// <summary>
        /// An empty or null value releases the workbook and clears the sheet list. A new path is
        /// opened, and the box shows the book's FullName, which can differ from the value given,
        /// for example when only a bare workbook name is passed. On failure the message appears
        /// next to the box and nothing else changes.
        /// </summary>
        private string WorkbookPath
        {
            get { return workBookPath.Text; }
            set
            {
                errorProvider.SetError(workBookPath, "");
                if ((value == null) || (value.Length <= 0))
                {
                    ReleaseActiveWorkbook();
                    workBookPath.Text = "";
                    XlSheet.DataSource = null;
                }
                else if (PrevWorkbookPath != value)
                {
                    try
                    {
                        ActiveExcelWorkbook newWorkbook = OpenWorkbook(value);
                        workBookPath.Text = 
                            newWorkbook.Book.FullName;
                        ActiveWorkbook = newWorkbook;
                        XlSheet.DataSource = new COMEnumPropsWrapper(
                            ActiveWorkbook.Book.Sheets, "Name");
                    }
                    catch (Exception ex)
                    {
                        errorProvider.SetError(workBookPath, ex.Message);
                        return;
                    }
                }
                // This runs for every assignment that does not fail, even an unchanged path, so
                // setting the same path twice still resets sheet and range.
                PrevWorkbookPath = value;
                WorkbookSheet = null;
                WorkbookRange = null;
                UpdateControlsState();
            }
        }

        /// <summary>
        /// An empty value clears the selection and returns without refreshing control states.
        /// </summary>
        private string WorkbookSheet
        {
            get { return XlSheet.Text; }
            set
            {
                if ((value == null) || (value.Length <= 0))
                {
                    XlSheet.SelectedIndex = -1;
                    return;
                }
                XlSheet.SelectedItem = value;
                UpdateControlsState();
            }
        }

        /// <summary>
        /// Backs the read-only range box; only code sets it, from the sheet's used range or from
        /// the Excel selection.
        /// </summary>
        private string WorkbookRange
        {
            get { return XlRange.Text; }
            set
            {
                XlRange.Text = value;
                UpdateControlsState();
            }
        }
        #endregion Public properties

        #region Public methods
        /// <summary>
        /// The UI culture is restored before InitializeComponent, so the localized resources it
        /// applies load in that culture. The handler on the shared event is removed again in
        /// Dispose.
        /// </summary>
        public XlRangeSelector()
        {
            InstData.RestoreUICulture();

            InitializeComponent();
            UpdateControlsState();
            InstData.WorkbooksSetChanged += new EventHandler(InstData_WorkbooksSetChanged);
        }
        #endregion Public methods

        #region Private methods
        /// <summary>
        /// Raised for example when OpenWorkbook opens a book that was not already open, so the menu
        /// lists it.
        /// </summary>
        private void InstData_WorkbooksSetChanged(object sender, EventArgs e)
        {
            UpdateBrowseMenu();
        }

        /// <summary>
        /// Rebuilds the list of open books before showing it just below the button.
        /// </summary>
        private void BrowseForWorkbook_ArrowClick(object sender, EventArgs e)
        {
            UpdateBrowseMenu();
            Point p = PointToScreen(BrowseForWorkbook.Location);
            p.Y += BrowseForWorkbook.Height;
            BrowseOpenedBooksMenu.Show(p);
        }

        /// <summary>
        /// Does nothing when no Excel application is available. Lists each open workbook numbered
        /// from 1, for example "1 C:\Data\a.xlsx", and stores the full name in Tag for the click
        /// handler. The icon is entry 7 of the multi-image ExcelDocument resource. The arrow is
        /// shown only when at least one workbook is listed.
        /// </summary>
        private void UpdateBrowseMenu()
        {
            if (!InstData.ExcelAppNull)
            {
                BrowseOpenedBooksMenu.Items.Clear();
                bool enableArrow = false;
                int counter = 1;
                foreach (Excel.Workbook book in InstData.ExcelApp.Workbooks)
                {
                    string bookFullName = book.FullName;
                    string miText = String.Format("{0} {1}",
                        counter, bookFullName);

                    MemoryStream mem = new MemoryStream();
                    XlDiffLib.Properties.Resources.ExcelDocument.Save(mem);
                    mem.Seek(0, SeekOrigin.Begin);
                    MultiIcon mi = new MultiIcon(mem);
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(miText, mi.BuildIcon(7).ToBitmap());
                    menuItem.Tag = bookFullName;
                    BrowseOpenedBooksMenu.Items.Add(menuItem);
                    ++counter;
                    enableArrow = true;
                }
                BrowseForWorkbook.ArrowVisible = enableArrow;
            }
        }

        /// <summary>
        /// Only an OK result changes the path; afterwards the new range is pushed through the
        /// binding.
        /// </summary>
        private void BrowseForWorkbook_Click(object sender, EventArgs e)
        {
            if (OpenWorkbookDialog.ShowDialog() != DialogResult.OK)
                return;
            WorkbookPath = OpenWorkbookDialog.FileName;
            UpdateBindings();
        }

        /// <summary>
        /// Only items whose Tag is a string, which are the ones UpdateBrowseMenu builds, change the
        /// path.
        /// </summary>
        private void BrowseOpenedBooksMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Tag.GetType() == typeof(string))
            {
                WorkbookPath = (string)e.ClickedItem.Tag;
                UpdateBindings();
            }
        }

        /// <summary>
        /// A name that contains a path separator is treated as a full path. It returns the other
        /// side's wrapper when that is the same book, otherwise it looks for the book among open
        /// workbooks. If the book is not open, it opens it with UpdateLinks false and ReadOnly
        /// true, hides its windows, sets ForceOpen and raises the set-changed event. A name without
        /// a separator is looked up by name in the Workbooks collection, with ForceOpen false.
        /// </summary>
        private ActiveExcelWorkbook OpenWorkbook(string FullName)
        {
            ActiveExcelWorkbook res = new ActiveExcelWorkbook();
            if (FullName.Contains("\\") || FullName.Contains("/"))
            {
                if ((InactiveWorkbook != null) && (InactiveWorkbook.Book != null) &&
                    (InactiveWorkbook.Book.FullName == FullName))
                {
                    return InactiveWorkbook;
                }
                foreach (Excel.Workbook workbook in InstData.ExcelApp.Workbooks)
                    if (workbook.FullName == FullName)
                    {
                        res.Book = workbook;
                        break;
                    }
                if (res.Book == null)
                {
                    res.Book = InstData.ExcelApp.Workbooks.Open(
                        FullName, false, true,
                        Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    res.ForceOpen = true;
                    foreach (Excel.Window window in res.Book.Windows)
                        window.Visible = false;
                    InstData.InvokeWorkbookSetChanged();
                }
            }
            else
            {
                res.Book = InstData.ExcelApp.Workbooks[FullName];
                res.ForceOpen = false;
            }
            return res;
        }

        /// <summary>
        /// OpenWorkbook can return the very object held by the other side, so it is disposed only
        /// when it differs from that one; the slot is cleared either way.
        /// </summary>
        private void ReleaseActiveWorkbook()
        {
            if ((ActiveWorkbook != null) && (ActiveWorkbook != InactiveWorkbook))
                ActiveWorkbook.Dispose();
            ActiveWorkbook = null;
        }

        /// <summary>
        /// Needs a workbook and a sheet. It hides the wizard, makes Excel visible, activates the
        /// sheet and asks for a range. The finally block undoes these steps and pushes the binding
        /// even when the prompt fails.
        /// </summary>
        private void ChooseRange_Click(object sender, EventArgs e)
        {
            if ((ActiveWorkbook == null) || (WorkbookSheet.Length <= 0))
                return;

            bool oldVisible = false;

            Wizard.Visible = false;

            try
            {
                oldVisible = InstData.ExcelApp.Visible;
                InstData.ExcelApp.Visible = true;

                ActiveWorkbook.ActivateSheet(WorkbookSheet);

                SheetAndRange sr;
                if (GetSheetAndRange(out sr))
                {
                    // The sheet changes only when the user picked cells on another sheet, and it
                    // is set before the range because the sheet setter leaves the range alone.
                    if (WorkbookSheet != sr.Sheet)
                        WorkbookSheet = sr.Sheet;
                    WorkbookRange = sr.Range;
                }
            }
            catch (Exception ex)
            {
                this.errorProvider.SetError(this.XlRange, ex.Message);
            }
            finally
            {
                ActiveWorkbook.Deactivate();
                InstData.ExcelApp.Visible = oldVisible;
                Wizard.Visible = true;
                Focus();
                UpdateBindings();
            }
        }

        /// <summary>
        /// Places the prompt near the bottom-right of the active Excel window. For example, Left 0,
        /// Width 1000, Top 0 and Height 700 give 770 and 580. If the window cannot be read, it
        /// falls back to 0 and 0. Type 8 makes Excel's InputBox return a Range, and Cancel returns
        /// the boolean false, which makes this method return false.
        /// </summary>
        private bool GetSheetAndRange(out SheetAndRange sr)
        {
            sr = new SheetAndRange();
            double left = 0, top = 0;
            try
            {
                Excel.Window curWindow = InstData.ExcelApp.ActiveWindow;
                if (curWindow != null)
                {
                    left = curWindow.Left + curWindow.Width - 230;
                    top = curWindow.Top + curWindow.Height - 120;
                }
            }
            catch
            {
            }
            string Caption =
                (SideValue == RangeSideEnum.Left) ?
                XlRangeSelectorStrings.SelectLeftRange :
                XlRangeSelectorStrings.SelectRightRange;
            object res = InstData.ExcelApp.InputBox(Caption,
                ProductName, WorkbookRange, left, top,
                Type.Missing, Type.Missing, 8);

            if ((res == null) || (res.GetType() == typeof(bool)))
                return false;
            else
            {
                // The reference style is captured when the range is chosen, so the stored address
                // and style match.
                RangeRefStyle = InstData.ExcelApp.ReferenceStyle;
                Excel.Range SelectedRange =
                    (Excel.Range)res;
                // The selection is clipped to the sheet's used cells. If it lies wholly outside
                // them, the intersection is null and the selection is kept as is. For example,
                // choosing A1:Z1000 with used cells A1:C10 stores A1:C10 and shows the notice.
                // Only the first area of a multi-area result is kept.
                Excel.Range ClippedRange =
                    Intersect(SelectedRange, SelectedRange.Worksheet.UsedRange);
                bool DecreaseRange = false;

                if (ClippedRange == null)
                    ClippedRange = SelectedRange;
                else
                    DecreaseRange = ClippedRange.get_Address(true, true, RangeRefStyle, Type.Missing, Type.Missing) !=
                        SelectedRange.get_Address(true, true, RangeRefStyle, Type.Missing, Type.Missing);
                sr.Sheet = ClippedRange.Worksheet.Name;
                sr.Range =
                    ClippedRange.Areas[1].get_Address(true, true,
                    RangeRefStyle, Type.Missing, Type.Missing);

                if (DecreaseRange)
                    DecreaseRangeNotify.ShowNotify();
                return true;
            }
        }

        /// <summary>
        /// Application.Intersect takes up to thirty ranges; the 28 optional ones after the two
        /// given are passed as Type.Missing.
        /// </summary>
        private Excel.Range Intersect(Excel.Range range1, Excel.Range range2)
        {
            return InstData.ExcelApp.Intersect(range1, range2, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing);
        }

        /// <summary>
        /// Refreshes the open-books menu each time the control is shown, so the list matches what
        /// is currently open in Excel.
        /// </summary>
        private void XlRangeSelector_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible == false)
                return;
            UpdateBrowseMenu();
        }

        /// <summary>
        /// Marks an empty path or sheet next to its label and cancels the focus change; the range
        /// itself is not checked.
        /// </summary>
        private void XlRangeSelector_Validating(object sender, CancelEventArgs e)
        {
            if (WorkbookPath.Length <= 0)
                errorProvider.SetError(XlWorkbookLabel, Properties.Resources.ErrorEmptyPath);
            else
                errorProvider.SetError(XlWorkbookLabel, "");
            if (WorkbookSheet.Length <= 0)
                errorProvider.SetError(XlSheetLabel, Properties.Resources.ErrorSelectSheet);
            else
                errorProvider.SetError(XlSheetLabel, "");
            e.Cancel =  (WorkbookPath.Length <= 0) ||
                        (WorkbookSheet.Length <= 0);
        }

        /// <summary>
        /// Fills the range with the chosen sheet's used range as an absolute local address in
        /// Excel's current reference style. Errors are ignored, and the binding is written either
        /// way.
        /// </summary>
        private void XlSheet_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if ((ActiveWorkbook != null) && (ActiveWorkbook.Book != null))
                {
                    Excel.Worksheet Sheet =
                        (Excel.Worksheet)ActiveWorkbook.Book.Worksheets[WorkbookSheet];
                    Excel.Range UsedRange = Sheet.UsedRange;

                    if (UsedRange != null)
                    {
                        WorkbookRange =
                            UsedRange.get_Address(true, true,
                            InstData.ExcelApp.ReferenceStyle,
                            false, Type.Missing);
                        RangeRefStyle = InstData.ExcelApp.ReferenceStyle;
                    }

                    UpdateControlsState();
                }
            }
            catch
            { }
            UpdateBindings();
        }

        /// <summary>
        /// Clears the label errors, then writes CurrentRange into the bound source, if a binding
        /// for it exists. Failures while writing are ignored.
        /// </summary>
        private void UpdateBindings()
        {
            try
            {
                errorProvider.SetError(XlWorkbookLabel, "");
                errorProvider.SetError(XlSheetLabel, "");
                Binding bind = DataBindings["CurrentRange"];
                if (bind != null)
                    bind.WriteValue();
            }
            catch
            {
            }
        }

        private void rangeHasHeader_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlsState();
        }

        private void chooseHeader_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sheet controls are enabled once a sheet list is loaded, and range controls once a sheet
        /// is selected.
        /// </summary>
        private void UpdateControlsState()
        {
            bool DataSourceNotNull = XlSheet.DataSource != null;
            XlSheetLabel.Enabled = DataSourceNotNull;
            XlSheet.Enabled = DataSourceNotNull;
            XlRangeLabel.Enabled = XlRange.Enabled = ChooseRange.Enabled =
                XlSheet.SelectedIndex >= 0;
        }
        #endregion Private methods

        #region Generated code
        /// <summary>
        /// Releases this side's workbook and removes the handler from the shared InstData event.
        /// Removal works with a new delegate because delegates with the same target and method
        /// compare equal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                ReleaseActiveWorkbook();
                InstData.WorkbooksSetChanged -= new EventHandler(InstData_WorkbooksSetChanged);
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XlRangeSelector));
			this.SelectorGroup = new System.Windows.Forms.GroupBox();
			this.workBookPath = new PelriRia.Controls.CompactPathBox();
			this.ChooseRange = new System.Windows.Forms.Button();
			this.XlRangeLabel = new System.Windows.Forms.Label();
			this.XlRange = new System.Windows.Forms.TextBox();
			this.XlSheetLabel = new System.Windows.Forms.Label();
			this.XlSheet = new System.Windows.Forms.ComboBox();
			this.BrowseForWorkbook = new PelriRia.Controls.ArrowButton();
			this.XlWorkbookLabel = new System.Windows.Forms.Label();
			this.OpenWorkbookDialog = new System.Windows.Forms.OpenFileDialog();
			this.BrowseOpenedBooksMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.SelectorGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// SelectorGroup
			// 
			this.SelectorGroup.AccessibleDescription = null;
			this.SelectorGroup.AccessibleName = null;
			resources.ApplyResources(this.SelectorGroup, "SelectorGroup");
			this.SelectorGroup.BackgroundImage = null;
			this.SelectorGroup.Controls.Add(this.workBookPath);
			this.SelectorGroup.Controls.Add(this.ChooseRange);
			this.SelectorGroup.Controls.Add(this.XlRangeLabel);
			this.SelectorGroup.Controls.Add(this.XlRange);
			this.SelectorGroup.Controls.Add(this.XlSheetLabel);
			this.SelectorGroup.Controls.Add(this.XlSheet);
			this.SelectorGroup.Controls.Add(this.BrowseForWorkbook);
			this.SelectorGroup.Controls.Add(this.XlWorkbookLabel);
			this.errorProvider.SetError(this.SelectorGroup, resources.GetString("SelectorGroup.Error"));
			this.SelectorGroup.Font = null;
			this.errorProvider.SetIconAlignment(this.SelectorGroup, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SelectorGroup.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.SelectorGroup, ((int)(resources.GetObject("SelectorGroup.IconPadding"))));
			this.SelectorGroup.Name = "SelectorGroup";
			this.SelectorGroup.TabStop = false;
			// 
			// workBookPath
			// 
			this.workBookPath.AccessibleDescription = null;
			this.workBookPath.AccessibleName = null;
			resources.ApplyResources(this.workBookPath, "workBookPath");
			this.workBookPath.BackgroundImage = null;
			this.errorProvider.SetError(this.workBookPath, resources.GetString("workBookPath.Error"));
			this.workBookPath.Font = null;
			this.errorProvider.SetIconAlignment(this.workBookPath, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("workBookPath.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.workBookPath, ((int)(resources.GetObject("workBookPath.IconPadding"))));
			this.workBookPath.Name = "workBookPath";
			// 
			// ChooseRange
			// 
			this.ChooseRange.AccessibleDescription = null;
			this.ChooseRange.AccessibleName = null;
			resources.ApplyResources(this.ChooseRange, "ChooseRange");
			this.ChooseRange.BackgroundImage = null;
			this.errorProvider.SetError(this.ChooseRange, resources.GetString("ChooseRange.Error"));
			this.ChooseRange.Font = null;
			this.errorProvider.SetIconAlignment(this.ChooseRange, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ChooseRange.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.ChooseRange, ((int)(resources.GetObject("ChooseRange.IconPadding"))));
			this.ChooseRange.Name = "ChooseRange";
			this.ChooseRange.UseVisualStyleBackColor = true;
			this.ChooseRange.Click += new System.EventHandler(this.ChooseRange_Click);
			// 
			// XlRangeLabel
			// 
			this.XlRangeLabel.AccessibleDescription = null;
			this.XlRangeLabel.AccessibleName = null;
			resources.ApplyResources(this.XlRangeLabel, "XlRangeLabel");
			this.errorProvider.SetError(this.XlRangeLabel, resources.GetString("XlRangeLabel.Error"));
			this.XlRangeLabel.Font = null;
			this.errorProvider.SetIconAlignment(this.XlRangeLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("XlRangeLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.XlRangeLabel, ((int)(resources.GetObject("XlRangeLabel.IconPadding"))));
			this.XlRangeLabel.Name = "XlRangeLabel";
			// 
			// XlRange
			// 
			this.XlRange.AccessibleDescription = null;
			this.XlRange.AccessibleName = null;
			resources.ApplyResources(this.XlRange, "XlRange");
			this.XlRange.BackgroundImage = null;
			this.errorProvider.SetError(this.XlRange, resources.GetString("XlRange.Error"));
			this.XlRange.Font = null;
			this.errorProvider.SetIconAlignment(this.XlRange, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("XlRange.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.XlRange, ((int)(resources.GetObject("XlRange.IconPadding"))));
			this.XlRange.Name = "XlRange";
			this.XlRange.ReadOnly = true;
			// 
			// XlSheetLabel
			// 
			this.XlSheetLabel.AccessibleDescription = null;
			this.XlSheetLabel.AccessibleName = null;
			resources.ApplyResources(this.XlSheetLabel, "XlSheetLabel");
			this.errorProvider.SetError(this.XlSheetLabel, resources.GetString("XlSheetLabel.Error"));
			this.XlSheetLabel.Font = null;
			this.errorProvider.SetIconAlignment(this.XlSheetLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("XlSheetLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.XlSheetLabel, ((int)(resources.GetObject("XlSheetLabel.IconPadding"))));
			this.XlSheetLabel.Name = "XlSheetLabel";
			// 
			// XlSheet
			// 
			this.XlSheet.AccessibleDescription = null;
			this.XlSheet.AccessibleName = null;
			resources.ApplyResources(this.XlSheet, "XlSheet");
			this.XlSheet.BackgroundImage = null;
			this.XlSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.errorProvider.SetError(this.XlSheet, resources.GetString("XlSheet.Error"));
			this.XlSheet.Font = null;
			this.XlSheet.FormattingEnabled = true;
			this.errorProvider.SetIconAlignment(this.XlSheet, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("XlSheet.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.XlSheet, ((int)(resources.GetObject("XlSheet.IconPadding"))));
			this.XlSheet.Name = "XlSheet";
			this.XlSheet.SelectionChangeCommitted += new System.EventHandler(this.XlSheet_SelectionChangeCommitted);
			// 
			// BrowseForWorkbook
			// 
			this.BrowseForWorkbook.AccessibleDescription = null;
			this.BrowseForWorkbook.AccessibleName = null;
			resources.ApplyResources(this.BrowseForWorkbook, "BrowseForWorkbook");
			this.BrowseForWorkbook.ArrowVisible = false;
			this.BrowseForWorkbook.BackgroundImage = null;
			this.errorProvider.SetError(this.BrowseForWorkbook, resources.GetString("BrowseForWorkbook.Error"));
			this.BrowseForWorkbook.Font = null;
			this.errorProvider.SetIconAlignment(this.BrowseForWorkbook, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("BrowseForWorkbook.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.BrowseForWorkbook, ((int)(resources.GetObject("BrowseForWorkbook.IconPadding"))));
			this.BrowseForWorkbook.Name = "BrowseForWorkbook";
			this.BrowseForWorkbook.UseVisualStyleBackColor = true;
			this.BrowseForWorkbook.Click += new System.EventHandler(this.BrowseForWorkbook_Click);
			this.BrowseForWorkbook.ArrowClick += new System.EventHandler(this.BrowseForWorkbook_ArrowClick);
			// 
			// XlWorkbookLabel
			// 
			this.XlWorkbookLabel.AccessibleDescription = null;
			this.XlWorkbookLabel.AccessibleName = null;
			resources.ApplyResources(this.XlWorkbookLabel, "XlWorkbookLabel");
			this.errorProvider.SetError(this.XlWorkbookLabel, resources.GetString("XlWorkbookLabel.Error"));
			this.XlWorkbookLabel.Font = null;
			this.errorProvider.SetIconAlignment(this.XlWorkbookLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("XlWorkbookLabel.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.XlWorkbookLabel, ((int)(resources.GetObject("XlWorkbookLabel.IconPadding"))));
			this.XlWorkbookLabel.Name = "XlWorkbookLabel";
			// 
			// OpenWorkbookDialog
			// 
			resources.ApplyResources(this.OpenWorkbookDialog, "OpenWorkbookDialog");
			// 
			// BrowseOpenedBooksMenu
			// 
			this.BrowseOpenedBooksMenu.AccessibleDescription = null;
			this.BrowseOpenedBooksMenu.AccessibleName = null;
			resources.ApplyResources(this.BrowseOpenedBooksMenu, "BrowseOpenedBooksMenu");
			this.BrowseOpenedBooksMenu.BackgroundImage = null;
			this.errorProvider.SetError(this.BrowseOpenedBooksMenu, resources.GetString("BrowseOpenedBooksMenu.Error"));
			this.BrowseOpenedBooksMenu.Font = null;
			this.errorProvider.SetIconAlignment(this.BrowseOpenedBooksMenu, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("BrowseOpenedBooksMenu.IconAlignment"))));
			this.errorProvider.SetIconPadding(this.BrowseOpenedBooksMenu, ((int)(resources.GetObject("BrowseOpenedBooksMenu.IconPadding"))));
			this.BrowseOpenedBooksMenu.Name = "BrowseOpenedBooksMenu";
			this.BrowseOpenedBooksMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.BrowseOpenedBooksMenu_ItemClicked);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.errorProvider, "errorProvider");
			// 
			// XlRangeSelector
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.SelectorGroup);
			this.errorProvider.SetError(this, resources.GetString("$this.Error"));
			this.Font = null;
			this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
			this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
			this.VisibleChanged += new System.EventHandler(this.XlRangeSelector_VisibleChanged);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.XlRangeSelector_Validating);
			this.SelectorGroup.ResumeLayout(false);
			this.SelectorGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}

		private GroupBox SelectorGroup;
        private Label XlWorkbookLabel;
        private PelriRia.Controls.ArrowButton BrowseForWorkbook;
        private Label XlRangeLabel;
        private TextBox XlRange;
        private Label XlSheetLabel;
        private ComboBox XlSheet;
        private Button ChooseRange;
        private OpenFileDialog OpenWorkbookDialog;
        private ContextMenuStrip BrowseOpenedBooksMenu;
        /// <summary>
        /// Shows the path, range and label messages set by the property setters, the range picker
        /// and validation.
        /// </summary>
        private ErrorProvider errorProvider;
        private PelriRia.Controls.CompactPathBox workBookPath;
        #endregion Generated code
    }
}
