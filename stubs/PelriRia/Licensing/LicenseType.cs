// Stand-in for the maker's PelriRia.Licensing.LicenseType (the maker's library is not to be had).
namespace PelriRia.Licensing
{
    public enum LicenseType
    {
        TRIAL,
        Licensed,
        commercial
    }
}
