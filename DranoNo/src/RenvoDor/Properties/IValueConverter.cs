using System;
using System.Drawing;
using DranoNo.Platform;
using DranoNo.Simulation;
using RenvoDor.Model;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Reads typed property values of brix and connections.
    /// </summary>
    public interface IValueConverter
    {
        /// <summary>Gets or sets the logger that records conversion errors.</summary>
        ILogger Validator { get; set; }

        /// <summary>Reads the owner's property under the key (see Converter.GetBoolean).</summary>
        bool GetBoolean(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetBrixDataCollection).</summary>
        Value.BrixDataCollection GetBrixDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetCalendarSeriesDataCollection).</summary>
        Value.CalendarSeriesDataCollection GetCalendarSeriesDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetColor).</summary>
        Color GetColor(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetDate).</summary>
        DateTime GetDate(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetDateTime).</summary>
        DateTime GetDateTime(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetDateTimeDataCollection).</summary>
        Value.DateTimeDataCollection GetDateTimeDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetDistribution).</summary>
        Value.Distribution GetDistribution(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetIDistribution).</summary>
        IDistribution GetIDistribution(IPropertyOwner owner, string key, IRandGenerator generator);

        /// <summary>Reads the owner's property under the key (see Converter.GetDoublePairDataCollection).</summary>
        Value.DoublePairDataCollection GetDoublePairDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetDouble).</summary>
        Value.NumberUnit<double> GetDouble(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetDoubleVal).</summary>
        double GetDoubleVal(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetDoubleDataCollection).</summary>
        Value.DoubleDataCollection GetDoubleDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetEnum).</summary>
        string GetEnum(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetFont).</summary>
        Font GetFont(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetHyperlink).</summary>
        Uri GetHyperlink(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetImage).</summary>
        Image GetImage(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetIntDoublePairDataCollection).</summary>
        Value.IntDoublePairDataCollection GetIntDoublePairDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetIntPairDataCollection).</summary>
        Value.IntPairDataCollection GetIntPairDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetInt).</summary>
        Value.NumberUnit<int> GetInt(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetIntVal).</summary>
        int GetIntVal(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetRefBrixId).</summary>
        Guid GetRefBrixId(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetRefBrixDataCollection).</summary>
        Value.ReferenceBrixDataCollection GetRefBrixDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetRefBrixDoubleDataCollection).</summary>
        Value.RefBrixDoubleDataCollection GetRefBrixDoubleDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetIntDataCollection).</summary>
        Value.IntDataCollection GetIntDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetPair).</summary>
        Value.Pair<X, Y> GetPair<X, Y>(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetPosition).</summary>
        Value.Position GetPosition(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetSpace).</summary>
        Value.Space GetSpace(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetPositionDataCollection).</summary>
        Value.PositionDataCollection GetPositionDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetGeneratorType).</summary>
        GeneratorType GetGeneratorType(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetGenerator).</summary>
        IRandGenerator GetGenerator(IPropertyOwner owner, string gentypeKey, string seedKey);

        /// <summary>Reads the owner's property under the key (see Converter.GetString).</summary>
        string GetString(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetStringDataCollection).</summary>
        Value.StringDataCollection GetStringDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetEnumDataCollection).</summary>
        Value.StringDataCollection GetEnumDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetTableFunctionDataCollection).</summary>
        Value.TableFunctionDataCollection GetTableFunctionDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetTime).</summary>
        DateTime GetTime(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetTimeSeriesDataCollection).</summary>
        Value.TimeSeriesDataCollection GetTimeSeriesDataCollection(IPropertyOwner owner, string key);

        /// <summary>Reads the owner's property under the key (see Converter.GetTriplet).</summary>
        Value.Triplet<X, Y, Z> GetTriplet<X, Y, Z>(IPropertyOwner owner, string key);
    }
}
