/*
 * A base report control. It holds a split container for the two sheet views and, below it, a
 * collapsible panel with a CompareCells control. WriteCellsPair is called for each reported
 * position. It records each side's external source location under the cell's location, and it
 * records every changed position in two sorted lists, one keyed by row and one by column.
 * DiffCount and Identical are both read from the row list. Navigation and FinalizeReport are empty
 * virtual hooks, and OnSelectionChanged forwards single-cell data to the compare panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using XlDiffLib.Reporting.Common;
using XlDiffLib.DifferenceEngine;
using XlDiffLib.Processing;
using XlDiffLib.TaskSettings;
using WinDiff;
using PelriRia.Tools;

namespace XlDiffLib.Reporting
{
    public class WebExcel : UserControl
    {
        protected bool syncViews = true;
        protected bool syncSelections = true;
        /// <summary>
        /// Keyed by CellLocation. Hashtable.Add throws on a duplicate key, so each position may
        /// carry a source location only once.
        /// </summary>
        protected Hashtable leftExternCI = new Hashtable();
        protected Hashtable rightExternCI = new Hashtable();
        /// <summary>
        /// Only the keys are used; the stored values are always null. SortedList.Add also throws on
        /// a duplicate key.
        /// </summary>
        protected SortedList diffsInRows = new SortedList();
        protected SortedList diffsInColumns = new SortedList();

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.SplitContainer splitContainer;
        private CompareCells compareCells1;
        private System.Windows.Forms.SplitContainer mainSplitter;
        protected TaskOptions taskOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.mainSplitter = new System.Windows.Forms.SplitContainer();
            this.compareCells1 = new XlDiffLib.Reporting.CompareCells();
            this.splitContainer.SuspendLayout();
            this.mainSplitter.Panel1.SuspendLayout();
            this.mainSplitter.Panel2.SuspendLayout();
            this.mainSplitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Size = new System.Drawing.Size(801, 293);
            this.splitContainer.SplitterDistance = 391;
            this.splitContainer.TabIndex = 0;
            // 
            // mainSplitter
            // 
            this.mainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.mainSplitter.Location = new System.Drawing.Point(0, 0);
            this.mainSplitter.Name = "mainSplitter";
            this.mainSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitter.Panel1
            // 
            this.mainSplitter.Panel1.Controls.Add(this.splitContainer);
            // 
            // mainSplitter.Panel2
            // 
            this.mainSplitter.Panel2.Controls.Add(this.compareCells1);
            this.mainSplitter.Size = new System.Drawing.Size(801, 400);
            this.mainSplitter.SplitterDistance = 293;
            this.mainSplitter.TabIndex = 1;
            // 
            // compareCells1
            // 
            this.compareCells1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.compareCells1.Location = new System.Drawing.Point(0, 0);
            this.compareCells1.Name = "compareCells1";
            this.compareCells1.Size = new System.Drawing.Size(801, 103);
            this.compareCells1.TabIndex = 0;
            // 
            // WebExcel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainSplitter);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "WebExcel";
            this.Size = new System.Drawing.Size(801, 400);
            this.splitContainer.ResumeLayout(false);
            this.mainSplitter.Panel1.ResumeLayout(false);
            this.mainSplitter.Panel2.ResumeLayout(false);
            this.mainSplitter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public WebExcel()
        {
            InstData.RestoreUICulture();

            InitializeComponent();
        }

        public bool SyncViews
        {
            get { return syncViews; }
            set { syncViews = value; }
        }

        public bool SyncSelections
        {
            get { return syncSelections; }
            set { syncSelections = value; }
        }

        /// <summary>
        /// True when no changed position has been recorded, including before any pair is written.
        /// </summary>
        public bool Identical
        {
            get { return diffsInRows.Count <= 0; }
        }

        public bool CellComparePanelVisible
        {
            get { return !mainSplitter.Panel2Collapsed; }
            set { mainSplitter.Panel2Collapsed = !value; }
        }

        public int DiffCount
        {
            get { return diffsInRows.Count; }
        }

        public virtual void PrepareReportWindow(ExtraReportInfo reportInfo)
        {
            // Kept so that OnSelectionChanged can pass the options on to the compare panel.
            taskOptions = reportInfo.taskOptions;
        }

        public virtual void WriteCellsPair(ReportPosition pos, CellsPairInfo pairInfo)
        {
            if (pairInfo.leftCellInfo.sourceLocation != null)
                leftExternCI.Add(new CellLocation(pos), new ExternCellInfo(pairInfo.leftCellInfo.sourceLocation));

            if (pairInfo.rightCellInfo.sourceLocation != null)
                rightExternCI.Add(new CellLocation(pos), new ExternCellInfo(pairInfo.rightCellInfo.sourceLocation));

            // Only changed positions go into the navigation lists. Unchanged ones still get their
            // source locations recorded above.
            if (pairInfo.spanStatus != DiffResultSpanStatus.NoChange)
            {
                diffsInRows.Add(new CellInRow(pos), null);
                diffsInColumns.Add(new CellInColumn(pos), null);
            }
        }

        public virtual void FinalizeReport() { }

        public virtual void GotoPrevDiff(bool byRows) { }

        public virtual void GotoNextDiff(bool byRows) { }

        public virtual void GotoFirstDiff() { }

        public virtual void GotoLastDiff() { }

        public void ToggleOrientation()
        {
            if (splitContainer.Orientation == Orientation.Vertical)
                ChangeOrientation(Orientation.Horizontal);
            else
                ChangeOrientation(Orientation.Vertical);
        }

        public void ChangeOrientation(Orientation orientation)
        {
            if (splitContainer.Orientation == orientation)
                return;
            splitContainer.Orientation = orientation;
            // Recentred the same way as in CompareCells: half of the width when vertical, half of
            // the height when horizontal.
            splitContainer.SplitterDistance = (orientation == Orientation.Vertical ? splitContainer.Size.Width : splitContainer.Size.Height) / 2;
        }

        public enum ReportSelectionState
        {
            None,
            Single,
            Multiple
        }

        protected void OnSelectionChanged(ReportSelectionState state, CompareCells.CellData leftData, CompareCells.CellData rightData)
        {
            // Only a single cell on each side carries cell data to compare.
            if (state == ReportSelectionState.Single)
                compareCells1.ShowDifferences(leftData, rightData, taskOptions);
        }
    }
}
