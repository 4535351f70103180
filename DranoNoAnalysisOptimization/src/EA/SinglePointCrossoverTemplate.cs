/*
 * Declares the single point crossover operator as a standard template under the recombinator
 * parent and names its runtime class for loading. The default constructor builds the entry from
 * scratch. The Brix constructor hands an existing definition to the base and runs neither InitCore
 * nor InitProperties.
 */
using System;
using System.Drawing;


using RenvoDor;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Serialization;

using DranoNo.Platform;
using DranoNo.Simulation;
using DranoNo.Simulation.Serialization;

using RenvoDor.Model;


namespace DranoNo.Analysis.Optimization.EA
{
    public class SinglePointCrossoverTemplate : RecombinatorTemplate
    {
        // Included to allow searches... optional
        public static Guid ReferenceTemplateId = new Guid("B5B87434-CB1E-4c70-9924-861C0862C1A7");
        #region [  Constructors  ]

        public SinglePointCrossoverTemplate()
        {
            this.InitCore();
            // This class has no InitProperties override, so the inherited one registers whatever
            // settings it defines.
            this.InitProperties();
        }

        /// <summary>
        /// The Id, ParentId and publisher set in InitCore are not applied on this path.
        /// </summary>
        public SinglePointCrossoverTemplate(RenvoDor.Platform.Serialization.Brix definition) : base( definition )
        {
        }
        #endregion

        // Initializes only the core, or 'intrinsic' properties of the brix file
        protected override void InitCore()
        {
            Id = ReferenceTemplateId;
            TemplateType = RenvoDor.Platform.TemplateType.Standard;
            // Links this entry to the recombinator parent by that template's Id.
            ParentId = RecombinatorTemplate.ReferenceTemplateId;
            Name = "Single Point Crossover";
            Description = "Single point crossover operator.";
            // setup publisher
            AuthorInformation publisher = new AuthorInformation();
            publisher.Firm = Resources.strCompanyName;
            publisher.Version = new DranoNo.Platform.Version(1, 0, 0);
            publisher.Web = Resources.strCompanyUrl;
            Publisher = publisher;
            Image = Resources.Crossover;
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "SinglePointCrossover" );
        }
    }
}
