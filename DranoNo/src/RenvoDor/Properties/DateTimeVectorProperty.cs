/*
 * Describes a property whose value is a DateTimeDataCollection, a list of dates in one
 * DateTimeFormat, kept between an inclusive lower and upper bound. Both public constructors clamp
 * each default date's year into 1753..9998. They also raise the lower bound's year to at least
 * 1753 and lower the upper bound's year to at most 9998. IsValid checks a collection against those
 * adjusted bounds. ValueToXml and XmlToValue move a collection to and from the serialization
 * DateTimeList, mapping the format enum by member name.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Platform;
using DranoNo.Platform;
using SBPlatform = DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
    public sealed class DateTimeVectorProperty : MetaProperty, IDateTimeVectorProperty
    {
        /// <summary>
        /// The values are copied from DateTimeProperty when this type's statics are initialised, so
        /// later assignments to DateTimeProperty's fields are not seen here.
        /// </summary>
        public static DateTime MinimumDate = DateTimeProperty.MinimumDate;
        public static DateTime MaximumDate = DateTimeProperty.MaximumDate;

        private DateTimeFormat mFormat;
        /// <summary>
        /// The Default getter returns this same instance, so a caller that edits it changes this
        /// property's default.
        /// </summary>
        private DateTimeDataCollection mDefaultVal;
        private DateTime mLowerBound;
        private DateTime mUpperBound;

        public DateTimeVectorProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, DateTimeFormat format, IList<DateTime> defaultValue, DateTime lower, DateTime upper)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.DateTimeVector;

            mFormat = format;
            mDefaultVal = new DateTimeDataCollection(format);
            foreach (DateTime dt in defaultValue)
            {
                // Rebuilding from components keeps whole milliseconds only and leaves the Kind
                // unspecified. For example, a default in year 1600 becomes the same day and time
                // in 1753, and one in 9999 lands in 9998.
                int year = Math.Max(1753, Math.Min(9998, dt.Year));
                mDefaultVal.Add(new DateTime(year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
            }
            // Only the lower bound's year is raised and only the upper bound's year is lowered. A
            // lower bound in year 1500 becomes 1753 with its month, day and time unchanged.
            mLowerBound = new DateTime(Math.Max(lower.Year, 1753), lower.Month, lower.Day, lower.Hour, lower.Minute, lower.Second, lower.Millisecond);
            mUpperBound = new DateTime(Math.Min(upper.Year, 9998), upper.Month, upper.Day, upper.Hour, upper.Minute, upper.Second, upper.Millisecond);
        }

        public DateTimeVectorProperty(RenvoDor.Platform.Serialization.DateTimeVectorProperty definition)
            : base(definition)
        {
            Type = PropertyType.DateTimeVector;

            if (definition != null)
            {
                // Enum.Parse maps the serialization format to the model format by member name,
                // ignoring case, and throws ArgumentException when a name has no match.
                mFormat = (DateTimeFormat)Enum.Parse(typeof(DateTimeFormat), definition.format.ToString(), true);
                mDefaultVal = new DateTimeDataCollection(mFormat);
                if (definition.value != null && definition.value.Length > 0)
                {
                    foreach (DateTime dt in definition.value)
                    {
                        mDefaultVal.Add(new DateTime(Math.Max(Math.Min(dt.Year, 9998), 1753), dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond));
                    }
                }
                mLowerBound = new DateTime(Math.Max(definition.lower.Year, 1753), definition.lower.Month, definition.lower.Day, definition.lower.Hour, definition.lower.Minute, definition.lower.Second, definition.lower.Millisecond);
                mUpperBound = new DateTime(Math.Min(definition.upper.Year, 9998), definition.upper.Month, definition.upper.Day, definition.upper.Hour, definition.upper.Minute, definition.upper.Second, definition.upper.Millisecond);
            }
        }

        private DateTimeVectorProperty(DateTimeVectorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                mFormat = rhs.mFormat;
                mDefaultVal = new DateTimeDataCollection(mFormat);
                // Copying into a new collection gives the clone its own default list, and DateTime
                // elements are values, so later edits to either list do not reach the other.
                mDefaultVal.AddRange(rhs.mDefaultVal);
                mLowerBound = rhs.mLowerBound;
                mUpperBound = rhs.mUpperBound;
            }
        }

        /// <summary>
        /// Null or any other type yields false, while an empty collection yields true because the
        /// loop never runs. The comparison is inclusive at both ends and stops at the first date
        /// out of range.
        /// </summary>
        public override bool IsValid(object val)
        {
            bool result = false;
            DateTimeDataCollection v = val as DateTimeDataCollection;
            if (v != null)
            {
                result = true;
                foreach (DateTime dt in v)
                {
                    result &= (dt >= mLowerBound && dt <= mUpperBound);
                    if (!result) break;
                }
            }
            return result;
        }

        public override object Clone()
        {
            return new DateTimeVectorProperty(this);
        }

        public override bool Equals(object obj)
        {
            IDateTimeVectorProperty dtp = obj as IDateTimeVectorProperty;
            if (dtp != null)
                return base.Equals(obj) && mDefaultVal.Equals(dtp.Default) && mLowerBound == dtp.LowerBound && mUpperBound == dtp.UpperBound && mFormat == dtp.Format;
            return false;
        }

        public override object Default
        {
            get { return mDefaultVal; }
        }

        public override object ValueToXml(object value)
        {
            // Anything but a DateTimeDataCollection, including null, returns null.
            RenvoDor.Platform.Serialization.DateTimeList retVal = null;
            try
            {
                DateTimeDataCollection val = value as DateTimeDataCollection;
                if (val != null)
                {
                    retVal = new RenvoDor.Platform.Serialization.DateTimeList();
                    retVal.format = (RenvoDor.Platform.Serialization.DateTimeFormat)Enum.Parse(typeof(RenvoDor.Platform.Serialization.DateTimeFormat), val.Format.ToString(), true);
                    retVal.value = new DateTime[val.Count];
                    int idx = 0;
                    foreach (DateTime dt in val)
                    {
                        retVal.value[idx++] = dt;
                    }
                }
            }
            finally
            {
            }
            return retVal;
        }

        public override object XmlToValue(object xml)
        {
            DateTimeDataCollection retVal = null;
            RenvoDor.Platform.Serialization.DateTimeList l = xml as RenvoDor.Platform.Serialization.DateTimeList;
            if (l != null)
            {
                // No year clamping or bound check happens on read, so dates come back as written.
                // A null value array gives an empty collection that still carries the format.
                retVal = new DateTimeDataCollection((DateTimeFormat)Enum.Parse(typeof(DateTimeFormat), l.format.ToString(), true));
                if (l.value != null)
                {
                    foreach (DateTime dt in l.value)
                    {
                        retVal.Add(dt);
                    }
                }
            }
            return retVal;
        }

        public override int GetHashCode()
        {
            // Hashes only what the base hashes; the defaults, bounds and format compared in Equals
            // do not feed the hash.
            return base.GetHashCode();
        }

        public DateTimeFormat Format
        {
            get { return mFormat; }
        }

        public DateTime LowerBound
        {
            get { return mLowerBound; }
        }

        public DateTime UpperBound
        {
            get { return mUpperBound; }
        }
    }
}
