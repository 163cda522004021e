using System.Windows.Forms;

namespace XlDiffLib.Reporting
{
  using Common;

  /// <summary>
  /// Report proxy to WebExcel control.
  /// </summary>
  public class ReportToWebExcel : IReportWindow
  {
    /// <summary>
    /// diff window with control for writing report to it.
    /// </summary>
    /// <value>The window.</value>
    private DiffWindow Window { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportToWebExcel"/> class.
    /// </summary>
    public ReportToWebExcel()
    {
      // The window is created up front so Write can fill its control before the report is
      // displayed.
      Window = new DiffWindow();
    }

    public void Write(ReportPosition pos, CellsPairInfo pairInfo)
    {
      Window.webExcel.WriteCellsPair(pos, pairInfo);
    }

    /// <summary>
    /// The report is finalized right after preparation, so all Write calls must happen before
    /// Prepare.
    /// </summary>
    public void Prepare(ExtraReportInfo reportInfo)
    {
      this.Window.webExcel.PrepareReportWindow(reportInfo);
      this.Window.FinalizeReport();
    }

    /// <summary>
    /// Standalone runs block in a modal dialog; inside the host the window is modeless so the host
    /// stays usable.
    /// </summary>
    public void Display()
    {
      if (InstData.StandAlone)
      {
        this.Window.ShowDialog();
        this.Window.Dispose();
      }
      else
        this.Window.Show();
    }
  }
}
