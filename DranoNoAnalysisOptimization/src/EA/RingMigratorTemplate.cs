/*
 * Defines the template for the ring migrator brix. The constructor sets the fixed id, name,
 * publisher and image, and points RenvoDorInstance at the RingMigrator class in the install
 * directory. It then calls InitProperties, which adds one integer property built from the parts of
 * CountKey.
 */
using System;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using DranoNo.Platform;

namespace DranoNo.Analysis.Optimization.EA
{
    /// <summary>
    /// The template of the ring migrator that a multi-population solver references.
    /// </summary>
    public class RingMigratorTemplate : BrixTemplate
    {
        public static Guid ReferenceTemplateId = new Guid("C2E5A7D4-3B19-4F6E-9A08-5D7C1B2E4F63");
        /// <summary>
        /// Its two dot-separated parts are reused by InitProperties.
        /// </summary>
        public const string CountKey = "Migrator.Count";

        public RingMigratorTemplate()
        {
            TemplateType = TemplateType.Standard;
            Id = ReferenceTemplateId;
            Name = "Ring Migrator";
            Description = "Copies each population's best solutions over the worst solutions of the next population.";
            AuthorInformation info = new AuthorInformation();
            info.Firm = Resources.strCompanyName;
            info.Version = new DranoNo.Platform.Version(1, 0, 0);
            info.Web = Resources.strCompanyUrl;
            Publisher = info;
            Image = Resources.Population;
            // The class info names the install directory, the OptimizationSDK assembly, the
            // namespace and the class RingMigrator.
            RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory, "OptimizationSDK", "DranoNo.Analysis.Optimization.EA", "RingMigrator");
            InitProperties();
        }

        protected override void InitProperties()
        {
            base.InitProperties();
            // "Migrator.Count" splits into keys[0] = "Migrator" and keys[1] = "Count".
            string[] keys = CountKey.Split('.');
            AddProperty(new IntProperty(keys[1], keys[0], "Migrants", "The number of best solutions that move to the next population each generation.", null, false, Visibility.Visible, 1, 0, 1000, 1));
        }
    }
}
