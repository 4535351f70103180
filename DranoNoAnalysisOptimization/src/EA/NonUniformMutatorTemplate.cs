/*
 * Describes the NonUniform mutator to the platform. The constructor fills in identity, parentage,
 * publisher details and the class to instantiate, then adds one configurable exponent property.
 * Its Id is the static ReferenceTemplateId, and its parent is MutatorTemplate's reference id,
 * which places it under that template.
 */
using System;

using DranoNo.Platform;

using RenvoDor.Platform;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Analysis.Optimization.EA
{
    public class NonUniformMutatorTemplate : MutatorTemplate
    {
        #region public static string ExponentKey = "Mutator.Exponent";
        public static string ExponentKey = "Mutator.Exponent";
        #endregion

        #region public NonUniformMutatorTemplate()
        public NonUniformMutatorTemplate()
            : base()
        {
            // InitCore runs before InitProperties, so identity is set before the property is
            // added.
            InitCore();
            InitProperties();
        }
        #endregion

        #region protected override void InitCore()
        protected override void InitCore()
        {
            Id = ReferenceTemplateId;
            ParentId = MutatorTemplate.ReferenceTemplateId;
            Name = "NonUniform Mutator";
            TemplateType = TemplateType.Standard;
            Description = "NonUniform mutation operator.";
            AuthorInformation info = new AuthorInformation();
            info.Firm = Resources.strCompanyName;
            info.Version = new DranoNo.Platform.Version(1, 0, 0);
            info.Web = Resources.strCompanyUrl;
            Publisher = info;
            Image = Resources.Mutator;

            // Points the template at the NonUniformMutator class in this namespace, loaded from
            // the named assembly under the install directory taken from settings.
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "NonUniformMutator");
        }

        #endregion

        #region protected override void InitProperties()
        protected override void InitProperties()
        {
            // The key must contain a dot or kval[1] throws; the text after the dot is passed first
            // and the text before it second.
            string[] kval = ExponentKey.Split('.');
            IMetaProperty prop = new DoubleProperty(kval[1], kval[0], "NonUniform Exponent", "Influences the rate at which mutation increases or decreases (See Michaeliwicz).", null, false, Visibility.Visible, 1, 0, 19, 0.25, 2, null, null);
            AddProperty(prop);
        }

        #endregion

        #region NonUniform ReferenceTemplateId = C6B3B37A-F9FD-4ffe-BA7D-A0F0501F68F7

        public static Guid ReferenceTemplateId = new Guid("C6B3B37A-F9FD-4ffe-BA7D-A0F0501F68F7");
        #endregion
    }
}
