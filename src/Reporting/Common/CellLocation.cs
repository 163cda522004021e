using System;

namespace XlDiffLib.Reporting.Common
{
    /// <summary>
    /// A cell by row and column, counted from 1. Equal locations are equal keys.
    /// </summary>
    public class CellLocation
    {
        public int row;
        public int column;

        public CellLocation()
        {
        }

        public CellLocation(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        public CellLocation(ReportPosition pos)
            : this(pos.row, pos.column)
        {
        }

        public CellLocation(CellLocation location)
            : this(location.row, location.column)
        {
        }

        public override bool Equals(object obj)
        {
            CellLocation other = obj as CellLocation;
            return other != null && other.row == row && other.column == column;
        }

        public override int GetHashCode()
        {
            return (row << 16) ^ column;
        }

        /// <summary>
        /// Row by row, each from left to right.
        /// </summary>
        public virtual int CompareToEx(CellLocation other)
        {
            if (row != other.row)
                return row.CompareTo(other.row);
            return column.CompareTo(other.column);
        }
    }

    /// <summary>
    /// A location ordered row by row.
    /// </summary>
    public class CellInRow : CellLocation, IComparable
    {
        public CellInRow(ReportPosition pos) : base(pos) { }

        public CellInRow(CellLocation location) : base(location) { }

        public int CompareTo(object obj)
        {
            return CompareToEx((CellLocation)obj);
        }
    }

    /// <summary>
    /// A location ordered column by column, each from top to bottom.
    /// </summary>
    public class CellInColumn : CellLocation, IComparable
    {
        public CellInColumn(ReportPosition pos) : base(pos) { }

        public CellInColumn(CellLocation location) : base(location) { }

        public override int CompareToEx(CellLocation other)
        {
            if (column != other.column)
                return column.CompareTo(other.column);
            return row.CompareTo(other.row);
        }

        public int CompareTo(object obj)
        {
            return CompareToEx((CellLocation)obj);
        }
    }
}
