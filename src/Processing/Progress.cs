/*
 * A dialog that runs a comparison while showing progress, then hands the result to a report
 * window. The constructor builds the scanner and the report position and picks a web or Excel
 * report. Once the form is shown, ProcessWDLines scans both sides and aligns their lines; through
 * WriteWDPair and WriteCellsPair it then aligns the cells of each matched pair and writes each
 * cell pair to the report. The Cancel button sets a flag that the scan and both write callbacks
 * check, and the form closes with Cancel whether or not the run finished.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using XlDiffLib;
using XlDiffLib.Reporting.Common;
using Excel = Microsoft.Office.Interop.Excel;
using XlDiffLib.Reporting;
using XlDiffLib.TaskSettings;
using System.Runtime.InteropServices;
using PelriRia.Licensing;
using XlDiffLib.Properties;
using AlignOptions = XlDiffTypes.TaskSettings.AlignOptions;

namespace XlDiffLib.Processing
{
	/// <summary>
	/// Summary description for Progress.
	/// </summary>
	public class Progress : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		#region UI Class Fields
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Label bottomLine;
		private System.Windows.Forms.ProgressBar readLeftWDLProgress;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ProgressBar compWDLProgress;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ProgressBar readRightWDLProgress;
		private System.Windows.Forms.GroupBox groupBox1;
		#endregion

		#region Processing Class Fields
		TaskOptions taskOptions;
		/// <summary>
		/// Set by the Cancel button; the scan progress handler reads it, and both write callbacks
		/// return its negation.
		/// </summary>
		bool cancelled;
		/// <summary>
		/// Tells scan_LineProcessed which progress bar to update; it is false while the left side
		/// is scanned.
		/// </summary>
		bool leftLinesProcessed;
		PreAlignScanner scan;
		ReportPosition reportPos;
        /// <summary>
        /// Number of line pairs written so far, compared against the trial limits of 30 rows or 10
        /// columns.
        /// </summary>
        int wdPairsCount;
        bool preparingCancelled;
		private bool reg;
		private IReportWindow ReportWindow { get; set; }
		#endregion

		#region UI methods
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
			this.cancel = new System.Windows.Forms.Button();
			this.bottomLine = new System.Windows.Forms.Label();
			this.readLeftWDLProgress = new System.Windows.Forms.ProgressBar();
			this.label2 = new System.Windows.Forms.Label();
			this.compWDLProgress = new System.Windows.Forms.ProgressBar();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.readRightWDLProgress = new System.Windows.Forms.ProgressBar();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancel
			// 
			resources.ApplyResources(this.cancel, "cancel");
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Name = "cancel";
			this.cancel.UseVisualStyleBackColor = true;
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// bottomLine
			// 
			resources.ApplyResources(this.bottomLine, "bottomLine");
			this.bottomLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.bottomLine.Name = "bottomLine";
			// 
			// readLeftWDLProgress
			// 
			resources.ApplyResources(this.readLeftWDLProgress, "readLeftWDLProgress");
			this.readLeftWDLProgress.Name = "readLeftWDLProgress";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// compWDLProgress
			// 
			resources.ApplyResources(this.compWDLProgress, "compWDLProgress");
			this.compWDLProgress.Name = "compWDLProgress";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// readRightWDLProgress
			// 
			resources.ApplyResources(this.readRightWDLProgress, "readRightWDLProgress");
			this.readRightWDLProgress.Name = "readRightWDLProgress";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.readRightWDLProgress);
			this.groupBox1.Controls.Add(this.readLeftWDLProgress);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label4);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// Progress
			// 
			this.AcceptButton = this.cancel;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancel;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.compWDLProgress);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.bottomLine);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Progress";
			this.ShowInTaskbar = false;
			this.Shown += new System.EventHandler(this.Progress_Shown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion

		#region Constructors
		public Progress()
		{
            InstData.RestoreUICulture();
            InitializeComponent();
		}

		/// <summary>
		/// Initializing task options
		/// Create controls required by other modules
		/// </summary>
		/// <param name="taskOptions"></param>
		public Progress(TaskOptions taskOptions)
		{
            InstData.RestoreUICulture();
            InitializeComponent();  

			this.taskOptions = taskOptions;
            scan = new PreAlignScanner(taskOptions);
			scan.LineProcessed += new PreAlignScanner.PreAlignEventHandler(scan_LineProcessed);
			reportPos = new ReportPosition(taskOptions);
			// The web report is tried only for 32-bit Excel at version 14 or earlier. Otherwise,
			// or when its COM class is not registered, the Excel report is used.
			bool excelInterop = InstData.Excel64bit || 14 < InstData.ExcelVersion;
			if (!excelInterop)
			{
				try
				{
					ReportWindow = new ReportToWebExcel();
				}
				catch (COMException ex)
				{
					if (ex.ErrorCode == -2147221164) //REGDB_E_CLASSNOTREG
					{
						excelInterop = true; //It is not registered so we fall back to the Excel report
					}
					else
					{
						throw ex;
					}
				}
			}
			if (excelInterop)
			{
				ReportWindow = new ReportToExcel();
			}

		}
		#endregion

        private void Progress_Shown(object sender, EventArgs e)
        {
            // Lets the form paint before the long comparison starts, since it runs synchronously
            // on the UI thread.
            Application.DoEvents();

            ProcessWDLines();
            if (preparingCancelled)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            var extraReportInfo = new ExtraReportInfo();
            extraReportInfo.leftPaneInfo.left = true;
            extraReportInfo.leftPaneInfo.caption = CreateReportPaneCaption(true);
            extraReportInfo.rightPaneInfo.left = false;
            extraReportInfo.rightPaneInfo.caption = CreateReportPaneCaption(false);
            extraReportInfo.taskOptions = taskOptions;
            ReportWindow.Prepare(extraReportInfo);
            ReportWindow.Display();

            // The dialog also closes with Cancel after the report is displayed, so the result
            // alone does not tell a finished run from a cancelled one.
            DialogResult = DialogResult.Cancel;
        }

        string CreateReportPaneCaption(bool left)
        {
            var range = left ? taskOptions.LeftRange : taskOptions.RightRange;
            var book = left ? InstData.ActiveLeftWorkbook.Book : InstData.ActiveRightWorkbook.Book;

            // Example: book Book1.xlsx, sheet Sheet1 and range A1:C10 give
            // [Book1.xlsx]Sheet1!A1:C10.
            return String.Format("[{0}]{1}!{2}", book.Name, range.Sheet, range.Range);
        }

		private void cancel_Click(object sender, System.EventArgs e)
		{
			cancelled = true;
		}

		private void scan_LineProcessed(object sender, PreAlignScanner.PreAlignEventArgs e)
		{
			if (!leftLinesProcessed)
			{
				readLeftWDLProgress.Maximum = e.Total;
				readLeftWDLProgress.Value = e.Current;
			}
			else
			{
				readRightWDLProgress.Maximum = e.Total;
				readRightWDLProgress.Value = e.Current;
			}
            // Passing the flag back stops the scanner after the current line, and
            // preparingCancelled keeps Progress_Shown from building the report.
            e.cancelled = cancelled;
            if (cancelled)
            {
                preparingCancelled = true;
            }
			Application.DoEvents();
		}

		private void ProcessWDLines()
		{
            LinkedList<WinDiff.LineVal> leftItems = scan.GetItems(true);
			// This must be set between the two GetItems calls so that the right scan's events fill
			// the right progress bar.
			leftLinesProcessed = true;
            LinkedList<WinDiff.LineVal> rightItems = scan.GetItems(false);
            // Only a cancel during scanning returns here; a cancel during alignment is signalled
            // through the write callbacks' return values.
            if (preparingCancelled)
            {
                return;
            }
            wdPairsCount = 0;
			MlLicense lic = MlLicenseManager.LoadLicense();
			reg = lic != null && lic.LicenseType == LicenseType.Licensed;
            XlAligner xlaligner = new XlAligner(leftItems, rightItems, 
                taskOptions.AlOptions.Method, taskOptions.AlOptions.Target, WriteWDPair);
			xlaligner.Run();
			bool trialOk = false;
			if (taskOptions.AlOptions.Target == AlignOptions.AlignTarget.Rows)
			{
				// These are the same limits as in WriteWDPair: unlicensed runs write at most 30
				// row pairs or 10 column pairs, and reaching the limit shows the trial message.
				trialOk = reg || wdPairsCount < 30;
			}
			else
			{
				trialOk = reg || wdPairsCount < 10;
			}
			if (!trialOk)
			{
				MessageBox.Show(Resources.TrialLimit, Resources.TrialLimitCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

        /// <summary>
		/// Compare the 2 lines - find diffs 
		/// Write data for 2 lines into the report
		/// </summary>
		/// <param name="leftVal">Represents a line of left worksheet range</param>
		/// <param name="rightVal">Represents a line of right worksheet range</param>
		/// <param name="spanStatus">WinDiff alignment method</param>
		/// <param name="progress">progress bar</param>
		/// <param name="progressTotal">progress bar, total value</param>
		private bool WriteWDPair(WinDiff.LineVal leftVal, WinDiff.LineVal rightVal, 
			DifferenceEngine.DiffResultSpanStatus spanStatus, int progress, int progressTotal)
		{
			bool trialOk = false;
			if (taskOptions.AlOptions.Target == AlignOptions.AlignTarget.Rows)
			{
				trialOk = reg || wdPairsCount < 30;
			}
			else
			{
				trialOk = reg || wdPairsCount < 10;
			}
			// With SkipIdenticalWDLines, unchanged line pairs are left out of the report and do
			// not count toward the limit, though progress still advances.
			if (!taskOptions.AlOptions.SkipIdenticalWDLines || spanStatus != DifferenceEngine.DiffResultSpanStatus.NoChange)
			{
				if (trialOk)
				{
					// Only paired lines have cells on both sides to align; one-sided lines go to
					// ScanCellsItems, which pairs cells by index.
					if (spanStatus == DifferenceEngine.DiffResultSpanStatus.Replace ||
						spanStatus == DifferenceEngine.DiffResultSpanStatus.NoChange)
					{
						LinkedList<WinDiff.LineVal> leftHashes = scan.GetCellsItems(true, leftVal.LineNr);
						LinkedList<WinDiff.LineVal> rightHashes = scan.GetCellsItems(false, rightVal.LineNr);
                        
						AlignOptions.AlignTarget target = taskOptions.AlOptions.Target;
						if (!taskOptions.AlOptions.AlignCellsInWDLines)
						{
							target = AlignOptions.AlignTarget.None;
						}
						XlAligner xlaligner = new XlAligner(leftHashes, rightHashes, taskOptions.AlOptions.Method,
							target, WriteCellsPair);
						xlaligner.Run();
					}
					else
					{
						scan.ScanCellsItems(leftVal, rightVal, WriteCellsPair);
					}
					reportPos.NewWDLine();
					wdPairsCount++;
				}
			}
			compWDLProgress.Maximum = progressTotal;
			compWDLProgress.Value = progress;
			Application.DoEvents();
			return !cancelled;
		}

        private bool WriteCellsPair(WinDiff.LineVal leftVal, WinDiff.LineVal rightVal, DifferenceEngine.DiffResultSpanStatus spanStatus,
            int progress, int progressTotal)
        {
            Excel.Range leftCell = null;
            Excel.Range rightCell = null;
            // Locations are range-relative and one-based; a side's location is null when that side
            // has no cell.
            CellLocation leftLocation = GetCellLocation(leftVal);
            CellLocation rightLocation = GetCellLocation(rightVal);
            if (leftVal != null)
            {
                leftCell = scan.leftRange[leftLocation.row, leftLocation.column] as Excel.Range;
            }
            if (rightVal != null)
            {
                rightCell = scan.rightRange[rightLocation.row, rightLocation.column] as Excel.Range;
            }
            CellsPairInfo cellsPairInfo = new CellsPairInfo(taskOptions, spanStatus,
                leftCell, GetCellSourceLocation(true, leftLocation),
                rightCell, GetCellSourceLocation(false, rightLocation));
			ReportWindow.Write(reportPos, cellsPairInfo);
            reportPos.StepIt();
            Application.DoEvents();
            return !cancelled;
        }
		private CellLocation GetCellLocation(WinDiff.LineVal lineVal)
		{
			CellLocation cellLocation = null;
			if (lineVal != null)
			{
				cellLocation = new CellLocation();
				if (taskOptions.AlOptions.Target != AlignOptions.AlignTarget.Columns)
				{
					// For Rows, and also for None, the line is a sheet row, so the cell index
					// becomes the column; for Columns the roles swap.
					cellLocation.row = (lineVal.Data as PreAlignScanner.CellData).wdLine;
					cellLocation.column = lineVal.LineNr;
				}
				else
				{
					cellLocation.row = lineVal.LineNr;
					cellLocation.column = (lineVal.Data as PreAlignScanner.CellData).wdLine;
				}
			}
			return cellLocation;
		}
		private CellLocation GetCellSourceLocation(bool left, CellLocation cellLocation)
		{
			if (cellLocation == null)
			{
				return null;
			}
			PreAlignScanner.AlEdge alEdge = left ? scan.leftAlEdge : scan.rightAlEdge;
			CellLocation sourceLocation = new CellLocation();
			// Adds the zero-based edge to turn a range-relative location into a sheet location:
			// edge (4, 2) and cell (3, 2) give row 7, column 4, which is D7.
			sourceLocation.row = cellLocation.row + alEdge.row;
			sourceLocation.column = cellLocation.column + alEdge.column;
			return sourceLocation;
		}
	}
}
