/*
 * Extends the brix manager with view support. Base initialization runs under a fixed en-US
 * culture. User templates are also registered with the app's UI when the parent app provides one.
 * Views that implement IBrixView get their BrixOpened event wired to or unwired from OnBrixOpened.
 */
using System;
using System.Globalization;
using System.Threading;
using DranoNoDocView;
using RenvoDor.Model;
using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Platform.Events;

namespace DranoNo.Managers
{
    #region BrixViewManager Class
    public class BrixViewManager : BrixManager, IBrixViewManager {
        public BrixViewManager() : base() {}
        /// <summary>
        /// Declared with new, so a call made through a BrixManager reference runs the base method
        /// directly, without the culture switch.
        /// </summary>
        public new void Initialize(IDranoNoApp app) {
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;       
			// Base initialization sees en-US culture rules whatever the user's settings are, and
			// the caller's culture is put back afterwards.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		    base.Initialize(app);
			Thread.CurrentThread.CurrentCulture = currentCulture;
        }
		public override void RegisterUserTemplate(string templateFile) {
			base.RegisterUserTemplate(templateFile);
			IDranoNoAppUI ui = this.ParentApp as IDranoNoAppUI;
			if (ui != null) {
				ui.RegisterUserTemplate(templateFile);
			}
		}
        public bool SupportsViews(IBrix brix) {
            return (brix != null && brix.BrixTemplate != null && brix.BrixTemplate.SupportsViews == true);
        }
        public void BindViewEvents(IView view) {
            IBrixView brixview = view as IBrixView;
            if (brixview != null) {
                brixview.BrixOpened += new EventHandler<BrixEventArgs>(OnBrixOpened);
            }
        }
        public void ReleaseViewEvents(IView view) {
            IBrixView brixview = view as IBrixView;
            if (brixview != null) {
				brixview.BrixOpened -= new EventHandler<BrixEventArgs>(OnBrixOpened);
            }
        }
    }
    #endregion BrixViewManager Class
}
