using System;

using DranoNo.Analysis.Value;
using DranoNo.Platform;
using RenvoDor.Properties;

namespace DranoNo.Analysis
{
    public class SolutionGroupRandomInitProcess : NonModelProcess, ISolutionGroupInitProcess
    {
        private ISolutionDecoder mDecoder;
        private ISolutionSpace mSpace;
        private ISolutionGroup mSolutions;
        private int mNumSolutions;

        public override void Initialize(ProcessConfigData configData)
        {
            base.Initialize(configData);

            mSolutions = new SolutionGroup();

            // The space and decoder come from the previous process; when that process is not a
            // space generator, both stay null and Run fails on mSpace.
            ISolutionSpaceGenerator space = configData.PreviousProcess as ISolutionSpaceGenerator;
            
            mDecoder = space != null ? space.Decoder : null;
            mSpace = space != null ? space.SolutionSpace : null;
        }

        /// <summary>
        /// Executes the core functionality of generating sets of values to serve as the cases completely filling 
        /// the solution space.
        /// </summary>
        public override void Run()
        {
            // A new generator is built on every run, with no seed set in this code.
            DranoNo.Simulation.IRandGenerator gen = new DranoNo.Simulation.Random.MT19937Generator();
            if (Logger != null)
                Logger.LogInformation("Cases", "Converting solution space into cases to process.", null);

            // mNumSolutions defaults to 0, so without a derived class setting NumSolutions no
            // solutions are produced.
            for (int i = 0; i < mNumSolutions; i++)
            {
                if (Done)
                    return;

                Solution sol = new Solution();
                sol.SolutionDecoderId = mSpace.SolutionDecoderId;

                foreach (IValueSet vs in mSpace.ValueSets)
                {
                    // Values are added in ValueSets order, so value i belongs to set i and to the
                    // decoder's matching entry.
                    sol.Values.Add(DranoNo.Analysis.Value.ValueGenerator.GetRandomValue(vs, gen));
                }

                mSolutions.AddSolution(sol);
            }
        }

        /// <summary>
        /// Gets the solutions.
        /// </summary>
        /// <value>The solutions.</value>
        public ISolutionGroup SolutionGroup
        {
            get { return mSolutions; }
        }

        /// <summary>
        /// Gets the decoder.
        /// </summary>
        /// <value>The decoder.</value>
        public ISolutionDecoder Decoder
        {
            get { return mDecoder; }
        }

        /// <summary>
        /// Gets or sets the number of solutions.
        /// </summary>
        /// <value>The num solutions.</value>
        protected int NumSolutions
        {
            get { return mNumSolutions; }
            set { mNumSolutions = value; }
        }
    }
   
}
