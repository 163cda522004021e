namespace XlDiffShimLib
{
  /// <summary>
  /// Handed to the markup's onLoad callback; Invalidate makes the host query every get* callback again.
  /// </summary>
  public interface IRibbonUI
  {
    void Invalidate();
  }
}
