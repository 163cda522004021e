// Stands in for Excel: the application, one per instance, holding its workbooks and windows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        Workbooks workbooks;
        bool visible;
        bool screenUpdating = true;
        Microsoft.Office.Core.CommandBars commandBars = new Microsoft.Office.Core.CommandBars();
        // Front window first, as Excel orders its Windows collection.
        internal List<Window> windows = new List<Window>();
        internal bool syncScrolling;

        public Application()
        {
            workbooks = new Workbooks(this);
            ReferenceStyle = XlReferenceStyle.xlA1;
        }

        /// <summary>
        /// From the EXCEL_STANDIN_VERSION setting, 16.0 when it is not set.
        /// </summary>
        public string Version
        {
            get
            {
                string version = Environment.GetEnvironmentVariable("EXCEL_STANDIN_VERSION");
                return string.IsNullOrEmpty(version) ? "16.0" : version;
            }
        }

        /// <summary>
        /// A visible application shows every visible window as a grid of its active sheet.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                ShowWindows();
            }
        }

        public bool ScreenUpdating
        {
            get { return screenUpdating; }
            set
            {
                screenUpdating = value;
                ShowWindows();
            }
        }

        public XlReferenceStyle ReferenceStyle { get; set; }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public Windows Windows
        {
            get { return new Windows(this, null); }
        }

        /// <summary>
        /// The front visible window; null when none is shown.
        /// </summary>
        public Window ActiveWindow
        {
            get
            {
                foreach (Window window in windows)
                    if (window.visible)
                        return window;
                return null;
            }
        }

        public Microsoft.Office.Core.CommandBars CommandBars
        {
            get { return commandBars; }
        }

        public void Quit()
        {
            foreach (Workbook book in workbooks.list.ToArray())
                book.Close();
            Visible = false;
        }

        /// <summary>
        /// Turns the references of a formula or address from one style into the other; relative
        /// references count from RelativeTo, A1 when missing.
        /// </summary>
        public object ConvertFormula(object Formula, XlReferenceStyle FromReferenceStyle, object ToReferenceStyle = null,
            object ToAbsolute = null, object RelativeTo = null)
        {
            // ToAbsolute is ignored here, so every reference keeps its own absolute or relative
            // form; Excel changes the references to the XlReferenceType given there, and leaves
            // their type unchanged only when that argument is omitted.
            XlReferenceStyle to = ToReferenceStyle is XlReferenceStyle ? (XlReferenceStyle)ToReferenceStyle : FromReferenceStyle;
            Range origin = RelativeTo as Range;
            return Address.ConvertFormula((string)Formula, FromReferenceStyle, to,
                origin == null ? 1 : origin.Row, origin == null ? 1 : origin.Column);
        }

        /// <summary>
        /// Asks the user for a value in a small dialog. Type 8 asks for an address and gives the
        /// Range of the active sheet, or of the sheet the address names; Cancel gives false.
        /// </summary>
        public object InputBox(string Prompt, object Title, object Default, object Left, object Top,
            object HelpFile, object HelpContextID, object Type)
        {
            // Only Type 8 is handled; any other Type gives the typed text back as a string, where
            // Excel converts the entry to a number, logical value and so on. HelpFile and
            // HelpContextID are ignored and no Help button is shown. Left and Top are used as
            // screen pixels and only when one of them is positive, whereas Excel measures them in
            // points.
            bool wantRange = Type is int && (int)Type == 8;
            using (InputBoxForm form = new InputBoxForm(Prompt, Title as string ?? "Input", Default as string ?? ""))
            {
                if (Left is double && Top is double && ((double)Left > 0 || (double)Top > 0))
                    form.Place((int)(double)Left, (int)(double)Top);
                form.Check = delegate(string text)
                {
                    return wantRange ? (object)RangeFromText(text) : text;
                };
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                return form.Result;
            }
        }

        public Range Intersect(Range Arg1, Range Arg2, object Arg3 = null, object Arg4 = null,
            object Arg5 = null, object Arg6 = null, object Arg7 = null, object Arg8 = null, object Arg9 = null,
            object Arg10 = null, object Arg11 = null, object Arg12 = null, object Arg13 = null,
            object Arg14 = null, object Arg15 = null, object Arg16 = null, object Arg17 = null,
            object Arg18 = null, object Arg19 = null, object Arg20 = null, object Arg21 = null,
            object Arg22 = null, object Arg23 = null, object Arg24 = null, object Arg25 = null,
            object Arg26 = null, object Arg27 = null, object Arg28 = null, object Arg29 = null,
            object Arg30 = null)
        {
            object[] more = { Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10, Arg11, Arg12, Arg13, Arg14, Arg15,
                Arg16, Arg17, Arg18, Arg19, Arg20, Arg21, Arg22, Arg23, Arg24, Arg25, Arg26, Arg27, Arg28, Arg29, Arg30 };
            Range res = Intersect(Arg1, Arg2);
            foreach (object arg in more)
                if (res != null && arg is Range)
                    res = Intersect(res, (Range)arg);
            return res;
        }

        static Range Intersect(Range one, Range other)
        {
            if (one.sheet != other.sheet)
                throw Address.Fail();
            List<Area> common = new List<Area>();
            foreach (Area a in one.areas)
                foreach (Area b in other.areas)
                {
                    int row = Math.Max(a.Row, b.Row);
                    int column = Math.Max(a.Column, b.Column);
                    int lastRow = Math.Min(a.LastRow, b.LastRow);
                    int lastColumn = Math.Min(a.LastColumn, b.LastColumn);
                    if (row <= lastRow && column <= lastColumn)
                        common.Add(new Area(row, column, lastRow - row + 1, lastColumn - column + 1));
                }
            return common.Count == 0 ? null : new Range(one.sheet, common);
        }

        Range RangeFromText(string text)
        {
            Window window = ActiveWindow ?? (windows.Count > 0 ? windows[0] : null);
            if (window == null)
                throw Address.Fail();
            string sheetName;
            List<Area> areas = Address.ParseRange(text.TrimStart('='), ReferenceStyle, out sheetName);
            Worksheet sheet = sheetName == null ? window.book.activeSheet : window.book.sheets.Find(sheetName);
            if (sheet == null)
                throw Address.Fail();
            return new Range(sheet, areas);
        }

        internal void AddWindow(Window window)
        {
            windows.Insert(0, window);
            ShowWindows();
        }

        internal void CloseWorkbook(Workbook book)
        {
            workbooks.list.Remove(book);
            foreach (Window window in windows.ToArray())
                if (window.book == book)
                {
                    windows.Remove(window);
                    window.HideForm(true);
                }
        }

        /// <summary>
        /// Shows or hides the grid of each window as the application and the window ask.
        /// </summary>
        internal void ShowWindows()
        {
            if (!screenUpdating)
                return;
            for (int i = windows.Count - 1; i >= 0; i--)
            {
                if (visible && windows[i].visible)
                    windows[i].ShowForm();
                else
                    windows[i].HideForm(false);
            }
        }
    }

    public class ApplicationClass : Application
    {
    }
}
