/*
 * Holds shared state for the whole process: the two workbooks being compared, one Excel
 * application created on demand, settings loaded once, and the detected Excel bitness. Reading
 * ExcelApp starts Excel on first use. ReleaseExcelApplication quits Excel only if this class
 * started it. Listeners learn of changes through two static events, which are raised with a null
 * sender and null args.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using XlDiffLib.Properties;

namespace XlDiffLib
{
	public static class InstData
	{
		#region Variables

		public static ActiveExcelWorkbook ActiveLeftWorkbook;
		public static ActiveExcelWorkbook ActiveRightWorkbook;

		private static Excel.Application ExcelAppVal = null;
		private static bool _Excel32bit;
		private static bool _Excel64bit;
		/// <summary>
		/// Set to true only when the ExcelApp getter starts Excel itself; an instance passed to the
		/// setter leaves it false, so ReleaseExcelApplication will not quit that instance.
		/// </summary>
		private static bool ExcelCreated = false;

		// Change global notifiers
		public static event EventHandler ExcelAppChanged;
		public static event EventHandler WorkbooksSetChanged;

		public static bool StandAlone = true;

		public static ProductSettings productSettings;

		#endregion

		/// <summary>
		/// Runs once before any member is used, so productSettings is loaded before
		/// RestoreUICulture or ChangeLanguage reads it.
		/// </summary>
		static InstData()
		{
			productSettings = ProductSettings.Load();
			ExcelBitness bitness = new ExcelBitness();
			_Excel32bit = bitness.Excel32bit;
			_Excel64bit = bitness.Excel64bit;
		}

		#region Properties

		public static Excel.Application ExcelApp
		{

			get
			{
				// Reading ExcelApp starts Excel when none exists; use ExcelAppNull to test for an
				// instance without starting one.
				if (ExcelAppVal == null)
				{
					ExcelAppVal = new Excel.ApplicationClass();
					ExcelCreated = true;
					if (ExcelAppChanged != null)
						ExcelAppChanged(null, null);
				}
				return ExcelAppVal;
			}
			set
			{
				ExcelAppVal = value;
				if (ExcelAppChanged != null)
					ExcelAppChanged(null, null);
			}
		}

		public static bool ExcelAppNull
		{

			get
			{
				return (ExcelAppVal == null);
			}
		}

		public static int ExcelVersion
		{
			get
			{
				// Reads the field rather than ExcelApp, so asking for the version never starts
				// Excel. A Version of "16.0" splits to "16" and returns 16; -1 means there is no
				// instance or the major part did not parse.
				if (!ExcelAppNull)
				{
					string version = ExcelAppVal.Version;
					string[] version_parts = version.Split(new char[] { '.' });
					int major_version;
					if (int.TryParse(version_parts[0], out major_version))
					{
						return major_version;
					}

					return -1;
				}

				return -1;
			}
		}

		public static bool Excel32bit
		{
			get
			{
				return _Excel32bit;
			}
		}

		public static bool Excel64bit
		{
			get
			{
				return _Excel64bit;
			}
		}

		#endregion

		public static void ReleaseExcelApplication()
		{
			if (ExcelCreated && ExcelAppVal != null)
			{
				ExcelAppVal.Quit();
				if (ExcelAppVal != null)
				{
					Marshal.ReleaseComObject(ExcelAppVal);
				}
				ExcelAppVal = null;
			}
			// The forced collection runs even when nothing was quit, so COM wrappers already
			// released get finalized.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}

		public static void InvokeWorkbookSetChanged()
		{
			if (WorkbooksSetChanged != null)
				WorkbooksSetChanged(null, null);
		}

		public static void ChangeLanguage(CultureInfo cultureInfo)
		{
			ChangeLanguage(cultureInfo, true);
		}

		public static void ChangeLanguage(CultureInfo cultureInfo, bool showMessage)
		{
			productSettings.UserCultureInfo = cultureInfo;
			productSettings.Save();
			if (showMessage)
				MessageBox.Show(Resources.LangRestartProgram, Resources.LangRestartProgramCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void ChangeLanguage(string cultureId)
		{
			productSettings.cultureInfo = cultureId;
			productSettings.Save();

			MessageBox.Show(Resources.LangRestartProgram, Resources.LangRestartProgramCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void RestoreUICulture()
		{
			// An empty stored culture id leaves the thread's UI culture unchanged.
			if (productSettings.cultureInfo.Length > 0)
			{
				System.Threading.Thread.CurrentThread.CurrentUICulture = productSettings.UserCultureInfo;
			}
		}
	}
}
