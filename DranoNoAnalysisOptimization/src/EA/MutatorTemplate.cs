/*
 * Declares the abstract mutator template with a fixed id and name, plus one double property for
 * the chance that a gene mutates during breeding; subclasses override InitCore to become standard
 * templates with their own id and parent.
 */
namespace DranoNo.Analysis.Optimization.EA
{
    using System;
    using DranoNo.Analysis;
    using DranoNo.Analysis.Value;
    using DranoNo.Simulation;
    using RenvoDor;
    using RenvoDor.Model;
    using RenvoDor.Platform;
    using RenvoDor.Properties;

    public class MutatorTemplate : BrixTemplate
    {
        public static Guid ReferenceTemplateId = new Guid("4A580051-6426-4f26-906C-5A381E644A39");

        public static string ProbMutationKey = "Mutator.ProbMutation";

        public MutatorTemplate()
        {
            this.InitCore();
            this.InitProperties();
        }

        protected virtual void InitCore()
        {
            base.Id = ReferenceTemplateId;
            base.TemplateType = TemplateType.Abstract;
            base.Name = "Mutator";
        }

        protected override void InitProperties()
        {
            base.InitProperties();

            // The key is split at its dot, so "Mutator.ProbMutation" yields Splits[0] "Mutator"
            // and Splits[1] "ProbMutation"; a key without a dot would make Splits[1] throw.
            string[] Splits = ProbMutationKey.Split('.');
            IMetaProperty attrib = new DoubleProperty(Splits[1], Splits[0], "Probability of Mutation", "The probability that a gene will be mutated during breeding.", null, false, Visibility.Visible, 0.01, 0, 1, 0.01);

            base.AddProperty(attrib);
        }
    }
}
