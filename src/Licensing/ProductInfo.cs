namespace XlDiffLib.Licensing
{
	/// <summary>
	/// The product's web addresses. The first commit does not hold the real ones, so these are
	/// placeholders.
	/// </summary>
	internal class ProductInfo
	{
		public const string HomepagePelriRia = "http://www.example.com/compare-spreadsheets/";
		public const string PurchasePagePelriRia = "http://www.example.com/compare-spreadsheets/buy/";
	}
}
