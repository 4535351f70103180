// Stand-in for VisualHint SmartPropertyGrid/SmartFieldPackEditor, written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>A row of the grid: a category or a property, with its child rows.</summary>
    public class Property
    {
        internal readonly List<Property> Rows = new List<Property>();
        internal readonly Dictionary<string, PropertyValue> Extra = new Dictionary<string, PropertyValue>();
        internal PropertyGrid Grid;
        internal Property ParentRow;
        internal bool IsCategory;
        internal bool Expanded = true;
        internal string Comment;
        internal PropertyDescriptor Descriptor;
        private string mDisplayName;

        internal Property(PropertyGrid grid, int id, string name)
        {
            Grid = grid;
            Id = id;
            mDisplayName = name;
            ImageIndex = -1;
        }

        public int Id { get; internal set; }

        public object Tag { get; set; }

        public int ImageIndex { get; set; }

        public PropertyFeel Feel { get; set; }

        public PropertyLook Look { get; set; }

        public string HyperLinkFormat { get; set; }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; Grid.RefreshRows(); }
        }

        public PropertyValue Value { get; internal set; }

        internal List<Property> Siblings => ParentRow != null ? ParentRow.Rows : Grid.Roots;

        internal int Depth => ParentRow == null ? 0 : ParentRow.Depth + 1;

        internal PropertyEnumerator Enumerator => new PropertyEnumerator(Siblings, Siblings.IndexOf(this));

        /// <summary>Adds a named extra value to the row (such as its unit).</summary>
        public PropertyValue AddManagedValue(string name, Type type, object value, Attribute[] attributes)
        {
            PropertyValue pv = new PropertyValueManaged(this, type, value, attributes);
            Extra[name] = pv;
            Grid.RefreshRows();
            return pv;
        }

        public PropertyValue GetValue(string name)
        {
            PropertyValue pv;
            return Extra.TryGetValue(name, out pv) ? pv : null;
        }

        /// <summary>The rectangle of the row's label in grid coordinates, or the given one when it is not shown.</summary>
        public Rectangle GetLabelTextRect(Rectangle rect, PropertyEnumerator enumerator)
        {
            Rectangle r;
            return Grid.TryGetLabelRect(enumerator != null && enumerator.Property != null ? enumerator.Property : this, out r) ? r : rect;
        }

        /// <summary>The text shown in the value column.</summary>
        internal string ValueText
        {
            get
            {
                if (Value == null)
                {
                    return string.Empty;
                }

                return Look != null ? Look.Format(this) : Value.DisplayString;
            }
        }
    }

    /// <summary>One value of a row: its type, value, attributes and validator.</summary>
    public class PropertyValue
    {
        private readonly List<Attribute> mAttributes = new List<Attribute>();
        private object mValue;

        internal PropertyValue(Property owner, Type type, object value, Attribute[] attributes)
        {
            Owner = owner;
            ValueType = type ?? typeof(object);
            mValue = value;
            if (attributes != null)
            {
                foreach (Attribute a in attributes)
                {
                    if (a != null)
                    {
                        SetAttribute(a);
                    }
                }
            }
        }

        internal Property Owner { get; private set; }

        internal Type ValueType { get; private set; }

        public PropertyValidatorBase Validator { get; set; }

        public object GetValue()
        {
            return mValue;
        }

        /// <summary>Sets the value from code; no change event is raised.</summary>
        public void SetValue(object value)
        {
            mValue = value;
            Owner.Grid.RefreshRows();
        }

        /// <summary>Adds an attribute, replacing one of the same type.</summary>
        public void SetAttribute(Attribute attribute)
        {
            mAttributes.RemoveAll(a => a.GetType() == attribute.GetType());
            mAttributes.Add(attribute);
        }

        internal T GetAttribute<T>() where T : Attribute
        {
            foreach (Attribute a in mAttributes)
            {
                if (a is T)
                {
                    return (T)a;
                }
            }

            return null;
        }

        internal bool ReadOnly
        {
            get
            {
                ReadOnlyAttribute ro = GetAttribute<ReadOnlyAttribute>();
                return ro != null && ro.IsReadOnly;
            }
        }

        /// <summary>The converter set by attribute, else the one of the value's type.</summary>
        internal TypeConverter Converter
        {
            get
            {
                TypeConverterAttribute tca = GetAttribute<TypeConverterAttribute>();
                Type ct = tca != null ? Type.GetType(tca.ConverterTypeName) : null;
                if (ct != null)
                {
                    try
                    {
                        return (TypeConverter)Activator.CreateInstance(ct);
                    }
                    catch (Exception)
                    {
                        // Converters needing a type argument fall back to the type's own.
                    }
                }

                Type t = ValueType == typeof(object) && mValue != null ? mValue.GetType() : ValueType;
                return TypeDescriptor.GetConverter(t);
            }
        }

        internal bool CanParseText => ValueType == typeof(string) || Converter.CanConvertFrom(typeof(string));

        internal string DisplayString
        {
            get
            {
                if (mValue == null)
                {
                    return string.Empty;
                }

                try
                {
                    return Converter.ConvertToString(null, CultureInfo.CurrentCulture, mValue) ?? string.Empty;
                }
                catch (Exception)
                {
                    return mValue.ToString();
                }
            }
        }

        /// <summary>Turns edited text into a value of the row's type.</summary>
        internal bool TryParse(string text, out object result)
        {
            result = null;
            if (ValueType == typeof(string))
            {
                result = text;
                return true;
            }

            try
            {
                result = Converter.ConvertFromString(null, CultureInfo.CurrentCulture, text);
                return result == null || ValueType.IsInstanceOfType(result);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The list of values shown for the row, if it is shown as a list.</summary>
        internal object[] ListValues(PropertyEnumerator pe)
        {
            PropertyValueDisplayedAsAttribute da = GetAttribute<PropertyValueDisplayedAsAttribute>();
            object[] values = null;
            if (da != null)
            {
                values = da.Values;
            }
            else if (ValueType.IsEnum)
            {
                values = Enum.GetNames(ValueType);
            }
            else if (ValueType == typeof(bool))
            {
                values = new object[] { bool.TrueString, bool.FalseString };
            }

            if (da != null || (Owner.Feel != null && Owner.Feel.Name == "list" && Owner.Value == this))
            {
                DisplayedValuesNeededEventArgs e = new DisplayedValuesNeededEventArgs(pe, values);
                Owner.Grid.RaiseDisplayedValuesNeeded(e);
                values = e.DisplayedValues;
            }

            return values;
        }
    }

    /// <summary>A value created by the grid for a managed row.</summary>
    public class PropertyValueManaged : PropertyValue
    {
        internal PropertyValueManaged(Property owner, Type type, object value, Attribute[] attributes)
            : base(owner, type, value, attributes)
        {
        }

        public PropertyEnumerator OwnerEnumerator => Owner.Enumerator;
    }

    /// <summary>Stands on one row of a list of sibling rows and moves along it.</summary>
    public class PropertyEnumerator
    {
        private readonly List<Property> mList;
        private int mIndex;

        internal PropertyEnumerator(List<Property> list, int index)
        {
            mList = list;
            mIndex = index;
        }

        public Property Property => mIndex >= 0 && mIndex < mList.Count ? mList[mIndex] : null;

        public PropertyEnumerator Parent => Property != null && Property.ParentRow != null ? Property.ParentRow.Enumerator : null;

        public bool HasParent => Parent != null;

        public int Depth => Property != null ? Property.Depth : -1;

        /// <summary>An enumerator over the child rows, before the first of them.</summary>
        public PropertyEnumerator Children => new PropertyEnumerator(Property != null ? Property.Rows : new List<Property>(), -1);

        public int Count => mList.Count;

        public PropertyEnumerator MoveFirst()
        {
            return MoveTo(0);
        }

        public PropertyEnumerator MoveNext()
        {
            return MoveTo(mIndex + 1);
        }

        public PropertyEnumerator MoveLast()
        {
            return MoveTo(mList.Count - 1);
        }

        /// <summary>An enumerator over this row and its siblings, standing on this row.</summary>
        public PropertyEnumerator GetVisibleSiblingEnumerator()
        {
            return new PropertyEnumerator(mList, mIndex);
        }

        /// <summary>Moves here and returns a fixed enumerator on the row reached, or null past the end.</summary>
        private PropertyEnumerator MoveTo(int index)
        {
            mIndex = Math.Max(-1, Math.Min(index, mList.Count));
            return Property != null ? new PropertyEnumerator(mList, mIndex) : null;
        }
    }

    /// <summary>Shows a value as a list: given values, or values asked for with DisplayedValuesNeeded.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public class PropertyValueDisplayedAsAttribute : Attribute
    {
        public PropertyValueDisplayedAsAttribute(bool askValues)
            : this(askValues, (string[])null)
        {
        }

        /// <summary>The flag is kept for the callers; the values are always offered to DisplayedValuesNeeded.</summary>
        public PropertyValueDisplayedAsAttribute(bool askValues, string[] values)
        {
            Values = values;
        }

        public PropertyValueDisplayedAsAttribute(string[] values)
            : this(false, values)
        {
        }

        public PropertyValueDisplayedAsAttribute(List<string> values)
            : this(false, values != null ? values.ToArray() : null)
        {
        }

        internal object[] Values { get; private set; }
    }

    /// <summary>The way a row is edited; the name picks the in-place control.</summary>
    public class PropertyFeel
    {
        internal PropertyFeel(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
    }

    /// <summary>The way a row's value is shown.</summary>
    public class PropertyLook
    {
        internal virtual string Format(Property property)
        {
            return property.Value.DisplayString;
        }
    }

    /// <summary>Shows a colour swatch before the colour's name.</summary>
    public class PropertyColorLook : PropertyLook
    {
    }

    /// <summary>Shows the value followed by its "unit" value.</summary>
    public class PropertyUnitLook : PropertyLook
    {
        internal override string Format(Property property)
        {
            PropertyValue unit = property.GetValue("unit");
            string text = property.Value.DisplayString;
            return unit != null && unit.GetValue() != null ? text + " " + unit.DisplayString : text;
        }
    }

    /// <summary>Shows a date and time in a picker format.</summary>
    public class PropertyDateTimeLook : PropertyLook
    {
        public PropertyDateTimeLook(DateTimePickerFormat format)
        {
            PickerFormat = format;
        }

        internal DateTimePickerFormat PickerFormat { get; set; }

        internal virtual string FormatString
        {
            get
            {
                switch (PickerFormat)
                {
                    case DateTimePickerFormat.Short: return "d";
                    case DateTimePickerFormat.Time: return "T";
                    default: return "D";
                }
            }
        }

        internal override string Format(Property property)
        {
            object v = property.Value.GetValue();
            return v is DateTime ? ((DateTime)v).ToString(FormatString, CultureInfo.CurrentCulture) : property.Value.DisplayString;
        }
    }

    /// <summary>Base of the checks run on a value before it is committed.</summary>
    public abstract class PropertyValidatorBase
    {
        internal abstract bool Check(object value, out string message);
    }

    /// <summary>Checks that a number lies between a minimum and a maximum.</summary>
    public class PropertyValidatorMinMax : PropertyValidatorBase
    {
        private readonly object mMin;
        private readonly object mMax;

        public PropertyValidatorMinMax(object min, object max)
        {
            mMin = min;
            mMax = max;
        }

        internal override bool Check(object value, out string message)
        {
            message = string.Format(CultureInfo.CurrentCulture, "The value must be between {0} and {1}.", mMin, mMax);
            try
            {
                double v = Convert.ToDouble(value, CultureInfo.CurrentCulture);
                return v >= Convert.ToDouble(mMin, CultureInfo.CurrentCulture) && v <= Convert.ToDouble(mMax, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                // Values that are not numbers are not range checked.
                return true;
            }
        }
    }

    /// <summary>The edit control in place over a row's value.</summary>
    public interface IInPlaceControl
    {
        TextBox TextBox { get; }
    }

    public enum DisplayModes
    {
        Categorized,
        Alphabetical,
    }

    public enum ValueNotValidBehaviorModes
    {
        IgnoreAndRestore,
        KeepFocus,
        ShowVisualTip,
    }

    [Flags]
    public enum ValueValidationResult
    {
        Validated = 0,
        InvalidType = 1,
        InvalidList = 2,
        InvalidRange = 4,
    }

    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(PropertyEnumerator propertyEnum)
        {
            PropertyEnum = propertyEnum;
        }

        public PropertyEnumerator PropertyEnum { get; private set; }
    }

    public class PropertyChangedEventArgs : PropertyEventArgs
    {
        public PropertyChangedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class PropertyChangingEventArgs : PropertyEventArgs
    {
        public PropertyChangingEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum)
        {
        }
    }

    public class PropertyHyperLinkClickedEventArgs : PropertyEventArgs
    {
        public PropertyHyperLinkClickedEventArgs(PropertyEnumerator propertyEnum, string link) : base(propertyEnum)
        {
            Link = link;
        }

        public string Link { get; private set; }
    }

    public class DisplayedValuesNeededEventArgs : PropertyEventArgs
    {
        public DisplayedValuesNeededEventArgs(PropertyEnumerator propertyEnum, object[] values) : base(propertyEnum)
        {
            DisplayedValues = values;
        }

        public object[] DisplayedValues { get; set; }
    }

    public class CommitChangesEventArgs : PropertyEventArgs
    {
        public CommitChangesEventArgs(PropertyEnumerator propertyEnum, object value, bool valueIsText) : base(propertyEnum)
        {
            Value = value;
            ValueIsText = valueIsText;
        }

        public object Value { get; private set; }

        public bool ValueIsText { get; private set; }
    }

    public class ValueValidationEventArgs : PropertyEventArgs
    {
        public ValueValidationEventArgs(PropertyEnumerator propertyEnum, ValueValidationResult result, string message) : base(propertyEnum)
        {
            ValueValidationResult = result;
            Message = message;
        }

        public ValueValidationResult ValueValidationResult { get; private set; }

        public string Message { get; private set; }
    }

    public class PropertyUpDownEventArgs : PropertyEventArgs
    {
        public enum UpDownButtons
        {
            UpButton,
            DownButton,
        }

        public PropertyUpDownEventArgs(PropertyEnumerator propertyEnum, string value, UpDownButtons button) : base(propertyEnum)
        {
            Value = value;
            ButtonPressed = button;
        }

        /// <summary>The text before the step; a handler may set the text after it.</summary>
        public string Value { get; set; }

        public UpDownButtons ButtonPressed { get; private set; }
    }
}
