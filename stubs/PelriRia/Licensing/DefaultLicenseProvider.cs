// Stand-in for the maker's PelriRia.Licensing.DefaultLicenseProvider (the maker's library is not
// to be had): what the product tells the licence manager about itself.
using System;

namespace PelriRia.Licensing
{
    public class DefaultLicenseProvider
    {
        public DefaultLicenseProvider(string productName, string shortProductName, Guid productGuid,
            Guid serverProductGuid, string version, int trialPeriod, byte[] data, DateTime releaseDate,
            string homepage, string purchasePage)
        {
            ProductName = productName;
            ProductGuid = productGuid;
            TrialPeriod = trialPeriod;
            PurchasePage = purchasePage;
        }

        public string ProductName { get; private set; }
        public Guid ProductGuid { get; private set; }
        public int TrialPeriod { get; private set; }
        public string PurchasePage { get; private set; }
    }
}
