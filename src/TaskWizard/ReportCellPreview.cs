/*
 * Previews how a report cell will look under the settings held in cellModify. Painting branches on
 * cellModify.Modify. When it is false, the control is outlined in gray and shows NotModifyText.
 * Otherwise the background is filled and the border drawn as configured, and Text is drawn on top.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using XlDiffLib.TaskSettings;

namespace XlDiffLib.TaskWizard
{
    public class ReportCellPreview : Control
    {
        private IContainer components;

        [Localizable(true)]
        public string NotModifyText
        {
            get { return notModifyText; }
            set { notModifyText = value; }
        }

        public ReportCellModify cellModify = new ReportCellModify();
        
        protected string notModifyText = "";

        /// <summary>
        /// The UI culture is restored before InitializeComponent runs. Background and border
        /// modification both start enabled.
        /// </summary>
        public ReportCellPreview()
        {
            InstData.RestoreUICulture();

            InitializeComponent();

            cellModify.modifyBgColor = true;
            cellModify.modifyBorder = true;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (!cellModify.Modify)
            {
                DrawNoModify(pe);
            }
            else
            {
                DrawModifications(pe);
            }

            // This runs after the custom drawing, so Paint event handlers draw on top of it.
            base.OnPaint(pe);
        }

        private void DrawNoModify(PaintEventArgs pe)
        {
            Pen p = new Pen(SystemColors.GrayText, 2);
            pe.Graphics.DrawRectangle(p, ClientRectangle);
            p.Dispose();
            TextRenderer.DrawText(pe.Graphics, NotModifyText, SystemFonts.DefaultFont, ClientRectangle, SystemColors.GrayText);
        }

        private void DrawModifications(PaintEventArgs pe)
        {
            float weight = cellModify.BorderWeight;

            if (cellModify.modifyBgColor)
            {
                SolidBrush brush = new SolidBrush(cellModify.BgColor);
                // The fill is shrunk on each side by half the border weight, cast to int. A weight
                // of 3 gives 1.5, which truncates to 1, leaving a 1 px margin inside each edge.
                pe.Graphics.FillRectangle(brush,
                    Rectangle.Inflate(ClientRectangle, -(int)(weight / 2.0f), 
                    -(int)(weight / 2.0f))); 
                brush.Dispose();
            }

            if (cellModify.modifyBorder)
            {                
                Pen p = new Pen(cellModify.BorderColor, weight);                
                // Border colour, weight and dash style all come from cellModify.
                p.DashStyle = cellModify.BorderStyle;
                pe.Graphics.DrawRectangle(p, ClientRectangle);
                p.Dispose();
            }

            // The text is drawn last so it stays above both the fill and the border.
            TextRenderer.DrawText(pe.Graphics, Text, SystemFonts.DefaultFont, ClientRectangle, SystemColors.WindowText);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
