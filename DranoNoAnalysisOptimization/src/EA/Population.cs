/*
 * Holds an evolutionary population of optimization solutions plus a separate list of elites, and
 * builds its search setup from its reference brix. Configure reads the maximum size and passes the
 * referenced variables to a space generator through the host process's configuration data. It then
 * takes the generated solution space and decoder for its prototype and for each group evaluator
 * under the evaluator template. Initializer and Creator look up their solution creators again on
 * every access.
 */
using System;
using System.Collections.Generic;

using DranoNo.Simulation;
using DranoNo.Simulation.Random;
using DranoNo.Task;
using DranoNo.Analysis.Processes;
using RenvoDor.Properties.Value;

namespace DranoNo.Analysis.Optimization.EA
{
    [System.Serializable()]
    public class Population : OptSolutionGroup
    {
        /// <summary>
        /// Kept apart from the group's solutions, and replaced as a whole in DeepCopy.
        /// </summary>
        private IList<IOptSolution> mElites;

        public Population()
            : base()
        {
            mElites = new List<IOptSolution>();
        }

        public Population(Population src)
            : base(src)
        {
        }

        public override object Clone()
        {
            return new Population(this);
        }

        /// <summary>
        /// The elites are cloned one by one so the copy and the source never share elite objects.
        /// </summary>
        public override void DeepCopy(object src)
        {
            base.DeepCopy(src);

            if (src != null)
            {
                Population p = src as Population;

                // A source that is not a Population gets only the base copy, and the elites stay
                // as they were.
                if (p != null)
                {
                    mElites = new List<IOptSolution>();

                    foreach (IOptSolution s in p.mElites)
                        mElites.Add((IOptSolution)((ICloneable)s).Clone());
                }
            }
        }

        public IList<IOptSolution> Elites
        {
            get { return mElites; }
        }

        public override ISolutionCreator Initializer
        {
            get
            {
                // The id is resolved on every call, and the as-cast yields null when the object
                // found is not a solution creator.
                Guid initId = World.Converter.GetRefBrixId(ReferenceBrix, "Definition.Init");

                return World.GetRenvoDorFromId(initId) as ISolutionCreator;
            }
        }

        public override ISolutionCreator Creator
        {
            get
            {
                Guid breederId = World.Converter.GetRefBrixId(ReferenceBrix, "Definition.Breeder");

                return World.GetRenvoDorFromId(breederId) as ISolutionCreator;
            }
        }
        
        public override void Configure()
        {
            base.Configure();

            // String literals are interned, so every Population shares this one lock and Configure
            // runs for one instance at a time.
            lock ("PopConfigure")
            {
                // get the max size.
                MaxSize = World.Converter.GetIntVal(ReferenceBrix, OptSolutionGroupTemplate.MaxSizeKey);

                // With no host process, config and doc stay null, no variables are added, and the
                // generator is initialized with null.
                ProcessConfigData config = World.HostProcess != null ? World.HostProcess.ConfigurationData : null;

                IAnalysisDocument doc = config != null ? config.Document as IAnalysisDocument : null;

                // convert the id refs into vars
                ReferenceBrixDataCollection data = World.Converter.GetRefBrixDataCollection(ReferenceBrix, "Definition.Var");

                // A non-null doc implies a non-null config, so the Add below always has a list to
                // add to.
                if (doc != null)
                foreach (Guid id in data)
                {
                    IVariableBrix v = doc.GetBrixFromId(id) as IVariableBrix;
                    if (v != null)
                        config.VariableBrix.Add(v);
                }

                PopulationSpaceGeneratorProcess psGenProc = new PopulationSpaceGeneratorProcess(this, World.Logger);
                psGenProc.Initialize(config);
                psGenProc.Run();
                // The variable list is only a hand-off to the generator, and clearing it keeps
                // these variables out of the next configuration that uses the same data.
                if (config != null)
                    config.VariableBrix.Clear();

                // Space and prototype both come from the same generator run, so the prototype's
                // decoder id matches this space.
                this.SolutionSpace = psGenProc.SolutionSpace;
                this.Prototype = new Individual(0, 1);
                base.Prototype.SolutionDecoderId = psGenProc.Decoder.Id;
                base.Prototype.SolutionGroup = this;

                // set up the evaluators.
                foreach (IRenvoDor bri in World.GetRenvoDorListFromTemplateId(EvaluatorTemplate.ReferenceTemplateId))
                {
                    // Evaluators that are not group evaluators keep whatever decoder they already
                    // have.
                    GroupEvaluator groupEvaluator = bri as GroupEvaluator;
                    if (groupEvaluator != null)
                    {
                        // Every group evaluator gets the decoder used to build this space, so the
                        // values it decodes line up with the space's dimensions.
                        groupEvaluator.Decoder = psGenProc.Decoder;
                    }
                }
            }
        }
    }
}
