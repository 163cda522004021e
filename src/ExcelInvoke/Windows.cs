using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelInvoke
{
    /// <summary>
    /// The windows of an Excel instance.
    /// </summary>
    public class Windows
    {
        private Excel.Windows native;

        public Windows(Excel.Windows native)
        {
            this.native = native;
        }

        public Excel.Windows Native
        {
            get { return native; }
        }

        /// <summary>
        /// Shows the active window side by side with the window of that caption.
        /// </summary>
        public bool CompareSideBySideWith(string windowName)
        {
            return native.CompareSideBySideWith(windowName);
        }

        public bool SyncScrollingSideBySide
        {
            get { return native.SyncScrollingSideBySide; }
            set { native.SyncScrollingSideBySide = value; }
        }

        /// <summary>
        /// Counted from 1, as Excel counts its windows.
        /// </summary>
        public Window this[int index]
        {
            get { return new Window(native[index]); }
        }
    }

    public class Window
    {
        private Excel.Window native;

        public Window(Excel.Window native)
        {
            this.native = native;
        }

        public void Activate()
        {
            native.Activate();
        }
    }
}
