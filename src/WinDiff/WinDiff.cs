using System;
using System.Collections.Generic;
using XlDiffLib.DifferenceEngine;
using XlDiffLib.Processing;

namespace WinDiff
{
    /// <summary>
    /// Aligns two lists the windiff way: lines that occur once on each side anchor the match and
    /// matches grow up and down from the anchors; each section left between matches is aligned
    /// again on the lines unique inside it. What stays unmatched is reported as replaced where
    /// both sides have lines, else as deleted or added.
    /// </summary>
    public class WinDiff
    {
        private LineVal[] left;
        private LineVal[] right;
        // Index of the matching line on the other side, -1 while unmatched.
        private int[] leftMatch;
        private int[] rightMatch;

        public void Compare(LinkedList<LineVal> left, LinkedList<LineVal> right, XlAligner.WritePairDelegate WritePair)
        {
            this.left = new LineVal[left.Count];
            left.CopyTo(this.left, 0);
            this.right = new LineVal[right.Count];
            right.CopyTo(this.right, 0);
            leftMatch = NewMatches(this.left.Length);
            rightMatch = NewMatches(this.right.Length);

            MatchSection(0, this.left.Length, 0, this.right.Length);
            WriteResult(WritePair);
        }

        private static int[] NewMatches(int count)
        {
            int[] matches = new int[count];
            for (int i = 0; i < count; i++)
            {
                matches[i] = -1;
            }
            return matches;
        }

        /// <summary>
        /// Matches left[ls..le) with right[rs..re), then each gap between the matches found.
        /// </summary>
        private void MatchSection(int ls, int le, int rs, int re)
        {
            if (ls >= le || rs >= re)
            {
                return;
            }

            // Equal lines at the top and the bottom of the section match as they stand.
            int linked = Grow(ls, rs, 1, ls, le, rs, re);
            linked += Grow(le - 1, re - 1, -1, ls, le, rs, re);

            // Lines occurring once on each side: {left count, right count, left index, right index}.
            Dictionary<LineVal, int[]> counts = new Dictionary<LineVal, int[]>();
            for (int i = ls; i < le; i++)
            {
                if (leftMatch[i] < 0)
                {
                    Count(counts, left[i], 0, i);
                }
            }
            for (int j = rs; j < re; j++)
            {
                if (rightMatch[j] < 0)
                {
                    Count(counts, right[j], 1, j);
                }
            }
            List<int> anchorLeft = new List<int>();
            List<int> anchorRight = new List<int>();
            for (int i = ls; i < le; i++)
            {
                int[] count;
                if (leftMatch[i] < 0 && counts.TryGetValue(left[i], out count) && count[0] == 1 && count[1] == 1)
                {
                    anchorLeft.Add(i);
                    anchorRight.Add(count[3]);
                }
            }

            // Anchors that cross others (moved lines) are dropped: the longest run of anchors in
            // order on both sides is kept.
            int[] tails = new int[anchorLeft.Count];
            int[] previous = new int[anchorLeft.Count];
            int length = 0;
            for (int k = 0; k < anchorLeft.Count; k++)
            {
                int lo = 0, hi = length;
                while (lo < hi)
                {
                    int mid = (lo + hi) / 2;
                    if (anchorRight[tails[mid]] < anchorRight[k])
                    {
                        lo = mid + 1;
                    }
                    else
                    {
                        hi = mid;
                    }
                }
                previous[k] = lo > 0 ? tails[lo - 1] : -1;
                tails[lo] = k;
                if (lo == length)
                {
                    length++;
                }
            }
            List<int> anchors = new List<int>();
            for (int k = length > 0 ? tails[length - 1] : -1; k >= 0; k = previous[k])
            {
                Link(anchorLeft[k], anchorRight[k]);
                anchors.Add(k);
            }
            linked += anchors.Count;
            foreach (int k in anchors)
            {
                linked += Grow(anchorLeft[k] + 1, anchorRight[k] + 1, 1, ls, le, rs, re);
                linked += Grow(anchorLeft[k] - 1, anchorRight[k] - 1, -1, ls, le, rs, re);
            }

            if (linked == 0)
            {
                return;
            }
            int l = ls, r = rs;
            while (l < le || r < re)
            {
                int l0 = l, r0 = r;
                while (l < le && leftMatch[l] < 0)
                {
                    l++;
                }
                while (r < re && rightMatch[r] < 0)
                {
                    r++;
                }
                MatchSection(l0, l, r0, r);
                while (l < le && r < re && leftMatch[l] == r)
                {
                    l++;
                    r++;
                }
            }
        }

        private static void Count(Dictionary<LineVal, int[]> counts, LineVal line, int side, int index)
        {
            int[] count;
            if (!counts.TryGetValue(line, out count))
            {
                count = new int[4];
                counts.Add(line, count);
            }
            count[side]++;
            count[side + 2] = index;
        }

        /// <summary>
        /// Links equal unmatched lines from (i, j) on, one step at a time, inside the section.
        /// </summary>
        private int Grow(int i, int j, int step, int ls, int le, int rs, int re)
        {
            int linked = 0;
            while (i >= ls && i < le && j >= rs && j < re &&
                leftMatch[i] < 0 && rightMatch[j] < 0 && left[i].CompareTo(right[j]) == 0)
            {
                Link(i, j);
                linked++;
                i += step;
                j += step;
            }
            return linked;
        }

        private void Link(int i, int j)
        {
            leftMatch[i] = j;
            rightMatch[j] = i;
        }

        /// <summary>
        /// Writes every line in order; a pair counts 2 toward the progress and a lone line 1.
        /// </summary>
        private void WriteResult(XlAligner.WritePairDelegate WritePair)
        {
            int total = left.Length + right.Length;
            int progress = 0;
            int i = 0, j = 0;
            while (i < left.Length || j < right.Length)
            {
                DiffResultSpanStatus status;
                bool leftFree = i < left.Length && leftMatch[i] < 0;
                bool rightFree = j < right.Length && rightMatch[j] < 0;
                if (!leftFree && !rightFree)
                {
                    status = DiffResultSpanStatus.NoChange;
                }
                else if (leftFree && rightFree)
                {
                    status = DiffResultSpanStatus.Replace;
                }
                else if (leftFree)
                {
                    status = DiffResultSpanStatus.DeleteSource;
                }
                else
                {
                    status = DiffResultSpanStatus.AddDestination;
                }

                LineVal leftVal = null;
                LineVal rightVal = null;
                if (status != DiffResultSpanStatus.AddDestination)
                {
                    leftVal = left[i++];
                    progress++;
                }
                if (status != DiffResultSpanStatus.DeleteSource)
                {
                    rightVal = right[j++];
                    progress++;
                }
                if (!WritePair(leftVal, rightVal, status, progress, total))
                {
                    return;
                }
            }
        }
    }
}
