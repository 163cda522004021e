/*
 * Exposes a linked list of LineVal lines as an IDiffList, copying them once into an array so
 * GetByIndex is an array lookup rather than a walk along the list.
 */
using System;
using System.Collections.Generic;
using WinDiff;
using XlDiffLib.DifferenceEngine;

namespace XlDiffLib.DiffAlgoritms
{
  class WDLinesDiffList : IDiffList
  {
    private LinkedList<LineVal> wdLines;
    private LineVal[] wdLinesArray;

    public WDLinesDiffList(LinkedList<LineVal> wdLines)
    {
      this.wdLines = wdLines;
      wdLinesArray = new LineVal[wdLines.Count];
      wdLines.CopyTo(wdLinesArray, 0);
    }
    #region IDiffList Members

    public int Count()
    {
      return wdLines.Count;
    }

    public IComparable GetByIndex(int index)
    {
      return wdLinesArray[index];
    }

    #endregion
  }
}
