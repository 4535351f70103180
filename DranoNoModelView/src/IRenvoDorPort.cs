using System;
using Northwoods.Go;
using RenvoDor.Model;

namespace DranoNo.ModelView
{
	/// <summary>
	/// How a port links: a reference property's source, the brix such a property may point at, or a
	/// publish/subscribe association.
	/// </summary>
	public enum Mode
	{
		ReferenceSource,
		ReferenceTarget,
		PublishSubscribe
	}

	/// <summary>
	/// A port of a brix node, made from one association of the brix's template.
	/// </summary>
	interface IRenvoDorPort : IGoPort
	{
		string Name { get; }
		Mode Mode { get; }
		IAssociation Association { get; }
		void ResetPort();
		void SetReference(IRenvoDorPort port);
		void RemoveReference(IBrix brix);
	}
}
