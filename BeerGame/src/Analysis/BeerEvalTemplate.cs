using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Analysis.Optimization;

namespace BeerGame.Analysis
{
    /// <summary>
    /// Defines the evaluator's editable properties and binds the template to the BeerGame Evaluator
    /// class.
    /// </summary>
    public class BeerEvalTemplate : BrixTemplate
    {
        #region Members
        public static Guid ReferenceTemplateId = new Guid("3E2568B5-A147-480d-BC53-4F0D399DA19D");
        public const string RefFacilitiesKey = "Definition.Facilities";
        public const string RefEvalModeKey = "Definition.Mode";
        public const string SupplierHappy = "SupplierHappiness";
        public const string CustomerHappy = "CustomerHappiness";

        #endregion
        #region Construction
        public BeerEvalTemplate()
            : base()
        {
            //Initialize the template based on the templates structural information
            //and the information contained in the document file from which it was read.
            InitCore();

            //Initialize from content stored in a comprehension file.
            //NOTE: This logic depends on the templates properties do
            //NOT contain more information than exists
            //in the META EXE. Otherwise, the properties will have to be dynamically specified.
            //This is an issue because there is no way to add template information seemlessly
            //To the exe. So it would have to be hardcoded in the exe.
            InitProperties();
        }
        #endregion
        #region Implementation
        private void InitCore()
        {
            base.Id = ReferenceTemplateId;
            base.TemplateType = TemplateType.Standard;
            base.ParentId = EvaluatorTemplate.ReferenceTemplateId;
            base.Name = "Optimize BeerGame";
            base.Description = "This evaluator will either seek to ensure the highest rate of deliveries to customers (customer happiness) or seek to minimize inventory volatility (supplier happiness).";

            AuthorInformation info = new AuthorInformation();
            info.Firm = "Northwind Modeling, LLC";
            info.Web = "http://www.modeling-firm.example";
            info.Version = new DranoNo.Platform.Version(1, 0, 0);
            base.Publisher = info;

            // The class info has to name BeerGame.Analysis.Evaluator, or the platform cannot
            // create the evaluator.
            base.RenvoDorInstance = new ClassInfo(".\\BeerGame", "BeerGame", "BeerGame.Analysis", "Evaluator");

            base.AddAssociatedDocument(new Guid("3217255e-59a9-4b4d-b504-6faf021e3733"));
        }

        public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates)
        {
            base.Initialize(mgr, registeredTemplates);
        }

        protected override void InitProperties()
        {

            //--------------
            // Reference Facility information
            //--------------
            String[] keys = RefFacilitiesKey.Split(new char[] { '.' });
            Guid[] val = new Guid[2];
            // These ids restrict which templates can be chosen, and the Scorer subscribes with the
            // same ids.
            val[0] = new Guid("57ac0921-fc3d-4076-9fef-c028b314d2f3");//template Guid is the IBrixTemplate.Id
            val[1] = new Guid("3ee98ad3-6815-4a36-abe2-321f109ca224");//template Guid is the IBrixTemplate.Id
            AddProperty(new ReferenceBrixVectorProperty(keys[1], keys[0], "Facilities", "Lets you select which facilities are considered during the evaluation process.", new ClassInfo(".\\BeerGame", "BeerGame", "BeerGame.Views", "FacilityEditor"), false, Visibility.Visible, val, false));

            keys = RefEvalModeKey.Split(new char[] { '.' });
            String[] vals = new String[2] { CustomerHappy, SupplierHappy };
            // The default is SupplierHappy; the strings must match what Evaluator compares
            // against, ignoring case.
            AddProperty(new EnumProperty(keys[1], keys[0], "Happiness Mode", "Specifies if the evaluator is seeking customer happiness (minimize shipment volatility) or supplier happiness (minimize inventory volatility).", null, false, Visibility.Visible, vals, SupplierHappy ) );
        }
        #endregion
    }
}
