/*
 * A serializable record for one range to compare: workbook, sheet, range text, header settings and
 * the reference style the range text uses.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffTypes.TaskSettings
{
	[Serializable]
	public class DiffRange
	{
		private string _Workbook;
		private string _Sheet;
		private string _Range;
		/// <summary>
		/// Defaults to no header; the four-argument constructor leaves both header fields at their
		/// defaults.
		/// </summary>
		private bool _RangeHashHeader = false;
		private string _RangeHeader;
		/// <summary>
		/// Defaults to A1 notation unless a constructor or setter changes it.
		/// </summary>
		private Excel.XlReferenceStyle _RangeRefStyle = Excel.XlReferenceStyle.xlA1;

		public DiffRange()
		{

		}

		/// <summary>
		/// Assigns through the public properties, which store each value as given, including null.
		/// </summary>
		public DiffRange(string Workbook, string Sheet, string Range, Excel.XlReferenceStyle RangeRefStyle)
		{
			this.Workbook = Workbook;
			this.Sheet = Sheet;
			this.Range = Range;
			this.RangeRefStyle = RangeRefStyle;
		}

		public string Workbook
		{
			get
			{
				return this._Workbook;
			}
			set
			{
				this._Workbook = value;
			}
		}

		public string Sheet
		{
			get
			{
				return this._Sheet;
			}
			set
			{
				this._Sheet = value;
			}
		}

		public string Range
		{
			get
			{
				return this._Range;
			}
			set
			{
				this._Range = value;
			}
		}

		public bool RangeHashHeader
		{
			get
			{
				return this._RangeHashHeader;
			}
			set
			{

				this._RangeHashHeader = value;
			}
		}

		public string RangeHeader
		{
			get
			{
				return this._RangeHeader;
			}
			set
			{
				this._RangeHeader = value;
			}
		}

		public Excel.XlReferenceStyle RangeRefStyle
		{
			get
			{
				return this._RangeRefStyle;
			}
			set
			{
				this._RangeRefStyle = value;
			}
		}

	}
}
