namespace BeerGame.Model
{
	/// <summary>
	// This class serves holds string constants that are commonly used
	// between Brix classes.  Each string could be as basic as an index
	// and not need the 'Guid' type.  However, this allows the for easy
	// mapping of keys to string names if and when the string based keys
	// become rigid.
	// </summary>
	internal class ConnectKeys
	{
		/// <summary>
		/// These keys must match the property names on connections; Customer and WarehouseV3 repeat
		/// "Def.Distribution" as a literal.
		/// </summary>
		internal const string ShipTime = "Def.Shipping";
		internal const string ShipPriority = "Def.Priority";
		internal const string OrderDistribution = "Def.Distribution";
	}
}
