/*
 * Describes the set of units a numeric property may use, and which unit is the default. The set is
 * either a list of user-defined unit names or a flag combination of one of six unit enumerations,
 * and mType records which. A constructor fills the three fields, either directly or from a
 * serialized Units definition through one of the Init helpers. After that, the accessors only read
 * them. Units turns the stored set into unit names, and Contains and DefaultUnit build on that
 * view.
 */
using System;
using System.Collections.Generic;
using DranoNo.Platform;
using Serialization = RenvoDor.Platform.Serialization;


namespace RenvoDor.Properties
{
	/// <summary>
	/// This class holds the units for numeric value types.
	/// </summary>
	public sealed class UnitsInfo
	{
		#region Constructors
		/// <summary>
		/// Create a new <c>UnitsInfo</c>, listing the units in the units array.
		/// </summary>
		public UnitsInfo ( string[] units, string defaultUnit )
		{
			// units must not be null, because its Length is read without a check. Each name is
			// copied, and the index of every name equal to defaultUnit is kept, so the last match
			// wins. For example, {"kg","lb","kg"} with default "kg" gives mDefaultValue 2. If
			// nothing matches, the default stays null.
			mType = UnitsType.UserDefined;
			List<string>	values = new List<string>();
			for ( int i = 0; i < units.Length; i++ )
			{
				values.Add(units[i]);
				if ( units[i] == defaultUnit ) mDefaultValue = i;
			}
			mValues = values;
		}

		/// <summary>
		/// Create a new <c>UnitsInfo</c>, listing the units in the units array.
		/// </summary>
		public UnitsInfo (IList<string> units, string defaultUnit)
		{
			mType = UnitsType.UserDefined;
			List<string> values = new List<string>();
			// A null list gives an empty unit list and a null default, and does not throw.
			if (units != null)
			{
				for (int i = 0; i < units.Count; i++)
				{
					values.Add (units[i]);
					if (units[i] == defaultUnit) mDefaultValue = i;
				}
			}
			mValues = values;
		}

		/// <summary>
		/// Create a new <c>UnitsInfo</c>,
		/// initializing it with the specified timescales.
		/// </summary>
		/// <param name="scales">Timescales supported by this object.</param>
		/// <param name="defaultScale">Default timescale.</param>
		public UnitsInfo ( TimeScales scales, TimeScales defaultScale )
		{
			// The enumeration constructors store the flag set and the default as boxed enum
			// values. Nothing checks that the default is one of the flags in the set.
			mType = UnitsType.Timescales;
			mValues = scales;
			mDefaultValue = defaultScale;
		}

		/// <summary>
		/// Initialize a new UnitsInfo object with currencies.
		/// </summary>
		public UnitsInfo ( CurrencyTypes currencies, CurrencyTypes defaultCurrency )
		{
			mType = UnitsType.Currencies;
			mValues = currencies;
			mDefaultValue = defaultCurrency;
		}

		/// <summary>
		/// Initialize a new UnitsInfo object with DistanceUnits.
		/// </summary>
		public UnitsInfo ( DistanceUnits distances, DistanceUnits defaultDistance )
		{
			mType = UnitsType.Distances;
			mValues = distances;
			mDefaultValue = defaultDistance;
		}

		/// <summary>
		/// Initialize a new UnitsInfo object with SpeedUnits.
		/// </summary>
		public UnitsInfo ( SpeedUnits speeds, SpeedUnits defaultSpeed )
		{
			mType = UnitsType.Speeds;
			mValues = speeds;
			mDefaultValue = defaultSpeed;
		}

		/// <summary>
		/// Initialize a new UnitsInfo object with Frequencies.
		/// </summary>
		public UnitsInfo ( Frequencies frequencies, Frequencies defaultFrequency )
		{
			mType = UnitsType.Frequencies;
			mValues = frequencies;
			mDefaultValue = defaultFrequency;
		}

		/// <summary>
		/// Initialize a new UnitsInfo object with AngleUnits.
		/// </summary>
		public UnitsInfo(AngleUnits angles, AngleUnits defaultAngle)
		{
			mType = UnitsType.Angles;
			mValues = angles;
			mDefaultValue = defaultAngle;
		}



		/// <summary>
		/// Make a copy of another UnitsInfo object.
		/// </summary>
		public UnitsInfo ( UnitsInfo rhs )
		{
			// A null rhs leaves every field at its default value.
			if ( rhs != null )
			{
				mType = rhs.mType;

				if ( mType == UnitsType.UserDefined )
				{
					// User-defined names are copied into a new list so the copy does not share a
					// list with rhs. Enum values are boxed value types and are shared as they are.
					List<string>	items = new List<string>();
					if ( rhs.mValues != null ) foreach ( string item in ( IList<String> ) rhs.mValues ) items.Add(item);
					mValues = items;
					mDefaultValue = rhs.mDefaultValue;
				}
				else
				{
					mValues = rhs.mValues;
					mDefaultValue = rhs.mDefaultValue;
				}
			}
		}

		/// <summary>
		/// Create a new <c>UnitsInfo</c> using the specified definition.
		/// </summary>
		public UnitsInfo ( Serialization.Units units )
		{
			// Each known serialized unit kind is tried in turn, and the first one that matches
			// initializes the object. If none matches, or the definition is null, the fields keep
			// their default values.
			if ( units != null && units.Item != null )
			{
				Serialization.ItemUnits					items = units.Item as Serialization.ItemUnits;
				Serialization.DistanceUnits			distances = units.Item as Serialization.DistanceUnits;
				Serialization.TimescaleUnits		timescales = units.Item as Serialization.TimescaleUnits;
				Serialization.CurrencyUnits			currencies = units.Item as Serialization.CurrencyUnits;
				Serialization.SpeedUnits				speeds = units.Item as Serialization.SpeedUnits;
				Serialization.AngleUnits				angles = units.Item as Serialization.AngleUnits;
				Serialization.Frequencies				frequencies = units.Item as Serialization.Frequencies;

				if ( items != null )
				{
					InitItems(items);
					return;
				}

				if ( distances != null )
				{
					InitDistanceUnits(distances);
					return;
				}

				if ( timescales != null )
				{
					InitTimeScales(timescales);
					return;
				}

				if ( currencies != null )
				{
					InitCurrencies(currencies);
					return;
				}

				if ( speeds != null )
				{
					InitSpeeds(speeds);
					return;
				}

				if ( angles != null )
				{
					InitAngles(angles);
					return;
				}

				if ( frequencies != null )
				{
					InitFrequencies(frequencies);
					return;
				}
			}
		}
		#endregion

		#region Accessors
		/// <summary>
		/// Gets the supported units.
		/// </summary>
		public IList<string> Units 
		{
			get 
			{
				// A new list is built on each read, so callers can change the result without
				// affecting this object.
				List<string>		units = new List<string>();

				switch ( mType )
				{
					case UnitsType.UserDefined:
						IList<string>		items = mValues as IList<string>;
						if ( items != null ) units.AddRange(items);
						break;

					case UnitsType.Currencies:
						CurrencyTypes			currencies = ( CurrencyTypes ) mValues;

						// Each enumeration member that shares at least one bit with the stored set
						// is listed by name, in the order Enum.GetValues returns. For example, a
						// set holding two currency flags yields the names of those two members.
						foreach ( CurrencyTypes currency in Enum.GetValues(typeof(CurrencyTypes)) )
						{
							if ( ( currency & currencies ) != CurrencyTypes.None ) units.Add(currency.ToString());
						}
						break;

					case UnitsType.Distances:
						DistanceUnits			distances = ( DistanceUnits ) mValues;

						foreach ( DistanceUnits distance in Enum.GetValues(typeof(DistanceUnits)) )
						{
							if ( ( distance & distances ) != DistanceUnits.None ) units.Add(distance.ToString());
						}
						break;

					case UnitsType.Timescales:
						TimeScales			scales = ( TimeScales ) mValues;

						foreach ( TimeScales scale in Enum.GetValues(typeof(TimeScales)) )
						{
							if ( ( scale & scales ) != TimeScales.None ) units.Add(scale.ToString());
						}
						break;
						
					case UnitsType.Speeds:
						SpeedUnits					speeds = ( SpeedUnits ) mValues;
						
						foreach ( SpeedUnits speed in Enum.GetValues(typeof(SpeedUnits)) )
						{
							// The speed and angle cases compare against zero instead of a None
							// member. The effect is the same bit test.
							if ( ( speed & speeds ) != 0 ) units.Add(speed.ToString());
						}
						break;

					case UnitsType.Angles:
						AngleUnits					angles = (AngleUnits)mValues;
						
						foreach ( AngleUnits angle in Enum.GetValues(typeof(AngleUnits)) )
						{
							if ( ( angle & angles ) != 0 ) units.Add(angle.ToString());
						}
						break;
						
					case UnitsType.Frequencies:
						Frequencies					domain = ( Frequencies ) mValues;
						
						foreach ( Frequencies freq in Enum.GetValues(typeof(Frequencies)) )
						{
							if ( ( freq & domain ) != Frequencies.None ) units.Add(freq.ToString());
						}
						break;
				}

				return units;
			}
		}

		/// <summary>
		/// Gets the underlying value of this object.
		/// <para>If the units are <see cref="IList{String}"/> or a set of 
		/// <see cref="RenvoDor.Properties.CurrencyTypes"/> or 
		/// <see cref="RenvoDor.Properties.TimeScales"/>, then the return value will
		/// be the <see cref="IList{String}"/>, <see cref="RenvoDor.Properties.CurrencyTypes"/>
		/// or <see cref="RenvoDor.Properties.TimeScales"/></para>
		/// </summary>
		public object UnitVal
		{
			get				{ return mValues; }
		}

		/// <summary>
		/// Gets the underlying default value of this object.
		/// <para>For user-defined units this is the index of the default unit,
		/// otherwise it is the default enumeration value.</para>
		/// </summary>
		public object DefaultUnitVal
		{
			get { return mDefaultValue; }
		}
	
		/// <summary>
		/// Gets the type of units used.
		/// </summary>
		public UnitsType UnitType
		{
			get				{ return mType; }
		}

		/// <summary>
		/// Gets the name of the default unit.
		/// </summary>
		public string DefaultUnit
		{ get 
			{
				// A null default can come from a user-defined list with no matching name, or from
				// a serialized definition whose values were missing.
				if ( mDefaultValue != null )
				{
					switch ( mType )
					{
						case UnitsType.UserDefined:
							int		index = ( int ) mDefaultValue;

							// For user-defined units the default is an index into the list. An
							// out-of-range index gives an empty string instead of throwing.
							if ( index >= 0 && index < ( ( IList<string> ) mValues ).Count )
								return ( ( IList<string> ) mValues )[index];

							return string.Empty;

						default:
							// For enumeration units the default is the enum value, so its ToString
							// gives the member name.
							return mDefaultValue.ToString();
					}
				}

				return string.Empty;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Determine if the specified unit is supported.
		/// </summary>
		public bool Contains ( string unit )
		{
			// The test goes through the built name list, so it uses string equality and is
			// case-sensitive.
			IList<string>			units = Units;

			if ( units != null ) return Units.Contains(unit);

			return false;
		}
		#endregion

		#region Helper methods
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		private void InitItems ( Serialization.ItemUnits items )
		{
			// If the definition has no values, mValues stays null. Units then returns an empty
			// list and DefaultUnit an empty string, but the type is still set to user-defined.
			if ( items.values != null )
			{
				List<string>		values = new List<string>();

				foreach ( string unit in items.values )
				{
					values.Add(unit);
				}
				mValues = values;

				if ( ( items.@default != null ) && ( mValues != null ) )
				{
					for ( int i = 0; i < values.Count; i++ )
					{
						// Only the first name equal to the serialized default is used, because the
						// loop breaks on the first match.
						if ( values[i] == items.@default )
						{
							mDefaultValue = i;
							break;
						}
					}
				}
			}
			mType = UnitsType.UserDefined;
		}

		private void InitDistanceUnits ( Serialization.DistanceUnits du )
		{
			// Each serialized value is turned into the matching DistanceUnits member by its name,
			// ignoring case, and the results are OR-ed into one flag set. A name with no
			// counterpart makes Enum.Parse throw. The default is parsed only when values are
			// present.
			if ( du.values != null )
			{
				DistanceUnits			units = DistanceUnits.None;

				foreach ( Serialization.DistanceUnit value in du.values )
				{
					units |= ( DistanceUnits ) Enum.Parse(typeof(DistanceUnits), value.ToString(), true);
				}
				mValues = units;
				mDefaultValue = ( DistanceUnits ) Enum.Parse(typeof(DistanceUnits), du.@default.ToString(), true);
			}
			// The type is set even when no values were read, and then mValues stays null.
			mType = UnitsType.Distances;
		}

		private void InitTimeScales ( Serialization.TimescaleUnits tsu )
		{
			if ( tsu.values != null )
			{
				TimeScales			scales = TimeScales.None;

				// Same name-based mapping as the distance case, this time into TimeScales flags.
				foreach ( Serialization.TimeScale value in tsu.values )
				{
					scales |= ( TimeScales ) Enum.Parse(typeof(TimeScales), value.ToString(), true);
				}
				mValues = scales;
				mDefaultValue = ( TimeScales ) Enum.Parse(typeof(TimeScales), tsu.@default.ToString(), true);
			}
			mType = UnitsType.Timescales;
		}

		private void InitCurrencies ( Serialization.CurrencyUnits cu )
		{
			if ( cu.values != null )
			{
				CurrencyTypes			currency = CurrencyTypes.None;

				// Serialized currency names are mapped to CurrencyTypes flags by name, ignoring
				// case.
				foreach ( Serialization.CurrencyType value in cu.values )
				{
					currency |= ( CurrencyTypes ) Enum.Parse(typeof(CurrencyTypes), value.ToString(), true);
				}
				mValues = currency;
				mDefaultValue = ( CurrencyTypes ) Enum.Parse(typeof(CurrencyTypes), cu.@default.ToString(), true);
			}
			mType = UnitsType.Currencies;
		}

		private void InitSpeeds ( Serialization.SpeedUnits su )
		{
			if ( su.values != null )
			{
				// Starts from zero so the OR loop builds the set from the parsed members only.
				SpeedUnits			speeds = 0;

				foreach ( Serialization.SpeedUnit value in su.values )
				{
					speeds |= ( SpeedUnits ) Enum.Parse(typeof(SpeedUnits), value.ToString(), true);
				}
				mValues = speeds;
				mDefaultValue = (SpeedUnits)Enum.Parse(typeof(SpeedUnits), su.@default.ToString(), true);
			}
			mType = UnitsType.Speeds;
		}

		private void InitAngles(Serialization.AngleUnits angles)
		{
			if(angles.values != null)
			{
				// Angle names are mapped the same way, starting from an empty set.
				AngleUnits	u = 0;

				foreach(Serialization.AngleUnit a in angles.values)
				{
					u |= (AngleUnits)Enum.Parse(typeof(AngleUnits), a.ToString(), true);
				}
				mValues = u;
				mDefaultValue = (AngleUnits)Enum.Parse(typeof(AngleUnits), angles.@default.ToString(), true);
			}
			mType = UnitsType.Angles;
		}

		private void InitFrequencies ( Serialization.Frequencies frequencies )
		{
			if ( frequencies.values != null )
			{
				Frequencies			freqs = Frequencies.None;

				// Frequencies follow the same pattern. An empty values array leaves the set as
				// None, but the default is still parsed.
				foreach ( Serialization.Frequency value in frequencies.values )
				{
					freqs |= ( Frequencies ) Enum.Parse(typeof(Frequencies), value.ToString(), true);
				}
				mValues = freqs;
				mDefaultValue = ( Frequencies ) Enum.Parse(typeof(Frequencies), frequencies.@default.ToString(), true);
			}
			mType = UnitsType.Frequencies;
		}
		#endregion

		#region Variables
		/// <summary>
		/// Selects how mValues and mDefaultValue are read. Every switch on it casts mValues to the
		/// type it names.
		/// </summary>
		private UnitsType				mType;
		/// <summary>
		/// Holds a List of strings for user-defined units, or a boxed flag combination of the
		/// matching enumeration.
		/// </summary>
		private object					mValues;
		/// <summary>
		/// Holds an int index for user-defined units or a boxed enum value otherwise. It is null
		/// when no default was found.
		/// </summary>
		private object					mDefaultValue;
		#endregion
	}
}
