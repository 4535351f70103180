/*
 * Holds the value-set types used by analysis variables and a dispatcher that draws a random value
 * from a value set. MetaValueSet is an int-keyed property bag describing how a variable varies
 * (mode, range bounds, step, collection, distribution). Its CreateValueSet reads the current value
 * of a property from an owner and wraps it, together with the meta set itself, in a ValueSet.
 * ValueSet forwards its type and indexers to that shared meta set, and ValueGenerator chooses a
 * type-specific generator from the set's Type. BoundPropertyInfo and BoundResultInfo record which
 * template property or publication something refers to, and, like MetaValueSet, convert to and
 * from semicolon-separated name=value text.
 */
using System;
using System.Collections.Generic;

using DranoNo.Analysis.Value.Generators;
using DranoNo.Simulation;
using DranoNo.Simulation.Random;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Analysis.Value
{
    /// <summary>
    /// Generates a value (or a set of values) from a given value object
    /// </summary>
    public static class ValueGenerator
    {
        /// <summary>
        /// Gets a random value from the valueset
        /// </summary>
        /// <param name="valueset">The valueset.</param>
        /// <returns></returns>
        public static object GetRandomValue(IValueSet valueset)
        {
            // Each call builds a fresh MT19937Generator. Callers drawing many values can pass one
            // generator to the other overload so its state carries on between draws.
            IRandGenerator rng = new MT19937Generator();
            return GetRandomValue(valueset, rng);
        }

        /// <summary>
        /// Gets a random value from the valueset
        /// </summary>
        /// <param name="valueset">The valueset.</param>
        /// <param name="rng"></param>
        /// <returns></returns>
        public static object GetRandomValue(IValueSet valueset, IRandGenerator rng)
        {
            // Only Int, Double, TimeSeries, CalendarSeries and ReferenceBrix value sets are
            // dispatched. Any other Type, including None, throws NotImplementedException.
            switch (valueset.Type)
            {
                case PropertyType.Int:
                    return IntValueGenerator.GetRandomValue(valueset, rng);
                case PropertyType.Double:
                    return DoubleValueGenerator.GetRandomValue(valueset, rng);

                case PropertyType.TimeSeries:
                    return TimeSeriesValueGenerator.GetRandomValue(valueset, rng);
                case PropertyType.CalendarSeries:
                    return CalendarSeriesValueGenerator.GetRandomValue(valueset, rng);

                case PropertyType.ReferenceBrix:
                    return RefBrixValueGenerator.GetRandomValue(valueset, rng);

                default:
                    throw new NotImplementedException("No value generator was found for the specified valueset type.");
            }
        }

    }

    /// <summary>
    /// This class is used to hold useful information for binding specified
    /// to a property associated with a brix runtime instance or connection runtime instance.
    /// </summary>
    [Serializable]
    public sealed class BoundPropertyInfo : ICustomValue
    {
        #region Fields (5)

        // Description of this object: This description should be displayed to the user
        // Format can be: TemplateName:PropertyDisplayName or,
        //                TemplateName:PropertyName or,
        //                PropertyTypeString
        private string mDescription; // Description of the bound property

        /// <summary>
        /// Assigned only from a non-null template in the two-argument SetInfo or by StringToValue.
        /// The type-only SetInfo leaves it unchanged.
        /// </summary>
        private bool mIsConnection; // Is this for a connnection property?
        private string mPropertyKey; // Property key of the bound property
        /// <summary>
        /// None until set, and stays None after the two-argument SetInfo when no property is given.
        /// </summary>
        private PropertyType mType; // Property type

        /// <summary>
        /// Guid.Empty marks an info that is not tied to a template, as after the type-only SetInfo.
        /// </summary>
        private Guid mTemplateId; // Template Id of the specified property

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of <see cref="BoundPropertyInfo"/> class.
        /// </summary>
        public BoundPropertyInfo()
        {
            mTemplateId = Guid.Empty;
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (3) 

        /// <summary>
        /// Sete the information
        /// </summary>
        /// <param name="type">Property type</param>
        public void SetInfo(PropertyType type)
        {
            // Clears any earlier template binding so the info describes only a bare property type.
            mTemplateId = Guid.Empty;
            mPropertyKey = string.Empty;
            mType = type;
            // The description becomes the enum name, for example Double.
            mDescription = mType.ToString();
        }

        /// <summary>
        /// Sets the information
        /// </summary>
        /// <param name="template">Template instance</param>
        /// <param name="property">Template's metaproeprty</param>
        public void SetInfo(ITemplate template, IMetaProperty property)
        {
            // All fields except mIsConnection are reset first, so a null template or property
            // leaves its part empty rather than stale.
            mTemplateId = Guid.Empty;
            mPropertyKey = string.Empty;
            mType = PropertyType.None;

            // Build up the description
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (template != null)
            {
                // No need for a name, as it is a drop down list
                mTemplateId = template.Id;
                // Assigned only inside this branch, so a null template keeps whatever value the
                // field held before.
                mIsConnection = template is IConnectionTemplate;

                sb.Append(template.Name);
            }
            if (property != null)
            {
                // Match the property key
                mPropertyKey = property.Key;
                mType = property.Type;

                sb.Append(":");
                // Uses the display name when present, else the name, giving for example Pump:Flow
                // Rate. With a null template the text starts with the colon. With a null property
                // it is just the template name, and Type stays None.
                sb.Append(string.IsNullOrEmpty(property.DisplayName) ? property.Name : property.DisplayName);
            }
            mDescription = sb.ToString();
        }

        /// <summary>
        /// Returns a human readable format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns null for a new instance on which neither SetInfo nor StringToValue has run.
            return mDescription;
        }

        #endregion Methods

        #region Properties (4)

        /// <summary>
        /// Gets the property key of the bound metaproperty
        /// </summary>
        /// <value>The property key.</value>
        public string PropertyKey { get { return mPropertyKey; } }

        /// <summary>
        /// Gets or sets a value indicating whether the this bound property knows that it
        /// is for a connection or for a brix.
        /// </summary>
        /// <value>The type of the template.</value>
        public bool IsConnection
        {
            get { return mIsConnection; }
            private set { mIsConnection = value; }
        }

        /// <summary>
        /// Gets the type the property of <see cref="PropertyType"/>.
        /// </summary>
        /// <value>The type of the property.</value>
        public PropertyType PropertyType { get { return mType; } }

        /// <summary>
        /// Gets the template Id.
        /// </summary>
        /// <value>The template Id</value>
        public Guid TemplateId { get { return mTemplateId; } }

        #endregion Properties

        #region ICustomValue Members

        /// <summary>
        /// Writes five pairs in a fixed order with no trailing separator, for example
        /// Id=&lt;guid&gt;;Key=Flow;Type=Double;Description=Pump:Flow;IsConnection=False.
        /// StringToValue reads the same names.
        /// </summary>
        public string ValueToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("Id=" + mTemplateId.ToString() + ";");
            sb.Append("Key=" + mPropertyKey + ";");
            sb.Append("Type=" + mType.ToString() + ";");
            sb.Append("Description=" + mDescription + ";");
            sb.Append("IsConnection=" + mIsConnection.ToString());

            return sb.ToString();
        }

        public void StringToValue(string str)
        {
            // Pairs may come in any order. A segment without an equals sign is skipped and an
            // unknown name is ignored, so any field not present keeps its current value.
            string[] splitSet = str.Split(new char[] { ';' });

            foreach (string pairStr in splitSet)
            {
                string[] strval = pairStr.Split(new char[] { '=' });
                if (strval.Length < 2)
                    continue;

                if (strval[0] == "Id")
                    mTemplateId = new Guid(strval[1]);
                else if (strval[0] == "Key")
                    mPropertyKey = strval[1];
                else if (strval[0] == "Type")
                    mType = (PropertyType) Enum.Parse(typeof(PropertyType), strval[1], true);
                else if (strval[0] == "Description")
                    mDescription = strval[1];
                else if (strval[0] == "IsConnection")
                    mIsConnection = bool.Parse(strval[1]);
            }
        }

        #endregion
    }

    /// <summary>
    /// This class represents information concerning the template
    /// and template publication key which identifies the source 
    /// of a result.
    /// </summary>
    [Serializable]
    public sealed class BoundResultInfo : ICustomValue
    {
        #region Fields (3)

        private string mDescription;
        /// <summary>
        /// Publication number within the template. It is written and read under the name Key in the
        /// text form.
        /// </summary>
        private int mPublicationId;

        // Type of publication
        private PropertyType mType;

        private Guid mTemplateId;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of <see cref="BoundResultInfo"/>.
        /// </summary>
        public BoundResultInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="BoundResultInfo"/> class.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="publicationId">The publication identifier.</param>
        public BoundResultInfo(ITemplate template, int publicationId)
        {
            // Delegates to SetInfo, so a null template gives Guid.Empty and leaves the description
            // null.
            SetInfo(template, publicationId);
        }

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Sets the template and publication Id.
        /// </summary>
        /// <param name="template">Template instance.</param>
        /// <param name="publicationId">Template publication instance.</param>
        public void SetInfo(ITemplate template, int publicationId)
        {
            // Both ids are always stored. The description is only rebuilt for a non-null template,
            // and the type only changes when the publication is found; otherwise they keep earlier
            // values.
            mTemplateId = template != null ? template.Id : Guid.Empty;
            mPublicationId = publicationId;

            if (template != null)
            {
                // Find the publication
                IPublication pub = template.GetPublication(publicationId);

                // Build up the description
                mDescription = template.Name;
                if (pub != null)
                {
                    // The description becomes TemplateName:PublicationName, or stays just the
                    // template name when GetPublication returns null for this id.
                    mDescription += ":" + pub.Name;
                    mType = pub.Type;
                }
            }
        }

        /// <summary>
        /// String representation of this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Null for an instance created with the parameterless constructor and never set.
            return mDescription;
        }

        #endregion Methods

        #region Properties (3)

        /// <summary>
        /// Gets the template Id which produced the result.
        /// </summary>
        /// <value>The template identifier.</value>
        public Guid TemplateId { get { return mTemplateId; } }

        /// <summary>
        /// Gets the publication identifier.
        /// </summary>
        /// <value>The publication identifier.</value>
        public int BoundPublicationId { get { return mPublicationId; } }

        /// <summary>
        /// Gets the type of publication/result.
        /// </summary>
        public PropertyType PropertyType { get { return mType; } }

        #endregion Properties

        #region ICustomValue Members

        public string ValueToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The id is written as TemplateId here but as Id in BoundPropertyInfo, so each class
            // only reads its own text form.
            sb.Append("TemplateId=" + mTemplateId.ToString() + ";");
            sb.Append("Key=" + mPublicationId.ToString() + ";");
            sb.Append("Type=" + mType.ToString() + ";");
            sb.Append("Description=" + mDescription);

            return sb.ToString();
        }

        public void StringToValue(string str)
        {
            string[] splitSet = str.Split(new char[] { ';' });

            foreach (string pairStr in splitSet)
            {
                string[] strval = pairStr.Split(new char[] { '=' });
                if (strval.Length < 2)
                    continue;

                if (strval[0] == "TemplateId")
                    mTemplateId = new Guid(strval[1]);
                else if (strval[0] == "Key")
                    mPublicationId = Convert.ToInt32(strval[1]);
                else if (strval[0] == "Type")
                    mType = (PropertyType) Enum.Parse(typeof(PropertyType), strval[1], true);
                else if (strval[0] == "Description")
                    mDescription = strval[1];
            }
        }

        #endregion
    }

    /// <summary>
    /// Generic implementation of the <see cref="IMetaValueSet"/> interface.
    /// </summary>
    [Serializable]
    public class MetaValueSet : IMetaValueSet, ICustomValue
    {
        /// <summary>
        /// Starts with an empty property bag and Type None. Mode and the other entries are added
        /// later through the indexers.
        /// </summary>
        public MetaValueSet()
        {
            Properties = new Dictionary<int, object>();
            Type = PropertyType.None;
        }

        public MetaValueSet(PropertyType type)
        {
            Properties = new Dictionary<int, object>();
            Type = type;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Requires a Mode entry, because the stored object is unboxed to VariableMode. A mode
            // not handled below yields an empty string.
            switch ((VariableMode)this[MetaValueSetKeys.Mode])
            {
                case VariableMode.Collection:
                    // Display set of items
                    {
                        ICollection<object> col = this[MetaValueSetKeys.Collection] as ICollection<object>;                                                
                        // A collection that is missing or not an ICollection<object> counts as
                        // zero, giving Set of 0 items.
                        int count = col != null ? col.Count : 0;
                        sb.Append("Set of " + count.ToString() + " items");
                    }
                    break;
                case VariableMode.ContinuousRange:
                    // Display first and last values
                    {
                        // Missing entries print as nothing through string concatenation. First 1
                        // and Last 10 give From 1 to 10.
                        sb.Append("From " + this[MetaValueSetKeys.First] + " to " + this[MetaValueSetKeys.Last]);
                    }
                    break;
                case VariableMode.DiscreteRange:
                    // Display first, last values and step
                    {
                        // With First 1, Last 10 and Step 2 this gives From 1 to 10 Step 2.
                        sb.Append("From " + this[MetaValueSetKeys.First] + " to " + this[MetaValueSetKeys.Last] + " Step " + this[MetaValueSetKeys.Step]);
                    }
                    break;
                case VariableMode.DeltaValue:
                    // Display Distribution
                    {
                        // Prints the stored distribution's ToString followed by the word
                        // variation.
                        sb.Append(this[MetaValueSetKeys.Distribution] + " variation");
                    }
                    break;
            }

            return sb.ToString();
        }

        #region IMetaValueSet Members

        public PropertyType Type
        {
            get; protected set;
        }

        /// <summary>
        /// Both indexers share one dictionary: the enum key is stored as its int value. So
        /// this[MetaValueSetKeys.First] and this[(int)MetaValueSetKeys.First] read and write the
        /// same entry.
        /// </summary>
        public object this[MetaValueSetKeys key]
        {
            get
            {
                object value = null;
                // Reading a missing key returns null instead of throwing. Writing adds the entry
                // or replaces it.
                Properties.TryGetValue((int)key, out value);
                return value;
            }
            set
            {
                Properties[(int)key] = value;
            }
        }
        public object this[int key]
        {
            get
            {
                object value = null;
                Properties.TryGetValue(key, out value);
                return value;
            }
            set
            {
                Properties[key] = value;
            }
        }

        public Dictionary<int, object> Properties
        {
            get; protected set;
        }

        public void Clear()
        {
            Properties.Clear();
        }

        /// <summary>
        /// Takes the owner's current value of the property named by meta.Key, converted by
        /// Converter to the type matching meta.Type. It pairs that value with this meta set in a
        /// new ValueSet. The set keeps a reference to this instance, so later changes to its
        /// entries are visible through the value set.
        /// </summary>
        public IValueSet CreateValueSet(IMetaProperty meta, IPropertyOwner owner)
        {
            object newVal = null;
            // Mode is read before the null checks, so it must be present even when meta or owner
            // is null.
            VariableMode mode = (VariableMode) this[MetaValueSetKeys.Mode];

            // With a null meta or owner no conversion happens and the reference value stays null.
            if (meta != null && owner != null)
            {                
                Converter cvt = new Converter();

                switch (meta.Type)
                {
                    case PropertyType.BrixVector:
                        newVal = cvt.GetBrixDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.Boolean:
                        newVal = cvt.GetBoolean(owner, meta.Key);
                        break;
                    case PropertyType.CalendarSeries:
                        {
                            // In Collection mode the reference value is the list of alternatives
                            // stored in this meta set, not the owner's current series.
                            if (mode == VariableMode.Collection)
                                newVal = GetCalendarSeriesCollection(meta as ICalendarSeriesProperty, owner, cvt);
                            else
                                newVal = cvt.GetCalendarSeriesDataCollection(owner, meta.Key);
                        }
                        break;
                    case PropertyType.Color:
                        newVal = cvt.GetColor(owner, meta.Key);
                        break;
                    case PropertyType.DateTime:
                        newVal = cvt.GetDateTime(owner, meta.Key);
                        break;
                    case PropertyType.DateTimeVector:
                        newVal = cvt.GetDateTimeDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.Directory:
                        newVal = cvt.GetString(owner, meta.Key);
                        break;
                    case PropertyType.Distribution:
                        newVal = cvt.GetDistribution(owner, meta.Key);
                        break;
                    case PropertyType.Double:
                        newVal = cvt.GetDouble(owner, meta.Key);
                        break;
                    case PropertyType.DoubleMatrix:
                        newVal = cvt.GetDoublePairDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.DoubleVector:
                        newVal = cvt.GetDoubleDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.Enum:
                        newVal = cvt.GetEnum(owner, meta.Key);
                        break;
                    case PropertyType.EnumVector:
                        newVal = cvt.GetEnumDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.File:
                        newVal = cvt.GetString(owner, meta.Key);
                        break;
                    case PropertyType.FileList:
                        newVal = cvt.GetStringDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.Font:
                        newVal = cvt.GetFont(owner, meta.Key);
                        break;
                    case PropertyType.Hyperlink:
                        newVal = cvt.GetHyperlink(owner, meta.Key);
                        break;
                    case PropertyType.Int:
                        newVal = cvt.GetInt(owner, meta.Key);
                        break;
                    case PropertyType.IntVector:
                        newVal = cvt.GetIntDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.IntDoubleMatrix:
                        newVal = cvt.GetIntDoublePairDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.IntMatrix:
                        newVal = cvt.GetIntPairDataCollection(owner, meta.Key);
                        break;
                    // Pair and Triplet, like any type not listed, leave the reference value null.
                    case PropertyType.Pair:
                        break;
                    case PropertyType.Position:
                        newVal = cvt.GetPosition(owner, meta.Key);
                        break;
                    case PropertyType.PositionVector:
                        newVal = cvt.GetPositionDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.RefBrixDoubleMatrix:
                        newVal = cvt.GetRefBrixDoubleDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.ReferenceBrix:
                        newVal = cvt.GetRefBrixId(owner, meta.Key);
                        break;
                    case PropertyType.ReferenceBrixVector:
                        newVal = cvt.GetRefBrixDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.Space:
                        newVal = cvt.GetSpace(owner, meta.Key);
                        break;
                    case PropertyType.String:
                        newVal = cvt.GetString(owner, meta.Key);
                        break;
                    case PropertyType.StringVector:
                        newVal = cvt.GetStringDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.TableFunction:
                        newVal = cvt.GetTableFunctionDataCollection(owner, meta.Key);
                        break;
                    case PropertyType.TimeSeries:
                        {
                            // Same rule as for calendar series: Collection mode takes the stored
                            // alternatives instead of the owner's series.
                            if ((VariableMode) this[MetaValueSetKeys.Mode] == VariableMode.Collection)
                                newVal = GetTimeSeriesCollection(meta as ITimeSeriesProperty, owner, cvt);
                            else
                                newVal = cvt.GetTimeSeriesDataCollection(owner, meta.Key);
                        }
                        break;
                    case PropertyType.Triplet:
                        break;
                }
            }

            return new ValueSet(this, newVal);
        }

        /// <summary>
        /// Returns a new list holding the same items as the Collection entry, so later additions or
        /// removals in the stored list do not change it. A null property, or a Collection that is
        /// not an IList&lt;object&gt;, gives an empty list.
        /// </summary>
        private IList<object> GetTimeSeriesCollection(ITimeSeriesProperty tsp, IPropertyOwner owner, Converter cvt)
        {
            IList<object> colObjs = this[MetaValueSetKeys.Collection] as IList<object>;

            List<object> stepValues = new List<object>();
            if (tsp != null && colObjs != null)
            {
                foreach (object colObj in colObjs)
                {
                    stepValues.Add(colObj);
                }
            }

            return stepValues;
        }

        private IList<object> GetCalendarSeriesCollection(ICalendarSeriesProperty csp, IPropertyOwner owner, Converter cvt)
        {
            IList<object> colObjs = this[MetaValueSetKeys.Collection] as IList<object>;

            List<object> stepValues = new List<object>();
            if (csp != null && colObjs != null)
            {
                foreach (object colObj in colObjs)
                {
                    // If it's a data binding make specific value
                    DataBindingValue dbv = colObj as DataBindingValue;
                    if (dbv != null)
                    {
                        // A data-binding item is resolved against the calendar-series property. A
                        // result that is not a CalendarSeriesDataCollection is dropped, so the
                        // returned list can be shorter than the stored collection.
                        CalendarSeriesDataCollection asp = dbv.GetValue(csp) as CalendarSeriesDataCollection;
                        if (asp != null)
                            stepValues.Add(asp);
                    }
                    else
                        stepValues.Add(colObj);
                }
            }

            return stepValues;
        }

        #endregion

        #region ICustomValue Members

        /// <summary>
        /// Writes Type first, then each entry under its int key, for example Type=Double;0=1;1=10;.
        /// Each value is written with its own ToString.
        /// </summary>
        public string ValueToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("Type=" + Type.ToString() + ";");

            foreach (KeyValuePair<int, object> kvp in Properties)
            {
                sb.Append(kvp.Key.ToString() + "=" + kvp.Value.ToString() + ";");
            }

            return sb.ToString();
        }

        public void StringToValue(string str)
        {
            string[] splitSet = str.Split(new char[] { ';' });

            if (splitSet.Length > 0)
            {
                // Determine it's type
                string[] strval = splitSet[0].Split(new char[] { '=' });
                if (strval[0] == "Type")
                {
                    // The type name is matched without regard to case, and an unknown name makes
                    // Enum.Parse throw.
                    Type = (PropertyType) Enum.Parse(typeof(PropertyType), strval[1], true);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// General implementation of <see cref="IValueSet"/> interface.
    /// </summary>
    [Serializable]
    public class ValueSet : IValueSet
    {
        /// <summary>
        /// Initializes a new instance of <see cref="ValueSet"/> class.
        /// </summary>
        public ValueSet()
        {
            // Gets a fresh meta set of type None with no entries, and the reference value stays
            // null.
            MetaValue = new MetaValueSet();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ValueSet"/> class.
        /// </summary>
        public ValueSet(PropertyType type)
        {
            MetaValue = new MetaValueSet(type);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ValueSet"/> class.
        /// </summary>        
        public ValueSet(IMetaValueSet metavalue, object refValue)
        {
            // Keeps the given meta set as it is, so a set built by MetaValueSet.CreateValueSet
            // shares its entries with that meta set.
            MetaValue = metavalue;
            ReferenceValue = refValue;
        }

        #region IValueSet Members

        public IMetaValueSet MetaValue
        {
            get; protected set;
        }

        public PropertyType Type
        {
            // Type and both indexers forward to MetaValue, so a value set has no entries of its
            // own. Writing through it changes the meta set and any other value set sharing it.
            get { return MetaValue.Type; }
        }

        public object this[MetaValueSetKeys key]
        {
            get
            {
                return MetaValue[key];
            }
            set
            {
                MetaValue[key] = value;
            }
        }
        public object this[int key]
        {
            get
            {
                return MetaValue[key];
            }
            set
            {
                MetaValue[key] = value;
            }
        }

        /// <summary>
        /// The value captured from the owner when the set was created, or null when nothing was
        /// converted.
        /// </summary>
        public object ReferenceValue
        {
            get; protected set;
        }
        #endregion
    }
}
