/*
 * Application root. It exposes the license edition and record; the document, process and brix
 * managers; the app specialization info; the base path and loaded add-ins; the configured
 * locations for add-ins, brix and user brix; and a support email.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using DranoNo.Licensing;

namespace DranoNo.Platform
{
    public interface IDranoNoApp
    {
        #region DranoNo.License
        /// <summary>
        /// Returns the current edition serial number environment
        /// </summary>
        Edition Edition { get; }
        /// <summary>
        /// Returns the current license information record
        /// </summary>
        ILicenseInfo LicenseInfo { get; }
        #endregion

        IDocManager DocManager { get; }
        IProcessManager ProcessManager { get; }
        IBrixManager BrixManager { get; }
        IAppSpecialization AppInfo { get; }
		string BasePath { get;}
		IList<IAddinInfo> Addins { get;}

		#region IDranoNoApp.Configuration
		StringCollection AddinLocations { get; }
        StringCollection BrixLocations { get; }
        StringCollection UserBrixLocations { get; }
        string SupportEmail { get; }
        #endregion


    }
}
