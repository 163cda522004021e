/*
 * A report window contract: prepare it with extra info, write cell pairs by position, then display
 * it.
 */
using XlDiffLib.Reporting.Common;

namespace XlDiffLib.Reporting
{
    internal interface IReportWindow
    {
        void Write(ReportPosition pos, CellsPairInfo pairInfo);
        void Prepare(ExtraReportInfo reportInfo);
        void Display();
    }
}
