/*
 * Registers the arithmetical crossover recombinator as a standard template. The parameterless
 * constructor sets its fixed id, parent, name, description, publisher, image and implementing
 * class, then its properties. The constructor taking a Brix definition only passes that definition
 * to the base constructor.
 */
using System;

namespace DranoNo.Analysis.Optimization.EA
{
    public class ArithmeticalCrossoverTemplate : RecombinatorTemplate
    {
        public static Guid ReferenceTemplateId = new Guid("05C52B10-496B-471b-B6D7-C6771E03C883");

        public ArithmeticalCrossoverTemplate()
            : base()
        {
            InitCore();
            InitProperties();
        }

        public ArithmeticalCrossoverTemplate(RenvoDor.Platform.Serialization.Brix definition)
            : base(definition)
        {
        }

        protected override void InitCore()
        {
            Id = ReferenceTemplateId;
            TemplateType = RenvoDor.Platform.TemplateType.Standard;

            // Places this template under the generic recombinator template by that template's id.
            ParentId = RecombinatorTemplate.ReferenceTemplateId;

            Name = "Arithmetical Crossover";
            Description = "Arithmetical crossover operator of Michaelewicz.";

            var author = new DranoNo.Platform.AuthorInformation();
            author.Firm = Resources.strCompanyName;
            author.Version = new DranoNo.Platform.Version(1, 0, 0);
            author.Web = Resources.strCompanyUrl;

            this.Publisher = author;

            Image = Resources.Crossover;

            // Names the implementing class by install directory, the OptimizationSDK name,
            // namespace and class name.
            RenvoDorInstance = new RenvoDor.Platform.ClassInfo(
                DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
                "OptimizationSDK",
                "DranoNo.Analysis.Optimization.EA",
                "ArithmeticalCrossover");
        }
    }
}
