/*
 * A control with two WebBrowser panes that shows character-level differences between two cell
 * texts. Each pane navigates to about:blank, and its HtmlDocument is captured only when that
 * navigation completes. Until both documents exist, ShowDifferences does nothing. Once they do, it
 * writes a styled HTML header for each side and turns each text into one item per character. It
 * then runs an aligner that calls WriteCharsPair back for every aligned pair, and finishes by
 * writing the matching closing tags. Each character is HTML-escaped and, depending on its change
 * status, wrapped in a coloured span taken from the report options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net;
using XlDiffLib.TaskSettings;
using WinDiff;
using XlDiffLib.DifferenceEngine;
using XlDiffLib.Processing;

namespace XlDiffLib.Reporting
{
    public class CompareCells : UserControl
    {
        /// <summary>
        /// Text and font settings for one side. The font values go only into the header span, and
        /// the defaults are 10pt Arial.
        /// </summary>
        public class CellData
        {
            public string text;
            public int fontSize = 10;
            public string fontFamily = "Arial";
            public bool bold, italic, underline;
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.WebBrowser leftCellReport;
        private System.Windows.Forms.WebBrowser rightCellReport;
        private System.Windows.Forms.ToolStripButton toggleOrientation;
        private System.Windows.Forms.ToolStripButton closeControl;

        private TaskOptions taskOptions = null;

        private HtmlDocument leftDocument;
        private HtmlDocument rightDocument;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareCells));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.leftCellReport = new System.Windows.Forms.WebBrowser();
            this.rightCellReport = new System.Windows.Forms.WebBrowser();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toggleOrientation = new System.Windows.Forms.ToolStripButton();
            this.closeControl = new System.Windows.Forms.ToolStripButton();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.leftCellReport);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.rightCellReport);
            // 
            // leftCellReport
            // 
            this.leftCellReport.AllowNavigation = false;
            this.leftCellReport.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.leftCellReport, "leftCellReport");
            this.leftCellReport.IsWebBrowserContextMenuEnabled = false;
            this.leftCellReport.MinimumSize = new System.Drawing.Size(17, 20);
            this.leftCellReport.Name = "leftCellReport";
            this.leftCellReport.ScriptErrorsSuppressed = true;
            this.leftCellReport.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.leftCellReport_DocumentCompleted);
            // 
            // rightCellReport
            // 
            this.rightCellReport.AllowNavigation = false;
            this.rightCellReport.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.rightCellReport, "rightCellReport");
            this.rightCellReport.IsWebBrowserContextMenuEnabled = false;
            this.rightCellReport.MinimumSize = new System.Drawing.Size(17, 20);
            this.rightCellReport.Name = "rightCellReport";
            this.rightCellReport.ScriptErrorsSuppressed = true;
            this.rightCellReport.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.rightCellReport_DocumentCompleted);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toggleOrientation,
            this.closeControl});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toggleOrientation
            // 
            resources.ApplyResources(this.toggleOrientation, "toggleOrientation");
            this.toggleOrientation.Name = "toggleOrientation";
            this.toggleOrientation.Click += new System.EventHandler(this.toggleOrientation_Click);
            // 
            // closeControl
            // 
            this.closeControl.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.closeControl, "closeControl");
            this.closeControl.Name = "closeControl";
            this.closeControl.Click += new System.EventHandler(this.closeControl_Click);
            // 
            // CompareCells
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip1);
            this.Name = "CompareCells";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public CompareCells()
        {
            InstData.RestoreUICulture();

            InitializeComponent();

            // The splitter starts at half the width. For example, a width of 600 gives a distance
            // of 300.
            splitContainer.SplitterDistance = splitContainer.Size.Width / 2;

            // Loading a blank page raises DocumentCompleted, which is what fills leftDocument and
            // rightDocument.
            leftCellReport.Navigate("about:blank");
            rightCellReport.Navigate("about:blank");
        }

        private void toggleOrientation_Click(object sender, EventArgs e)
        {
            ToggleOrientation();
        }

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
            // The splitter is recentred on the axis it now divides: width for vertical, height for
            // horizontal. A height of 200 in horizontal mode gives 100.
            splitContainer.SplitterDistance = (orientation == Orientation.Vertical ? splitContainer.Size.Width : splitContainer.Size.Height) / 2;
        }

        private void WriteHeader(HtmlDocument cellDocument, CellData cellData)
        {
            // OpenNew(true) replaces whatever the previous comparison wrote, so each call starts
            // from an empty page.
            cellDocument.OpenNew(true);
            cellDocument.Write("<html><body style=\"margin: 2px\">");
            
            // The family name is HTML-encoded because it lands inside an attribute value. The size
            // is written as whole points.
            string fontFormatHeader = String.Format("<span style=\"font-size: {0}pt; font-family: {1}\">",
                cellData.fontSize.ToString(), WebUtility.HtmlEncode(cellData.fontFamily));

            cellDocument.Write(fontFormatHeader);
            // Tags open in the order b, u, i, and WriteFooter closes them as i, u, b, so they nest
            // properly.
            if (cellData.bold)
                cellDocument.Write("<b>");
            if (cellData.underline)
                cellDocument.Write("<u>");
            if (cellData.italic)
                cellDocument.Write("<i>");
        }

        private void WriteFooter(HtmlDocument cellDocument, CellData cellData)
        {
            if (cellData.italic)
                cellDocument.Write("</i>");
            if (cellData.underline)
                cellDocument.Write("</u>");
            if (cellData.bold)
                cellDocument.Write("</b>");
            cellDocument.Write("</span>");

            cellDocument.Write("</body></html>");
        }

        public void ShowDifferences(CellData leftData, CellData rightData, TaskOptions taskOptions)
        {
            // Stored before the readiness check because AppendReportChar reads it during the
            // aligner callbacks.
            this.taskOptions = taskOptions;
            if (leftDocument == null || rightDocument == null)
                return;

            WriteHeader(leftDocument, leftData);
            WriteHeader(rightDocument, rightData);

            // Both texts must be non-null, since iterating a null string throws.
            LinkedList<LineVal> leftValues = GetCharItems(leftData.text), rightValues = GetCharItems(rightData.text);

            XlAligner charAligner = new XlAligner(leftValues, rightValues, taskOptions.AlOptions.Method, taskOptions.AlOptions.Target, new XlAligner.WritePairDelegate(WriteCharsPair));
            charAligner.Run();

            WriteFooter(leftDocument, leftData);
            WriteFooter(rightDocument, rightData);
        }

        private LinkedList<LineVal> GetCharItems(string text)
        {
            LinkedList<LineVal> result = new LinkedList<LineVal>();

            // Positions are zero-based character indices. For example, "ab" yields (0,'a') and
            // (1,'b').
            int pos = 0;
            foreach (char ch in text)
            {
                LineVal val = new LineVal(pos, ch);
                result.AddLast(val);
                pos++;
            }
            return result;
        }

        private bool WriteCharsPair(LineVal leftVal, LineVal rightVal, DiffResultSpanStatus spanStatus, int progress, int progressTotal)
        {
            // When one side is null, the character exists on only one side and is written only to
            // that side's document.
            if (leftVal != null && rightVal != null)
            {
                AppendReportChar(true, (char)leftVal.Data, spanStatus);

                AppendReportChar(false, (char)rightVal.Data, spanStatus);
            }
            else if (leftVal != null)
            {
                AppendReportChar(true, (char)leftVal.Data, spanStatus);
            }
            else
            {
                AppendReportChar(false, (char)rightVal.Data, spanStatus);
            }

            return true;
        }

        /// <summary>
        /// Escapes the five HTML-special characters. Any other character is returned as a
        /// one-character string.
        /// </summary>
        private static string EncodeChar(char ch)
        {
            switch (ch)
            {
                case '&': return "&amp;";
                case '<': return "&lt;";
                case '>': return "&gt;";
                case '"': return "&quot;";
                case '\'': return "&#39;";
                default: return new string(ch, 1);
            }
        }

        private string ModifyChar(char ch, ReportCellModify modify)
        {
            string text = EncodeChar(ch);
            string res = text;
            // The border colour is applied as the text colour. When both flags are set, one span
            // carries both styles.
            if (modify.modifyBgColor && modify.modifyBorder)
                res = string.Format("<span style=\"color: {0}; background-color: {1}\">{2}</span>",
                    modify.borderColor, modify.bgColor, text);
            else if (modify.modifyBgColor)
                res = string.Format("<span style=\"background-color: {0}\">{1}</span>",
                    modify.bgColor, text);
            else if (modify.modifyBorder)
                res = string.Format("<span style=\"color: {0}\">{1}</span>",
                    modify.borderColor, text);

            return res;
        }

        private void AppendReportChar(bool left, char ch, DiffResultSpanStatus spanStatus)
        {
            HtmlDocument cellDocument = left ? leftDocument : rightDocument;

            string val = EncodeChar(ch);

            // NoChange, and any status not listed, keeps the plain escaped character.
            switch (spanStatus)
            {
                case DiffResultSpanStatus.Replace:
                    val = ModifyChar(ch, taskOptions.ReportOpt.replacedCellMd);
                    break;
                case DiffResultSpanStatus.DeleteSource:
                    val = ModifyChar(ch, taskOptions.ReportOpt.deletedCellMd);
                    break;
                case DiffResultSpanStatus.AddDestination:
                    val = ModifyChar(ch, taskOptions.ReportOpt.insertedCellMd);
                    break;
            }

            cellDocument.Write(val);
        }

        private void closeControl_Click(object sender, EventArgs e)
        {
            (this.TopLevelControl as DiffWindow).CellComparePanelVisible = false;
        }

        private void leftCellReport_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The document becomes usable only after loading finishes, so it is captured here
            // rather than in the constructor.
            leftDocument = leftCellReport.Document;
        }

        private void rightCellReport_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            rightDocument = rightCellReport.Document;
        }
    }
}
