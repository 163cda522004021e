/*
 * Holds the options for matching cells: formula or value, case, comment and format, plus whether
 * to collect difference information. It is marked serializable, and its public fields carry the
 * state.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace XlDiffLib.TaskSettings
{
    [Serializable()]
    public class MatchOptions
    {
        public enum MatchCellContent
        {
            Formula,
            Value
        };

        public MatchCellContent MatchContent;
        public bool MatchCase;
        public bool MatchComment;
        public bool MatchFormat;

        public bool CollectDiffInfo;

        /// <summary>
        /// Leaves every option at its default: Formula, with all flags false.
        /// </summary>
        public MatchOptions()
        {
        }

        /// <summary>
        /// Copies each argument into the field of the same name.
        /// </summary>
        public MatchOptions(MatchCellContent MatchContent, bool MatchCase, bool MatchComment, bool MatchFormat, bool CollectDiffInfo)
        {
            this.MatchContent = MatchContent;
            this.MatchCase = MatchCase;
            this.MatchComment = MatchComment;
            this.MatchFormat = MatchFormat;

            this.CollectDiffInfo = CollectDiffInfo;
        }
    }
}
