using XlDiffLib.DifferenceEngine;
using XlDiffLib.TaskSettings;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffLib.Reporting.Common
{
    /// <summary>
    /// One side of a written pair: the source cell and its place on the sheet, both null when
    /// the cell exists on the other side only.
    /// </summary>
    public class CellInfo
    {
        public Excel.Range cell;
        public CellLocation sourceLocation;

        public CellInfo(Excel.Range cell, CellLocation sourceLocation)
        {
            this.cell = cell;
            this.sourceLocation = sourceLocation;
        }
    }

    /// <summary>
    /// What the report writes at one position: both cells and how they differ.
    /// </summary>
    public class CellsPairInfo
    {
        public TaskOptions taskOptions;
        public DiffResultSpanStatus spanStatus;
        public CellInfo leftCellInfo;
        public CellInfo rightCellInfo;

        public CellsPairInfo(TaskOptions taskOptions, DiffResultSpanStatus spanStatus,
            Excel.Range leftCell, CellLocation leftSource, Excel.Range rightCell, CellLocation rightSource)
        {
            this.taskOptions = taskOptions;
            this.spanStatus = spanStatus;
            leftCellInfo = new CellInfo(leftCell, leftSource);
            rightCellInfo = new CellInfo(rightCell, rightSource);
        }
    }

    /// <summary>
    /// Where a report cell came from on its source sheet.
    /// </summary>
    public class ExternCellInfo
    {
        public CellLocation sourceLocation;

        public ExternCellInfo(CellLocation sourceLocation)
        {
            this.sourceLocation = sourceLocation;
        }
    }
}
