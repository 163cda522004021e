// Stand-in for the maker's PelriRia.Licensing.MlLicenseManager (the maker's library is not to be
// had): finds the licence of the product on this machine.
using System;
using System.Globalization;
using Microsoft.Win32;

namespace PelriRia.Licensing
{
    /// <summary>
    /// The only licence there can be is a trial: its start date is kept under
    /// HKEY_CURRENT_USER\Software\PelriRia Ltd\Licensing in a value named after the product GUID
    /// ({...}, upper case), as yyyy-MM-dd. No value means no licence; a value that is not such a
    /// date counts as a trial that is long over.
    /// </summary>
    public static class MlLicenseManager
    {
        public const string KeyPath = @"Software\PelriRia Ltd\Licensing";
        private const string DateFormat = "yyyy-MM-dd";
        private static DefaultLicenseProvider provider;

        public static void Init(DefaultLicenseProvider licenseProvider)
        {
            provider = licenseProvider;
        }

        internal static DefaultLicenseProvider Provider
        {
            get { return provider; }
        }

        public static int TrialPeriod
        {
            get { return provider == null ? 0 : provider.TrialPeriod; }
        }

        public static MlLicense LoadLicense()
        {
            if (provider == null)
                return null;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                object value = key == null ? null : key.GetValue(ValueName);
                if (value == null)
                    return null;
                DateTime start;
                if (!DateTime.TryParseExact(value.ToString(), DateFormat, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out start))
                    start = DateTime.MinValue;
                return new MlLicense(LicenseType.TRIAL, start);
            }
        }

        /// <summary>Starts the trial today; the start wizard is its only caller.</summary>
        internal static void StartTrial()
        {
            if (provider == null)
                throw new InvalidOperationException("MlLicenseManager.Init was not called.");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(ValueName, DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture));
            }
        }

        private static string ValueName
        {
            get { return provider.ProductGuid.ToString("B").ToUpperInvariant(); }
        }
    }
}
