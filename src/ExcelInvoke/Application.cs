using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelInvoke
{
    /// <summary>
    /// An Excel instance of its own, apart from the one the add-in runs in.
    /// </summary>
    public class Application
    {
        private Excel.Application native;

        public Excel.Application Native
        {
            get { return native; }
        }

        /// <summary>
        /// Starts a new Excel instance; Native is null until then.
        /// </summary>
        public void CreateInstance()
        {
            native = new Excel.ApplicationClass();
        }

        public Windows Windows
        {
            get { return new Windows(native.Windows); }
        }
    }
}
