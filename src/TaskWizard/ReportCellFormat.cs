/*
 * Lets the user edit how a report cell is formatted. A button opens a context menu whose items set
 * background color, border color, border style and border weight on the ReportCellModify held by
 * the embedded preview, and each change repaints that preview. Style and width items paint a
 * sample rectangle, and their click handlers store the matching Owc11 enum value. Picking a color,
 * style or weight sets the matching modify flag. Don't modify clears both flags, and Restore
 * default copies DefaultCellModify back into the preview's object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using Microsoft.Office.Interop.Owc11;
using XlDiffLib.TaskSettings;
using XlDiffLib;

namespace XlDiffLib.TaskWizard
{
	public class ReportCellFormat : UserControl
	{
		private System.ComponentModel.IContainer components;
		private CellFormatButton cellFormatButton1;
		private ReportCellPreview reportCellPreview1;
		private System.Windows.Forms.ContextMenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuBackground;
		private System.Windows.Forms.ToolStripMenuItem menuDontModify;
		private System.Windows.Forms.ToolStripMenuItem menuBorder;
		private System.Windows.Forms.ToolStripMenuItem menuBorderColor;
		private System.Windows.Forms.ToolStripMenuItem menuBorderStyle;
		private System.Windows.Forms.ToolStripMenuItem menuBorderWidth;
		private System.Windows.Forms.ToolStripMenuItem styleSolid;
		private System.Windows.Forms.ToolStripMenuItem styleDash;
		private System.Windows.Forms.ToolStripMenuItem styleSquareDot;
		private System.Windows.Forms.ToolStripMenuItem styleDashDot;
		private System.Windows.Forms.ToolStripMenuItem styleDashDotDot;
		private System.Windows.Forms.ToolStripMenuItem bwHairLine;
		private System.Windows.Forms.ToolStripMenuItem bwThin;
		private System.Windows.Forms.ToolStripMenuItem bwMedium;
		private System.Windows.Forms.ToolStripMenuItem bwThick;
		private System.Windows.Forms.ColorDialog chooseColor;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuRestoreDefault;

		/// <summary>
		/// Snapshot used by Restore default; it must be assigned through DefaultCellModify before
		/// that menu item is clicked.
		/// </summary>
		private ReportCellModify defaultCellModify;

		/// <summary>
		/// The edited object lives on the preview control, so assigning it here and drawing it
		/// there use one instance; in the designer the getter returns null.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Bindable(false)]
		[System.ComponentModel.SettingsBindable(false)]
		public ReportCellModify CellModify
		{
			get
			{
				if (this.DesignMode)
					return null;

				return this.reportCellPreview1.cellModify;
			}
			set
			{
				this.reportCellPreview1.cellModify = value;
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Bindable(false)]
		[System.ComponentModel.SettingsBindable(false)]
		public ReportCellModify DefaultCellModify
		{
			get
			{
				if (this.DesignMode)
					return null;

				return this.defaultCellModify;
			}
			set
			{
				this.defaultCellModify = value;
			}
		}

		public ReportCellFormat()
		{
			// Applies the saved UI culture before InitializeComponent, because ApplyResources
			// there picks localized texts and layout from the current UI culture.
			InstData.RestoreUICulture();
			this.InitializeComponent();

			// Paint handlers draw a sample over each width and style item; the click handlers are
			// wired separately below.
			this.bwHairLine.Paint += new PaintEventHandler(bwHairLine_Paint);
			this.bwThin.Paint += new PaintEventHandler(bwThin_Paint);
			this.bwMedium.Paint += new PaintEventHandler(bwMedium_Paint);
			this.bwThick.Paint += new PaintEventHandler(bwThick_Paint);

			this.bwHairLine.Click += new EventHandler(bwHairLine_Click);
			this.bwThin.Click += new EventHandler(bwThin_Click);
			this.bwMedium.Click += new EventHandler(bwMedium_Click);
			this.bwThick.Click += new EventHandler(bwThick_Click);

			this.styleSolid.Paint += new PaintEventHandler(styleSolid_Paint);
			this.styleDash.Paint += new PaintEventHandler(styleDash_Paint);
			this.styleSquareDot.Paint += new PaintEventHandler(styleSquareDot_Paint);
			this.styleDashDot.Paint += new PaintEventHandler(styleDashDot_Paint);
			this.styleDashDotDot.Paint += new PaintEventHandler(styleDashDotDot_Paint);

			this.styleSolid.Click += new EventHandler(styleSolid_Click);
			this.styleDash.Click += new EventHandler(styleDash_Click);
			this.styleSquareDot.Click += new EventHandler(styleSquareDot_Click);
			this.styleDashDot.Click += new EventHandler(styleDashDot_Click);
			this.styleDashDotDot.Click += new EventHandler(styleDashDotDot_Click);

			this.menuBackground.Click += new EventHandler(menuBackground_Click);
			this.menuBorderColor.Click += new EventHandler(menuBorderColor_Click);
			this.menuDontModify.Click += new EventHandler(menuDontModify_Click);
			this.menuRestoreDefault.Click += new EventHandler(menuRestoreDefault_Click);
		}

		private void menuRestoreDefault_Click(object sender, EventArgs e)
		{
			// Copies values into the existing object instead of replacing it, so the preview keeps
			// drawing the same instance.
			defaultCellModify.CopyTo(this.CellModify);
			this.reportCellPreview1.Invalidate();
		}

		#region Double width lines

		private void bwHairLine_Paint(object sender, PaintEventArgs e)
		{
			// Hairline and thin both paint with a 1-pixel pen, so their samples look the same.
			DrawWidth(e, 1);
		}

		private void bwThin_Paint(object sender, PaintEventArgs e)
		{
			DrawWidth(e, 1);
		}

		private void bwMedium_Paint(object sender, PaintEventArgs e)
		{
			DrawWidth(e, 2);
		}

		private void bwThick_Paint(object sender, PaintEventArgs e)
		{
			DrawWidth(e, 3);
		}

		/// <summary>
		/// Leaves 25 pixels free on the left of the clip rectangle, then shrinks the rest by 4 on
		/// each side: a clip of (0,0,100,20) becomes (25,0,75,20) and then (29,4,67,12).
		/// </summary>
		private void DrawWidth(PaintEventArgs e, float width)
		{
			Pen myPen = new Pen(Color.Black, width);
			myPen.DashStyle = DashStyle.Solid;

			int nWhitePixels = 25;
			Rectangle rect = new Rectangle(e.ClipRectangle.X + nWhitePixels, e.ClipRectangle.Y,
				e.ClipRectangle.Width - nWhitePixels, e.ClipRectangle.Height);
			rect = Rectangle.Inflate(rect, -4, -4);

			e.Graphics.DrawRectangle(myPen, rect);
			myPen.Dispose();
		}

		#endregion

		#region Border styles

		private void styleSolid_Paint(object sender, PaintEventArgs e)
		{
			DrawBorder(e, DashStyle.Solid);
		}

		private void styleDash_Paint(object sender, PaintEventArgs e)
		{
			DrawBorder(e, DashStyle.Dash);
		}

		private void styleSquareDot_Paint(object sender, PaintEventArgs e)
		{
			// The square-dot item paints with DashStyle.Dot and stores xlDot when clicked.
			DrawBorder(e, DashStyle.Dot);
		}

		private void styleDashDot_Paint(object sender, PaintEventArgs e)
		{
			DrawBorder(e, DashStyle.DashDot);
		}

		private void styleDashDotDot_Paint(object sender, PaintEventArgs e)
		{
			DrawBorder(e, DashStyle.DashDotDot);
		}

		private void menuBackground_Click(object sender, EventArgs e)
		{
			// One color dialog serves both background and border color; Cancel leaves the cell
			// unchanged.
			if (this.chooseColor.ShowDialog() == DialogResult.OK)
			{
				this.reportCellPreview1.cellModify.BgColor = this.chooseColor.Color;
				// The color is stored together with this flag, which Don't modify later turns off
				// without erasing the color.
				this.reportCellPreview1.cellModify.modifyBgColor = true;
				this.reportCellPreview1.Invalidate();
			}
		}

		private void menuBorderColor_Click(object sender, EventArgs e)
		{
			if (this.chooseColor.ShowDialog() == DialogResult.OK)
			{
				this.reportCellPreview1.cellModify.BorderColor = this.chooseColor.Color;
				// Border color, style and weight share the single modifyBorder flag, so changing
				// any one of them sets it.
				this.reportCellPreview1.cellModify.modifyBorder = true;
				this.reportCellPreview1.Invalidate();
			}
		}

		private void styleSolid_Click(object sender, EventArgs e)
		{
			ChangeBorderStyle(XlLineStyle.xlContinuous);
		}

		private void styleDash_Click(object sender, EventArgs e)
		{
			ChangeBorderStyle(XlLineStyle.xlDash);
		}

		private void styleSquareDot_Click(object sender, EventArgs e)
		{
			ChangeBorderStyle(XlLineStyle.xlDot);
		}

		private void styleDashDot_Click(object sender, EventArgs e)
		{
			ChangeBorderStyle(XlLineStyle.xlDashDot);
		}

		private void styleDashDotDot_Click(object sender, EventArgs e)
		{
			ChangeBorderStyle(XlLineStyle.xlDashDotDot);
		}

		/// <summary>
		/// Shared by the five style items; each passes the XlLineStyle that matches the dash
		/// pattern its menu item paints.
		/// </summary>
		private void ChangeBorderStyle(XlLineStyle xlBorderStyle)
		{
			this.reportCellPreview1.cellModify.xlBorderStyle = xlBorderStyle;
			this.reportCellPreview1.cellModify.modifyBorder = true;
			// Invalidate makes the preview repaint with the new values.
			this.reportCellPreview1.Invalidate();
		}
		#endregion

		#region Double border widths

		private void bwHairLine_Click(object sender, EventArgs e)
		{
			ChangeBorderWeight(XlBorderWeight.xlHairline);
		}

		private void bwThin_Click(object sender, EventArgs e)
		{
			ChangeBorderWeight(XlBorderWeight.xlThin);
		}

		private void bwMedium_Click(object sender, EventArgs e)
		{
			ChangeBorderWeight(XlBorderWeight.xlMedium);
		}

		private void bwThick_Click(object sender, EventArgs e)
		{
			ChangeBorderWeight(XlBorderWeight.xlThick);
		}

		/// <summary>
		/// Shared by the four width items; xlHairline through xlThick are stored as picked, apart
		/// from the 1, 1, 2 and 3 pixel pens used only for the menu samples.
		/// </summary>
		private void ChangeBorderWeight(XlBorderWeight xlBorderWeight)
		{
			this.reportCellPreview1.cellModify.xlBorderWeight = xlBorderWeight;
			this.reportCellPreview1.cellModify.modifyBorder = true;
			this.reportCellPreview1.Invalidate();
		}
		#endregion

		#region Don't modify

		private void menuDontModify_Click(object sender, EventArgs e)
		{
			// Only the flags are cleared; colors, style and weight stay stored, and picking any
			// value later sets its flag again.
			this.reportCellPreview1.cellModify.modifyBgColor = false;
			this.reportCellPreview1.cellModify.modifyBorder = false;
			this.reportCellPreview1.Invalidate();
		}

		#endregion

		private void DrawBorder(PaintEventArgs e, DashStyle dashStyle)
		{
			// A fixed 2-pixel pen keeps the samples different only in dash pattern; the rectangle
			// geometry is the same as in DrawWidth.
			Pen myPen = new Pen(Color.Black, 2);
			myPen.DashStyle = dashStyle;

			int nWhitePixels = 25;
			Rectangle rect = new Rectangle(e.ClipRectangle.X + nWhitePixels, e.ClipRectangle.Y,
				e.ClipRectangle.Width - nWhitePixels, e.ClipRectangle.Height);
			rect = Rectangle.Inflate(rect, -4, -4);

			e.Graphics.DrawRectangle(myPen, rect);
			myPen.Dispose();
		}

		private void cellFormatButton1_Click(object sender, EventArgs e)
		{
			// The button's Location is in this control's coordinates, so PointToScreen turns it
			// into a screen point; adding the button height opens the menu just below the button.
			Point ptCellmenu = this.PointToScreen(this.cellFormatButton1.Location);
			ptCellmenu.Y += this.cellFormatButton1.Height;
			this.menuStrip.Show(ptCellmenu);
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the context menu created in InitializeComponent, so disposing it
			// frees the menu too.
			if (disposing)
			{
				if ((this.components != null))
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportCellFormat));
			this.menuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuBackground = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBorder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBorderColor = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBorderStyle = new System.Windows.Forms.ToolStripMenuItem();
			this.styleSolid = new System.Windows.Forms.ToolStripMenuItem();
			this.styleDash = new System.Windows.Forms.ToolStripMenuItem();
			this.styleSquareDot = new System.Windows.Forms.ToolStripMenuItem();
			this.styleDashDot = new System.Windows.Forms.ToolStripMenuItem();
			this.styleDashDotDot = new System.Windows.Forms.ToolStripMenuItem();
			this.menuBorderWidth = new System.Windows.Forms.ToolStripMenuItem();
			this.bwHairLine = new System.Windows.Forms.ToolStripMenuItem();
			this.bwThin = new System.Windows.Forms.ToolStripMenuItem();
			this.bwMedium = new System.Windows.Forms.ToolStripMenuItem();
			this.bwThick = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuDontModify = new System.Windows.Forms.ToolStripMenuItem();
			this.menuRestoreDefault = new System.Windows.Forms.ToolStripMenuItem();
			this.reportCellPreview1 = new XlDiffLib.TaskWizard.ReportCellPreview();
			this.cellFormatButton1 = new XlDiffLib.TaskWizard.CellFormatButton();
			this.chooseColor = new System.Windows.Forms.ColorDialog();
			this.menuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBackground,
            this.menuBorder,
            this.toolStripSeparator1,
            this.menuDontModify,
            this.menuRestoreDefault});
			this.menuStrip.Name = "contextMenuStrip1";
			resources.ApplyResources(this.menuStrip, "menuStrip");
			// 
			// menuBackground
			// 
			this.menuBackground.Name = "menuBackground";
			resources.ApplyResources(this.menuBackground, "menuBackground");
			// 
			// menuBorder
			// 
			this.menuBorder.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBorderColor,
            this.menuBorderStyle,
            this.menuBorderWidth});
			this.menuBorder.Name = "menuBorder";
			resources.ApplyResources(this.menuBorder, "menuBorder");
			// 
			// menuBorderColor
			// 
			this.menuBorderColor.Name = "menuBorderColor";
			resources.ApplyResources(this.menuBorderColor, "menuBorderColor");
			// 
			// menuBorderStyle
			// 
			this.menuBorderStyle.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.styleSolid,
            this.styleDash,
            this.styleSquareDot,
            this.styleDashDot,
            this.styleDashDotDot});
			this.menuBorderStyle.Name = "menuBorderStyle";
			resources.ApplyResources(this.menuBorderStyle, "menuBorderStyle");
			// 
			// styleSolid
			// 
			this.styleSolid.Name = "styleSolid";
			resources.ApplyResources(this.styleSolid, "styleSolid");
			// 
			// styleDash
			// 
			this.styleDash.Name = "styleDash";
			resources.ApplyResources(this.styleDash, "styleDash");
			// 
			// styleSquareDot
			// 
			this.styleSquareDot.Name = "styleSquareDot";
			resources.ApplyResources(this.styleSquareDot, "styleSquareDot");
			// 
			// styleDashDot
			// 
			this.styleDashDot.Name = "styleDashDot";
			resources.ApplyResources(this.styleDashDot, "styleDashDot");
			// 
			// styleDashDotDot
			// 
			this.styleDashDotDot.Name = "styleDashDotDot";
			resources.ApplyResources(this.styleDashDotDot, "styleDashDotDot");
			// 
			// menuBorderWidth
			// 
			this.menuBorderWidth.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bwHairLine,
            this.bwThin,
            this.bwMedium,
            this.bwThick});
			this.menuBorderWidth.Name = "menuBorderWidth";
			resources.ApplyResources(this.menuBorderWidth, "menuBorderWidth");
			// 
			// bwHairLine
			// 
			this.bwHairLine.Name = "bwHairLine";
			resources.ApplyResources(this.bwHairLine, "bwHairLine");
			// 
			// bwThin
			// 
			this.bwThin.Name = "bwThin";
			resources.ApplyResources(this.bwThin, "bwThin");
			// 
			// bwMedium
			// 
			this.bwMedium.Name = "bwMedium";
			resources.ApplyResources(this.bwMedium, "bwMedium");
			// 
			// bwThick
			// 
			this.bwThick.Name = "bwThick";
			resources.ApplyResources(this.bwThick, "bwThick");
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// menuDontModify
			// 
			this.menuDontModify.Name = "menuDontModify";
			resources.ApplyResources(this.menuDontModify, "menuDontModify");
			// 
			// menuRestoreDefault
			// 
			this.menuRestoreDefault.Name = "menuRestoreDefault";
			resources.ApplyResources(this.menuRestoreDefault, "menuRestoreDefault");
			// 
			// reportCellPreview1
			// 
			resources.ApplyResources(this.reportCellPreview1, "reportCellPreview1");
			this.reportCellPreview1.Name = "reportCellPreview1";
			// 
			// cellFormatButton1
			// 
			resources.ApplyResources(this.cellFormatButton1, "cellFormatButton1");
			this.cellFormatButton1.Name = "cellFormatButton1";
			this.cellFormatButton1.UseVisualStyleBackColor = true;
			this.cellFormatButton1.Click += new System.EventHandler(this.cellFormatButton1_Click);
			// 
			// ReportCellFormat
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.reportCellPreview1);
			this.Controls.Add(this.cellFormatButton1);
			this.Name = "ReportCellFormat";
			this.menuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}

}
