/*
 * Describes a property whose value is three doubles, with each component governed by its own
 * double property: alpha, beta and gamma. Any component may instead carry units as a
 * NumberUnit<double>, so Default and XmlToValue choose among eight Triplet generic shapes by which
 * components have units. ValueToXml and XmlToValue move values to and from a TripletValue, where a
 * component with units stores them and a null units entry means a plain double. Validation and
 * equality are passed on to the three component properties. Clone shares those component property
 * objects with the copy.
 */
using System;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace RenvoDor.Properties
{
	/// <summary>
	/// Represents a triplet of double values, such as a coordinate (x, y, z).
	/// </summary>
	public sealed class TripletProperty : MetaProperty, ITripletProperty
	{
		#region Constructors

		/// <summary>
		/// Stores the three component properties as given, without checking them for null.
		/// </summary>
		public TripletProperty(
			string name,
			string category,
			string display,
			string description,
			IClassInfo editor,
			bool readOnly,
			Visibility visibility,
			IDoubleProperty alpha,
			IDoubleProperty beta,
			IDoubleProperty gamma
		) :
		base(
			name,
			category,
			display,
			description,
			editor,
			readOnly,
			visibility
		)
		{
			// Marks the property as a triplet kind, which the other two public constructors also
			// do.
			Type = PropertyType.Triplet;
			mAlpha = alpha;
			mBeta = beta;
			mGamma = gamma;
		}

		/// <summary>
		/// With a null definition, the three components stay null, and Default, IsValid and Equals
		/// would then fail when they dereference them.
		/// </summary>
		public TripletProperty(
			RenvoDor.Platform.Serialization.TripletProperty definition
		) :
		base(definition)
		{
			Type = PropertyType.Triplet;
			if (definition != null)
			{
				// Missing labels are written back into the caller's definition objects, so the
				// default labels "First", "Second" and "Third" persist there.
				if (definition.alpha != null && definition.alpha.label == null)
					definition.alpha.label = "First";
				if (definition.beta != null && definition.beta.label == null)
					definition.beta.label = "Second";
				if (definition.gamma != null && definition.gamma.label == null)
					definition.gamma.label = "Third";

				mAlpha = new DoubleProperty(definition.alpha);
				mBeta = new DoubleProperty(definition.beta);
				mGamma = new DoubleProperty(definition.gamma);
			}
		}

		/// <summary>
		/// Used only by Clone; the copy refers to the same component property objects as rhs, so
		/// changing one changes the other.
		/// </summary>
		private TripletProperty(TripletProperty rhs) :
		base(rhs)
		{
			if (rhs != null)
			{
				mAlpha = rhs.mAlpha;
				mBeta = rhs.mBeta;
				mGamma = rhs.mGamma;
			}
		}
		#endregion

		#region IMetaProperty Members

		/// <summary>
		/// Each component default is either a NumberUnit&lt;double&gt; or a boxed double. For
		/// example, an alpha default with units and beta and gamma defaults of 1.0 and 2.0 give a
		/// Triplet&lt;NumberUnit&lt;double&gt;, double, double&gt;.
		/// </summary>
		public override object Default
		{
			get
			{
				NumberUnit<double> x = mAlpha.Default as NumberUnit<double>;
				NumberUnit<double> y = mBeta.Default as NumberUnit<double>;
				NumberUnit<double> z = mGamma.Default as NumberUnit<double>;
				// The eight branches cover every with-units or without-units combination, and the
				// final else handles all three having units. A default of any other type fails the
				// (double) unboxing cast.
				if (x == null && y == null && z == null)
					return new Triplet<double, double, double>((double)mAlpha.Default, (double)mBeta.Default, (double)mGamma.Default);
				else if (x != null && y == null && z == null)
					return new Triplet<NumberUnit<double>, double, double>(x, (double)mBeta.Default, (double)mGamma.Default);
				else if (x == null && y != null && z == null)
					return new Triplet<double, NumberUnit<double>, double>((double)mAlpha.Default, y, (double)mGamma.Default);
				else if (x == null && y == null && z != null)
					return new Triplet<double, double, NumberUnit<double>>((double)mAlpha.Default, (double)mBeta.Default, z);
				else if (x != null && y != null && z == null)
					return new Triplet<NumberUnit<double>, NumberUnit<double>, double>(x, y, (double)mGamma.Default);
				else if (x != null && y == null && z != null)
					return new Triplet<NumberUnit<double>, double, NumberUnit<double>>(x, (double)mBeta.Default, z);
				else if (x == null && y != null && z != null)
					return new Triplet<double, NumberUnit<double>, NumberUnit<double>>((double)mAlpha.Default, y, z);
				else
					return new Triplet<NumberUnit<double>, NumberUnit<double>, NumberUnit<double>>(x, y, z);
			}
		}

		/// <summary>
		/// A component that holds a NumberUnit&lt;double&gt; writes both its value and its units; a
		/// plain double writes only its value. Input that is not an ITriplet goes to the base
		/// conversion.
		/// </summary>
		public override object ValueToXml(object value)
		{
			TripletValue xml = new TripletValue();
            // All three entries are created first, so XmlToValue can read alpha, beta and gamma
            // without null checks on output from this method.
            xml.alpha = new DoublePropertyValue();
            xml.beta = new DoublePropertyValue();
            xml.gamma = new DoublePropertyValue();
            ITriplet val = value as ITriplet;
			if (val != null)
			{
				NumberUnit<double> x = val.Alpha as NumberUnit<double>;
				NumberUnit<double> y = val.Beta as NumberUnit<double>;
				NumberUnit<double> z = val.Gamma as NumberUnit<double>;
				if (x != null)
				{
					xml.alpha.value = x.Value;
					xml.alpha.units = x.Units;
				}
				else
				{
					xml.alpha.value = (double)val.Alpha;
				}

				if (y != null)
				{
					xml.beta.value = y.Value;
					xml.beta.units = y.Units;
				}
				else
				{
					xml.beta.value = (double)val.Beta;
				}

				if (z != null)
				{
					xml.gamma.value = z.Value;
					xml.gamma.units = z.Units;
				}
				else
				{
					xml.gamma.value = (double)val.Gamma;
				}

				return xml;
			}
			// Reached only when value is not an ITriplet.
			return base.ValueToXml(value);
		}

		/// <summary>
		/// The units entries alone decide the shape. For example, alpha.units "m" with null beta
		/// and gamma units gives Triplet&lt;NumberUnit&lt;double&gt;, double,
		/// double&gt;(NumberUnit(alpha.value, "m"), beta.value, gamma.value).
		/// </summary>
		public override object XmlToValue(object xml)
		{
			TripletValue val = xml as TripletValue;
			object value = null;
			if (val != null)
			{
				// Dereferences alpha, beta and gamma directly, so a TripletValue missing any of
				// them throws here.
				if (val.alpha.units == null && val.beta.units == null && val.gamma.units == null)
					value = new Triplet<double, double, double>(val.alpha.value, val.beta.value, val.gamma.value);
				else if (val.alpha.units != null && val.beta.units == null && val.gamma.units == null)
					value = new Triplet<NumberUnit<double>, double, double>(new NumberUnit<double>(val.alpha.value, val.alpha.units), val.beta.value, val.gamma.value);
				else if (val.alpha.units == null && val.beta.units != null && val.gamma.units == null)
					value = new Triplet<double, NumberUnit<double>, double>(val.alpha.value, new NumberUnit<double>(val.beta.value, val.beta.units), val.gamma.value);
				else if (val.alpha.units == null && val.beta.units == null && val.gamma.units != null)
					value = new Triplet<double, double, NumberUnit<double>>(val.alpha.value, val.beta.value, new NumberUnit<double>(val.gamma.value, val.gamma.units));
				else if (val.alpha.units != null && val.beta.units != null && val.gamma.units == null)
					value = new Triplet<NumberUnit<double>, NumberUnit<double>, double>(new NumberUnit<double>(val.alpha.value, val.alpha.units), new NumberUnit<double>(val.beta.value, val.beta.units), val.gamma.value);
				else if (val.alpha.units != null && val.beta.units == null && val.gamma.units != null)
					value = new Triplet<NumberUnit<double>, double, NumberUnit<double>>(new NumberUnit<double>(val.alpha.value, val.alpha.units), val.beta.value, new NumberUnit<double>(val.gamma.value, val.gamma.units));
				else if (val.alpha.units == null && val.beta.units != null && val.gamma.units != null)
					value = new Triplet<double, NumberUnit<double>, NumberUnit<double>>(val.alpha.value, new NumberUnit<double>(val.beta.value, val.beta.units), new NumberUnit<double>(val.gamma.value, val.gamma.units));
				else if (val.alpha.units != null && val.beta.units != null && val.gamma.units != null)
					value = new Triplet<NumberUnit<double>, NumberUnit<double>, NumberUnit<double>>(new NumberUnit<double>(val.alpha.value, val.alpha.units), new NumberUnit<double>(val.beta.value, val.beta.units), new NumberUnit<double>(val.gamma.value, val.gamma.units));

				return value;
			}
			// Input that is not a TripletValue is passed to the base conversion.
			return base.XmlToValue(xml);
		}
		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			return new TripletProperty(this);
		}
		#endregion

		#region Equality

		/// <summary>
		/// Requires the base fields to match, plus each component property to equal its counterpart
		/// on the other ITripletProperty. Anything else is unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			ITripletProperty key = obj as ITripletProperty;
			if (key != null)
				return base.Equals(obj) && mAlpha.Equals(key.Alpha) && mBeta.Equals(key.Beta) && mGamma.Equals(key.Gamma);

			return false;
		}

		/// <summary>
		/// Only the base part feeds the hash, so properties that differ only in their components
		/// share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion

		#region Validation

		/// <summary>
		/// A triplet is valid only if each component passes its own property's check. Other values
		/// are accepted only when IsExternalValue allows them.
		/// </summary>
		public override bool IsValid(object val)
		{
			ITriplet key = val as ITriplet;
			if (key != null)
				return mAlpha.IsValid(key.Alpha) && mBeta.IsValid(key.Beta) && mGamma.IsValid(key.Gamma);

			return IsExternalValue(val);
		}
		#endregion

		#region Properties

		public IDoubleProperty Alpha
		{
			get { return mAlpha; }
		}

		public IDoubleProperty Beta
		{
			get { return mBeta; }
		}

		public IDoubleProperty Gamma
		{
			get { return mGamma; }
		}
		#endregion

		#region Members

		/// <summary>
		/// Set by the constructors and read-only afterwards through the Alpha, Beta and Gamma
		/// getters.
		/// </summary>
		IDoubleProperty mAlpha;
		IDoubleProperty mBeta;
		IDoubleProperty mGamma;
		#endregion
	}
}
