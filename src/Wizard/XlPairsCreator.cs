/*
 * A wizard page that lets the user match row or column numbers from a left Excel range with those
 * from a right range. The left and right lists hold numbers not yet paired. Assigning moves the
 * selected items into the pairs list, and unassigning splits pairs back into the two lists. Each
 * time the page is shown, it checks the signature saved with Pairs against the wizard's task
 * options and clears the saved pairs on a mismatch. It then rebuilds all three lists. Validation
 * refuses to leave the page while no pair exists.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using XlDiffTypes.TaskSettings;
using System.Collections.Generic;
using XlDiffLib;

namespace XlDiffLib.Wizard
{
	public class XlPairsCreator : System.Windows.Forms.UserControl
	{
		private TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// The left and right lists hold unpaired item numbers, and pairsList holds the AlignPair
		/// entries built from them.
		/// </summary>
		private AlItemsList leftList;
		private AlItemsList rightList;
		private AlItemsList pairsList;
		private Label label3;
		private TableLayoutPanel tableLayoutPanel2;
		private Button assingItems;
		private Button unassignItems;
		private ErrorProvider errorProvider1;
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XlPairsCreator));
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.leftList = new XlDiffLib.Wizard.AlItemsList();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rightList = new XlDiffLib.Wizard.AlItemsList();
			this.label2 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.pairsList = new XlDiffLib.Wizard.AlItemsList();
			this.label3 = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.assingItems = new System.Windows.Forms.Button();
			this.unassignItems = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.panel4, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 2, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.leftList);
			this.panel1.Controls.Add(this.label1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// leftList
			// 
			resources.ApplyResources(this.leftList, "leftList");
			this.leftList.FullRowSelect = true;
			this.leftList.GridLines = true;
			this.leftList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.leftList.HideSelection = false;
			this.leftList.LeftRefStyle = XlReferenceStyle.xlR1C1;
			this.leftList.Name = "leftList";
			this.leftList.RefStyle = XlReferenceStyle.xlR1C1;
			this.leftList.RightRefStyle = XlReferenceStyle.xlR1C1;
			this.leftList.UseCompatibleStateImageBehavior = false;
			this.leftList.View = System.Windows.Forms.View.Details;
			this.leftList.ViewPairs = false;
			this.leftList.VirtualMode = true;
			this.leftList.SelectedIndexChanged += new System.EventHandler(this.leftList_SelectedIndexChanged);
			this.leftList.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.leftList_VirtualItemsSelectionRangeChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rightList);
			this.panel2.Controls.Add(this.label2);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// rightList
			// 
			resources.ApplyResources(this.rightList, "rightList");
			this.rightList.FullRowSelect = true;
			this.rightList.GridLines = true;
			this.rightList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.rightList.HideSelection = false;
			this.rightList.LeftRefStyle = XlReferenceStyle.xlR1C1;
			this.rightList.Name = "rightList";
			this.rightList.RefStyle = XlReferenceStyle.xlR1C1;
			this.rightList.RightRefStyle = XlReferenceStyle.xlR1C1;
			this.rightList.UseCompatibleStateImageBehavior = false;
			this.rightList.View = System.Windows.Forms.View.Details;
			this.rightList.ViewPairs = false;
			this.rightList.VirtualMode = true;
			this.rightList.SelectedIndexChanged += new System.EventHandler(this.leftList_SelectedIndexChanged);
			this.rightList.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.leftList_VirtualItemsSelectionRangeChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.pairsList);
			this.panel4.Controls.Add(this.label3);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// pairsList
			// 
			resources.ApplyResources(this.pairsList, "pairsList");
			this.pairsList.FullRowSelect = true;
			this.pairsList.GridLines = true;
			this.pairsList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.pairsList.HideSelection = false;
			this.pairsList.LeftRefStyle = XlReferenceStyle.xlR1C1;
			this.pairsList.Name = "pairsList";
			this.pairsList.RefStyle = XlReferenceStyle.xlR1C1;
			this.pairsList.RightRefStyle = XlReferenceStyle.xlR1C1;
			this.pairsList.UseCompatibleStateImageBehavior = false;
			this.pairsList.View = System.Windows.Forms.View.Details;
			this.pairsList.ViewPairs = false;
			this.pairsList.VirtualMode = true;
			this.pairsList.SelectedIndexChanged += new System.EventHandler(this.pairsList_SelectedIndexChanged);
			this.pairsList.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.pairsList_VirtualItemsSelectionRangeChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.assingItems, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.unassignItems, 0, 2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// assingItems
			// 
			resources.ApplyResources(this.assingItems, "assingItems");
			this.assingItems.Name = "assingItems";
			this.assingItems.UseVisualStyleBackColor = true;
			this.assingItems.Click += new System.EventHandler(this.assingItems_Click);
			// 
			// unassignItems
			// 
			resources.ApplyResources(this.unassignItems, "unassignItems");
			this.unassignItems.Name = "unassignItems";
			this.unassignItems.UseVisualStyleBackColor = true;
			this.unassignItems.Click += new System.EventHandler(this.unassignItems_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// XlPairsCreator
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "XlPairsCreator";
			this.VisibleChanged += new System.EventHandler(this.XlPairsCreator_VisibleChanged);
			this.Load += new System.EventHandler(this.XlPairsCreator_Load);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.XlPairsCreator_Validating);
			this.Validated += new System.EventHandler(this.XlPairsCreator_Validated);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);

		}

		public XlPairsCreator()
		{
			// Runs before InitializeComponent, whose ApplyResources calls read the thread's
			// current UI culture.
			InstData.RestoreUICulture();
			InitializeComponent();
		}

		/// <summary>
		/// Null until the control sits inside a TaskWizard form, and the VisibleChanged handler
		/// does nothing while it is null.
		/// </summary>
		private XlDiffLib.TaskWizard.TaskWizard Wizard
		{
			get
			{
				return this.TopLevelControl as XlDiffLib.TaskWizard.TaskWizard;
			}
		}

		private AlignPairs pairs ;
		[System.ComponentModel.Category("PelriRia")]
		[System.ComponentModel.Bindable(true)]
		[System.ComponentModel.SettingsBindable(true)]
		public AlignPairs Pairs
		{
			get
			{
				return pairs;
			}
			set
			{
				pairs = value;
			}
		}

		/// <summary>
		/// Pairs selections by position, so the i-th selected left item goes with the i-th selected
		/// right item. With 3 left and 2 right selected, two pairs are made and the third left item
		/// stays where it is.
		/// </summary>
		private void assingItems_Click(object sender, System.EventArgs e)
		{
			errorProvider1.Clear();
			if (leftList.SelectedIndices == null || leftList.SelectedIndices.Count <= 0 || rightList.SelectedIndices == null || rightList.SelectedIndices.Count <= 0)
				return;

			List<int> lindexes = new List<int>();
			List<int> rindexes = new List<int>();
			for (int i = 0 ; i < leftList.SelectedIndices.Count && i < rightList.SelectedIndices.Count ; ++i)
			{
				int lindex = leftList.SelectedIndices[i];
				int rindex = rightList.SelectedIndices[i];

				AlignItem left = leftList.GetSingleItem(lindex);
				AlignItem right = rightList.GetSingleItem(rindex);
				pairsList.AddItem(new AlignPair(left, right));
				lindexes.Add(lindex);
				rindexes.Add(rindex);
			}

			// Removal waits until the loop has read every selected index, so those indices still
			// point at the items that were paired.
			leftList.RemoveSingleItems(lindexes);
			rightList.RemoveSingleItems(rindexes);
			pairsList.FinalizeItemsUpdate();
		}

		/// <summary>
		/// Each selected pair goes back as one item to each side list, and the pairs are removed
		/// only after all have been read.
		/// </summary>
		private void unassignItems_Click(object sender, System.EventArgs e)
		{
			errorProvider1.Clear();
			if (pairsList.SelectedIndices == null || pairsList.SelectedIndices.Count <= 0)
				return ;

			List<int> indexes = new List<int>();
			foreach ( int lindex in pairsList.SelectedIndices)
			{
				AlignPair pair = pairsList.GetPairItem(lindex);

				leftList.AddItem(pair.Left);
				rightList.AddItem(pair.Right);
				indexes.Add(lindex);
			}

			pairsList.RemovePairsItems(indexes);
			leftList.FinalizeItemsUpdate();
			rightList.FinalizeItemsUpdate();
		}

		private void XlPairsCreator_VisibleChanged(object sender, System.EventArgs e)
		{
			if ( !this.Visible || this.Wizard == null || this.Pairs == null)
				return;
			errorProvider1.Clear();

			XlDiffLib.TaskSettings.TaskOptions taskOpt = this.Wizard.taskOptions;
			// A signature that differs from the current options' signature drops every saved pair
			// before the lists are rebuilt.
			if (this.Pairs.AlignPairsSignature != taskOpt.GetAlignPairsSignature())
				this.Pairs.PairsList.Clear();

			RefreshPairsList(taskOpt);
			RefreshSingleList(taskOpt, true);
			RefreshSingleList(taskOpt, false);
			// Saved after the refresh, so the next showing keeps the pairs unless the task options
			// change.
			this.Pairs.AlignPairsSignature = taskOpt.GetAlignPairsSignature();
		}

		/// <summary>
		/// For a Columns target the items are row numbers shown in R1C1 style; otherwise they are
		/// column numbers shown in each range's own style.
		/// </summary>
		private void RefreshPairsList(XlDiffLib.TaskSettings.TaskOptions taskOpt)
		{
			if (taskOpt.AlOptions.Target == AlignOptions.AlignTarget.Columns)
			{
				this.pairsList.LeftRefStyle = this.pairsList.RightRefStyle = Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1;
				this.label1.Text = XlPairsCreatorStrings.LeftRows;
				this.label2.Text = XlPairsCreatorStrings.RightRows;
			}
			else
			{
				this.pairsList.LeftRefStyle = taskOpt.LeftRange.RangeRefStyle;
				this.pairsList.RightRefStyle = taskOpt.RightRange.RangeRefStyle;
				this.label1.Text = XlPairsCreatorStrings.LeftColumns;
				this.label2.Text = XlPairsCreatorStrings.RightColumns;
			}

			// The list is given the same List instance that Pairs holds, not a copy.
			pairsList.pairsItems = Pairs.PairsList;
			pairsList.FinalizeItemsUpdate();
		}
		/// <summary>
		/// Lists every row or column number of one side's range, except numbers already used on
		/// that side by a saved pair.
		/// </summary>
		private void RefreshSingleList(XlDiffLib.TaskSettings.TaskOptions taskOpt, bool left)
		{
			XlDiffLib.Wizard.AlItemsList lst = left? this.leftList : this.rightList;
			DiffRange range = left? taskOpt.LeftRange : taskOpt.RightRange;
			AlignOptions alOptions = taskOpt.AlOptions;
			Workbook book = left? InstData.ActiveLeftWorkbook.Book : InstData.ActiveRightWorkbook.Book;
			
			lst.ClearSingleItems();
			lst.RefStyle = (alOptions.Target == AlignOptions.AlignTarget.Columns)? Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1 : range.RangeRefStyle;

			_Worksheet w = (_Worksheet)book.Worksheets[range.Sheet];
			string rangeStr = range.Range;
			//	пример.  Sheet1!$A$1:F6 ;(.R1C1)   Sheet2!R1C1:F6
			if (range.RangeRefStyle == Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1)
				rangeStr = (string)InstData.ExcelApp.ConvertFormula(rangeStr, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1);
				
			// A range stored in R1C1 style was converted to A1 on the line above, and
			// Worksheet.Range is handed the A1 form.
			Range rg = w.Range[rangeStr];
			int firstNumber = 0;
			int lastNumber = 0;

			// For a Rows target, range B2:D9 gives column numbers 2 to 4. For a Columns target it
			// gives row numbers 2 to 9. Any other target throws.
			if (alOptions.Target == AlignOptions.AlignTarget.Rows)
			{
				firstNumber = rg.Column ;
				lastNumber = firstNumber + rg.Columns.Count - 1;
			}
			else if (alOptions.Target == AlignOptions.AlignTarget.Columns)
			{
				firstNumber = rg.Row;
				lastNumber = firstNumber + rg.Rows.Count - 1;
			}
			else
				throw new Exception(Exceptions.InvalidAlignTarget);

			for (int i = firstNumber ; i <= lastNumber ; ++i)
			{
				bool find = false;
				if (left)
					find = FindLeft(Pairs.PairsList, i) != null;
				else
					find = FindRight(Pairs.PairsList, i) != null;
				if (!find)
					lst.AddItem(new AlignItem(i));
			}
			lst.FinalizeItemsUpdate();
		}

		/// <summary>
		/// Linear search that returns the first pair whose left item has the given number, or null
		/// when the list is null or has no match.
		/// </summary>
		private AlignPair FindLeft(List<AlignPair> Lst, int Value)
		{
			if (Lst == null)
				return null;
			foreach(AlignPair pair in Lst)
			{
				if (pair.Left != null && pair.Left.Number == Value)
					return pair;
			}
			return null;
		}

		private AlignPair FindRight(List<AlignPair> Lst, int Value)
		{
			if (Lst == null)
				return null;
			foreach(AlignPair pair in Lst)
			{
				if (pair.Right != null && pair.Right.Number == Value)
					return pair;
			}
			return null;
		}
		private void XlPairsCreator_Load(object sender, System.EventArgs e)
		{
			// Only the pairs list shows two-sided entries; the designer leaves ViewPairs false on
			// all three lists.
			this.pairsList.ViewPairs = true ;
		}

		private void XlPairsCreator_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			errorProvider1.Clear();
			// An empty pairs list puts the error mark beside label3 and cancels validation, which
			// keeps focus on this page.
			if (this.pairsList.Items.Count == 0)
				errorProvider1.SetError(this.label3, XlPairsCreatorStrings.SelectPairs);
			e.Cancel = (this.pairsList.Items.Count == 0);
		}

		private void XlPairsCreator_Validated(object sender, System.EventArgs e)
		{
		}

		private void leftList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The same handler is wired to both side lists, so a change on either side rechecks
			// that both still have a selection.
			assingItems.Enabled = (leftList.SelectedIndices.Count > 0 && rightList.SelectedIndices.Count > 0);
		}

		private void pairsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			unassignItems.Enabled = (pairsList.SelectedIndices.Count > 0);
		}

		private void leftList_VirtualItemsSelectionRangeChanged(object sender, System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventArgs e)
		{
			// In virtual mode, range selections are reported through this event, so it repeats the
			// same check.
			assingItems.Enabled = (leftList.SelectedIndices.Count > 0 && rightList.SelectedIndices.Count > 0);
		}

		private void pairsList_VirtualItemsSelectionRangeChanged(object sender, System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventArgs e)
		{
			unassignItems.Enabled = (pairsList.SelectedIndices.Count > 0);
		}
    }
}
