using DranoNo.Platform;

using RenvoDor.Model;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Wizard that exports a brix as a user brix template.
    /// </summary>
    public interface IExportWizard
    {
        /// <summary>
        /// Sets the application, the brix and its template.
        /// </summary>
        void InitWizard(IDranoNoApp app, IBrixTemplate template, IBrix brix);

        /// <summary>
        /// Shows the wizard.
        /// </summary>
        void ShowWizard();
    }
}
