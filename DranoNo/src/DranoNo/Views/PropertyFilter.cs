/*
 * Matches property keys of the form category.name against one category and, optionally, one name,
 * and reports whether matched properties are read-only.
 */
namespace DranoNo.Views
{
    using System;

    public sealed class PropertyFilter : IPropertyFilter
    {
        private string  mCategory;
        private string  mName;
        private bool    mReadOnly;

        /// <summary>
        /// Constructs a new instance of the PropertyFilter class.
        /// </summary>
        public PropertyFilter(string category, string name, bool isreadonly)
        {
            mCategory   = category;
            mName       = name;
            mReadOnly   = isreadonly;
        }

        /// <summary>
        /// Constructs a new instance of the PropertyFilter class.
        /// </summary>
        public PropertyFilter(string category, bool isreadonly)
        {
            mCategory   = category;
            // An empty name lets Match accept any key in the category unless the caller asks for a
            // full key.
            mName       = string.Empty;
            mReadOnly   = isreadonly;
        }

        #region IPropertyFilter Members

        public string Category
        {
            get { return mCategory; }
        }

        public string Key
        {
            // With an empty name the key ends in a dot, e.g. "Font.", and full-key matching
            // compares against that.
            get { return mCategory + "." + mName; }
        }

        public bool ReadOnly
        {
            get { return mReadOnly; }

        }

        public bool Match(string key, bool fullkey)
        {
            if (key == null) return false;
            
            // A named filter, or a caller asking for a full key, needs the exact category.name
            // text.
            if (fullkey || (mName.Length > 0))
                return Key == key;
            else
            {
                // Only the text before the first dot counts: for "Font.Size" c[0] is "Font", and a
                // key with no dot is compared whole.
                string[] c = key.Split('.');

                if (c.Length != 0)
                    return mCategory == c[0];
                else
                    return false;
            }
        }

        #endregion
    }
}
