/*
 * Reports two line lists paired strictly by position, with no alignment, through the supplied
 * callback. All of the work runs in the constructor. Where both lists have a line at the same
 * position, the pair is marked unchanged or replaced by comparing hashes. Surplus lines on the
 * longer side are reported alone as deletions or additions. The walk stops early as soon as the
 * callback returns false.
 */
namespace XlDiffLib.DiffAlgoritms
{
    using System.Collections.Generic;
    using XlDiffLib.DifferenceEngine;
    using XlDiffLib.Processing;

    internal class NonAlignEngine
    {
        public NonAlignEngine(LinkedList<WinDiff.LineVal> leftWDLines, LinkedList<WinDiff.LineVal> rightWDLines, XlAligner.WritePairDelegate WritePair)
        {
            LinkedListNode<WinDiff.LineVal> xln = leftWDLines.First;
            LinkedListNode<WinDiff.LineVal> yln = rightWDLines.First;

            bool bContinue = true;

            // The total counts both sides, so the running number reaches it exactly at the end: a
            // pair adds two and a lone line adds one. For example, 3 left and 5 right lines report
            // 2, 4, 6, 7 and 8 of 8.
            int TotalCount = leftWDLines.Count + rightWDLines.Count;
            int CurrentNo = 0;

            while ((xln != null || yln != null) && bContinue != false)
            {
                #region iceberg&span

                if (xln != null && yln != null)
                {
                    DiffResultSpanStatus row_status = DiffResultSpanStatus.NoChange;

                    // Only the hashes are compared, so two lines with equal hashes are reported as
                    // unchanged.
                    if (xln.Value.Hash != yln.Value.Hash)
                    {
                        row_status = DiffResultSpanStatus.Replace;
                    }

                    CurrentNo = CurrentNo + 2;
                    bContinue = WritePair(xln.Value, yln.Value, row_status, CurrentNo, TotalCount);
                }
                else if (xln != null)
                {
                    // The right list is exhausted here, so each remaining left line is sent with a
                    // null partner.
                    CurrentNo = CurrentNo + 1;
                    bContinue = WritePair(xln.Value, null, DiffResultSpanStatus.DeleteSource, CurrentNo, TotalCount);
                }
                else
                {
                    CurrentNo = CurrentNo + 1;
                    bContinue = WritePair(null, yln.Value, DiffResultSpanStatus.AddDestination, CurrentNo, TotalCount);
                }
                #endregion

                // Each side advances on its own, so the exhausted side stays null while the longer
                // one is drained.
                if (xln != null)
                {
                    xln = xln.Next;
                }
                if (yln != null)
                {
                    yln = yln.Next;
                }
            }
        }
    }
}
