using System;

namespace WinDiff
{
    /// <summary>
    /// One line (or cell, or character) to align: its number on its side and the data it is
    /// compared by. Two lines are equal when their data are equal.
    /// </summary>
    public class LineVal : IComparable
    {
        private int lineNr;
        private object data;
        private int hash;

        public LineVal(int lineNr, object data)
        {
            this.lineNr = lineNr;
            this.data = data;
            hash = data == null ? 0 : data.GetHashCode();
        }

        public int LineNr
        {
            get { return lineNr; }
        }

        public object Data
        {
            get { return data; }
        }

        public int Hash
        {
            get { return hash; }
        }

        public override int GetHashCode()
        {
            return hash;
        }

        public override bool Equals(object obj)
        {
            LineVal other = obj as LineVal;
            return other != null && hash == other.hash && object.Equals(data, other.data);
        }

        public int CompareTo(object obj)
        {
            LineVal other = (LineVal)obj;
            if (Equals(other))
            {
                return 0;
            }
            return hash < other.hash ? -1 : 1;
        }
    }
}
