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
            ShortProductName = shortProductName;
            ProductGuid = productGuid;
            ServerProductGuid = serverProductGuid;
            Version = version;
            TrialPeriod = trialPeriod;
            Data = data;
            ReleaseDate = releaseDate;
            Homepage = homepage;
            PurchasePage = purchasePage;
        }

        public string ProductName { get; private set; }
        public string ShortProductName { get; private set; }
        public Guid ProductGuid { get; private set; }
        public Guid ServerProductGuid { get; private set; }
        public string Version { get; private set; }
        public int TrialPeriod { get; private set; }
        public byte[] Data { get; private set; }
        public DateTime ReleaseDate { get; private set; }
        public string Homepage { get; private set; }
        public string PurchasePage { get; private set; }
    }
}
