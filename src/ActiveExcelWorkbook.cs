/*
 * Wraps an Excel interop workbook reference so that it is released deterministically. ForceOpen
 * decides whether disposal also closes the workbook without saving; ActivateSheet and Deactivate
 * show or hide the workbook's windows only when it is set. Releasing clears the reference and then
 * forces a garbage collection so the COM object can be let go.
 */
using System;
using System.Diagnostics;
using PelriRia.Tools;
using Excel = Microsoft.Office.Interop.Excel;


namespace XlDiffLib
{
  public class ActiveExcelWorkbook : IDisposable
  {
    public Excel.Workbook Book;
    public bool ForceOpen = false;

    private bool disposed = false;

   
  public void Dispose()
    {
      // Cleanup
      Dispose(true);

      // Get this object off the Finalization queue.
      GC.SuppressFinalize(this);
    }

    // This Dispose method is RE-ENTRANT.
    protected void Dispose(bool disposing)
    {
      // A finalizer call passes false and so skips ReleaseWorkbook, but it still marks the object
      // disposed. Repeat calls release nothing twice.
      if (!this.disposed && disposing)
      {
	ReleaseWorkbook();
      }
      this.disposed = true;
    }

    ~ActiveExcelWorkbook()
    {
      // Called by finalizer...meaning disposing should be false.
      Dispose(false);
    }

    protected void ReleaseWorkbook()
    {
      try
      {
        if (Book != null) 
        {
          if (ForceOpen)
          {
            Book.Close(false, Type.Missing, Type.Missing);
          }
         Book = null;
          // Collecting after clearing Book and then waiting for finalizers gives the dropped COM
          // reference a chance to be freed at once.
          GC.Collect();
          GC.WaitForPendingFinalizers();
        }
      }
      catch (Exception exc)
      {
          Trace.TraceError(exc.Message);
      }
      // Reset even when closing threw, so a later release will not try to close again.
      ForceOpen = false;
    }

    public void ActivateSheet(string SheetName)
    {
      if (ForceOpen)
      {
        foreach(Excel.Window win in Book.Windows)
        {
          win.Visible = true;
        }
      }
      Excel.Worksheet sheet = (Excel.Worksheet)Book.Worksheets[SheetName];
      InvokeMemberHelper.InvokeMethodInternational(sheet, "Activate", null);
    }

    public void Deactivate()
    {
      if (ForceOpen)
      {
        foreach(Excel.Window win in Book.Windows)
        {
          win.Visible = false;
        }
      }
    }

  }
}
