namespace XlDiffLib.Licensing
{
	/// <summary>
	/// Provides the default homepage and purchase page addresses.
	/// </summary>
	internal class ProductInfoHelper
	{
		/// <summary>
		/// Both values forward to ProductInfo, so change them there.
		/// </summary>
		public static string Homepage { get { return ProductInfo.HomepagePelriRia; } }
		public static string PurchasePage { get { return ProductInfo.PurchasePagePelriRia; } }
	}
}
