using DranoNo.Simulation;
namespace DranoNo.Analysis
{
    /// <summary>
    /// Keys index into IValueSet; the numeric values are positional, so inserting a member shifts
    /// every later key.
    /// </summary>
    public enum MetaValueSetKeys
    {
        Mode = 0, // enumerate multi value modes
        First,
        Last,
        Step,
        Units,
        UnitList,
        Randomize,
        RandomizeUnits,
        Distribution,
        Sigma,
        SigmaAsPct,
        Collection,
        Decimals,
        // 2nd MultiValue keys (used only for specific DistDoubleComplex implementation)
        ReferenceValue,
        First2,
        Last2,
        Step2,
        Units2,
        UnitList2,
        Randomize2,
        RandomizeUnits2,
        Distribution2,
        Sigma2,
        Sigma2AsPct,
        Collection2,
        Decimals2,
        ReferenceValue2
    }

    /// <summary>
    /// A collection of MetaValueSets
    /// </summary>
    /// <remarks>
    /// <para>Metavalue information is derived from templates which are loaded through an XML formated template file</para>
    /// For example, the following xml readout shows the MetaValue collection declaration for the XxQuantityValSet:
    /// <code>
    /// &lt;metavaluelist&gt;
    ///		&lt;metavalue index="0"&gt;
    ///			&lt;group&gt;Basic&lt;/group&gt;
    ///			&lt;name&gt;Primary&lt;/name&gt;
    ///			&lt;type&gt;SysPropertyType.Constant&lt;/type&gt;
    ///			&lt;defaultvalue&gt;SysPropertyType.Constant&lt;/defaultvalue&gt;
    ///			&lt;basetype&gt;XxQuantityValSet&lt;/basetype&gt;
    ///			&lt;supportedtypes&gt;
    ///				&lt;type&gt;SysPropertyType.Constant&lt;/type&gt;
    ///				&lt;type&gt;SysPropertyType.ContinuousRange&lt;/type&gt;
    ///				&lt;type&gt;SysPropertyType.DiscreteRange&lt;/type&gt;
    ///				&lt;type&gt;SysPropertyType.Collection&lt;/type&gt;
    ///			&lt;/supportedtypes&gt;
    ///		&lt;/metavalue&gt;
    ///		&lt;metavalue index="1"&gt;
    ///			&lt;group&gt;DefaultGroup&lt;/group&gt;
    ///			&lt;name&gt;Primary&lt;/name&gt;
    ///			&lt;type&gt;SysPropertyType.Constant&lt;/type&gt;
    ///			&lt;defaultvalue&gt;0.0&lt;/defaultvalue&gt;
    ///			&lt;basetype&gt;Double&lt;/basetype&gt;
    ///			&lt;supportedtypes&gt;
    ///				&lt;type&gt;SysPropertyType.Constant&lt;/type&gt;
    ///				&lt;type&gt;SysPropertyType.ContinuousRange&lt;/type&gt;
    ///				&lt;type&gt;SysPropertyType.DiscreteRange&lt;/type&gt;
    ///				&lt;type&gt;SysPropertyType.Collection&lt;/type&gt;
    ///			&lt;/supportedtypes&gt;
    ///		&lt;/metavalue&gt;
    ///		&lt;metavalue index="2"&gt;
    ///			&lt;group&gt;Dimensional&lt;/group&gt;
    ///			&lt;name&gt;Units&lt;/name&gt;
    ///			&lt;type&gt;SysPropertyType.Constant&lt;/type&gt;
    ///			&lt;defaultvalue&gt;Unit Default&lt;/defaultvalue&gt;
    ///			&lt;basetype&gt;UnitPalette&lt;/basetype&gt;
    ///			&lt;supportedtypes&gt;
    ///				&lt;type&gt;SysPropertyType.Constant&lt;/type&gt;
    ///			&lt;/supportedtypes&gt;
    ///		&lt;/metavalue&gt;
    /// </code>
    /// </remarks>
    /// <seealso cref="IMetaValueSet"/>
    public interface IValueSet
    {
        RenvoDor.Properties.PropertyType Type { get; }
        /// <summary>
        /// The integer indexer and the enum indexer reach the same entries when the integer equals
        /// the enum value, e.g. 1 is First.
        /// </summary>
        object this[int key] { get; }
        object this[MetaValueSetKeys key] { get; }
        IMetaValueSet MetaValue { get; }
        object ReferenceValue { get; }
    }

    public interface IValueGenerator
    {
        /// <summary>
        /// The overload without a generator leaves the choice of random source to the
        /// implementation; pass an IRandGenerator to get repeatable draws.
        /// </summary>
        object GetRandomValue(IValueSet valueset);
        object GetRandomValue(IValueSet valueset, IRandGenerator rng);
    }
}
