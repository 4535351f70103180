using System;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Simple IProperty implementation that does support the IDateTimeProperty interface
    /// </summary>
    public sealed class DateTimeProperty:MetaProperty,IDateTimeProperty
    {
        /// <summary>
        /// Public, static and not readonly, so any code can reassign these. The constructors below
        /// use the literals 1753 and 9998 and do not read these fields.
        /// </summary>
        public static System.DateTime MinimumDate = new System.DateTime(1753, 1, 1);
        public static System.DateTime MaximumDate = new System.DateTime(2500, 12, 31);


        private DateTimeFormat mFormat;
        private DateTime mDefaultVal;
        private DateTime mLowerBound;
        private DateTime mUpperBound;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The property name</param>
        /// <param name="category">The property category under which the property will display</param>
        /// <param name="display">The display name of the property used at user interfaces</param>
        /// <param name="description">The user description of the property</param>
        /// <param name="editor">The enum editor type info instance to use for editing this property</param>
        /// <param name="readOnly">True if the property cannot be modified by the user</param>
        /// <param name="visibility">Determines how the user interacts with this property.</param>
        /// <param name="format">The data format</param>
        /// <param name="defaultValue">The default DateTime property value</param>
        /// <param name="lower">The lower bound</param>
        /// <param name="upper">The upper bound</param>
        public DateTimeProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, DateTimeFormat format, DateTime defaultValue, DateTime lower, DateTime upper)
            :base(name, category, display, description, editor,readOnly, visibility)
        {
            Type = PropertyType.DateTime;
            mFormat = format;
            // The year is clamped to 1753..9998 while month and day are kept. A default of Feb 29
            // that lands on a non-leap clamped year throws ArgumentOutOfRangeException, e.g. year
            // 1600 -> 1753.
            int year = Math.Max(1753, Math.Min(9998, defaultValue.Year));
            mDefaultVal = new DateTime(year, defaultValue.Month, defaultValue.Day, defaultValue.Hour, defaultValue.Minute, defaultValue.Second, defaultValue.Millisecond);
            // The lower bound is only clamped from below and the upper bound only from above, so
            // bounds given out of order are kept as they are and IsValid then rejects every value.
            mLowerBound = new DateTime(Math.Max(lower.Year,1753), lower.Month, lower.Day, lower.Hour, lower.Minute, lower.Second, lower.Millisecond);
            mUpperBound = new DateTime(Math.Min(upper.Year,9998), upper.Month, upper.Day, upper.Hour, upper.Minute, upper.Second, upper.Millisecond);
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="definition">The serialized property description</param>
        public DateTimeProperty( RenvoDor.Platform.Serialization.DateTimeProperty definition):base(definition)
        {
            Type = PropertyType.DateTime;
            if (definition != null)
            {
                // The format is copied by name through a case-insensitive parse, so the serialized
                // enum and DateTimeFormat must share member names.
                mFormat = (DateTimeFormat)Enum.Parse(typeof(DateTimeFormat), definition.format.ToString(), true);
                if (definition.defaultSpecified)
                {
                    mDefaultVal = new DateTime(Math.Max( Math.Min(definition.@default.Year, 9998), 1753),
                        definition.@default.Month, definition.@default.Day,
                        definition.@default.Hour, definition.@default.Minute, definition.@default.Second, definition.@default.Millisecond);
                }
                else
                {
                    DateTime now = DateTime.Now;
                    switch (mFormat)
                    {
                        case DateTimeFormat.Date:
                            mDefaultVal = new DateTime(now.Year, now.Month, now.Day);
                            break;
                        case DateTimeFormat.Time:
                            // Time-only defaults use 1753-01-01 as the date, the lowest year the
                            // clamps allow, so only the time of day matters.
                            mDefaultVal = new DateTime(1753, 1, 1, now.Hour, now.Minute, now.Second);
                            break;
                        case DateTimeFormat.DateTime:
                            // A DateTime default keeps the current time with milliseconds, so two
                            // properties built from the same definition can differ in Default and
                            // compare unequal.
                            mDefaultVal = now;
                            break;
                    }
                }
                mLowerBound = new DateTime(Math.Max(definition.lower.Year,1753),
                    definition.lower.Month, definition.lower.Day, definition.lower.Hour,
                    definition.lower.Minute, definition.lower.Second, definition.lower.Millisecond);
                mUpperBound = new DateTime(Math.Min(definition.upper.Year,9998),
                    definition.upper.Month, definition.upper.Day, definition.upper.Hour,
                    definition.upper.Minute, definition.upper.Second, definition.upper.Millisecond);
            }
        }


        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="rhs">Instance to be copied</param>
        private DateTimeProperty(DateTimeProperty rhs):base(rhs)        
        {
            // A null rhs leaves every field at its default, e.g. both bounds at DateTime.MinValue.
            if (rhs != null)
            {
                mFormat = rhs.mFormat;
                mDefaultVal = rhs.mDefaultVal;
                mLowerBound = rhs.mLowerBound;
                mUpperBound = rhs.mUpperBound;
            }
        }


        /// <summary>
        /// Determines if the object is valid within the property's domain
        /// </summary>
        /// <param name="val">Value to examine</param>
        /// <returns>True if val is valid, otherwise false.</returns>
        public override bool IsValid(object val)
        {
            bool valid = false;
            if (val is DateTime)
            {
                DateTime time = (DateTime)val;
                // Both bounds are inclusive. Kind is ignored in the comparison, so Local and Utc
                // values with equal ticks compare equal.
                valid = ((time >= mLowerBound) && (time <= mUpperBound));
            }
            return valid;
        }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <returns>A deep copy of this instance</returns>
        public override object Clone()
        {
            return new DateTimeProperty(this);
        }

        /// <summary>
        /// Comparison operator
        /// </summary>
        /// <param name="obj">The rhs object instance for comparison</param>
        /// <returns>True if the instances are the same, otherwise false</returns>
        public override bool Equals(object obj)
        {
            IDateTimeProperty rhs = (obj as IDateTimeProperty);
            if (rhs != null)
                return (base.Equals(obj) && (mDefaultVal.Equals(rhs.Default)) && (mLowerBound == rhs.LowerBound) && (mUpperBound == rhs.UpperBound)
                        && (mFormat == rhs.Format));
            return false;
        }

        /// <summary>
        /// Gets the default value
        /// </summary>
        public override object Default
        {
            get
            {
                return mDefaultVal;
            }
        }

        /// <summary>
        /// Converts a value for this property into a valid xml data format
        /// </summary>
        /// <param name="value">The value to be converted</param>
        /// <returns>If the conversion is possible, an xml representation of value, otherwise null.</returns>
        public override object ValueToXml(object value)
        {
            // A binding is written by the base class as its string form; any other value that is
            // not a DateTime, including null, returns null as the summary says.
            if (value is Value.DataBindingValue)
                return base.ValueToXml(value);
            if (!(value is DateTime))
                return null;
            DateTime time = (DateTime)value;
            try
            {
                // Rebuilt with Kind Local and sub-millisecond ticks dropped, e.g. 12:00:00.1234567
                // -> 12:00:00.123.
                return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, DateTimeKind.Local);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Converts a xml value to a valid property value
        /// </summary>
        /// <param name="xml">The object to be converted</param>
        /// <returns>If the conversion is possible, the converted value otherwise null.</returns>
        public override object XmlToValue(object xml)
        {
            object result = null;
            try
            {
                // A value that is not a DateTime, including null, leaves result null.
                if (!(xml is DateTime))
                    return result;
                DateTime buddy = (DateTime)xml;
                // Keeps the incoming Kind and truncates to whole milliseconds, the same precision
                // ValueToXml writes.
                result = new DateTime(buddy.Year, buddy.Month, buddy.Day, buddy.Hour, buddy.Minute, buddy.Second, buddy.Millisecond, buddy.Kind);
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// Retrieves the default hash code
        /// </summary>
        /// <returns>Unique hash code for this instance</returns>
        public override int GetHashCode()
        {
            // Uses only the base hash, so instances that differ only in the DateTime fields can
            // share a hash; that is consistent with Equals, which also checks base equality.
            return base.GetHashCode();
        }


        /// <summary>
        /// Gets the format of the date time data value
        /// </summary>
        public DateTimeFormat Format
        {
            get
            {
                return mFormat;
            }
        }


        /// <summary>
        /// Gets the lower bound DateTime value for this property
        /// </summary>
        public DateTime LowerBound
        {
            get
            {
                return mLowerBound;
            }
        }


        /// <summary>
        /// Gets the upper bound DateTime value for this property
        /// </summary>
        public DateTime UpperBound
        {
            get
            {
                return mUpperBound;
            }
        }
    }
}
