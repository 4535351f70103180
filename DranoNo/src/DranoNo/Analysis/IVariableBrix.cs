using System;
using System.Collections.Generic;
using System.ComponentModel;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Documents;
using DranoNo.Platform;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Expandable converter lets property grids show nested members of the template.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IVariableBrixTemplate : IBrixTemplate, ITemplate
    {
        /// <summary>
        /// The host becomes the owner of the created variable.
        /// </summary>
        IVariableBrix CreateVariableBrix(IBrixOwner host);
        DistributionTypes SupportedDistributions { get; }
    }

    /// <summary>
    /// The analysis bix to be bound with the IValueSet and the RenvoDor property from RenvoDor.Brix.Property
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public interface IVariableBrix : IBrix, ICloneable, IPropertyOwner
    {
        #region IVariableBrix.AdapterTemplateRef
        /// <summary>
        /// Use to define the template type for the variable brix.
        /// </summary>
        IVariableBrixTemplate AdapterTemplateRef { get; }
        #endregion
        #region IVariableBrix.OwnerDoc
        IAnalysisDocument AnalysisDocument { get; }
        #endregion
        #region IVariableBrix.Use
        /// <summary>
        /// Use = false indicates that this variable should use default settings of the target instance
        /// </summary>
        bool Use { get; }
        #endregion
        #region IVariableBrix.IsNonModel
        /// <summary>
        /// Marks a variable whose binding is not to a model element.
        /// </summary>
        bool IsNonModel { get; }
        #endregion
        #region IVariableBrix.BoundProperty
        /// <summary>
        /// Read-only property to return the bound destination intended to be varied
        /// </summary>
        [
        Browsable(true)
        ]
        string BoundProperty { get; }
        #endregion
        #region IVariableBrix.BoundTemplateId
        Guid BoundTemplateId { get; }
        #endregion
        #region IVariableBrix.BoundToConnection
        /// <summary>
        /// True when the bound target is a connection rather than a brix.
        /// </summary>
        bool BoundToConnection { get; }
        #endregion

        [
        Browsable(true)
        ]
        PropertyType BoundPropertyType { get; }

        #region IVariableBrix.AllowBindToInstances
        /// <summary>
        /// Returns true if this variable can be bound to instances owned by the host
        /// </summary>
        bool AllowBindToInstances { get; }
        #endregion

        /// <summary>
        /// Bound templates are resolved through a manager, either the brix manager or the doc
        /// manager overload below.
        /// </summary>
        ITemplate GetBoundTemplate(IBrixManager mgr);

        IDocTemplate GetBoundDocTemplate(IDocManager mgr);

        ReferenceBrixDataCollection BoundInstanceIds { get; }
        IList<IPropertyOwner> BoundInstances { get; }

        VariableMode ActiveVariableMode { get; }
        IMetaValueSet VariableSettings { get; }

        /// <summary>
        /// Returns the value set this variable applies to the given bound item.
        /// </summary>
        IValueSet GetValueSet(IPropertyOwner item);

        string Notes { get; }
        /// <summary>
        /// Ordering key among variables of the same analysis.
        /// </summary>
        int Order { get; }
        /// <summary>
        /// Set of modes this variable may take; ActiveVariableMode must be one of them.
        /// </summary>
        VariableMode SupportedVariableModes { get; }
    }
}
