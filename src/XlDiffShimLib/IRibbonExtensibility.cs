namespace XlDiffShimLib
{
  /// <summary>
  /// Implemented by an add-in that supplies ribbon markup; the host asks for it once, when it loads the add-in.
  /// </summary>
  public interface IRibbonExtensibility
  {
    string GetCustomUI(string RibbonID);
  }
}
