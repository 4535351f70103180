/*
 * Describes a property whose value is a StringDataCollection, with a maximum length for each
 * string and a collection of default strings. The limit and defaults come from constructor
 * arguments, from a serialized definition, or from another instance through Clone. IsValid
 * enforces the length limit, and ValueToXml and XmlToValue convert between the collection and the
 * serialized string list.
 */
using System;
using System.Collections.Generic;

using Ser = RenvoDor.Platform.Serialization;

using DranoNo.Platform;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    public sealed class StringVectorProperty : MetaProperty,  IStringVectorProperty
    {
        private int mMaxLen;
        /// <summary>
        /// Each constructor that sets this creates a new collection for it. A null defaultValues or
        /// values list leaves it empty.
        /// </summary>
        private StringDataCollection mDefaults;

        public StringVectorProperty(
            string name,
            string category,
            string display,
            string description,
            IClassInfo editor,
            bool readOnly,
            Visibility visibility,
            IList<string> defaultValues,
            int maxLen
            ) : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.StringVector;
            mMaxLen = maxLen;
            mDefaults = new StringDataCollection();
            if(defaultValues != null)
                mDefaults.AddRange(defaultValues);
        }

        public StringVectorProperty(Ser::StringVectorProperty definition)
            : base(definition)
        {
            Type = PropertyType.StringVector;
            mDefaults = new StringDataCollection();
            // only if we are able to fill the contents
            if (definition != null)
            {
                // maxlen is parsed with the current culture, and non-numeric text makes
                // Int32.Parse throw FormatException. A null definition leaves mMaxLen at 0, so any
                // non-empty string then fails IsValid.
                mMaxLen = Int32.Parse(definition.maxlen, System.Globalization.CultureInfo.CurrentCulture);
                if(definition.values != null)
                mDefaults.AddRange(definition.values);
            }
        }

        private StringVectorProperty(
            StringVectorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mMaxLen = rhs.mMaxLen;
                // The clone gets its own collection built from rhs's defaults, not the same
                // collection instance.
                mDefaults = new StringDataCollection(rhs.mDefaults);
            }
        }
        #region IProperty Support Functions
        public override Boolean Equals(object obj)
        {
            // Accepts any IStringVectorProperty, and requires base equality, the same MaxLength,
            // and defaults that StringDataCollection.Equals treats as equal.
            IStringVectorProperty iProp = obj as IStringVectorProperty;
            if (iProp != null)
                return base.Equals(obj) 
                    && mMaxLen == iProp.MaxLength 
                    && mDefaults.Equals(iProp.Default);
            else
                return false;
        }

        public override Object Clone()
        {
            return new StringVectorProperty(this);
        }
        #endregion

        public override Boolean IsValid(Object val)
        {
            StringDataCollection strCollection = val as StringDataCollection;
            if (strCollection != null)
            {
                Boolean valid = true;
                foreach (String s in strCollection)
                {
                    // The limit is inclusive: with mMaxLen 5, "abcde" passes and "abcdef" ends the
                    // loop with false. An empty collection passes.
                    if (s.Length > mMaxLen)
                    {
                        valid = false;
                        break;
                    }
                }
                return valid;
            }
            else
            {
                // Values that are not a StringDataCollection are judged by IsExternalValue.
                return IsExternalValue(val);
            }
        }

        public override Object Default
        {
            get { return mDefaults;}
        }

        public override Object ValueToXml(Object value)
        {
            StringDataCollection strCollection = value as StringDataCollection;
            if(strCollection != null)
            {
                Ser::StringList sl = new Ser::StringList();
                // The array is sized to Count, and CopyTo then fills it in collection order.
                sl.item = new String[strCollection.Count];
                strCollection.CopyTo(sl.item);
                return sl;
            }
            else
            {
                return base.ValueToXml(value);
            }
        }

        public override Object XmlToValue(Object xml)
        {
            Ser::StringList sl = xml as Ser::StringList;
            if(sl != null)
            {
                // A new collection is filled from the serialized items; any other input goes to
                // the base conversion.
                StringDataCollection str = new StringDataCollection();
                str.AddRange(sl.item);
                return str;
            }
            return base.XmlToValue(xml);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region IStringVectorProperty implementation
        public int MaxLength
        {
            get { return mMaxLen; }
        }
        #endregion
    }
}
