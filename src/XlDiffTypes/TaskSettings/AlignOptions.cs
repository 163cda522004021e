using System;
using System.Xml.Serialization;

namespace XlDiffTypes.TaskSettings
{
    /// <summary>
    /// The parameterless constructor leaves Target as Rows, Method as WinDiff and both flags false.
    /// The four-argument constructor overwrites all four.
    /// </summary>
    [Serializable()]
    public class AlignOptions
    {
        /// <summary>
        /// Aligning Method
        /// </summary>
        public enum AlignMethod
        {
            /// <summary>
            /// An unset Method takes this first member, so reordering changes that default and
            /// every member's numeric value.
            /// </summary>
            WinDiff,
            Fast,
            Medium,
            Slow
        };

        /// <summary>
        /// The element that should be aligned
        /// </summary>
        public enum AlignTarget
        {
            /// <summary>
            /// No align requested
            /// </summary>
            None,
            /// <summary>
            /// Align selection at the level of rows
            /// </summary>
            Rows,
            /// <summary>
            /// Align selection at the level of columns
            /// </summary>
            Columns
        };

        /// <summary>
        /// The type of the aligning
        /// </summary>
        public AlignMethod Method;
        /// <summary>
        /// The Target of the align
        /// None = No align
        /// Rows = Lines align
        /// Columns = Columns align
        /// </summary>
        public AlignTarget Target = AlignTarget.Rows;
        /// <summary>
        /// Align cells in WD lines
        /// </summary>
        public bool AlignCellsInWDLines = false;
        /// <summary>
        /// Skip identical WD lines
        /// </summary>
        public bool SkipIdenticalWDLines = false;
        /// <summary>
        /// Constructor
        /// </summary>
        public AlignOptions()
        {
        }
        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="Target">See Target</param>
        /// <param name="Method">See Method</param>
        /// <param name="AlignCellsInWDLines">See AlignCellsInWDLines</param>
        /// <param name="SkipIdenticalWDLines">See SkipIdenticalWDLines</param>
        public AlignOptions(AlignTarget Target,
                            AlignMethod Method, 
                            bool AlignCellsInWDLines,
                            bool SkipIdenticalWDLines)
        {
            // Parameters share the field names, so "this." is needed. Without it, each parameter
            // would be assigned to itself.
            this.Target = Target;
            this.Method = Method;
            this.AlignCellsInWDLines = AlignCellsInWDLines;
            this.SkipIdenticalWDLines = SkipIdenticalWDLines;
        }
    }
}
