using System;
using System.Collections.Generic;

using DranoNo.Documents;
using DranoNo.Platform;

using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Analysis
{

	/// <summary>
	/// This BRIX is used to modify a point in a brix for use in
	/// a solution. An solution can have many variable BRIXs,
	/// all working togethet to create the new brix.
	/// </summary>
	[Serializable]
	public class VariableBrix : RenvoDor.Model.Brix, IVariableBrix
	{
		#region Construction
		public VariableBrix()
			: base()
		{
		}
		#endregion

		#region Overrides
		public override void Initialize(RenvoDor.Model.IBrixOwner host, RenvoDor.Model.IBrix parent, RenvoDor.Model.IBrixTemplate template)
		{
			base.Initialize(host, parent, template);
		}
		/// <summary>
		/// Verifies that all the information in the BRIX
		/// is correct.
		/// </summary>
		/// <returns></returns>
		public override bool IsValid(ILogger logger)
		{
			// Every check runs even after one fails, so the logger receives all problems found,
			// not just the first.
			bool valid = true;
			DranoNo.Analysis.Value.BoundPropertyInfo boundInfo = BoundPropertyInfo;
			if (boundInfo == null)
			{
				valid = false;
				if (logger != null)
					logger.LogError("Missing Binding Data", "No information on a bound property.", this);
			}
			else
			{
				// Variables built on the simple variable template are not checked for a bound
				// property key or template id; only the binding object itself must exist.
				if (TemplateId != SimpleVariableBrixTemplate.ReferenceTemplateId)
				{
					// Make sure it has a bound property
					if (string.IsNullOrEmpty(boundInfo.PropertyKey) || boundInfo.TemplateId == Guid.Empty)
					{
						valid = false;
						if (logger != null)
							logger.LogError("Incomplete Binding", "The variable is not bound to a valid property.", this);
					}
				}
			}
			// Make sure there is a valid IMetaValueSet
			if (VariableSettings == null)
			{
				valid = false;
				if (logger != null)
					logger.LogError("No Settings", "There are no variable settings.", this);
			}
			return valid;
		}
		/// <summary>
		/// Retrieves a value set that describes this variable's value.
		/// So, if the variable is supposed to act like a list of choices,
		/// then the value set will return a value set of type IListValueSet.
		/// </summary>
		/// <param name="owner"></param>
		/// <returns></returns>
		public IValueSet GetValueSet(RenvoDor.Model.IPropertyOwner owner)
		{
			// Without settings there is nothing to describe the choices, so null is returned even
			// when an owner is given.
			if (VariableSettings != null)
			{
				// Retrieve the property modeled by this variable
				IMetaProperty prop = null;
				// A null owner still yields a value set, built with a null property.
				if (owner != null)
					prop = owner.GetProperty(BoundProperty);
				// Generate a value set describing the choices this value offers
				return VariableSettings.CreateValueSet(prop, owner);
			}
			return null;
		}
		/// <summary>
		/// Performs side effects for certain properties
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public override void SetValue(string key, object value)
		{
			// Ignore the previous value IF the template is changing
			Guid templateId = BoundTemplateId;
			// Base value setting method first
			base.SetValue(key, value);

			// Rebinding invalidates the chosen mode and the variable settings, since both depend
			// on the bound property type.
			if (key == "Configuration.Bind")
			{
				// The template Id just changed.
				if (BoundTemplateId != templateId && Template is VariableBrixTemplate)
				{
					// Clear the bound instance ids when the
					// template changes.
					base.SetValue("Configuration.Instance", new ReferenceBrixDataCollection());
				}

				// Set the current variable mode to none
				base.SetValue("Configuration.Mode", VariableMode.None.ToString());
				// Reset the variable value set
				base.SetValue("Configuration.Var", new EmptyValue());
			}
			else if (key == "Configuration.Mode")
			{
				// Reset the variable value set
				base.SetValue("Configuration.Var", new EmptyValue());
			}
		}
		/// <summary>
		/// Returns the enumerated values for the given key.
		/// The key must identify an enumerated property.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public override string[] GetEnumPropertyValues(string key)
		{
			List<string> enumVals = new List<string>();
			IDocument host = Host as IDocument;
			IDocTemplate docTemplate = host?.DocTemplate;
			// A host that is not a document with a doc template yields no config info.
			VariableBindingConfigInfo configInfo = docTemplate?.GetVariableBindingConfigInfo(BoundPropertyType);
			if (key == "Configuration.Mode")
			{
				// None is always offered first, so the mode list is never empty for the mode key.
				enumVals.Add(VariableMode.None.ToString());
				if (configInfo != null)
				{
					foreach (VariableMode vm in Enum.GetValues(typeof(VariableMode)))
					{
						// SupportedVariableModes is a flag set; each enum value is offered only
						// when its bit is present, e.g. a set holding ContinuousRange and
						// Collection offers those two plus None.
						if ((vm & configInfo.SupportedVariableModes) != VariableMode.None)
						{
							// For datasets, there are special rules for which modes are valid.
							if (TemplateId == SimpleVariableBrixTemplate.ReferenceTemplateId)
							{
								if (vm == VariableMode.ContinuousRange ||
									vm == VariableMode.DiscreteRange ||
									vm == VariableMode.Collection)
									enumVals.Add(vm.ToString());
							}
							else
							{
								enumVals.Add(vm.ToString());
							}
						}
					}
				}
			}
			// Keys other than the mode key leave the list empty and fall through to the base
			// implementation.
			return enumVals.Count > 0 ? enumVals.ToArray() : base.GetEnumPropertyValues(key);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Indicates if the variable is used during an analysis.
		/// </summary>
		public bool Use
		{
			// The cast throws if the stored value is null or not a bool.
			get => (bool)GetValue("General.Use");
		}
		/// <summary>
		/// Indicates if the model is bound to a connection.
		/// </summary>
		public bool BoundToConnection
		{
			get
			{
				DranoNo.Analysis.Value.BoundPropertyInfo boundInfo = BoundPropertyInfo;
				return boundInfo != null ? boundInfo.IsConnection : false;
			}
		}
		/// <summary>
		/// Identifies if the variable is based on the SimpleVariableBrixTemplate or not
		/// </summary>
		public bool IsNonModel
		{
			// Checks every id in the template's chain, not only its own TemplateId as IsValid
			// does.
			get => Template.TemplateIds.Contains(SimpleVariableBrixTemplate.ReferenceTemplateId);
		}
		/// <summary>
		/// Retrieves the VariableBrixTemplate instance used to construct this instance.
		/// </summary>
		public IVariableBrixTemplate AdapterTemplateRef
		{
			get => BrixTemplate as IVariableBrixTemplate;
		}
		/// <summary>
		/// Returns the host as an analysis document
		/// </summary>
		public IAnalysisDocument AnalysisDocument
		{
			get => Host as IAnalysisDocument;
		}
		/// <summary>
		/// Helper property that retrieves the ConfigureBindKey value as a
		/// BoundPropertyInfo
		/// </summary>
		private DranoNo.Analysis.Value.BoundPropertyInfo BoundPropertyInfo
		{
			get => GetValue("Configuration.Bind") as DranoNo.Analysis.Value.BoundPropertyInfo;
		}
		/// <summary>
		/// Identifies the key of the connected property.
		/// </summary>
		public string BoundProperty
		{
			get
			{
				DranoNo.Analysis.Value.BoundPropertyInfo boundInfo = BoundPropertyInfo;
				return boundInfo != null ? boundInfo.PropertyKey : string.Empty;
			}
		}
		/// <summary>
		/// Identifies the TemplateId of the connection property's
		/// brix template
		/// </summary>
		public Guid BoundTemplateId
		{
			get
			{
				DranoNo.Analysis.Value.BoundPropertyInfo boundInfo = BoundPropertyInfo;
				return boundInfo != null ? boundInfo.TemplateId : Guid.Empty;
			}
		}
		public PropertyType BoundPropertyType
		{
			get
			{
				DranoNo.Analysis.Value.BoundPropertyInfo boundInfo = BoundPropertyInfo;
				if (boundInfo != null)
					return boundInfo.PropertyType;
				else
				{
					// This branch only runs when boundInfo is null, so it always yields
					// PropertyType.None.
					return (RenvoDor.Properties.PropertyType)(boundInfo != null ? (int)boundInfo.PropertyType : (int)PropertyType.None);
				}
			}
		}
		/// <summary>
		/// Indicates if this variable allows binding to instances.
		/// </summary>
		public bool AllowBindToInstances
		{
			// Only instance-style variables, whose template declares the bound instances property,
			// may bind to instances.
			get => Template is VariableBrixTemplate;
		}
		/// <summary>
		/// Returns the template of the brix containing the bound property using
		/// the brix manager interface provided.
		/// </summary>
		/// <param name="mgr"></param>
		/// <returns></returns>
		public RenvoDor.Platform.ITemplate GetBoundTemplate(IBrixManager mgr)
		{
			RenvoDor.Platform.ITemplate template = null;
			if (mgr != null)
			{
				template = mgr.GetBrixTemplate(BoundTemplateId);
				if (template == null)
					template = mgr.GetConnectionTemplate(BoundTemplateId);
			}
			return template;
		}
		/// <summary>
		/// Retrieves the document template used to construct the document containing the
		/// instances this variable will be modifying
		/// </summary>
		/// <param name="mgr"></param>
		/// <returns></returns>
		public IDocTemplate GetBoundDocTemplate(IDocManager mgr)
		{
			IDocTemplate template = null;
			if (mgr != null)
				template = mgr.GetDocTemplate(BoundTemplateId);
			return template;
		}
		/// <summary>
		/// Identifies the bound brix's instance ID, if this
		/// variable is an instance rather than a template.
		/// </summary>
		public ReferenceBrixDataCollection BoundInstanceIds
		{
			get => GetValue("Configuration.Instance") as ReferenceBrixDataCollection;
		}
		/// <summary>
		/// Returns all the model(s) bound to this variable
		/// </summary>
		public IList<RenvoDor.Model.IPropertyOwner> BoundInstances
		{
			get
			{
				// Ids with no matching brix in the reference document are skipped, so the list may
				// be shorter than BoundInstanceIds, and it is empty without an analysis host.
				List<RenvoDor.Model.IPropertyOwner> boundInstances = new List<RenvoDor.Model.IPropertyOwner>();
				IAnalysisDocument analysis = Host as IAnalysisDocument;
				if (analysis != null && analysis.ReferenceDocument != null)
				{
					DranoNo.Documents.IBrixDocument refDoc = analysis.ReferenceDocument as IBrixDocument;
					ReferenceBrixDataCollection instanceIds = BoundInstanceIds;
					if (refDoc != null && instanceIds != null)
					{
						foreach (Guid id in instanceIds)
						{
							RenvoDor.Model.IPropertyOwner owner = refDoc.GetBrixFromId(id);
							if (owner != null)
								boundInstances.Add(owner);
						}
					}
				}
				return boundInstances;
			}
		}

		public VariableMode ActiveVariableMode
		{
			// Throws if the stored mode string does not parse as a VariableMode name.
			get => (VariableMode)Enum.Parse(typeof(VariableMode), GetValue("Configuration.Mode").ToString());
		}
		public IMetaValueSet VariableSettings
		{
			get => GetValue("Configuration.Var") as IMetaValueSet;
		}
		public string Notes
		{
			get => GetValue("General.Notes").ToString();
		}
		public int Order
		{
			get => (int)GetValue("General.Order");
		}

		public bool SupportsDistributions
		{
			get
			{
				bool retVal = false;
				if (AnalysisDocument != null)
				{
					VariableBindingConfigInfo configInfo = AnalysisDocument.GetVariableBindingConfigInfo(BoundPropertyType);
					retVal = configInfo != null ? configInfo.SupportsDistributions : false;
				}
				return retVal;
			}
		}
		public VariableMode SupportedVariableModes
		{
			get
			{
				VariableMode vMode = VariableMode.None;
				if (AnalysisDocument != null)
				{
					VariableBindingConfigInfo configInfo = AnalysisDocument.GetVariableBindingConfigInfo(BoundPropertyType);
					// Returns None when there is no analysis host or no config info for the bound
					// type.
					vMode = (VariableMode)(configInfo != null ? (int)configInfo.SupportedVariableModes : (int)VariableMode.None);
				}
				return vMode;
			}
		}
		#endregion

	}
}
