/*
 * MoverBaseTemplate is the root template for particle movers. Concrete mover templates, such as
 * the ARPSO one, use its ReferenceTemplateId as their ParentId.
 */
using System;

using RenvoDor.Model;

namespace DranoNo.Analysis.Optimization.PSO
{
    /// <summary>
    /// The base template for all particle movers.
    /// </summary>
    public class MoverBaseTemplate : BrixTemplate
    {
        /// <summary>
        /// Child templates point to this id as their ParentId.
        /// </summary>
        public static Guid ReferenceTemplateId = new Guid("105F2C46-D2A9-4d36-9FE7-94A5328A1CA9");

        public MoverBaseTemplate()
          : base()
        {
            Name = "Mover";
            Id = ReferenceTemplateId;
            Description = "This template defines the base mover template type.";
        }
    }
}
