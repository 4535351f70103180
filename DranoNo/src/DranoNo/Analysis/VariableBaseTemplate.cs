/*
 * Defines the abstract template that variable brix are built from: a fixed id and name, the class
 * that instances use, and six properties covering binding, generation mode, notes, value
 * configuration, order and use. The parameterless constructor sets identity before adding
 * properties. The constructor taking a definition leaves both to the base class.
 * CreateVariableBrix builds a brix and casts it, and SupportedDistributions reads whatever
 * distribution property is registered under its key.
 */
using System;
using System.Collections.Generic;

using DranoNo.Analysis.Value;

using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using Brix = RenvoDor.Platform.Serialization.Brix;
using ClassInfo = RenvoDor.Platform.ClassInfo;
using TemplateType = RenvoDor.Platform.TemplateType;
using BooleanProperty = RenvoDor.Properties.BooleanProperty;
using CustomProperty = RenvoDor.Properties.CustomProperty;
using EnumProperty = RenvoDor.Properties.EnumProperty;
using IntProperty = RenvoDor.Properties.IntProperty;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Defines a base template for creating variable brix.
    /// </summary>
    public class VariableBaseTemplate : BrixTemplate, IVariableBrixTemplate
    {
        /// <summary>
        /// Assigned as this template's Id in InitCore.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("410DC6ED-891A-4251-B188-62B1E56C1FFF");

        /// <summary>
        /// Each key is "Category.Name". InitProperties splits on '.' and passes the second part
        /// first, e.g. "Configuration.Bind" gives "Bind" then "Configuration".
        /// </summary>
        public const string BoundPropertyKey = "Configuration.Bind";
        public const string VariableModeKey = "Configuration.Mode";
        public const string VariableSettingsKey = "Configuration.Var";
        public const string NotesKey = "General.Notes";
        public const string OrderKey = "General.Order";
        /// <summary>
        /// No property is registered under this key in this class. SupportedDistributions reports
        /// None unless one is present.
        /// </summary>
        public const string DistributionKey = "Configuration.Distribution";

        public const string UseKey = "General.Use";

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableBaseTemplate"/> class. This constructor
        /// facilitates instance construction via the PluginManager.
        /// </summary>
        public VariableBaseTemplate()
        {
            // Both calls are virtual and run from the constructor, identity first so the
            // properties are added to a template that already has its id.
            InitCore();
            InitProperties();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableBaseTemplate"/> class.
        /// </summary>
        /// <param name="definition">The definition.</param>
        public VariableBaseTemplate(Brix definition)
            : base(definition)
        {
        }

        /// <summary>
        /// Initializes the specified MGR.
        /// </summary>
        /// <param name="mgr">The MGR.</param>
        /// <param name="registeredTemplates">The registered templates.</param>
        public override void Initialize(Platform.IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
        }

        protected virtual void InitCore()
        {
            // Marked abstract, with the name below saying so.
            TemplateType = TemplateType.Abstract;
            Id = ReferenceTemplateId;
            Name = "Variable (Abstract)";

            // Names the class recorded as this template's brix instance type.
            BrixInstance = new ClassInfo("DranoNo", "DranoNo.Analysis",
                                         "VariableBrix");
        }

        protected override void InitProperties()
        {
            // Base properties are added before the variable properties.
            base.InitProperties();

            String[] fields = BoundPropertyKey.Split('.');
            // Typed as BoundPropertyInfo, starting from "Description=Undefined".
            IMetaProperty boundprop = new CustomProperty(fields[1], fields[0], "Active Binding",
                                           "Establishes the type of property the this brix is bound to.",
                                           null, false, Visibility.Visible, typeof (BoundPropertyInfo),
                                           "Description=Undefined");

            fields = VariableModeKey.Split('.');
            // Choices are the names of VariableMode, starting at None.
            IMetaProperty mode = new EnumProperty(fields[1], fields[0], "Generation Method",
                                          "Defines what method is used to generate values.",
                                          null, false, Visibility.Visible, Enum.GetNames(typeof (VariableMode)),
                                          VariableMode.None.ToString());

            fields = NotesKey.Split('.');
            IMetaProperty notes = new CustomProperty(fields[1], fields[0], "Notes",
                                                     "Defines any notes that describe the use of this BRIX.", null,
                                                     false,
                                                     Visibility.Visible, typeof (CDataValue), String.Empty);

            fields = VariableSettingsKey.Split('.');
            // Declared with EmptyValue as its type and an empty default.
            IMetaProperty config = new CustomProperty(fields[1], fields[0], "Value Configuration",
                                                      "Sets the values that define what values are generated.",
                                                      null, false,
                                                      Visibility.Visible, typeof (EmptyValue), String.Empty);

            fields = OrderKey.Split('.');
            // Hidden, so not shown among the visible properties.
            IMetaProperty order = new IntProperty(fields[1], fields[0], "Order",
                                                  "The order of the variable relative to all others.", null, false,
                                                  Visibility.Hidden, 0,
                                                  0, Int32.MaxValue, 1, null, null);
            fields = UseKey.Split('.');
            // Defaults to true, so a new variable takes part unless switched off.
            IMetaProperty use = new BooleanProperty(fields[1], fields[0], "Use",
                                                    "If true the variable will be used as part of the analysis, otherwise it will be ignored.",
                                                    null, false,
                                                    Visibility.Visible, true);

            // Stamps the publisher's version on new variables: a brix without it is converted on
            // load, which drops its settings (a value set is no EmptyValue, the declared type).
            TemplateVersion = TemplateVersion;

            AddProperty(boundprop);
            AddProperty(mode);
            AddProperty(notes);
            AddProperty(config);
            AddProperty(order);
            AddProperty(use);
        }

        #region IVariableBrixTemplate Members

        public IVariableBrix CreateVariableBrix(IBrixOwner host)
        {
            // Passes null as the second argument. The as cast returns null if the brix created is
            // not an IVariableBrix.
            return CreateBrix(host, null) as IVariableBrix;
        }

        /// <summary>
        /// Gets the supported distributions.
        /// </summary>
        /// <value>The supported distributions.</value>
        public DistributionTypes SupportedDistributions
        {
            get
            {
                DistributionTypes type = DistributionTypes.None;

                // Yields None when no property is registered under DistributionKey or it is not an
                // IDistributionProperty.
                IDistributionProperty dist = GetProperty(DistributionKey) as IDistributionProperty;
                if (dist != null)
                    type = dist.SupportedTypes;

                return type;
            }
        }

        #endregion
    }
}
