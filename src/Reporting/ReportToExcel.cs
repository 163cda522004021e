namespace XlDiffLib.Reporting
{
  using System.Windows.Forms;
  using Microsoft.Office.Interop.Owc11;
  using Common;

  /// <summary>
  /// Report proxy to Excel control.
  /// </summary>
  public class ReportToExcel : IReportWindow
  {
    /// <summary>
    /// diff window with control for writing report to it.
    /// </summary>
    /// <value>The window.</value>
    private WebExcel64 Window { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportToExcel"/> class.
    /// </summary>
    public ReportToExcel()
    {
      // Unlike ReportToWebExcel, Prepare does not finalize here; ShowReport alone shows the
      // result.
      this.Window = new WebExcel64();
    }

    public void Write(ReportPosition pos, CellsPairInfo pairInfo)
    {
      this.Window.WriteCellsPair(pos, pairInfo);
    }

    public void Prepare(ExtraReportInfo reportInfo)
    {
      this.Window.PrepareReportWindow(reportInfo);
    }

    public void Display()
    {
      this.Window.ShowReport();
    }
  }
}
