/*
 * Reports whether Excel is recorded as 32-bit or 64-bit by reading the string value
 * ExcelBinaryType from a per-user registry key built from the company and product fields. Each
 * property opens the key again and closes it on every read. PathToExcelFile always returns an
 * empty string.
 */
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Globalization;

namespace XlDiffLib
{
    internal class ExcelBitness
    {
        readonly string company = "PelriRia Ltd";
        readonly string product = "Compare Spreadsheets for Excel";

        /// <summary>
        /// A missing key leaves cpu empty, and a non-string value becomes null through the as cast.
        /// Both compare unequal to "32BIT_BINARY", so the result is false. The comparison ignores
        /// case.
        /// </summary>
        public bool Excel32bit
        {
            get
            {
                string cpu = string.Empty;

                StringBuilder keyPath = new StringBuilder();
                keyPath.AppendFormat("Software\\{0}\\{1}\\ProductSettings", company, product);
                RegistryKey settingkey;

                settingkey = Registry.CurrentUser.OpenSubKey(keyPath.ToString());

                if (settingkey != null)
                {
                    cpu = settingkey.GetValue("ExcelBinaryType") as string;
                    settingkey.Close();
                }

                return string.Compare(cpu, "32BIT_BINARY", true, CultureInfo.InvariantCulture) == 0;
            }
        }

        /// <summary>
        /// Uses the same lookup as Excel32bit. Both properties are false at once when the value is
        /// absent or holds any other text.
        /// </summary>
        public bool Excel64bit
        {
            get
            {
                string cpu = string.Empty;

                StringBuilder keyPath = new StringBuilder();
                keyPath.AppendFormat("Software\\{0}\\{1}\\ProductSettings", company, product);
                RegistryKey settingkey;

                settingkey = Registry.CurrentUser.OpenSubKey(keyPath.ToString());

                if (settingkey != null)
                {
                    cpu = settingkey.GetValue("ExcelBinaryType") as string;
                    settingkey.Close();
                }

                return string.Compare(cpu, "64BIT_BINARY", true, CultureInfo.InvariantCulture) == 0;
            }
        }

        public string PathToExcelFile
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
