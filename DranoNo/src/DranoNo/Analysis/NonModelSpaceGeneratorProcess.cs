using System;

using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Simulation.Random;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Generates solution space from non-model variable BRIX.
    /// </summary>
    public class NonModelSpaceGeneratorProcess : NonModelProcess, ISolutionSpaceGenerator
    {
        private SolutionSpace mSolutionSpace;

        /// <summary>
        /// Constructor
        /// </summary>
        public NonModelSpaceGeneratorProcess()
        {

        }

        #region Process Methods

        /// <summary>
        /// Initializes the process.
        /// </summary>
        /// <param name="configData">The config data.</param>
        public override void Initialize(ProcessConfigData configData)
        {
            base.Initialize(configData);
            // Guid.Empty is used as the decoder id because this generator has no decoder; Decoder
            // returns null.
            mSolutionSpace = new SolutionSpace(Guid.Empty);
        }


        #endregion

        #region ISolutionSpaceGenerator Members

        /// <summary>
        /// Iterates the variables, extracting their IValueSet implementation.
        /// </summary>
        public virtual void PopulateSolutionSpace()
        {
            // add user defined value sets
            foreach (IValueSet vs in ConfigurationData.ValueSets)
            {
                // User-defined sets are added first, so their indices come before those of the
                // variable sets.
                mSolutionSpace.ValueSets.Add(vs);
            }

            // add model value sets
            foreach (IVariableBrix v in ConfigurationData.VariableBrix)
            {
                // Only non-model variables are read here, and the Use flag is not checked, which
                // differs from ModelSpaceGeneratorProcess.
                if (v.IsNonModel)
                {
                    IValueSet set = v.GetValueSet(null);
                    if (set != null)
                        mSolutionSpace.ValueSets.Add(set);
                }
            }
        }

        /// <summary>
        /// Executes the core functionality of generating the solution space from
        /// the variable BRIX.
        /// </summary>
        public override void Run()
        {
            if (Logger != null)
                Logger.LogInformation("Solution Space", "Generating solution space for the analysis.", null);

            PopulateSolutionSpace();
        }


        /// <summary>
        /// This generator always returns null, and the setter discards whatever is assigned.
        /// </summary>
        public SolutionDecoder Decoder
        {
            get
            {
                return null;
            }

            protected set
            {
            }
        }

        /// <summary>
        /// Gets the solution space.
        /// </summary>
        /// <value>The solution space.</value>
        public SolutionSpace SolutionSpace
        {
            get { return mSolutionSpace; }
        }
        #endregion
    }
}
