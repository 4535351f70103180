/*
 * Defines two brix templates for subscription brix. The abstract base sets its identity, points
 * instances at SubscriptionBrix and adds one binding property. The standard template is linked to
 * the base through ParentId. The base constructor calls the virtual InitCore and then
 * InitProperties, so a derived InitCore override sets its own identity before the properties are
 * added.
 */
using System;

using DranoNo.Analysis.Value;

using RenvoDor;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Platform.Serialization;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using ClassInfo = RenvoDor.Platform.ClassInfo;
using TemplateType = RenvoDor.Platform.TemplateType;
using CustomProperty = RenvoDor.Properties.CustomProperty;

namespace DranoNo.Analysis
{
    public class SubscriptionBaseTemplate : BrixTemplate
    {
        /// <summary>
        /// A public mutable static; reassigning it would change the ParentId linkage of the derived
        /// templates.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("14D9BBDB-76BE-4b37-922A-EB56DFA55D14");
        /// <summary>
        /// InitProperties splits this on '.', so it needs at least one dot or reading fields[1]
        /// throws IndexOutOfRangeException.
        /// </summary>
        public const string BoundPropertyKey = "Configuration.Bind";        
        public const string BoundInstancesKey = "Configuration.Instance";
        
        /// <summary>
        /// Constructor that facilitates instance creation via the PluginManager.
        /// </summary>
        public SubscriptionBaseTemplate()
        {
            InitCore();
            InitProperties();
        }

        /// <summary>
        /// Called from the base constructor, so an override runs before the derived class's own
        /// constructor body.
        /// </summary>
        protected virtual void InitCore()
        {
            TemplateType = TemplateType.Abstract;
            Id = ReferenceTemplateId;
            Name = "Subscription (Abstract)";

            BrixInstance = new ClassInfo("DranoNo", "DranoNo.Analysis", 
                                         "SubscriptionBrix");
        }

        protected override void InitProperties()
        {
            // The base template's properties are added before the binding property.
            base.InitProperties();

            // Key is "Group.Name": fields[1] becomes the property name and fields[0] the group.
            String[] fields = BoundPropertyKey.Split('.');
            // With "Configuration.Bind" this makes a property named "Bind" in group
            // "Configuration", holding a BoundResultInfo value with default text
            // "Description=Undefined".
            IMetaProperty prop = new CustomProperty(fields[1], fields[0], "Active Binding",
                "Establishes the type of property the this brix is bound to.", null, false, Visibility.Visible, typeof(BoundResultInfo), "Description=Undefined");  
            AddProperty(prop);

        }
    }

    public class TSubscriptionBrixTemplate : SubscriptionBaseTemplate
    {
        public static Guid RefTemplateId = new Guid("0D4CB076-DBAB-4550-A1ED-8886A32757B6");

        public TSubscriptionBrixTemplate()
        {
        }

        /// <summary>
        /// Does not call base.InitCore, so BrixInstance comes from the parent template rather than
        /// being set here.
        /// </summary>
        protected override void InitCore()
        {
            Id = RefTemplateId;
            // The static is read at construction, so this takes its value at that moment.
            ParentId = SubscriptionBaseTemplate.ReferenceTemplateId;
            Name = "Template Subscription";
            // Standard, unlike the Abstract type the base InitCore would set.
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            Description = "This BRIX is used to establish a connection to an observable property contained in a model or analysis. It is applied to all instances of the bound template.";

            Platform.AuthorInformation author = new Platform.AuthorInformation();
            author.Firm = Resources.strCompanyName;
            author.Web = Resources.strCompanyUrl;
            author.Version = new Platform.Version(3, 0, 0);

            Publisher = author;
            Image = Resources.TSubscription;
        }
    }


}
