/*
 * AlignItem wraps one number and bases its ordering, hashing and equality on that number alone.
 * ToString(refStyle) shows it as digits or as an A1 column name. AlignPair joins a left and a
 * right item, orders by left and then right, and hashes the pair through CRC32. AlignPairs holds a
 * list of pairs together with an int signature.
 */
using System;
using System.Collections.Generic;

using XlDiffLib.Hash;
using System.Xml.Serialization;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffTypes.TaskSettings
{    
    [Serializable()]
    public class AlignItem : IComparable
    {
        public int Number;

        public AlignItem() { }

        public AlignItem(int Number)
        {
            this.Number = Number;            
        }

        public override int GetHashCode()
        {
            return Number.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            AlignItem other = (AlignItem)obj;
            return Number.Equals(other.Number);
        }

        public override String ToString()
        {
            return Number.ToString();
        }

        /// <summary>
        /// Number 3 gives "3" under xlR1C1; every other style goes through A1ColumnName.GetName.
        /// </summary>
        public String ToString(Excel.XlReferenceStyle refStyle)
        {
            if (refStyle == Excel.XlReferenceStyle.xlR1C1)
                return Number.ToString();

            return XlDiffLib.Tools.A1ColumnName.GetName(Number);                
        }

        /// <summary>
        /// The argument must be an AlignItem. Any other type throws InvalidCastException, and null
        /// throws when its Number is read.
        /// </summary>
        public int CompareTo(object obj)
        {
            AlignItem other = (AlignItem)obj;                       
            return this.Number.CompareTo(other.Number);
        }
    }

    [Serializable()]
    public class AlignPair : IComparable
    {
        /// <summary>
        /// These public fields carry the data for XML serialization. The Left and Right properties
        /// are marked XmlIgnore so each item is written only once.
        /// </summary>
        public AlignItem left;
        public AlignItem right;

        [NonSerialized, XmlIgnore]
        private int cashedHash = -1;       

        [XmlIgnore]
        public AlignItem Left
        {
            get { return left; }
            set { left = value; cashedHash = -1; }
        }      

        [XmlIgnore]
        public AlignItem Right
        {
            get { return right; }
            set { right = value; cashedHash = -1; }
        }        

        public AlignPair()
        {
        }

        public AlignPair(AlignItem Left, AlignItem Right)
        {
            this.Left = Left;
            this.Right = Right;
        }

        public AlignPair(int leftNumber, int rightNumber)
        {
            this.Left = new AlignItem(leftNumber);
            this.Right = new AlignItem(rightNumber);
        }

        /// <summary>
        /// Returns cashedHash when it holds anything other than -1. Otherwise it hashes the two
        /// item hashes with CRC32, so Left and Right must not be null.
        /// </summary>
        public override int GetHashCode()
        {          
            if (cashedHash != -1)
                return cashedHash;        
            
            int [] hashCodes = new int[2];     
            hashCodes[0] = Left.GetHashCode();
            hashCodes[1] = Right.GetHashCode();

            return CRC32.GetHash(hashCodes);
        }

        /// <summary>
        /// The type check runs first so the cast inside CompareTo cannot fail. Pairs are equal only
        /// when both sides are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return this.CompareTo(obj) == 0;
        }

        public override String ToString()
        {
            return "Left: " + Left.ToString() + "; Right: " + Right.ToString() + ";";
        }

        /// <summary>
        /// Orders by Left, then by Right on a tie. So (2, 5) sorts before (2, 7) because 5 &lt; 7,
        /// and (3, 1) sorts after (2, 9) because 3 &gt; 2.
        /// </summary>
        public int CompareTo(Object obj)
        {
            AlignPair other = (AlignPair)obj;
            if (this.Left.CompareTo(other.Left) == 0)
            {
                return Right.CompareTo(other.Right);
            }
            return Left.CompareTo(other.Left);        
        }        
    }

    [Serializable()]
    public class AlignPairs
    {
        public int AlignPairsSignature;
        public List<AlignPair> PairsList = new List<AlignPair>();
    }
}
