using XlDiffLib.TaskSettings;

namespace XlDiffLib.Reporting.Common
{
    /// <summary>
    /// What the report needs besides the cells: the pane captions and the task options.
    /// </summary>
    public class ExtraReportInfo
    {
        public PaneInfo leftPaneInfo = new PaneInfo();
        public PaneInfo rightPaneInfo = new PaneInfo();
        public TaskOptions taskOptions;

        public class PaneInfo
        {
            /// <summary>
            /// True for the pane of the left range.
            /// </summary>
            public bool left;
            public string caption;
        }
    }
}
