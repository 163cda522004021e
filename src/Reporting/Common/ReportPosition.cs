using XlDiffLib.TaskSettings;
using AlignOptions = XlDiffTypes.TaskSettings.AlignOptions;

namespace XlDiffLib.Reporting.Common
{
    /// <summary>
    /// The report cell the next pair is written to. A compared line is a report row, or a report
    /// column when columns are aligned.
    /// </summary>
    public class ReportPosition
    {
        public int row = 1;
        public int column = 1;

        private bool byColumns;

        public ReportPosition(TaskOptions taskOptions)
        {
            byColumns = taskOptions.AlOptions.Target == AlignOptions.AlignTarget.Columns;
        }

        /// <summary>
        /// To the next cell of the current line.
        /// </summary>
        public void StepIt()
        {
            if (byColumns)
                row++;
            else
                column++;
        }

        /// <summary>
        /// To the first cell of the next line.
        /// </summary>
        public void NewWDLine()
        {
            if (byColumns)
            {
                column++;
                row = 1;
            }
            else
            {
                row++;
                column = 1;
            }
        }
    }
}
