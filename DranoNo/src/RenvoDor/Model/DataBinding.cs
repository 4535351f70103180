using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.ComTypes;

using DranoNo.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using Resources = DranoNo.Resources;

namespace RenvoDor.Model
{
	/// <summary>
	/// Base class for all Data bindings.
	/// </summary>
	[Serializable]
	public abstract class DataBinding : Brix, IDataBinding
	{
		#region Constants
		/// <summary>
		/// Used to store the property type in a definition brix.
		/// </summary>
		public const string TypeKey = "Definition.Type";
		#endregion  // Constants


		#region Public methods
		/// <summary>
		/// Gets the value from the source.
		/// </summary>
		/// <param name="source">Data source.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>The argument value for this binding.</returns>
		public abstract object GetValue(IDataSource source, ILogger logger);

		/// <summary>
		/// Makes sure the binding is currently valid.
		/// </summary>
		/// <param name="logger">Logger to use to display errors.</param>
		/// <returns>True if the binding is valid.</returns>
		public override bool IsValid(ILogger logger)
		{
			// Update in derived classes.
			return true;
		}
		#endregion  // Public Methods


		#region Public properties
		/// <summary>
		/// Argument description.
		/// </summary>
		public string Description
		{
			// Throws if no description is stored, because ToString is called on the stored value.
			get { return GetValue(Resources.propertyDescription).ToString(); }
			set { SetValue(Resources.propertyDescription, value); }
		}

		/// <summary>
		/// List of property types defining the property at the top of the binding chain.
		/// </summary>
		public IList<PropertyType> SupportedTypes
		{
			get
			{
				// The types are stored as names and parsed back; a stored name that is not a
				// PropertyType member makes Enum.Parse throw. If nothing is stored, the result is
				// an empty list.
				StringDataCollection value = GetValue("Def.Types") as StringDataCollection;
				List<PropertyType> types = new List<PropertyType>();
				if (value != null)
				{
					foreach (string item in value)
						types.Add((PropertyType) Enum.Parse(typeof(PropertyType), item));
				}
				return types;
			}
		}

		/// <summary>
		/// True if any components properties are bound to this definition. If this binding
		/// is in a component library, bindings are used by any component that contains
		/// the binding.
		/// </summary>
		public bool IsBound
		{
			get
			{
				return BoundInstances.Count > 0;
			}
		}

		/// <summary>
		/// List of component ids and property keys for properties bound by following the 
		/// chain from us to the property.
		/// </summary>
		public IList<BindingReference> BoundInstances
		{
			// A read-only view, so consumers must go through AddReference and DeleteReference to
			// change it.
			get { return Refs.AsReadOnly(); }
		}

		/// <summary>
		/// Gets and sets the list of properties bound through the chain to us.
		/// </summary>
		private BindingReferences Refs
		{
			get
			{
				// Created lazily and written back, so reading the references on a binding that has
				// none stores an empty set as a side effect.
				BindingReferences value = GetValue("Ref.Ids") as BindingReferences;
				if (value == null)
				{
					value = new BindingReferences();
					SetValue("Ref.Ids", value);
				}
				return value;
			}
		}

		/// <summary>
		/// Adds a property that will be using this description to the set of consumers.
		/// </summary>
		/// <param name="instanceId">Id of component instance.</param>
		/// <param name="propertyKey">Key of component property.</param>
		public void AddReference(Guid instanceId, string propertyKey)
		{
			// IsDirty takes the result of this call, so a call that changes nothing can clear an
			// earlier dirty flag.
			IsDirty = Refs.AddReference(instanceId, propertyKey);
		}

		/// <summary>
		/// Deletes a property currently using this description from the set of consumers.
		/// </summary>
		/// <param name="instanceId">Id of component instance.</param>
		/// <param name="propertyKey">Key of component property.</param>
		public void DeleteReference(Guid instanceId, string propertyKey)
		{
			// IsDirty takes the result of this call, so a call that changes nothing can clear an
			// earlier dirty flag.
			IsDirty = Refs.DeleteReference(instanceId, propertyKey);
		}

		/// <summary>
		/// Identifies the component that owns this binding.
		/// </summary>
		public Guid SourceId
		{
			// Guid.Empty signals that the binding has no parent.
			get { return Parent != null ? Parent.Id : Guid.Empty; }
		}

		/// <summary>
		/// Component that owns this binding.
		/// </summary>
        public IDataSource Source
        {
            // Null when there is no parent or the parent is not an IDataSource.
            get { return Parent as IDataSource; }
        }

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		public virtual object ShapeValue(object value, IMetaProperty meta, ILogger logger)
		{
			object result = null;
			// Dispatches on the declared meta type. An unlisted type throws
			// NotImplementedException, so adding a PropertyType value requires a case here.
			switch (meta.Type)
			{
				case PropertyType.Boolean:
					// Boolean values are converted with no logger handling; an input that cannot
					// be converted throws to the caller.
					result = System.Convert.ToBoolean(value);
					break;
				case PropertyType.CalendarSeries:
					result = ShapeCalendarSeriesValue(value, meta, logger);
					break;
				case PropertyType.DateTime:
					result = ShapeDateTimeValue(value, meta, logger);
					break;
				case PropertyType.DateTimeVector:
					result = ShapeDateTimeVectorValue(value, meta, logger);
					break;
				case PropertyType.Directory:
					result = ShapeDirectoryValue(value, meta, logger);
					break;
				case PropertyType.Double:
					result = ShapeDoubleValue(value, meta, logger);
					break;
				case PropertyType.DoubleMatrix:
					result = ShapeDoubleMatrixValue(value, meta, logger);
					break;
				case PropertyType.DoubleVector:
					result = ShapeDoubleVectorValue(value, meta, logger);
					break;
				case PropertyType.Enum:
					result = ShapeEnumValue(value, meta, logger);
					break;
				case PropertyType.EnumVector:
					result = ShapeEnumVectorValue(value, meta, logger);
					break;
				case PropertyType.File:
					result = ShapeFileValue(value, meta, logger);
					break;
				case PropertyType.FileList:
					result = ShapeFileListValue(value, meta, logger);
					break;
				case PropertyType.Int:
					result = ShapeIntValue(value, meta, logger);
					break;
				case PropertyType.IntDoubleMatrix:
					result = ShapeIntDoubleMatrixValue(value, meta, logger);
					break;
				case PropertyType.IntMatrix:
					result = ShapeIntMatrixValue(value, meta, logger);
					break;
				case PropertyType.IntVector:
					result = ShapeIntVectorValue(value, meta, logger);
					break;
				case PropertyType.String:
					result = ShapeStringValue(value, meta, logger);
					break;
				case PropertyType.StringVector:
					result = ShapeStringVectorValue(value, meta, logger);
					break;
				case PropertyType.TimeSeries:
					result = ShapeTimeSeriesValue(value, meta, logger);
					break;
                case PropertyType.TableFunction:
                    result = ShapeTableFunctionValue(value, meta, logger);
                    break;

                default:
					throw new NotImplementedException();
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeDateTimeValue(object value, IMetaProperty meta, ILogger logger)
		{
			// If conversion fails, the result stays DateTime.MinValue and is returned after the
			// error is logged rather than being thrown.
			DateTime result = DateTime.MinValue;
			try
			{
				DateTime input = System.Convert.ToDateTime(value);
				IDateTimeProperty property = meta as IDateTimeProperty;
				result = input;
				// UpperBound is read before the null check on the property, so a meta that is not
				// an IDateTimeProperty throws here and ends in the catch, where it is reported as
				// a type mismatch.
				if (input > property.UpperBound)
				{
					result = property.UpperBound;
					if (logger != null)
						logger.LogWarning(Resources.warnOutOfBounds);
				}
				else if (input < property.LowerBound)
				{
					result = property.LowerBound;
					if (logger != null)
						logger.LogWarning(Resources.warnOutOfBounds);
				}
			}
			catch
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value.ToString(), PropertyType.DateTime), meta.Key);
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeDateTimeVectorValue(object value, IMetaProperty meta, ILogger logger)
		{
			DateTimeDataCollection result = null;
			DateTimeDataCollection input = value as DateTimeDataCollection;
			IDateTimeVectorProperty property = meta as IDateTimeVectorProperty;
			if (input != null && property != null)
			{
				result = new DateTimeDataCollection(input.Format);
				// Values are clamped per element; the warning reports the original value and its
				// index.
				for (int i = 0; i < input.Count; ++i)
				{
					DateTime item = input[i];
					if (item > property.UpperBound)
					{
						item = property.UpperBound;
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i], i));
					}
					else if (item < property.LowerBound)
					{
						item = property.LowerBound;
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i], i));
					}
					result.Add(item);
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty, PropertyType.DateTimeVector), meta.Key);
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeIntValue(object value, IMetaProperty meta, ILogger logger)
		{
			NumberUnit<int> unitVal = value as NumberUnit<int>;
			IIntProperty property = meta as IIntProperty;
			if (property != null)
			{
				/// Value and Units.
				if (unitVal != null)
				{
					// Clamps into the range [LowerBound, UpperBound]; for example, with bounds
					// 0..10 an input of 15 becomes 10. The units are checked separately, and a
					// unit mismatch is only logged: the value is still returned with its original
					// units.
					int result = Math.Max(property.LowerBound, Math.Min(property.UpperBound, unitVal.Value));
					if (result != unitVal.Value)
					{
						if (logger != null)
							logger.LogWarning(Resources.warnOutOfBounds);
					}
					if (!property.Units.Contains(unitVal.Units))
					{
						if (logger != null)
							logger.LogError(string.Format(Resources.errInvalidUnits, unitVal.Units));
					}
					return new NumberUnit<int>(result, unitVal.Units);
				}
				else
				{
					// A bare number is accepted only when the property has no units or lists the
					// empty unit; otherwise an error is logged but the clamped number is still
					// returned.
					int input = System.Convert.ToInt32(value);
					int result = Math.Max(property.LowerBound, Math.Min(property.UpperBound, input));
					if (result != input)
					{
						if (logger != null)
							logger.LogWarning(Resources.warnOutOfBounds);
					}
					if (property.Units.Count > 0 && !property.Units.Contains(string.Empty))
						if (logger != null)
							logger.LogError(string.Format(Resources.errInvalidUnits, string.Empty));
					return result;
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value.ToString(), PropertyType.Int), meta.Key);
				return null;
			}
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeIntDoubleMatrixValue(object value, IMetaProperty meta, ILogger logger)
		{
			IntDoublePairDataCollection input = value as IntDoublePairDataCollection;
			IntDoublePairDataCollection result = null;
			IIntDoubleMatrixProperty property = meta as IIntDoubleMatrixProperty;
			if (input != null && property != null)
			{
				// On a bad unit the whole value is rejected with null, and no points are copied.
				if (!ValidUnits(property.UnitInfoX, input.UnitsX, logger) || 
					!ValidUnits(property.UnitInfoY, input.UnitsY, logger))
					return null;
				result = new IntDoublePairDataCollection();
				result.UnitsX = input.UnitsX;
				result.UnitsY = input.UnitsY;
				for (int i = 0; i < input.Count; ++i)
				{
					int xValue = input[i].First;
					xValue = Math.Max(property.LowerBoundX, Math.Min(property.UpperBoundX, xValue));
					if (xValue != input[i].First)
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].First, i));
					double yValue = input[i].Second;
					yValue = Math.Max(property.LowerBoundY, Math.Min(property.UpperBoundY, yValue));
					// The y value is clamped and then rounded to PrecisionY, so the warning fires
					// for rounding as well as for limits. The x value is an integer and is only
					// clamped.
					yValue = Math.Round(yValue, property.PrecisionY);
					if (yValue != input[i].Second)
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].Second, i));
					result.Add(new IntDoublePair(xValue, yValue));
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty, 
						PropertyType.IntDoubleMatrix), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeIntMatrixValue(object value, IMetaProperty meta, ILogger logger)
		{
			IntPairDataCollection input = value as IntPairDataCollection;
			IntPairDataCollection result = null;
			IIntMatrixProperty property = meta as IIntMatrixProperty;
			if (input != null && property != null)
			{
				if (!ValidUnits(property.UnitInfoX, input.UnitsX, logger) ||
					!ValidUnits(property.UnitInfoY, input.UnitsY, logger))
					return null;
				result = new IntPairDataCollection();
				result.UnitsX = input.UnitsX;
				result.UnitsY = input.UnitsY;
				for (int i = 0; i < input.Count; ++i)
				{
					int xValue = input[i].First;
					xValue = Math.Max(property.LowerBoundX, Math.Min(property.UpperBoundX, xValue));
					if (xValue != input[i].First)
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].First, i));
					int yValue = input[i].Second;
					yValue = Math.Max(property.LowerBoundY, Math.Min(property.UpperBoundY, yValue));
					if (yValue != input[i].Second)
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].Second, i));
					result.Add(new IntPair(xValue, yValue));
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
						PropertyType.IntMatrix), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeIntVectorValue(object value, IMetaProperty meta, ILogger logger)
		{
			IntDataCollection input = value as IntDataCollection;
			IntDataCollection result = null;
			IIntVectorProperty property = meta as IIntVectorProperty;
			if (input != null && property != null)
			{
				// A bad unit rejects the whole vector with null.
				if (!ValidUnits(property.UnitInfo, input.Units, logger))
					return null;
				result = new IntDataCollection();
				result.Units = input.Units;
				for (int i = 0; i < input.Count; ++i)
				{
					int value2 = input[i];
					value2 = Math.Max(property.LowerBound, Math.Min(property.UpperBound, value2));
					if (value2 != input[i])
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i], i));
					result.Add(value2);
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
						PropertyType.IntVector), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeDirectoryValue(object value, IMetaProperty meta, ILogger logger)
		{
			string result = value != null ? value.ToString() : string.Empty;
			IDirectoryProperty property = meta as IDirectoryProperty;
			if (property != null)
			{
				// A path that does not exist yields an empty string rather than null, after the
				// error is logged.
				if (System.IO.Directory.Exists(result))
					return result;
				if (logger != null)
					logger.LogError(string.Format(Resources.errDirectoryDoesNotExist, result));
				return string.Empty;
			}
			if (logger != null)
				logger.LogError(string.Format(Resources.errTypeMismatch, result, PropertyType.Directory), meta.Key);
			return string.Empty;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeDoubleValue(object value, IMetaProperty meta, ILogger logger)
		{
			NumberUnit<double> unitVal = value as NumberUnit<double>;
			IDoubleProperty property = meta as IDoubleProperty;
			if (property != null)
			{
				/// Value and Units.
				if (unitVal != null)
				{
					double result = Math.Max(property.LowerBound, Math.Min(property.UpperBound, unitVal.Value));
					if (result != unitVal.Value)
					{
						if (logger != null)
							logger.LogWarning(Resources.warnOutOfBounds);
					}
					if (!property.Units.Contains(unitVal.Units))
					{
						if (logger != null)
							logger.LogError(string.Format(Resources.errInvalidUnits, unitVal.Units));
					}
					return new NumberUnit<double>(result, unitVal.Units);
				}
				else
				{
					// A bare number is clamped the same way, but the warning names the property by
					// DisplayName. If Units is non-empty and lacks the empty unit, the value is
					// still returned after the error.
					double input = System.Convert.ToDouble(value);
					double result = Math.Max(property.LowerBound, Math.Min(property.UpperBound, input));
					if (result != input)
					{
						if (logger != null)
							logger.LogWarning("Bounds Warning", string.Format(Resources.warnLimits, meta.DisplayName), null);
					}
					if (property.Units.Count > 0 && !property.Units.Contains(string.Empty))
						if (logger != null)
							logger.LogError(string.Format(Resources.errInvalidUnits, string.Empty));
					return result;
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value.ToString(), PropertyType.Double), meta.Key);
				return null;
			}
		}

		/// <summary>
		/// Returns true when the units are null or empty, so unitless collections always pass. A
		/// non-empty unit must appear in info.
		/// </summary>
		static bool ValidUnits(UnitsInfo info, string units, ILogger logger)
		{
			if (!string.IsNullOrEmpty(units))
			{
				if (!info.Contains(units))
				{
					if (logger != null)
						logger.LogError(string.Format(Resources.errInvalidUnits, units));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeDoubleMatrixValue(object value, IMetaProperty meta, ILogger logger)
		{
			DoublePairDataCollection input = value as DoublePairDataCollection;
			DoublePairDataCollection result = null;
			IDoubleMatrixProperty property = meta as IDoubleMatrixProperty;
			if (input != null && property != null)
			{
				if (!ValidUnits(property.UnitInfoX, input.UnitsX, logger) ||
					!ValidUnits(property.UnitInfoY, input.UnitsY, logger))
					return null;
				result = new DoublePairDataCollection();
				result.UnitsX = input.UnitsX;
				result.UnitsY = input.UnitsY;
				for (int i = 0; i < input.Count; ++i)
				{
					double xValue = input[i].First;
					xValue = Math.Max(property.LowerBoundX, Math.Min(property.UpperBoundX, xValue));
					if (xValue != input[i].First)
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].First, i));
					double yValue = input[i].Second;
					yValue = Math.Max(property.LowerBoundY, Math.Min(property.UpperBoundY, yValue));
					// The y value is clamped and then rounded to PrecisionY, so a change caused
					// only by rounding is also reported as out of bounds. The x value is clamped
					// but never rounded.
					yValue = Math.Round(yValue, property.PrecisionY);
					if (yValue != input[i].Second)
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].Second, i));
					result.Add(new DoublePair(xValue, yValue));
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty, 
						PropertyType.DoubleMatrix), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeDoubleVectorValue(object value, IMetaProperty meta, ILogger logger)
		{
			DoubleDataCollection input = value as DoubleDataCollection;
			DoubleDataCollection result = null;
			IDoubleVectorProperty property = meta as IDoubleVectorProperty;
			if (input != null && property != null)
			{
				if (!ValidUnits(property.UnitInfo, input.Units, logger))
					return null;
				result = new DoubleDataCollection();
				result.Units = input.Units;
				for (int i = 0; i < input.Count; ++i)
				{
					double value2 = input[i];
					value2 = Math.Max(property.LowerBound, Math.Min(property.UpperBound, value2));
					// Rounding happens after clamping, so the warning below also fires when a
					// value is only rounded; for example, with Precision 2, 3.14159 becomes 3.14
					// and is reported even though it lies within bounds.
					value2 = Math.Round(value2, property.Precision);
					if (value2 != input[i])
						if (logger != null)
							logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i], i));
					result.Add(value2);
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
						PropertyType.DoubleVector), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeEnumValue(object value, IMetaProperty meta, ILogger logger)
		{
			string result = string.Empty;
			StringDataCollection input = value as StringDataCollection;
			if (input != null)
			{
				// Only the first element of a collection is used; an empty collection gives an
				// empty string, which then has to pass IsValid.
				if (input.Count > 0)
					result = input[0];
			}
			else
				result = value != null ? value.ToString() : string.Empty;

			IEnumProperty property = meta as IEnumProperty;
			if (property != null)
			{
				if (!property.IsValid(result))
				{
					if (logger != null)
						logger.LogError(string.Format(Resources.errInvalidEnum, result));
					result = null;
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
						PropertyType.Enum), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeEnumVectorValue(object value, IMetaProperty meta, ILogger logger)
		{
			StringDataCollection input = value as StringDataCollection;
			StringDataCollection result = null;
			IEnumVectorProperty property = meta as IEnumVectorProperty;
			if (property != null && input != null)
			{
				result = new StringDataCollection();
				for (int i = 0; i < input.Count; ++i)
				{
					// Invalid entries are dropped rather than replaced, so the result can be
					// shorter than the input and indexes after a dropped entry shift down by one.
					if (!property.IsValid(input[i]))
					{
						if (logger != null)
							logger.LogError(string.Format(Resources.errInvalidEnumAt, input[i], i));
					}
					else
					{
						result.Add(input[i]);
					}
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
						PropertyType.EnumVector), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeFileValue(object value, IMetaProperty meta, ILogger logger)
		{
			string result = value != null ? value.ToString() : string.Empty;
			IFileProperty property = meta as IFileProperty;
			if (property != null)
			{
				if (System.IO.File.Exists(result))
				{
					// Validate extension
					FileInfo file = new FileInfo(result);
					if (property.SupportsExtension(file.Extension))
						return result;
					else
					{
						if (logger != null)
							logger.LogError(string.Format(Resources.errInvalidExtension, file.Extension));
						return null;
					}
				}
				else
				{
					if (logger != null)
						logger.LogError(string.Format(Resources.errFileDoesNotExist, result));
					return string.Empty;
				}
			}
			if (logger != null)
				logger.LogError(string.Format(Resources.errTypeMismatch, result, PropertyType.File), meta.Key);
			return string.Empty;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeFileListValue(object value, IMetaProperty meta, ILogger logger)
		{
			StringDataCollection input = value as StringDataCollection;
			IFileListProperty property = meta as IFileListProperty;
			StringDataCollection result = null;
			if (property != null && input != null)
			{
				result = new StringDataCollection();
				foreach (string item in input)
				{
					// This compares the whole list length, not the item, so once the list is
					// longer than MaxLength the warning repeats once per item; the list itself is
					// never shortened.
					if (input.Count > property.MaxLength)
						if (logger != null)
							logger.LogWarning(Resources.warnMaxLengthExceeded);
					if (System.IO.File.Exists(item))
					{
						// Validate extension
						FileInfo file = new FileInfo(item);
						if (property.SupportsExtension(file.Extension))
						{
							result.Add(item);
						}
						else
						{
							if (logger != null)
								logger.LogError(string.Format(Resources.errInvalidExtension, file.Extension));
						}
					}
					else
					{
						if (logger != null)
							logger.LogError(string.Format(Resources.errFileDoesNotExist, item));
					}
				}
			}
			else
			{
				// Reports the cast input, so a value that is not a string collection is shown as
				// an empty string in the message.
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, input != null ? input.ToString() : string.Empty,
						PropertyType.FileList), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeStringValue(object value, IMetaProperty meta, ILogger logger)
		{
			string result = string.Empty;
			StringDataCollection input = value as StringDataCollection;
			if (input != null)
			{
				// Only the first element of a collection is used; an empty collection gives an
				// empty string.
				if (input.Count > 0)
					result = input[0];
			}
			else
				result = value != null ? value.ToString() : string.Empty;

			IStringProperty property = meta as IStringProperty;
			if (property != null)
			{
				// Strings longer than MaxLength are cut to exactly MaxLength characters.
				if (result.Length > property.MaxLength)
				{
					result = result.Substring(0, property.MaxLength);
					if (logger != null)
						logger.LogWarning(Resources.warnStringLengthExceeded);
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
						PropertyType.String), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeStringVectorValue(object value, IMetaProperty meta, ILogger logger)
		{
			StringDataCollection input = value as StringDataCollection;
			StringDataCollection result = null;
			// Limits the length warning to one message per call, however many strings get
			// truncated.
			bool msgWarned = false;
			IStringVectorProperty property = meta as IStringVectorProperty;
			if (property != null && input != null)
			{
				result = new StringDataCollection();
				foreach (string item in input)
				{
					if (item.Length > property.MaxLength)
					{
						// Over-long strings are kept but cut to MaxLength characters; for example,
						// with MaxLength 5, "abcdefgh" becomes "abcde".
						result.Add(item.Substring(0, property.MaxLength));
						if (logger != null && !msgWarned)
							logger.LogWarning(Resources.warnStringLengthExceeded);
						msgWarned = true;
					}
					else
						result.Add(item);
				}
			}
			else
			{
				if (logger != null)
					logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
						PropertyType.StringVector), meta.Key);
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeCalendarSeriesValue(object value, IMetaProperty meta, ILogger logger)
		{
			CalendarSeriesDataCollection input = value as CalendarSeriesDataCollection;
			CalendarSeriesDataCollection result = null;
			ICalendarSeriesProperty property = meta as ICalendarSeriesProperty;
			if (input != null && property != null)
			{
				result = new CalendarSeriesDataCollection();
				for (int i = 0; i < input.Count; ++i)
				{
					DateTime xValue = input[i].First;
					double yValue = input[i].Second;
					if (xValue < property.LowerBoundX)
						xValue = property.LowerBoundX;
					else if (xValue > property.UpperBoundX)
						xValue = property.UpperBoundX;
					yValue = Math.Max(property.LowerBoundY, Math.Min(property.UpperBoundY, yValue));
					// Calendar and time series points are clamped and rounded with no warning at
					// all, and a mismatched input or meta returns null without logging an error.
					yValue = Math.Round(yValue, property.PrecisionY);
					result.Add(new DateDoublePair(xValue, yValue));
				}
			}
			return result;
		}

		/// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeTimeSeriesValue(object value, IMetaProperty meta, ILogger logger)
		{
			TimeSeriesDataCollection input = value as TimeSeriesDataCollection;
			TimeSeriesDataCollection result = null;
			ITimeSeriesProperty property = meta as ITimeSeriesProperty;
			if (input != null && property != null)
			{
				result = new TimeSeriesDataCollection(input.TimeScale);
				for (int i = 0; i < input.Count; ++i)
				{
					// The x value is an integer step, so it is clamped but not rounded.
					int xValue = input[i].First;
					xValue = Math.Max(property.LowerBoundX, Math.Min(property.UpperBoundX, xValue));
					double yValue = input[i].Second;
					yValue = Math.Max(property.LowerBoundY, Math.Min(property.UpperBoundY, yValue));
					yValue = Math.Round(yValue, property.PrecisionY);
					result.Add(new IntDoublePair(xValue, yValue));
				}
			}
			return result;
		}

        /// <summary>
		/// Takes a value and returns something that fits into the metaproperty.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="meta">Meta information describing the value.</param>
		/// <param name="logger">Message display.</param>
		/// <returns>New value that fits the metadata.</returns>
		static object ShapeTableFunctionValue(object value, IMetaProperty meta, ILogger logger)
        {
            TableFunctionDataCollection input = value as TableFunctionDataCollection;
            TableFunctionDataCollection result = null;
            ITableFunctionProperty property = meta as ITableFunctionProperty;
            if (input != null && property != null)
            {
                result = new TableFunctionDataCollection(input.StepMode);

                // The first and last x values must equal the declared X limits exactly; otherwise
                // the whole table is rejected with null before any point is clamped. An empty
                // input is rejected the same way.
                if (input.Count == 0 || (input[0].First != property.LowerBoundX) || (input[input.Count - 1].First != property.UpperBoundX))
                {
                    if (logger != null)
                        logger.LogError(string.Format(Resources.errTableFunctionLimits, property.LowerBoundX, property.UpperBoundX));
                    return null;
                }

                for (int i = 0; i < input.Count; ++i)
                {
                    double xValue = input[i].First;
                    xValue = Math.Max(property.LowerBoundX, Math.Min(property.UpperBoundX, xValue));

                    if (xValue != input[i].First)
                        if (logger != null)
                            logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].First, i));

                    double yValue = input[i].Second;
                    yValue = Math.Max(property.LowerBoundY, Math.Min(property.UpperBoundY, yValue));
                    // The y value is rounded after clamping, so a change caused only by rounding
                    // also triggers the warning.
                    yValue = Math.Round(yValue, property.PrecisionY);
                    if (yValue != input[i].Second)
                        if (logger != null)
                            logger.LogWarning(string.Format(Resources.warnOutOfBoundsAt, input[i].Second, i));
                    result.Add(new DoublePair(xValue, yValue));
                }

                
            }
            else
            {
                // A mismatch here is reported as PropertyType.IntDoubleMatrix rather than
                // TableFunction.
                if (logger != null)
                    logger.LogError(string.Format(Resources.errTypeMismatch, value != null ? value.ToString() : string.Empty,
                        PropertyType.IntDoubleMatrix), meta.Key);
                result = null;
            }
            return result;
        }

		#endregion  // Public methods
	}
}
