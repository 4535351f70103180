/*
 * Defines the abstract "Breeder" brix template that concrete breeders derive from. It sets a fixed
 * template id and adds three reference properties, for the recombinator, the mutator and the
 * selector. Each property points to the reference template id of its part type.
 */
namespace DranoNo.Analysis.Optimization.EA
{
    using System;
    using DranoNo.Platform;
    using DranoNo.Analysis.Optimization;
    using DranoNo.Analysis.Optimization.Properties;
    using RenvoDor.Properties;
    using RenvoDor.Platform;
    using RenvoDor.Model;

    /// <summary>
    /// Represents a Breeder Base Template.
    /// </summary>
    /// <remarks>Implements a Breeder base which does NOT specify any breeding algorithm.</remarks>
    public class BreederBaseTemplate : BrixTemplate
    {
        #region Static fields and constants

        /// <summary>
        /// Subclasses such as GenerationalBreederTemplate set their ParentId to this id to declare
        /// themselves breeders.
        /// </summary>
        static public Guid ReferenceTemplateId = new Guid("2D1C6695-31FD-475c-AB56-0D0D6D8125CC");
        
        /// <summary>
        /// Each key has the form "Section.Name", and InitProperties splits it on the dot. For
        /// example, "Definition.Mutator" yields arr[0] = "Definition" and arr[1] = "Mutator".
        /// </summary>
        public const String RecombinatorKey = "Definition.Recombinator";
        public const String MutatorKey = "Definition.Mutator";
        public const String SelectorKey = "Definition.Selector";

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the BreederBaseTemplate class.
        /// </summary>
        public BreederBaseTemplate()
        {
            // Brix properties.
            Name = "Breeder";
            Id = ReferenceTemplateId;
            TemplateType = TemplateType.Abstract;
            Description = "This template defines the base breeder template type.";
             
            // InitProperties is virtual, so this call runs the most derived override while the
            // object is still being constructed.
            InitProperties();
        }

        protected override void InitProperties()
        {
            // The base properties are added first, and the three reference properties are then
            // appended after them.
            base.InitProperties();

            String[] arr;

            // Recombinator.
            arr = RecombinatorKey.Split('.');
            AddProperty(new ReferenceBrixProperty(arr[1], arr[0], null, "Specifies the recombinator to use.", null, false, Visibility.Visible, RecombinatorTemplate.ReferenceTemplateId, false));

            // Mutator.
            arr = MutatorKey.Split('.');
            AddProperty(new ReferenceBrixProperty(arr[1], arr[0], null, "Specifies the mutator to use.", null, false, Visibility.Visible, MutatorTemplate.ReferenceTemplateId, false));

            // Selector.
            arr = SelectorKey.Split('.');
            AddProperty(new ReferenceBrixProperty(arr[1], arr[0], null, "Specifies the selector to use.", null, false, Visibility.Visible, BaseSelectorTemplate.ReferenceTemplateId, false));
        }
    }
}
