/*
 * Describes the abstract template that data bindings build on. The constructor sets its name,
 * type, kind, shared id and publisher, then registers its properties. Each key is a "group.name"
 * string split on '.', and the second part is passed before the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenvoDor.Properties;
using DranoNo.Platform;
using RenvoDor.Platform;


namespace RenvoDor.Model
{
    public class DataBindingTemplate : BrixTemplate
    {
        /// <summary>
        /// This key is split on '.' below, so "Ref.Ids" passes "Ids" as the first argument and
        /// "Ref" as the second.
        /// </summary>
        public const string ReferenceKey = "Ref.Ids";
        public const string SupportedTypesKey = "Def.Types";
        public static Guid ReferenceTemplateId = new Guid("B5DE45D1-48F5-4ef6-B833-B5DE76F9A809");

        public DataBindingTemplate()
            : base()
        {
            Name = "Base Binding";
            Type = BrixType.DataBinding;
            TemplateType = TemplateType.Abstract;
            Id = ReferenceTemplateId;
            Description = "The base template type for all data bindings.";

            Publisher = new AuthorInformation()
            {
                Firm = "DranoNo",
                Version = new DranoNo.Platform.Version(3, 1, 0)
            };
            InitProperties();
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            string[] refKey = ReferenceKey.Split('.');
            // This hidden property holds a BindingReferences value, which is stored as text
            // through its ValueToString and StringToValue methods.
            AddProperty(new CustomProperty(refKey[1], refKey[0], string.Empty, string.Empty, null, true, Visibility.Hidden, typeof(BindingReferences), string.Empty));

            // The resource string must contain a '.', or descKey[1] throws
            // IndexOutOfRangeException.
            string[] descKey = DranoNo.Resources.propertyDescription.Split('.');
            AddProperty(new StringProperty(descKey[1], descKey[0], "Description", "A detailed descrition of the data binding.", null, false, Visibility.Visible, string.Empty, 2048));

            string[] supportedTypesKey = SupportedTypesKey.Split('.');
            // It offers every PropertyType name as a choice and starts with none selected.
            AddProperty(new EnumVectorProperty(supportedTypesKey[1], supportedTypesKey[0], string.Empty, string.Empty, null, true, Visibility.Hidden, Enum.GetNames(typeof(PropertyType)).ToList(), new List<string>()));
        }
    }
}
