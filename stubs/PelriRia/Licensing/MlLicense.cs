// Stand-in for the maker's PelriRia.Licensing.MlLicense (the maker's library is not to be had):
// the licence found on this machine. The stand-in only ever knows trial licences.
using System;

namespace PelriRia.Licensing
{
    public class MlLicense
    {
        private LicenseType licenseType;
        private DateTime start;

        internal MlLicense(LicenseType licenseType, DateTime start)
        {
            this.licenseType = licenseType;
            this.start = start.Date;
        }

        public LicenseType LicenseType
        {
            get { return licenseType; }
        }

        /// <summary>Whole days since the trial started (negative when the start lies ahead).</summary>
        public int ActivityDays
        {
            get { return (int)(DateTime.Today - start).TotalDays; }
        }
    }
}
