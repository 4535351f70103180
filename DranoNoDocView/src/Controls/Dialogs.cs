using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DranoNo.Platform;
using RenvoDor.Model;

namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Class to create predefined dialogs for addins and apps
    /// </summary>
    public static class Dialogs {
        /// <summary>
        /// Show the Export Brix Wizard
        /// </summary>
        /// <param name="app">DranoNo Plugin</param>
        /// <param name="brix">Brix to export</param>
        public static void ShowExportWizard(IDranoNoApp app, IBrix brix) {
            // Any failure inside, including a null brix or app, is reported as the wizard not
            // being found.
            try {
                IBrixTemplate temp = app.BrixManager.GetBrixTemplate(brix.TemplateId);
                // Created by assembly and type name at run time; if the type exists but does not
                // implement IExportWizard, the cast gives null and nothing is shown.
                IExportWizard exportWizard = Activator.CreateInstance("DranoNoDocView", "DranoNoDocView.ExportBrixWizard").Unwrap() as IExportWizard;
                if (exportWizard != null) {
                    exportWizard.InitWizard(app, temp, brix);
                    exportWizard.ShowWizard();
                }
            }
            catch {
                // The original exception is discarded; only this message is kept.
                throw new InvalidOperationException("The Export Wizard could not be located");
            }
        }
        /// <summary>
        /// Show the Reset Properites Dialog Box
        /// </summary>
        /// <param name="owners">List of Owners</param>
        /// <returns>The Dialog Result</returns>
        public static DialogResult ShowResetPropertiesDialog(IList<IPropertyOwner> owners) {
            try {
                // Loaded by name like the export wizard, so this class needs no compile-time
                // reference to the dialog type.
                IResetPropertiesDialog dlg = Activator.CreateInstance("DranoNoDocView", "DranoNoDocView.ResetPropertiesDialog").Unwrap() as IResetPropertiesDialog;
                if (dlg != null) {
                    dlg.InitDialog(owners);
                    return dlg.DisplayDialog();
                }
            }
            catch {
                // Exceptions from InitDialog or DisplayDialog are also turned into this message.
                throw new InvalidOperationException("The Reset Properties Dialog could not be located."); 
            }
            // Reached only when the created object does not implement IResetPropertiesDialog.
            return DialogResult.None;
           
        }
    }
}
