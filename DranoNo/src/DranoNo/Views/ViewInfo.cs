/*
 * Holds the settings of one view: id, default flag, string settings, palette ids and a default
 * palette. Two constructors take values directly and copy the given settings and palettes into new
 * collections. The third builds the same data from the serialized form, parsing string ids into
 * Guids. The getters return the internal collections, so callers can change them.
 */
using System;
using System.Collections.Generic;

namespace DranoNo.Views
{
    public sealed class ViewInfo
    {
        public ViewInfo(Guid viewId, bool isDefault, IDictionary<string, string> config, IList<Guid> palettes, Guid defaultPalette)
        {
            mViewId = viewId;
            mDefault = isDefault;
            // A new dictionary, so later changes to the caller's dictionary do not reach this
            // object.
            mConfiguration = new Dictionary<string, string>();
            if (config != null)
            {
                foreach (KeyValuePair<string, string> pair in config)
                {
                    mConfiguration.Add(pair.Key,pair.Value);
                }
            }
            mPalettes = new List<Guid>();
            if (palettes != null)
                mPalettes.AddRange(palettes);
            mDefaultPalette = defaultPalette;
        }

        public ViewInfo(Guid viewId, bool isDefault, IDictionary<string, string> config)
        {
            mViewId = viewId;
            mDefault = isDefault;
            mConfiguration = new Dictionary<string, string>();
            if (config != null)
            {
                foreach (KeyValuePair<string, string> pair in config)
                {
                    mConfiguration.Add(pair.Key, pair.Value);
                }
            }
            mPalettes = new List<Guid>();
            // No palettes are given, so the default palette is Guid.Empty.
            mDefaultPalette = Guid.Empty;
        }

        public ViewInfo(RenvoDor.Platform.Serialization.ViewInfo vwInfo)
        {
            // A null argument leaves every field at its default, including null settings and
            // palette collections.
            if (vwInfo != null)
            {
                // new Guid throws FormatException if the string is not a valid Guid.
                mViewId = new Guid(vwInfo.viewId);
                // The default flag is used only when its Specified companion is true; otherwise
                // the view is not default.
                mDefault = vwInfo.defaultViewSpecified ? vwInfo.defaultView : false;
                mConfiguration = new Dictionary<string, string>();
                if (vwInfo.settings != null)
                {
                    foreach(RenvoDor.Platform.Serialization.KeyValue pair in vwInfo.settings)
                    {
                        // Dictionary.Add throws ArgumentException if the serialized settings
                        // repeat a key.
                        mConfiguration.Add(pair.key, pair.value);
                    }
                }
                mPalettes = new List<Guid>();
                if (vwInfo.palettes != null)
                {
                    foreach (string id in vwInfo.palettes.id)
                        mPalettes.Add(new Guid(id));
                    if (!string.IsNullOrEmpty(vwInfo.palettes.@default))
                        mDefaultPalette = new Guid(vwInfo.palettes.@default);
                    // Example: palettes A and B with no default given makes A the default. Without
                    // a palettes element, the default stays Guid.Empty.
                    if (mDefaultPalette == Guid.Empty && mPalettes.Count > 0)
                        mDefaultPalette = mPalettes[0];
                }
            }
        }

        public Guid ViewId
        {
            get
            {
                return mViewId;
            }
        }

        public bool IsDefault
        {
            get
            {
                return mDefault;
            }
        }

        public IDictionary<string, string> ConfigurationInfo
        {
            get
            {
                return mConfiguration;
            }
        }

        public IList<Guid> PaletteIds
        {
            get
            {
                return mPalettes;
            }
        }

        public Guid DefaultPaletteId
        {
            get
            {
                return mDefaultPalette;
            }
        }

        private Guid mViewId;
        private bool mDefault;
        private Dictionary<string, string> mConfiguration;
        private List<Guid> mPalettes;
        private Guid mDefaultPalette;
    }
}
