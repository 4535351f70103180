namespace DranoNo.Analysis;

using System;
using System.Data;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

/// <summary>
/// Interface definition for a subscription brix.
/// </summary>
public interface ISubscriptionBrix : IBrix, ICloneable, IPropertyOwner, ISubscriber
{
    /// <summary>
    /// Null when the host is not an analysis document.
    /// </summary>
    public IAnalysisDocument AnalysisDocument { get; }
    /// <summary>
    /// Minus one when no binding is configured.
    /// </summary>
    public int BoundPublication { get; }
    public Guid BoundTemplateId { get; }
    public PropertyType BoundPropertyType { get; }

    /// <summary>
    /// Get the current reference brix instances bound to.
    /// </summary>
    public ReferenceBrixDataCollection BoundInstanceIds { get; }

    /// <summary>
    /// The actual data to be displayed in a data grid of some kind.
    /// </summary>
    public DataSet SubscriptionData { get; }

    /// <summary>
    /// Clears the data from the interal dataset
    /// </summary>
    public void ClearData();

    /// <summary>
    /// Set the data set. Should ensure it contains tables named Subscriptions and Results
    /// </summary>
    /// <param name="data"></param>
    public void SetSubscriptionData(DataSet data);
}
