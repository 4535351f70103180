namespace DranoNoUI
{
    using DranoNo.Licensing;
    using SkyXoft.BusinessSolutions.LicenseManager.Protector;
    using SkyXoft.BusinessSolutions.LicenseManager.Protector.LicKey;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Defines the DranoNo license.
    /// </summary>
    public class DranoNoLicense : ILicenseInfo
    {
        private ExtendedLicense mEL;

        /// <summary>
        /// Initializes a new instance of the <see cref="DranoNoLicense"/> class.
        /// </summary>
        public DranoNoLicense(ExtendedLicense el = null)
        {
            // el may be null, which is the default; IsTrial then reports false. Edition is always
            // Std and IsValid always true. The setters of those and of Organization, SerialNumber
            // and Username discard their value; only Version stores what is set.
            this.mEL = el;
        }

        /// <summary>
        /// Gets the edition.
        /// </summary>
        /// <value>The edition.</value>
        public Edition Edition { get { return Edition.Std; } set { } }

        /// <summary>
        /// Determines whether this instance is a trial.
        /// </summary>
        /// <value><c>true</c> if this instance is trial; otherwise, <c>false</c>.</value>
        public bool IsTrial { get { return this.mEL != null && mEL.IsTrial; } set { } }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid { get { return true; } set { } }

        /// <summary>
        /// Gets the key values.
        /// </summary>
        /// <value>The key values.</value>
        public System.Collections.Generic.IDictionary<string, string> KeyValues
        {
            get
            {
                // A new empty dictionary is returned on every get, so changes made by a caller are
                // lost.
                return new System.Collections.Generic.Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Gets the organization.
        /// </summary>
        /// <value>The organization.</value>
        public string Organization { get { return string.Empty; } set { } }

        /// <summary>
        /// Gets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber { get { return "CyroRex"; } set { } }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>The username.</value>
        public string Username { get { return string.Empty; } set { } }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public string Version { get; set; }
    }
}
