/*
 * Describes a property holding one file path as a string, with a pipe-separated filter, a default
 * extension, a flag for storing paths relative and a flag for sub-model documents. Settings come
 * either from individual arguments or from the serialization definition. The copy constructor is
 * protected so that FileListProperty can reuse it for cloning.
 */
using System;
using SBPlatform = DranoNo.Platform;
using RenvoDor.Platform;
using System.Xml.Serialization;

namespace RenvoDor.Properties
{
    public class FileProperty : MetaProperty, IFileProperty
    {
        private string mFilter;
        private string mDefaultExt;
        private bool mIsSubDoc;

        public FileProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, string filter, string defaultExt, bool relative, bool subdoc)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.File;
            mFilter = filter;
            mDefaultExt = defaultExt;
            mIsSubDoc = subdoc;
            MakeRelative = relative;
        }

        public FileProperty(RenvoDor.Platform.Serialization.FileProperty definition)
            : base(definition)
        {
            Type = PropertyType.File;
            if (definition != null)
            {
                mFilter = definition.filter;
                mDefaultExt = definition.defaultext;
                mIsSubDoc = definition.subdoc;
                MakeRelative = definition.makerelative;
            }
        }

        protected FileProperty(FileProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mFilter = rhs.mFilter;
                mDefaultExt = rhs.mDefaultExt;
                mIsSubDoc = rhs.mIsSubDoc;
                MakeRelative = rhs.MakeRelative;
            }
        }

        public override object Default
        {
            get {return string.Empty; }
        }

        public override object XmlToValue(object xml)
        {
            if (xml != null)
                return xml.ToString();
            else
                return string.Empty;
        }

        public override object Clone()
        {
            return new FileProperty(this);
        }

        public override bool Equals(object obj)
        {
            IFileProperty sp = obj as IFileProperty;
            if (sp != null)
                return base.Equals(obj) && string.Compare(mDefaultExt, sp.DefaultExt) == 0 && string.Compare(mFilter, sp.Filter) == 0;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public string Filter
        {
            get { return mFilter; }
        }

        public bool MakeRelative
        {
            get;
            protected set;
        }

        public string DefaultExt
        {
            get { return mDefaultExt; }
        }

        public bool IsSubModelDoc
        {
            get { return mIsSubDoc; }
        }

        /// <summary>
        /// Reads the filter as description|pattern pairs and compares only the odd-index pattern
        /// entries, whole and case-insensitively. For "Text|*.txt|All|*.*" the checked entries are
        /// "*.txt" and "*.*". So "*.TXT" matches, but "txt" or ".txt" do not.
        /// </summary>
        public bool SupportsExtension(string extension)
        {
            string[] parts = mFilter.Split(new char[] { '|' });
            for (int i = 1; i < parts.Length; i+=2)
            {
                if (string.Compare(parts[i], extension, true) == 0)
                    return true;
            }
            return false;
        }
    }
}
