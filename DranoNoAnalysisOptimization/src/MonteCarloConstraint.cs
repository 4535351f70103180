/*
 * Configures a Monte Carlo setting for an analysis. InitBrix reads an iteration count and a
 * collection of variable ids from the brix. Configure depends on those values: it resolves the ids
 * in the host analysis document and builds a solution decoder and a solution space from the
 * referenced model. Valid reports whether that setup succeeded. It is false when the iteration
 * count is not positive, when no variable resolves, or when no model document exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RenvoDor.Model;
using DranoNo.Documents;
using DranoNo.Simulation;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using DranoNo.Analysis.Processes;
using DranoNo.Task;
using DranoNo.Simulation.Logging;

namespace DranoNo.Analysis.Optimization
{
    public class MonteCarloConstraint : DranoNo.Simulation.RenvoDor
    {
        private SolutionDecoder mDecoder;
        private SolutionSpace mSolutionSpace;
        private bool mValid;
        private int mIterations;
        private ReferenceBrixDataCollection mVariables;

        public MonteCarloConstraint()
        {
        }

        public override void InitBrix(IWorld world, IBrix brix)
        {
            base.InitBrix(world, brix);

            // Read during brix initialization, before Configure uses it.
            Iterations = world.Converter.GetIntVal(brix, MonteCarloConstraintTemplate.IterationsKey);
            Variables = world.Converter.GetRefBrixDataCollection(brix, MonteCarloConstraintTemplate.VariablesKey);
        }

        public override void Configure()
        {
            base.Configure();

            // Starts from the iteration count. When the host is not an analysis document the
            // checks below are skipped, so Valid keeps this value while Decoder and SolutionSpace
            // stay null.
            Valid = Iterations > 0;

            List<IVariableBrix> vars = new List<IVariableBrix>();

            IAnalysisDocument doc = base.ReferenceBrix.Host as IAnalysisDocument;

            if (doc != null)
            {
                IBrixDocument refDoc = doc.ReferenceDocument as IBrixDocument;

                // Ids that do not resolve to a variable brix are skipped silently; only an empty
                // result is reported.
                foreach (Guid varid in Variables)
                {
                    IVariableBrix v = doc.GetBrixFromId(varid) as IVariableBrix;
                    if (v != null)
                        vars.Add(v);
                }

                if (vars.Count == 0)
                {
                    if (World.Logger != null)
                        World.Logger.LogWarning("No Monte Carlo Variables", "There are no variables defined for the Monte Carlo feature.", ReferenceBrix);
                    Valid = false;
                    return;
                }

                // call necessary utilities to genereate a solution space as well as a solution decoder.
                if (refDoc == null)
                {
                    if (World.Logger != null)
                        World.Logger.LogError("No Model Document", "MOnte Carlo variables could not be configured - no model was found.", ReferenceBrix);
                    Valid = false;
                    return;
                }

                // The decoder is built first because the solution space is tied to its Id.
                mDecoder = new SolutionDecoder(World.Logger);
                mSolutionSpace = new SolutionSpace(mDecoder.Id);

                GenerateModelSpace.Generate(mDecoder, mSolutionSpace, refDoc, vars);
            }
        }

        public bool Valid
        {
            get { return mValid; }
            set { mValid = value; }
        }

        public ISolutionDecoder Decoder
        {
            get { return mDecoder; }
        }

        public ISolutionSpace SolutionSpace
        {
            get { return mSolutionSpace; }
        }

        public int Iterations
        {
            get { return mIterations; }
            protected set { mIterations = value; }
        }

        protected ReferenceBrixDataCollection Variables
        {
            get { return mVariables; }
            set { mVariables = value; }
        }
    }
}
