/*
 * Sets up the license manager with product details read from the calling assembly's file, then
 * loads a license and decides whether the program may run. A missing license brings up a start
 * wizard. An out-of-range trial brings up an end-of-trial wizard, after which a license that is
 * still a trial counts as none. The result is true only when a license object remains.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using PelriRia.Licensing;
using System.Reflection;
using PelriRia.TabWizard;

namespace XlDiffLib.Licensing
{
    public class LicenseHelper
    {
        public static bool InitiazeLicense(Object owner)
        {
            Guid productGuid = new Guid("{4E03BEA2-6CAE-486d-81A6-1BA9A898B0C6}");
            Guid serverProductGuid = new Guid("{47C5FA55-F729-4c00-834F-5DCFBB4B32F9}");

            // The version comes from the file of the assembly that defines the owner's type.
            FileVersionInfo fi = FileVersionInfo.GetVersionInfo(owner.GetType().Module.Assembly.Location);
            String productName = fi.ProductName;
            String shortProductName = XlDiffLib.Properties.Settings.Default.ShortName;

            MlLicenseManager.Init(new DefaultLicenseProvider(
                productName, shortProductName, productGuid, serverProductGuid,
                String.Format("{0}.{1}.{2}", fi.FileMajorPart, fi.FileMinorPart, fi.FileBuildPart), 20, XlDiffLib.Properties.Resources.data,
                XlDiffLib.Properties.Settings.Default.ReleaseDate, ProductInfoHelper.Homepage, ProductInfoHelper.PurchasePage));

            MlLicense license = MlLicenseManager.LoadLicense();

            if (license == null)
            {
                WizardBase.WizardResultEnum res = WizardBase.WizardResultEnum.NONE;
                bool pain = true;

                // A language change reopens the wizard without reloading the license. Any other
                // close that is not OK ends the loop with license still null.
                while (pain && license == null)
                {
                    GetStartWizard wizard = new GetStartWizard();
                    wizard.ShowDialog();
                    res = wizard.WizardResult;
                    pain = wizard.languageChanged;

                    if (!pain && res == WizardBase.WizardResultEnum.OK)
                    {
                        license = MlLicenseManager.LoadLicense();
                        InstData.ChangeLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture, false);
                    }
                }
            }
            else if (license.LicenseType == LicenseType.TRIAL)
            {
                // Negative activity days and more days than the trial period both end the trial.
                if (license.ActivityDays < 0 || license.ActivityDays > MlLicenseManager.TrialPeriod)
                {
                    EndTrialWizard wizard = new EndTrialWizard();
                    wizard.ShowDialog();
                    license = MlLicenseManager.LoadLicense();

                    if (license.LicenseType == LicenseType.TRIAL)
                    {
                        license = null;
                    }
                }
            }

            return license != null;
        }
    }
}
