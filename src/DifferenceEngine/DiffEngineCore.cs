using System;
using System.Collections;
using System.Collections.Generic;
using WinDiff;
using XlDiffLib.Processing;

namespace XlDiffLib.DifferenceEngine
{
    /// <summary>
    /// Length items of one status, from SourceIndex and DestIndex on. A side the status does not
    /// use keeps the index where the run stands on it.
    /// </summary>
    public class DiffResultSpan
    {
        public DiffResultSpanStatus Status;
        public int SourceIndex;
        public int DestIndex;
        public int Length;

        public DiffResultSpan(DiffResultSpanStatus Status, int SourceIndex, int DestIndex, int Length)
        {
            this.Status = Status;
            this.SourceIndex = SourceIndex;
            this.DestIndex = DestIndex;
            this.Length = Length;
        }
    }

    /// <summary>
    /// Longest-common-run diff: the longest run of equal items matches, then the parts before
    /// and after it are compared the same way.
    /// </summary>
    public class DiffEngine
    {
        private IComparable[] source;
        private IComparable[] dest;
        private DiffEngineLevel level;
        // Matched runs in order: {source index, dest index, length}.
        private List<int[]> matches;

        public void ProcessDiff(IDiffList source, IDiffList dest, DiffEngineLevel level)
        {
            this.source = ToArray(source);
            this.dest = ToArray(dest);
            this.level = level;
            matches = new List<int[]>();
            Match(0, this.source.Length, 0, this.dest.Length);
        }

        private static IComparable[] ToArray(IDiffList list)
        {
            IComparable[] items = new IComparable[list.Count()];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = list.GetByIndex(i);
            }
            return items;
        }

        /// <summary>
        /// Recurses on the part before the longest run and loops on the part after it.
        /// </summary>
        private void Match(int ss, int se, int ds, int de)
        {
            int bestS, bestD;
            int length = FindLongestRun(ss, se, ds, de, out bestS, out bestD);
            while (length > 0)
            {
                Match(ss, bestS, ds, bestD);
                matches.Add(new int[] { bestS, bestD, length });
                ss = bestS + length;
                ds = bestD + length;
                length = FindLongestRun(ss, se, ds, de, out bestS, out bestD);
            }
        }

        /// <summary>
        /// SlowPerfect tries every source start. Medium skips half of the longest run found at a
        /// start and FastImperfect all of it, so they may miss a longer run starting inside it.
        /// </summary>
        private int FindLongestRun(int ss, int se, int ds, int de, out int bestS, out int bestD)
        {
            bestS = -1;
            bestD = -1;
            int best = 0;
            int i = ss;
            while (se - i > best)
            {
                int runAtI = 0;
                for (int j = ds; de - j > runAtI; j++)
                {
                    int length = 0;
                    while (i + length < se && j + length < de && source[i + length].CompareTo(dest[j + length]) == 0)
                    {
                        length++;
                    }
                    if (length > runAtI)
                    {
                        runAtI = length;
                    }
                    if (length > best)
                    {
                        best = length;
                        bestS = i;
                        bestD = j;
                    }
                }
                switch (level)
                {
                    case DiffEngineLevel.FastImperfect:
                        i += Math.Max(1, runAtI);
                        break;
                    case DiffEngineLevel.Medium:
                        i += Math.Max(1, runAtI / 2);
                        break;
                    default:
                        i++;
                        break;
                }
            }
            return best;
        }

        public ArrayList DiffReport()
        {
            ArrayList report = new ArrayList();
            int s = 0, d = 0;
            foreach (int[] match in matches)
            {
                AddChanges(report, s, match[0], d, match[1]);
                report.Add(new DiffResultSpan(DiffResultSpanStatus.NoChange, match[0], match[1], match[2]));
                s = match[0] + match[2];
                d = match[1] + match[2];
            }
            AddChanges(report, s, source.Length, d, dest.Length);
            return report;
        }

        /// <summary>
        /// The unmatched items between two runs: as many as both sides have are replaced, the
        /// rest deleted or added.
        /// </summary>
        private static void AddChanges(ArrayList report, int s, int se, int d, int de)
        {
            int replaced = Math.Min(se - s, de - d);
            if (replaced > 0)
            {
                report.Add(new DiffResultSpan(DiffResultSpanStatus.Replace, s, d, replaced));
            }
            if (se - s > replaced)
            {
                report.Add(new DiffResultSpan(DiffResultSpanStatus.DeleteSource, s + replaced, d + replaced, se - s - replaced));
            }
            if (de - d > replaced)
            {
                report.Add(new DiffResultSpan(DiffResultSpanStatus.AddDestination, s + replaced, d + replaced, de - d - replaced));
            }
        }

        /// <summary>
        /// Writes every item of the report in order; a pair counts 2 toward the progress and a
        /// lone item 1.
        /// </summary>
        public static void ShowResults(IDiffList source, IDiffList dest, ArrayList report, XlAligner.WritePairDelegate WritePair)
        {
            int total = source.Count() + dest.Count();
            int progress = 0;
            foreach (DiffResultSpan span in report)
            {
                for (int k = 0; k < span.Length; k++)
                {
                    LineVal leftVal = null;
                    LineVal rightVal = null;
                    if (span.Status != DiffResultSpanStatus.AddDestination)
                    {
                        leftVal = (LineVal)source.GetByIndex(span.SourceIndex + k);
                        progress++;
                    }
                    if (span.Status != DiffResultSpanStatus.DeleteSource)
                    {
                        rightVal = (LineVal)dest.GetByIndex(span.DestIndex + k);
                        progress++;
                    }
                    if (!WritePair(leftVal, rightVal, span.Status, progress, total))
                    {
                        return;
                    }
                }
            }
        }
    }
}
