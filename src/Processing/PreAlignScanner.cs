/*
 * Reads the left and right ranges of the active workbooks and turns them into line hashes for the
 * aligner, then into per-cell hashes for a matched pair of lines. The constructor resolves both
 * ranges, their edges and the alignment key numbers once. GetItems then hashes each row or column
 * over those key cells and raises LineProcessed for progress and cancellation. GetCellsItems and
 * ScanCellsItems work on a single line, and each cell's hash depends on the match options for
 * content, case and format.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using XlDiffLib;
using XlDiffLib.Processing;
using XlDiffLib.TaskSettings;
using Excel = Microsoft.Office.Interop.Excel;
using XlDiffLib.DifferenceEngine;
using AlignOptions = XlDiffTypes.TaskSettings.AlignOptions;


namespace XlDiffLib.Processing
{
	/// <summary>
	/// Summary description for LineScanner.
	/// </summary>
	public class PreAlignScanner
	{
		TaskOptions taskOptions;

		Excel.Workbook leftBook;
		Excel.Workbook rightBook;
		public Excel.Range leftRange;
		public Excel.Range rightRange;

		/// <summary>
		/// Sheet row or column numbers of the key cells, taken from the left side of each align
		/// pair; rightAlItems holds the right sides in the same order.
		/// </summary>
		List<int> leftAlItems;
		/// <summary>
		/// Zero-based offset of the range's top-left cell; it is subtracted from sheet-wide key
		/// numbers to get indexes inside the range.
		/// </summary>
		public AlEdge leftAlEdge;

		List<int> rightAlItems;
		public AlEdge rightAlEdge;

		#region Constructors

		public PreAlignScanner(TaskOptions taskOptions)
		{
			this.taskOptions = taskOptions;

			// Both books must already be chosen, because every range lookup below goes through
			// them.
			if (InstData.ActiveLeftWorkbook.Book == null ||
				InstData.ActiveRightWorkbook.Book == null)
			{
				throw new Exception(ProcErrors.InvalidBooksState);
			}

			leftBook = InstData.ActiveLeftWorkbook.Book;
			rightBook = InstData.ActiveRightWorkbook.Book;

			leftRange = GetRange(leftBook, taskOptions.LeftRange.Sheet,
				taskOptions.LeftRange.Range, taskOptions.LeftRange.RangeRefStyle);
			leftAlEdge = GetAlEdge(leftRange);

			rightRange = GetRange(rightBook, taskOptions.RightRange.Sheet,
				taskOptions.RightRange.Range, taskOptions.RightRange.RangeRefStyle);
			rightAlEdge = GetAlEdge(rightRange);

			leftAlItems = GetAlItems(true);
			rightAlItems = GetAlItems(false);
		}
		#endregion

		#region Methods

		private List<int> GetAlItems(bool left)
		{
			List<int> alItems = new List<int>();

			foreach (XlDiffTypes.TaskSettings.AlignPair alPair in taskOptions.AlPairs.PairsList)
			{
				alItems.Add(left ? alPair.Left.Number : alPair.Right.Number);
			}

			return alItems;
		}

		private AlEdge GetAlEdge(Excel.Range range)
		{
			// Example: a range that starts at C5 has Row 5 and Column 3, which gives an edge of
			// (4, 2).
			return new AlEdge(range.Row - 1, range.Column - 1);
		}

		public LinkedList<WinDiff.LineVal> GetItems(bool left)
		{
			LinkedList<WinDiff.LineVal> items = new LinkedList<WinDiff.LineVal>();
			
			List<int> alItems = left ? leftAlItems : rightAlItems;
			AlEdge alEdge = left ? leftAlEdge : rightAlEdge;
			Excel.Range range = left ? leftRange : rightRange;
			
			ScanAlObjects(alItems, alEdge, range, items);

			return items;
		}

		/// <summary>
		/// Hashes each cell along one line. With a Columns target the line is a column and the loop
		/// walks its rows; otherwise the line is a row and the loop walks its columns. Each value
		/// pairs the cell index with CellData holding the line number and the cell hash.
		/// </summary>
		public LinkedList<WinDiff.LineVal> GetCellsItems(bool left, int WDLineNumber)
		{
			LinkedList<WinDiff.LineVal> items = new LinkedList<WinDiff.LineVal>();

			bool byColumns = taskOptions.AlOptions.Target == AlignOptions.AlignTarget.Columns;
			Excel.Range range = left ? leftRange : rightRange;
			int count = byColumns ? range.Rows.Count : range.Columns.Count;
			for (int i = 1; i <= count; i++)
			{
				int r = byColumns ? i : WDLineNumber;
				int c = byColumns ? WDLineNumber : i;
				Excel.Range cell = range[r, c] as Excel.Range;
				int hash = GetCellHash(cell);
				CellData cd = new CellData(WDLineNumber, hash);
				items.AddLast(new WinDiff.LineVal(i, cd));
			}

			return items;
		}

		/// <summary>
		/// Builds cell pairs without reading any cell, for lines the aligner did not pair. Here the
		/// CellData hash slot holds the cell index, and each status follows only from which side
		/// has a cell at that index: with 3 left cells and no right line, indexes 1 to 3 are
		/// written as DeleteSource.
		/// </summary>
		public void ScanCellsItems(WinDiff.LineVal leftVal, WinDiff.LineVal rightVal,
			XlAligner.WritePairDelegate WritePair)
		{
			int leftCount = GetCellsCount(true);
			int rightCount = GetCellsCount(false);
			// Iterating up to the longer side lets the shorter side's missing cells appear as
			// one-sided entries.
			int count = Math.Max(leftCount, rightCount);
			for (int i = 1; i <= count; i++)
			{
				WinDiff.LineVal leftCell = null;
				WinDiff.LineVal rightCell = null;
				if (leftVal != null && i <= leftCount)
				{
					CellData cdLeft = new CellData(leftVal.LineNr, i);
					leftCell = new WinDiff.LineVal(i, cdLeft);
				}
				if (rightVal != null && i <= rightCount)
				{
					CellData cdRight = new CellData(rightVal.LineNr, i);
					rightCell = new WinDiff.LineVal(i, cdRight);
				}
				if (leftCell != null && rightCell != null)
				{
					WritePair(leftCell, rightCell, DiffResultSpanStatus.NoChange, i, count);
				}
				else if (leftCell != null)
				{
					WritePair(leftCell, null, DiffResultSpanStatus.DeleteSource, i, count);
				}
				else if (rightCell != null)
				{
					WritePair(null, rightCell, DiffResultSpanStatus.AddDestination, i, count);
				}
			}
		}

		private int GetCellsCount(bool left)
		{
			Excel.Range range = left ? leftRange : rightRange;
			bool byColumns = taskOptions.AlOptions.Target == AlignOptions.AlignTarget.Columns;
			return byColumns ? range.Rows.Count : range.Columns.Count;
		}

		/// <summary>
		/// Produces one value per row, or per column with a Columns target. Its hash is a CRC32
		/// over the hashes of the line's key cells, so two lines match when their key cells match.
		/// </summary>
		private void ScanAlObjects(List<int> alItems, AlEdge alEdge, Excel.Range range, LinkedList<WinDiff.LineVal> items)
		{
			bool byColumns = taskOptions.AlOptions.Target == AlignOptions.AlignTarget.Columns;
			int rangeItemsCount = byColumns ? range.Columns.Count : range.Rows.Count;
			bool cancelled = false;
			for (int rangeItem = 1; rangeItem <= rangeItemsCount && !cancelled; rangeItem++)
			{
				List<int> hashes = new List<int>();
				foreach (int alItem in alItems)
				{
					Excel.Range cell = null;
					if (byColumns)
					{
						// Example: with the range starting at row 5 (edge row 4), key row 7 maps
						// to index 3, the range's third row.
						cell = range[alItem - alEdge.row, rangeItem] as Excel.Range;
					}
					else
					{
						cell = range[rangeItem, alItem - alEdge.column] as Excel.Range;
					}
					hashes.Add(GetCellHash(cell));
				}
				int hash = Hash.CRC32.GetHash(hashes.ToArray());
				items.AddLast(new WinDiff.LineVal(rangeItem, hash));
				PreAlignEventArgs e = new PreAlignEventArgs(rangeItemsCount, rangeItem);
				if (LineProcessed != null)
				{
					LineProcessed(this, e);
				}
				// A handler sets cancelled on the event args to stop the scan after the current
				// line; the final event below still reports the scan as complete.
				cancelled = e.cancelled;
			}
			if (LineProcessed != null)
			{
				LineProcessed(this, new PreAlignEventArgs(rangeItemsCount, rangeItemsCount));
			}
		}

		private int GetCellHash(Excel.Range cell)
		{
			object value = taskOptions.MatchOpt.MatchContent == MatchOptions.MatchCellContent.Formula ?
				cell.FormulaR1C1 : cell.Value2;
			if (value == null)
			{
				value = "";
			}

			if (cell == null)
			{
				return 0;
			}

			// When case is matched and neither comments nor format are matched, the plain value
			// hash is enough. Otherwise the value hash, lower-cased when case is ignored, is
			// combined with a format hash through CRC32, and the second slot stays zero when
			// format is not matched.
			MatchOptions mopt = taskOptions.MatchOpt;
			if (mopt.MatchCase && !mopt.MatchComment && !mopt.MatchFormat)
			{
				return value.GetHashCode();
			}

			int[] hashes = new int[2];
			if (mopt.MatchCase)
			{
				hashes[0] = value.GetHashCode();
			}
			else
			{
				hashes[0] = value.ToString().ToLower().GetHashCode();
			}
			if (mopt.MatchFormat)
			{
				hashes[1] = GetCellFormatHash(cell);
			}
			return Hash.CRC32.GetHash(hashes);
		}

		private int GetCellFormatHash(Excel.Range cell)
		{
			if (cell == null)
			{
				return 0;
			}
			// There are eight slots: number format, six font properties and the interior colour
			// index. The font and interior slots advance even when a property is null, so each
			// property keeps its position and a null leaves a zero.
			int[] cellFormat = new int[8];
			int cellFormatCount = 0;
			if (cell.NumberFormat != null)
			{
				cellFormat[cellFormatCount] = cell.NumberFormat.GetHashCode();
				cellFormatCount++;
			}
			if (cell.Font != null)
			{
				Excel.Font font = cell.Font;
				if (font.Name != null)
				{
					cellFormat[cellFormatCount] = font.Name.GetHashCode();
				}
				cellFormatCount++;
				if (font.Size != null)
				{
					cellFormat[cellFormatCount] = font.Size.GetHashCode();
				}
				cellFormatCount++;
				if (font.Bold != null)
				{
					cellFormat[cellFormatCount] = font.Bold.GetHashCode();
				}
				cellFormatCount++;
				if (font.Underline != null)
				{
					cellFormat[cellFormatCount] = font.Underline.GetHashCode();
				}
				cellFormatCount++;
				if (font.Italic != null)
				{
					cellFormat[cellFormatCount] = font.Italic.GetHashCode();
				}
				cellFormatCount++;
				if (font.ColorIndex != null)
				{
					cellFormat[cellFormatCount] = font.ColorIndex.GetHashCode();
				}
				cellFormatCount++;
			}
			if (cell.Interior != null)
			{
				if (cell.Interior.ColorIndex != null)
				{
					cellFormat[cellFormatCount] = cell.Interior.ColorIndex.GetHashCode();
				}
				cellFormatCount++;
			}
			return Hash.CRC32.GetHash(cellFormat);
		}

		private Excel.Range GetRange(Excel.Workbook book, string sheetName, string address, Excel.XlReferenceStyle refStyle)
		{
			object missing = System.Reflection.Missing.Value;

			Excel.Application xlapp = InstData.ExcelApp;
			// The conversion goes through the Excel application so that get_Range always receives
			// an A1-style address.
			if (refStyle == Excel.XlReferenceStyle.xlR1C1)
			{
				address = (string)xlapp.ConvertFormula
					(address, Excel.XlReferenceStyle.xlR1C1, Excel.XlReferenceStyle.xlA1, missing, missing);
			}

			Excel.Worksheet sheet = (Excel.Worksheet)book.Worksheets[sheetName];
			return sheet.get_Range(address, missing);
		}
		#endregion

		#region AlEdge Class
		public class AlEdge
		{
			public int row;
			public int column;

			public AlEdge(int row, int column)
			{
				this.row = row;
				this.column = column;
			}
		}
		#endregion

		#region CellData Class
		/// <summary>
		/// Pairs a cell hash with the line it came from. Equality and hashing use only the hash, so
		/// cells with the same content on different lines compare equal.
		/// </summary>
		public class CellData
		{
			public int wdLine;
			public int hash;
			public CellData(int wdLine, int hash)
			{
				this.wdLine = wdLine;
				this.hash = hash;
			}
			public override int GetHashCode()
			{
				return hash;
			}
			public override bool Equals(object obj)
			{
				if (obj == null || GetType() != obj.GetType())
				{
					return false;
				}
				CellData cdObj = (CellData)obj;
				return cdObj.GetHashCode() == this.GetHashCode();
			}
		}
		#endregion

		#region Progress Tracking members
		/// <summary>
		/// Carries the progress of the line scan; cancelled is the only field a handler writes
		/// back.
		/// </summary>
		public class PreAlignEventArgs : EventArgs
		{
			private int _total;
			private int _current;
			public bool cancelled;

			public PreAlignEventArgs(int total, int current)
			{
				Total = total;
				Current = current;
				cancelled = false;
			}

			public int Total
			{
				get { return _total; }
				set { _total = value; }
			}
			public int Current
			{
				get { return _current; }
				set { _current = value; }
			}
		}

		public delegate void PreAlignEventHandler(object sender, PreAlignEventArgs e);

		public event PreAlignEventHandler LineProcessed;
		#endregion
	}
}
