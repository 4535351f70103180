using System.Collections.Generic;

namespace DranoNo.Licensing
{
    /// <summary>
    /// License record; only Edition and IsValid are read-only.
    /// </summary>
    public interface ILicenseInfo
    {
        /// <summary>
        /// Username, Organization, SerialNumber and Version are all settable.
        /// </summary>
        string Username { get; set;}
        string Organization { get; set;}
        string SerialNumber { get; set;}
        Edition Edition { get; }
        string Version { get; set;}
        bool IsValid { get; }

        /// <summary>
        /// Used when the trial version is active and is used to limit trial to x number of days
        /// </summary>
		bool IsTrial { get; set;}
		/// <summary>
		/// Provide an accessor to the key-values stored in the license information
		/// </summary>
		IDictionary<string,string> KeyValues { get; }
    }
}
