// Stand-in for the SkyXoft licence manager's ExtendedLicense, written from its one caller
// (DranoNoUI.DranoNoLicense). No licence key is read or made and no licence server is asked,
// so nothing validates as licensed: every licence is a trial.
namespace SkyXoft.BusinessSolutions.LicenseManager.Protector.LicKey
{
    /// <summary>
    /// A licence as the licence manager hands it out.
    /// </summary>
    public class ExtendedLicense
    {
        /// <summary>
        /// Always true: without a validated key the licence stays a trial.
        /// </summary>
        public bool IsTrial
        {
            get { return true; }
        }
    }
}
