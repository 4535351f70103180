namespace DranoNoUI
{
    using DranoNo.Licensing;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Defines the license information for the CyroRex application.
    /// </summary>
    public class TempLicenseInfo : ILicenseInfo
    {

        /// <summary>
        /// Gets the Edition.
        /// </summary>
        /// <value>The Edition.</value>
        public Edition Edition { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is trial product.
        /// </summary>
        /// <value><c>true</c> if this instance is trial product; otherwise, <c>false</c>.</value>
        public bool IsTrial { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            // Always true; the property has no setter.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the attributes of this license.
        /// </summary>
        /// <value>The attributes of this license.</value>
        public IDictionary<string, string> KeyValues
        {
            // Each get returns a new empty dictionary, so entries a caller adds are not kept.
            get
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Gets the organization.
        /// </summary>
        /// <value>The organization.</value>
        public string Organization { get; set; }

        /// <summary>
        /// Serial number of the license product.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string Username { get; set; }

        /// <summary>
        /// Gets the version of this license.
        /// </summary>
        /// <value>The version.</value>
        public string Version { get; set; }
    }
}
