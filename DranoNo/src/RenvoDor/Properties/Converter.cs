using System;
using System.Collections.Generic;
using DranoNo.Simulation;
using DranoNo.Documents;
using System.Drawing;
using DranoNo.Platform;


namespace RenvoDor.Properties
{
    /// <summary>
    /// Maintains a central conversion library mapping Brix properties to their corresponding implementations.
    /// </summary>
    public class Converter : IValueConverter
    {
        /// <summary>
        /// Null unless a logger constructor or the Validator setter supplies one; every logging
        /// helper checks for null first, so conversions still run with no logger attached.
        /// </summary>
        private ILogger mLogger; // The validation mLogger assigned to record runtime errors
        /// <summary>
        /// Passed to InitDataSource only when a binding has no data source yet. It stays null if
        /// the one- or zero-argument constructor was used, so bindings then receive a null list.
        /// </summary>
        private IList<IDataSrcDocument> mDataSources;      // The set of data source documents



        /// <summary>
        /// Default constructor
        /// </summary>
        public Converter()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">The error logger assigned to the converter</param>
        public Converter(ILogger logger)
        {
            // Data sources stay null with this constructor, so any unresolved binding gets a null
            // list from InitDataSource.
            mLogger = logger;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger">The validation mLogger assigned to the converter</param>
        /// <param name="dataSrcDocuments">The set of currently active data source documents</param>
        public Converter(ILogger logger, IList<IDataSrcDocument> dataSrcDocuments)
        {
            mLogger = logger;
            // The list is held by reference, so documents added to or removed from it later are
            // seen by later lookups.
            mDataSources = dataSrcDocuments;
        }

        /// <summary>
        /// Gets or sets the validation logger
        /// </summary>
        public ILogger Validator
        {
            get
            {
                return mLogger;
            }
            set
            {
                mLogger = value;
            }
        }

        /// <summary>
        /// Method used to test the functionality of the converter.  Not supported.
        /// </summary>
        /// <param name="meta">The meta data information for the property of interest</param>
        /// <param name="binding">The the data value to be bound.</param>
        /// <param name="src">The data source instance from which the binding should draw data</param>
        /// <returns>False if no meta data is given, otherwise null.</returns>
        public object Test(IMetaProperty meta, object binding, Model.IDataSource src)
        {
            // Returns a boxed false for missing metadata and null in every other case, so callers
            // must test the result type and not only check for null.
            if (meta == null)
                return false;

            try
            {
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Gets the property as a Boolean value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The Boolean value</returns>
        public bool GetBoolean(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IMetaProperty meta = owner.GetProperty(key);
                // GetValue can return either a stored value or a DataBindingValue that points at
                // an external source; every typed getter below separates the two cases.
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                if (binding != null)
                {
                    // A binding is attached to a source lazily, on its first read. After that its
                    // DataSource is reused and the current data source list is not consulted
                    // again.
                    if (binding.DataSource == null)
                        binding.InitDataSource(mDataSources);

                    data = binding.GetValue(meta);
                }

                // Convert.ToBoolean gives false for null and throws FormatException for strings
                // other than "True"/"False", for example "yes". This getter does not log the
                // failure.
                return Convert.ToBoolean(data);
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Retrieves the brix data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The brix data collection</returns>
        public Value.BrixDataCollection GetBrixDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
                return owner.GetValue(key) as Value.BrixDataCollection;
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Retrieves the value for a property which contains a CalendarSeriesDataCollection
        /// </summary>
        /// <param name="owner">The owner of the property</param>
        /// <param name="key">The property key</param>
        /// <returns>The CalendarSeriesDataCollection on success, otherwise null</returns>
        public Value.CalendarSeriesDataCollection GetCalendarSeriesDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                // The cast gives null when the property is registered with another metadata type.
                // LogError then reports "Unknown Property", and the null is still passed to the
                // binding.
                ICalendarSeriesProperty meta = owner.GetProperty(key) as ICalendarSeriesProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        // A bound value of the wrong type turns into null rather than an
                        // exception.
                        return binding.GetValue(meta) as Value.CalendarSeriesDataCollection;
                    }

                    return data as Value.CalendarSeriesDataCollection;
                }
                catch(Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    // throw ex resets the stack trace to this line; the error is logged here
                    // before it reaches the caller.
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as a Color structure
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The color value</returns>
        public Color GetColor(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IColorProperty meta = owner.GetProperty(key) as IColorProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        // Unboxing throws if the binding returns null or a value that is not a
                        // Color; that exception is logged and rethrown below.
                        return (Color)binding.GetValue(meta);
                    }

                    // Stored colours are parsed by ColorConverter, so named colours ("Red") and
                    // "#RRGGBB" strings are both accepted; a Color already stored is returned as it is.
                    if (data is Color)
                        return (Color)data;
                    ColorConverter converter = new ColorConverter();
                    return (Color)converter.ConvertFrom(data);
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as a DateTime value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The DateTime value</returns>
        public DateTime GetDate(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IDateTimeProperty meta = owner.GetProperty(key) as IDateTimeProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return (DateTime)binding.GetValue(meta);
                    }

                    // Convert.ToDateTime returns DateTime.MinValue for null, so a missing value
                    // gives 0001-01-01 instead of an error.
                    return Convert.ToDateTime(data);
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the property as a DateTime value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The DateTime value</returns>
        public DateTime GetDateTime(Model.IPropertyOwner owner, string key)
        {
            // Plain alias of GetDate; both names return the same value.
            return GetDate(owner, key);
        }

        /// <summary>
        /// Retrieves the datetime data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The date time collection</returns>
        public Value.DateTimeDataCollection GetDateTimeDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IDateTimeVectorProperty meta = owner.GetProperty(key) as IDateTimeVectorProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.DateTimeDataCollection;
                    }

                    return data as Value.DateTimeDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as a distribution type
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The Distribution type</returns>
        public Value.Distribution GetDistribution(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                // Null when no Distribution is stored; bindings are not resolved for this type.
                return owner.GetValue(key) as Value.Distribution;
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as an IDistribution
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <param name="generator">The random number generator to be used by the IDistribution instance</param>
        /// <returns>The IDistribution type</returns>
        public IDistribution GetIDistribution(Model.IPropertyOwner owner, string key, IRandGenerator generator)
        {
            // Stays null on any failure, because the catch below swallows every exception,
            // including a null owner.
            IDistribution dis = null;
            try
            {
                Value.Distribution vadis = GetDistribution(owner, key);
                // Called without checking owner; when owner is null, GetDistribution has already
                // thrown and the catch turns it into a null result.
                IDistributionProperty meta = owner.GetProperty(key) as IDistributionProperty;
                Value.DoublePair limits = null;
                if (meta != null)
                {
                    // Reads vadis.DistributionType before the null check on vadis. A missing
                    // distribution throws here and ends up as a null result through the catch.
                    limits = meta.GetValueLimits(vadis.DistributionType);
                }

                if (vadis != null)
                {
                    // When limits are present they go to the bounded overload as the lower (First)
                    // and upper (Second) values; otherwise the distribution is built without
                    // limits.
                    if (limits != null)
                        dis = DranoNo.Simulation.Random.Distribution.GetIDistribution(vadis,limits.First, limits.Second, generator); 
                    else
                        dis = DranoNo.Simulation.Random.Distribution.GetIDistribution(vadis, generator);  
                }
                    
            }
            catch { }
            return dis;
        }

        /// <summary>
        /// Retrieves the double pair data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The double pair collection</returns>
        public Value.DoublePairDataCollection GetDoublePairDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IDoubleMatrixProperty meta = owner.GetProperty(key) as IDoubleMatrixProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.DoublePairDataCollection;
                    }

                    return data as Value.DoublePairDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the property as a double value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The double value</returns>
        public Value.NumberUnit<double> GetDouble(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IDoubleProperty meta = owner.GetProperty(key) as IDoubleProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        object val = binding.GetValue(meta);

                        // A bound value that already carries a unit is returned as it is; any
                        // other value is converted to double and given an empty unit.
                        if (val is Value.NumberUnit<double>)
                            return val  as Value.NumberUnit<double>;
                        else
                            return new Value.NumberUnit<double>(Convert.ToDouble(val), String.Empty);
                    }

                    // A raw double becomes unitless, e.g. 2.5 -> NumberUnit(2.5, ""). Any other
                    // type that is not a NumberUnit<double> gives null, not an error.
                    if (data is double)
                        return new Value.NumberUnit<double>((double)data, string.Empty);
                    else
                        return data as Value.NumberUnit<double>;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as a double value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The double value</returns>
        public double GetDoubleVal(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                // Null from GetDouble means the value was neither a double nor a
                // NumberUnit<double>, so it is reported as a cast failure.
                Value.NumberUnit<double> number = GetDouble(owner, key);
                if (number != null)
                    return number.Value;
                else
                throw new InvalidCastException();
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Retrieves the double data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The double data collection</returns>
        public Value.DoubleDataCollection GetDoubleDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IDoubleVectorProperty meta = owner.GetProperty(key) as IDoubleVectorProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.DoubleDataCollection;
                    }

                    return data as Value.DoubleDataCollection;
                }
                catch(Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the property as an string value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The enumeration value as a string</returns>
        public string GetEnum(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IEnumProperty meta = owner.GetProperty(key) as IEnumProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    string val = string.Empty;
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        // A null bound value throws NullReferenceException here, which is logged
                        // and rethrown. Bound values are not checked against the enum's allowed
                        // values.
                        return binding.GetValue(meta).ToString();
                    }
                    else
                    {
                        // A stored null throws here, and so does a null meta on the next line;
                        // both end up in the catch, logged and rethrown.
                        val = data.ToString();
                        // A stored value outside the allowed list is logged and becomes an empty
                        // string, not an exception. The comparison is case-sensitive.
                        if (Array.IndexOf(meta.GetValues(), val) == -1)
                        {
                            LogError(meta, "Invalid enumeration value returned", owner);
                            val = string.Empty;
                        }
                    }

                    return val;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw (ex);
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as a Font value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The font value</returns>
        public Font GetFont(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
                return owner.GetValue(key) as Font;
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as a hyper link value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The Uri hyper link value</returns>
        public Uri GetHyperlink(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                try
                {
                    // A null stored value, or text that is not an absolute URI, is reported as
                    // InvalidCastException; the original exception and its message are dropped and
                    // nothing is logged.
                    return new Uri(owner.GetValue(key).ToString());
                }
                catch (Exception)
                {
                    throw new InvalidCastException();
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as an Image value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The image value</returns>
        public Image GetImage(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                return owner.GetValue(key) as Image;
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Retrieves the int-double data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The int-double pair data collection</returns>
        public Value.IntDoublePairDataCollection GetIntDoublePairDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IIntDoubleMatrixProperty meta = owner.GetProperty(key) as IIntDoubleMatrixProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.IntDoublePairDataCollection;
                    }

                    return data as Value.IntDoublePairDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Retrieves the int pair data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The int pair data collection</returns>
        public Value.IntPairDataCollection GetIntPairDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IIntMatrixProperty meta = owner.GetProperty(key) as IIntMatrixProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.IntPairDataCollection;
                    }

                    return data as Value.IntPairDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as an integer value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The integer value</returns>
        public Value.NumberUnit<int> GetInt(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IIntProperty meta = owner.GetProperty(key) as IIntProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        object val = binding.GetValue(meta);
                        if (val == null)
                            throw new InvalidOperationException("Could not retrieve external integer value");

                        if (val is Value.NumberUnit<int>)
                            return val as Value.NumberUnit <int>;
                        else
                            return new Value.NumberUnit<int>(Convert.ToInt32(val), String.Empty);
                    }

                    // Raw ints become unitless; other types that are not a NumberUnit<int> give
                    // null, which GetIntVal turns into InvalidCastException.
                    if (data is int)
                        return new Value.NumberUnit<int>((int)data, string.Empty);
                    else
                        return data as Value.NumberUnit<int>;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the property as an integer value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The integer value</returns>
        public int GetIntVal(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                Value.NumberUnit<int> number = GetInt(owner, key);
                if (number != null)
                    return number.Value;
                else
                    throw new InvalidCastException();
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the id for a Brix reference
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The id of the Brix reference</returns>
        public Guid GetRefBrixId(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                // Unboxing throws NullReferenceException for null and InvalidCastException for
                // non-Guid values; nothing is logged.
                return (Guid)owner.GetValue(key);
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Coverts the property to a ReferenceBrixDataCollection.
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The ReferenceBrixDataCollection</returns>
        public Value.ReferenceBrixDataCollection GetRefBrixDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                return owner.GetValue(key) as Value.ReferenceBrixDataCollection;
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Converts the property to a RefBrixDoubleDataCollection
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The RefBrixDoubleDataCollection</returns>
        public Value.RefBrixDoubleDataCollection GetRefBrixDoubleDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                Value.RefBrixDoubleDataCollection data = owner.GetValue(key) as Value.RefBrixDoubleDataCollection;
                // Unlike the other collection getters, a missing or mistyped value throws here
                // instead of returning null.
                if (data == null)
                    throw new InvalidCastException();

                return data;
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Retrieves the integer data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The integer data collection</returns>
        public Value.IntDataCollection GetIntDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IIntVectorProperty meta = owner.GetProperty(key) as IIntVectorProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.IntDataCollection;
                    }

                    return data as Value.IntDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the value of a property which returns a Pair
        /// </summary>
        /// <typeparam name="X">The first type</typeparam>
        /// <typeparam name="Y">The second type</typeparam>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>A Pair instance on success, otherwise null</returns>
        public Value.Pair<X, Y> GetPair<X, Y>(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
                return owner.GetValue(key) as Value.Pair<X, Y>;
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the value of a property which returns a Position
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>A Position instance on success, otherwise null</returns>
        public Value.Position GetPosition(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
                return owner.GetValue(key) as Value.Position;
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the value of a property which return a Space
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>A Space instance on success, otherwise null</returns>
        public Value.Space GetSpace(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
                return owner.GetValue(key) as Value.Space;
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the value of a property which returns a PositionDataCollection
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>A PositionDataCollection instance on success, otherwise null</returns>
        public Value.PositionDataCollection GetPositionDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
                return owner.GetValue(key) as Value.PositionDataCollection;
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the random number generator type
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The key that retrieves the generator type</param>
        /// <returns>The random number generator type</returns>
        public GeneratorType GetGeneratorType(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                try
                {
                    // Parsing ignores case, so "xorshift128" matches. Null throws
                    // NullReferenceException and unknown names throw ArgumentException; both pass
                    // through unchanged.
                    return (GeneratorType)Enum.Parse(typeof(GeneratorType), owner.GetValue(key).ToString(), true);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Creates an IRandGenerator instance based on a user defined seed and random number generator type
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="gentypeKey">The key that retrieves the generator type</param>
        /// <param name="seedKey">The key that retrieves the seed</param>
        /// <returns>An return an instance of IRandGenerator</returns>
        public IRandGenerator GetGenerator(Model.IPropertyOwner owner, string gentypeKey, string seedKey)
        {
            IRandGenerator gen = null;
            // The fallback seed is the low 32 bits of the current tick count. It is used only when
            // the seed property resolves to null, so runs that use it cannot be reproduced.
            int seed = (int)DateTime.Now.Ticks;
            if (owner != null)
            {
                // MersenneTwister is the generator used if the type lookup fails without throwing.
                // In practice a lookup failure throws, so this value is used only when a later
                // step fails.
                GeneratorType gentype = GeneratorType.MersenneTwister;
                bool set = false;
                try
                {
                    try
                    {
                        gentype = GetGeneratorType(owner, gentypeKey);
                        Value.NumberUnit<int> val = GetInt(owner, seedKey);
                        if (val != null)
                            seed = val.Value;
                        // Set only after both lookups have succeeded. Only InvalidCastException is
                        // caught, so other exceptions pass through the finally with set false and
                        // reach the caller.
                        set = true;
                    }
                    catch (InvalidCastException)
                    {
                        // A cast failure in either lookup leaves gen null: no generator is built
                        // in that case.
                        set = false;
                    }
                }
                finally
                {
                    // Generator construction sits in finally, so it runs even when an exception is
                    // propagating; set is false in that case, so nothing is built.
                    if (set)
                    {
                        // A GeneratorType not listed here leaves gen null.
                        switch (gentype)
                        {
                            case GeneratorType.ALF:
                                gen = new DranoNo.Simulation.Random.ALFGenerator(seed);
                                break;
                            case GeneratorType.MersenneTwister:
                                gen = new DranoNo.Simulation.Random.MT19937Generator(seed);
                                break;
                            case GeneratorType.Standard:
                                gen = new DranoNo.Simulation.Random.StandardGenerator(seed);
                                break;
                            case GeneratorType.XorShift128:
                                gen = new DranoNo.Simulation.Random.XorShift128Generator(seed);
                                break;
                        }
                    }
                }
            }

            return gen;
        }

        /// <summary>
        /// Gets the property as a string value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The string value</returns>
        public string GetString(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IStringProperty meta = owner.GetProperty(key) as IStringProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        // A null bound value throws NullReferenceException, which is logged; a
                        // stored null instead gives an empty string.
                        return binding.GetValue(meta).ToString();
                    }

                    return (data != null) ? data.ToString() : string.Empty;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Retrieves the string data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The string data collection</returns>
        public Value.StringDataCollection GetStringDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IStringVectorProperty meta = owner.GetProperty(key) as IStringVectorProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.StringDataCollection;
                    }

                    return data as Value.StringDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Retrieves the enum data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The collection contains valid information, otherwise a null reference</returns>
        public Value.StringDataCollection GetEnumDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                IEnumVectorProperty meta = owner.GetProperty(key) as IEnumVectorProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        // Bound enum collections are returned without filtering against the
                        // allowed values; only stored collections are filtered.
                        return binding.GetValue(meta) as Value.StringDataCollection;
                    }

                    Value.StringDataCollection values = data as Value.StringDataCollection;
                    Value.StringDataCollection colla = null;
                    if (values != null)
                    {
                        // A stored collection always gives a new collection, never the stored
                        // instance. When meta is null the new collection stays empty, because
                        // every entry is dropped.
                        colla = new Value.StringDataCollection();
                        if (meta != null)
                        {
                            string[] vals = meta.GetValues();
                            foreach (string val in values)
                            {
                                // Entries outside the allowed values are dropped silently, with no
                                // log entry, and duplicates are kept, e.g. {"A","X","A"} with
                                // allowed {"A","B"} -> {"A","A"}.
                                if (Array.IndexOf(vals, val) != -1)
                                    colla.Add(val);
                            }
                        }
                    }

                    return colla;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Retrieves the table function data value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The table function collection on success, otherwise null</returns>
        public Value.TableFunctionDataCollection GetTableFunctionDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                ITableFunctionProperty meta = owner.GetProperty(key) as ITableFunctionProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.TableFunctionDataCollection;
                    }

                    return data as Value.TableFunctionDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }


        /// <summary>
        /// Gets the property as a DateTime value
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="key">The unique property key code</param>
        /// <returns>The DateTime value</returns>
        public DateTime GetTime(Model.IPropertyOwner owner, string key)
        {
            // Also an alias of GetDate, so a time-only setting comes back as a full DateTime.
            return GetDate(owner, key);
        }


        /// <summary>
        /// Gets the value of a property which returns a TimeSeriesDataCollection
        /// </summary>
        /// <param name="owner">The owner of the property</param>
        /// <param name="key">The property key</param>
        /// <returns>The TimeSeriesDataCollection on success, otherwise null</returns>
        public Value.TimeSeriesDataCollection GetTimeSeriesDataCollection(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
            {
                ITimeSeriesProperty meta = owner.GetProperty(key) as ITimeSeriesProperty;
                object data = owner.GetValue(key);
                Value.DataBindingValue binding = data as Value.DataBindingValue;
                try
                {
                    if (binding != null)
                    {
                        if (binding.DataSource == null)
                            binding.InitDataSource(mDataSources);

                        return binding.GetValue(meta) as Value.TimeSeriesDataCollection;
                    }

                    return data as Value.TimeSeriesDataCollection;
                }
                catch (Exception ex)
                {
                    LogError(meta, ex.Message, owner);
                    throw ex;
                }
            }
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Gets the value of a property which returns a Triplet
        /// </summary>
        /// <typeparam name="X">The first type</typeparam>
        /// <typeparam name="Y">The second type</typeparam>
        /// <typeparam name="Z">The third type</typeparam>
        /// <param name="owner">The owner of the property</param>
        /// <param name="key">The property key</param>
        /// <returns>A Triplet instance on success, otherwise null</returns>
        public Value.Triplet<X, Y, Z> GetTriplet<X, Y, Z>(Model.IPropertyOwner owner, string key)
        {
            if (owner != null)
                return owner.GetValue(key) as Value.Triplet<X,Y,Z>;
            else
                throw new NullReferenceException(strNullOwner);
        }

        /// <summary>
        /// Adds the messages to error table
        /// </summary>
        /// <param name="owner">The property owner</param>
        /// <param name="messages">List of messages to be added</param>
        private void AddMessages(Model.IPropertyOwner owner, List<LogMessage> messages)
        {
            if (mLogger != null)
            {
                foreach (LogMessage msg in messages)
                {
                    // Message types not listed here are skipped without logging.
                    switch (msg.Type)
                    {
                        case MessageTypes.Error:
                            mLogger.LogError(msg.Title, msg.Description, owner, msg.Property);
                            break;
                        case MessageTypes.Warning:
                            mLogger.LogWarning(msg.Title, msg.Description, owner, msg.Property);
                            break;
                        case MessageTypes.Information:
                            mLogger.LogInformation(msg.Title, msg.Description, owner, msg.Property);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the message to the validation error logger
        /// </summary>
        /// <param name="meta">The meta data information for the property failure</param>
        /// <param name="msg">The failure message</param>
        /// <param name="owner">The property owner</param>
        private void LogError(IMetaProperty meta, string msg, Model.IPropertyOwner owner)
        {
            if (mLogger != null)
            {
                // A DisplayName that is present but empty is logged under "Conversion Error" with
                // the bare message; a named property gets a "Name: " prefix and the title
                // "Conversion error".
                string name = (meta != null) ? meta.DisplayName : "Unknown Property";
                if (name.Length == 0)
                    mLogger.LogError("Conversion Error", msg, owner);
                else
                    mLogger.LogError("Conversion error", name + ": " + msg, owner);
            }
        }

        /// <summary>
        /// Adds the message to the validation warning logger
        /// </summary>
        /// <param name="meta">The meta data information for the property failure</param>
        /// <param name="msg">The failure message</param>
        /// <param name="owner">The property owner</param>
        private void LogWarning(IMetaProperty meta, string msg, Model.IPropertyOwner owner)
        {
            if (mLogger != null)
            {
                string name = (meta != null) ? meta.DisplayName : "Unknown Property";
                if (name.Length == 0)
                    mLogger.LogWarning("Conversion Warning", msg, owner);
                else
                    mLogger.LogWarning("Conversion warning", name + ": " + msg, owner);
            }
        }

        private static string strNullOwner = "Property owner not defined";        // The null property owner error string
    }
}
