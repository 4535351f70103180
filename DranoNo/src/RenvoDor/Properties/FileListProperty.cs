/*
 * Extends the single-file property to a list of file paths carried as a StringDataCollection,
 * adding a maximum length taken from the constructor or the definition. The filter, default
 * extension, relative-path and sub-document settings all come from FileProperty. Lists convert to
 * and from the serialization StringList. Any other value falls through to the base conversions,
 * where XmlToValue turns non-list XML into a single string.
 */
using System;
using System.Collections.Generic;
using SBPlatform = DranoNo.Platform;
using RenvoDor.Platform;
using System.Xml.Serialization;

namespace RenvoDor.Properties
{
    public class FileListProperty : FileProperty, IFileListProperty
    {
        private int mMaxLen;

        public FileListProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, string filter, string defaultExt, bool relative, bool subdoc, int maxlen)
            : base(name, category, display, description, editor, readOnly, visibility, filter, defaultExt, relative, subdoc)
        {
            Type = PropertyType.FileList;
            mMaxLen = maxlen;
        }

        public FileListProperty(RenvoDor.Platform.Serialization.FileListProperty definition)
            : base(definition)
        {
            Type = PropertyType.FileList;
            if (definition != null)
            {
                // Convert.ToInt32 accepts whatever type len has and throws when the value does not
                // convert to an int.
                mMaxLen = Convert.ToInt32(definition.len);
            }
        }

        private FileListProperty(FileListProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mMaxLen = rhs.mMaxLen;
            }
        }

        public override object Default
        {
            // A new empty collection is returned on every call, so no caller can alter a shared
            // default; this replaces FileProperty's empty-string default.
            get {return new RenvoDor.Properties.Value.StringDataCollection(); }
        }

        public override object ValueToXml(object value)
        {
            RenvoDor.Properties.Value.StringDataCollection col = value as RenvoDor.Properties.Value.StringDataCollection;
            if (col != null)
            {
                RenvoDor.Platform.Serialization.StringList sl = new RenvoDor.Platform.Serialization.StringList();
                sl.item = new string[col.Count];
                // Paths keep the collection's order.
                col.CopyTo(sl.item);
                return sl;
            }
            else
            {
                return base.ValueToXml(value);
            }
        }

        public override object XmlToValue(object xml)
        {
            RenvoDor.Platform.Serialization.StringList sl = xml as RenvoDor.Platform.Serialization.StringList;
            if (sl != null)
            {
                RenvoDor.Properties.Value.StringDataCollection col = new RenvoDor.Properties.Value.StringDataCollection();
                col.AddRange(sl.item);
                return col;
            }
            else
            {
                // FileProperty.XmlToValue returns the object's ToString text, or an empty string
                // for null.
                return base.XmlToValue(xml);
            }
        }

        public override object Clone()
        {
            return new FileListProperty(this);
        }

        public override bool Equals(object obj)
        {
            IFileListProperty sp = obj as IFileListProperty;
            if (sp != null)
                return base.Equals(obj) && mMaxLen == sp.MaxLength;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public int MaxLength
        {
            get { return mMaxLen; }
        }
    }
}
