/*
 * PSOTVariableBrixTemplate derives a PSO variable template from TVariableBrixTemplate. It gives
 * the template its own id, points its parent to the base id, and names PSOVariable as the instance
 * class. Its properties consist of a single boundary-type choice built from the BoundaryType enum,
 * with STICK as the default.
 */
using System;

using RenvoDor.Model;
using RenvoDor.Project;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class PSOTVariableBrixTemplate : TVariableBrixTemplate
    {
        public new static Guid ReferenceTemplateId = new Guid("1FB0BBBD-C9EB-4f04-A63B-EED1DB5707DE");

        public PSOTVariableBrixTemplate()
          : base()
        {
        }

        protected override void InitCore()
        {
            // The base runs first, so the id, parent and instance set below replace whatever the
            // base assigned.
            base.InitCore();

            Id = ReferenceTemplateId;
            ParentId = TVariableBrixTemplate.ReferenceTemplateId;
            BrixInstance = new ClassInfo(Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "PSOVariable");
        }

        /// <summary>
        /// This override does not call base.InitProperties, so the boundary property is the only
        /// one it adds.
        /// </summary>
        protected override void InitProperties()
        {
            string[] boundaryKey = "Definition.Boundary".Split('.');
            // The array is sized to the enum's member count and filled in enum value order. For
            // example, three members give three names.
            string[] boundaryWalls = new string[Enum.GetValues(typeof(BoundaryType)).Length];
            int numwalls = 0;
            foreach (BoundaryType n in Enum.GetValues(typeof(BoundaryType)))
            {
                boundaryWalls[numwalls++] = n.ToString();
            }
            AddProperty(new EnumProperty(boundaryKey[1], boundaryKey[0], "Boundary Type",
                "Determines how the values operate when they reach a boundary condition.",
                null, false, Visibility.Visible, boundaryWalls, BoundaryType.STICK.ToString()));
        }
    }
}
