/*
 * Declares the shared pieces of the difference engine: the list contract it compares, its
 * speed-versus-accuracy levels, and the status given to each reported span.
 */
using System;

namespace XlDiffLib.DifferenceEngine
{
    internal enum DiffStatus
    {
        Matched = 1,
        NoMatch = -1,
        Unknown = -2
    }
    

    public interface IDiffList
    {
        int     Count();
        IComparable     GetByIndex(int index);
    }

    // Choose different strategies of comparison
    public enum DiffEngineLevel
    {
        FastImperfect,
        Medium,
        SlowPerfect
    }

    // Difference report
    public enum DiffResultSpanStatus
    {
        NoChange,
        Replace,
        DeleteSource,
        AddDestination
    }
}
