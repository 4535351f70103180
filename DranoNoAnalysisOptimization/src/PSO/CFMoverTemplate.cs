/*
 * Declares the constriction factor PSO mover as a template under the mover base and adds two
 * weights to the parent's settings. The constructor runs InitCore for identity, publisher and
 * runtime class, then InitProperties. InitProperties first adds the base mover's properties and
 * then C1 and C2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DranoNo;
using DranoNo.Platform;
using DranoNo.Simulation;

using RenvoDor;
using RenvoDor.Process;
using RenvoDor.Properties;
using RenvoDor.Properties.Serialization;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNo.Analysis.Optimization.PSO
{
    public class CFMoverTemplate : MoverBaseTemplate
    {
        /// <summary>
        /// The keys split on the dot into group "Mover" and names "ParamC1" and "ParamC2" for the
        /// property constructors.
        /// </summary>
        public static String C1Key = "Mover.ParamC1";
        public static String C2Key = "Mover.ParamC2";
        // Included to allow searches... optional
        public static Guid ReferenceTemplateId = new Guid( "B39B8B77-75B8-464f-A6E8-625094869238" );

        #region [  Constructors  ]

        public CFMoverTemplate()
        {
            InitCore();
            InitProperties();
        }
        #endregion


        // Initializes only the core, or 'intrinsic' properties of the brix file
        protected virtual void InitCore()
        {
            Id = ReferenceTemplateId;
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            ParentId = MoverBaseTemplate.ReferenceTemplateId;
            Name = "Constriction Factor PSO Mover";
            Description = "A mover which implements Constriction Factor PSO kinematics.";
            // setup publisher
            AuthorInformation publisher = new AuthorInformation();
            publisher.Firm = Resources.strCompanyName;
            publisher.Version = new DranoNo.Platform.Version(1, 0, 0);
            publisher.Web = Resources.strCompanyUrl;
            Publisher = publisher;
            Image = Resources.CFMover;
            // Points at the CFMover runtime class in the PSO namespace by name.
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "CFMover");
        }

        public override void Initialize( IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            // Only forwards to the base; no mover-specific setup happens here.
            base.Initialize(mgr, registeredTemplates );
        }

        protected override void InitProperties()
        {
            // Init Parent Properties
            base.InitProperties();

            // C1 is a double from 0 to 4, with default 2.05, step 0.1 and 2 decimals. With C2 at
            // the same default, the two sum to 4.1, the value FIPSMover uses as its default Phi.
            IMetaProperty newProp = new RenvoDor.Properties.DoubleProperty(C1Key.Split('.')[1], C1Key.Split('.')[0], "C1", "The relative weight given to a particle's personal best solution.", null, false, RenvoDor.Properties.Visibility.Visible, 2.05, 0d, 4.0d, .1, 2, null, null);
            AddProperty(newProp);
            // C2 has the same range, default and precision as C1; only the key, label and
            // description differ.
            newProp = new RenvoDor.Properties.DoubleProperty(C2Key.Split('.')[1], C2Key.Split('.')[0], "C2", "The relative weight given to a particle's neighborhood best solution.", null, false, RenvoDor.Properties.Visibility.Visible, 2.05, 0, 4.0d, .1, 2, null, null);
            AddProperty(newProp);
        }
   }
}
