namespace XlDiffShimLib
{
  /// <summary>
  /// The ribbon control a callback is made for: its id and tag attributes from the markup.
  /// </summary>
  public interface IRibbonControl
  {
    string Id { get; }
    string Tag { get; }
  }
}
