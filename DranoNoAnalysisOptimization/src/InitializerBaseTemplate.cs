namespace DranoNo.Analysis.Optimization
{
    using System;
    using DranoNo.Platform;
    using RenvoDor.Model;
    using RenvoDor.Platform;

    /// <summary>
    /// Represents an Initializer Base Template.
    /// </summary>
    public class InitializerBaseTemplate : BrixTemplate
    {
        #region Static fields

        /// <summary>
        /// Concrete initializer templates such as the random initializer use this id as their
        /// ParentId.
        /// </summary>
        static public Guid ReferenceTemplateId = new Guid("DFAD8126-D074-4845-9D1E-D95AE78EC7F1");

        #endregion

        /// <summary>
        /// Initializes a new instance of the InitializerBaseTemplate class.
        /// </summary>
        public InitializerBaseTemplate()
        {
            // Brix properties.
            Name = "Initializer";
            Id = ReferenceTemplateId;
            Description = "This template defines the base initializer template type.";
            // Abstract: a base template, not one placed directly in a model.
            TemplateType = TemplateType.Abstract;
        }

        /// <summary>
        /// Initializes a new instance of the InitializerBaseTemplate class from a definition.
        /// </summary>
        public InitializerBaseTemplate(RenvoDor.Platform.Serialization.Brix definition)
            : base(definition)
        {
        }
    }
}
