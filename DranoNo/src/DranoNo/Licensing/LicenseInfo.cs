/*
 * Holds one license's serial number, user, organization, version text, edition, validity and trial
 * flag, plus extra key/value pairs. The internal constructor lets the caller set edition and
 * validity, while the public one fixes them to CustomApp and valid.
 */
namespace DranoNo.Licensing
{
    using System;
    using DranoNo.Platform;
    using System.Collections.Generic;

    public class LicenseInfo : ILicenseInfo
    {
        internal LicenseInfo(IVersion version, string serial, string user, string organization, Edition edition, bool valid, bool trial)
        {
            SerialNumber    = serial;
            // Only the version's ToString text is kept, and a null version throws here.
            Version         = version.ToString();
            Username        = user;
            Organization    = organization;
            Edition         = edition;
            IsValid         = valid;
            IsTrial         = trial;
            KeyValues       = new Dictionary<string, string>();
        }

        public LicenseInfo(IVersion version, string serial, string user, string organization, bool trial)
        {
            SerialNumber    = serial;
            Version         = version.ToString();
            Username        = user;
            Organization    = organization;
            Edition         = Edition.CustomApp;
            IsValid         = true;
            IsTrial         = trial;
            KeyValues       = new Dictionary<string, string>();
        }

        public string SerialNumber { get; set; }

        public string Username { get; set; }

        public string Organization { get; set; }

        public string Version { get; set; }

        public Edition Edition { get; protected set; }

        /// <summary>
        /// The protected setter means only this class or a subclass can change validity after
        /// construction.
        /// </summary>
        public bool IsValid { get; protected set; }

        public bool IsTrial { get; set; }

        public IDictionary<string, string> KeyValues { get; protected set; }

        internal void AddKeyValue(string key, string value)
        {
            // The first value added for a key is kept, and later adds with the same key are
            // ignored instead of throwing.
            if (! KeyValues.ContainsKey(key)) KeyValues.Add(key, value);
        }
    }
}
