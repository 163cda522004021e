/*
 * Aligns two sequences of line values and passes each left/right pair, with its span status and
 * progress, to a callback from the caller. The constructor only stores its inputs, and Run picks
 * the path. With no alignment target, the lists go to NonAlignEngine; the WinDiff method uses the
 * WinDiff comparer; the other methods use DiffEngine at a matching level, whose report is replayed
 * through ShowResults.
 */
using System;
using System.Collections.Generic;
using XlDiffLib.DifferenceEngine;
using System.Collections;
using WinDiff;
using XlDiffLib.DiffAlgoritms;

namespace XlDiffLib.Processing
{
    public class XlAligner
    {
        LinkedList<LineVal> leftWDLines;
        LinkedList<LineVal> rightWDLines;
        XlDiffTypes.TaskSettings.AlignOptions.AlignMethod alignMethod;
        XlDiffTypes.TaskSettings.AlignOptions.AlignTarget alignTarget;
        /// <summary>
        /// Called with one aligned pair at a time, plus the current progress and its total. Run
        /// itself never reads the returned Boolean; only the engines it calls receive it.
        /// </summary>
        public delegate Boolean WritePairDelegate(LineVal leftVal, LineVal rightVal, DiffResultSpanStatus spanStatus, int progress, int progressTotal);
        WritePairDelegate WritePair;

        public XlAligner(LinkedList<LineVal> leftWDLines,
                         LinkedList<LineVal> rightWDLines,
                         XlDiffTypes.TaskSettings.AlignOptions.AlignMethod alignMethod,
                         XlDiffTypes.TaskSettings.AlignOptions.AlignTarget alignTarget,
                         WritePairDelegate WritePair)
        {
            this.leftWDLines = leftWDLines;
            this.rightWDLines = rightWDLines;
            this.alignMethod = alignMethod;
            this.alignTarget = alignTarget;
            this.WritePair = WritePair;
        }

        public void Run()
        {
            if (alignTarget == XlDiffTypes.TaskSettings.AlignOptions.AlignTarget.None)
            {
                // Only the constructor is called and the instance is not kept; alignMethod plays
                // no part on this path.
                new NonAlignEngine(leftWDLines, rightWDLines, WritePair);
                return;
            }

            // AlignMethod.WinDiff uses the separate WinDiff comparer, while AlignMethod.Fast
            // maps to DiffEngineLevel.FastImperfect below.
            if (alignMethod == XlDiffTypes.TaskSettings.AlignOptions.AlignMethod.WinDiff)
            {
                WinDiff.WinDiff diff = new WinDiff.WinDiff();
                diff.Compare(leftWDLines, rightWDLines, WritePair);
            }
            else
            {
                // Medium is the fallback, so any method value the switch does not list compares at
                // DiffEngineLevel.Medium.
                DiffEngineLevel diffLevel = DiffEngineLevel.Medium;
                switch (alignMethod)
                {
                    case XlDiffTypes.TaskSettings.AlignOptions.AlignMethod.Fast:
                        diffLevel = DiffEngineLevel.FastImperfect;
                        break;
                    case XlDiffTypes.TaskSettings.AlignOptions.AlignMethod.Medium:
                        diffLevel = DiffEngineLevel.Medium;
                        break;
                    case XlDiffTypes.TaskSettings.AlignOptions.AlignMethod.Slow:
                        diffLevel = DiffEngineLevel.SlowPerfect;
                        break;
                }

                DiffEngine engine = new DiffEngine();
                // Both line lists are wrapped as IDiffList for DiffEngine. ShowResults then gets
                // these same wrappers along with the report, so it can emit pairs through
                // WritePair.
                IDiffList leftlist = new WDLinesDiffList(leftWDLines);
                IDiffList rightlist = new WDLinesDiffList(rightWDLines);
                engine.ProcessDiff(leftlist, rightlist, diffLevel);
                ArrayList report = engine.DiffReport();
                DiffEngine.ShowResults(leftlist, rightlist, report, WritePair);
            }
        }
    }
}
