/*
 * Builds a solution space from variable brix: one value set for each in-use variable and, for
 * variables bound to the model, one for each matched brix or connection. Initialize must run
 * before Run. It picks the variables, indexes every reference brix (children and vector rows
 * included) and connection by id, and creates a decoder plus a solution space tagged with the
 * decoder's id. Run then turns each variable into value sets, adding a decoder entry for every
 * model value set. Run clears and nulls the id maps and the variable list, so a second Run needs a
 * fresh Initialize.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

using DranoNo.Documents;
using DranoNo.Platform;
using DranoNo.Simulation.Random;

namespace DranoNo.Analysis
{
    /// <summary>
    /// Generates solution space from variable BRIX.
    /// </summary>
    public class ModelSpaceGeneratorProcess : ModelProcess, ISolutionSpaceGenerator
    {
        /// <summary>
        /// Variables to expand. It may be the very list held by the config data, in which case the
        /// Clear at the end of Run empties that list too.
        /// </summary>
        private List<IVariableBrix> mVariables;
        
        /// <summary>
        /// Id lookups for every reference brix and connection, filled by InitRefBrixAndConnections
        /// and released at the end of Run.
        /// </summary>
        private Dictionary<Guid, IBrix> mRefBrix;
        private Dictionary<Guid, IConnection> mRefConns;

        /// <summary>
        /// Records template id, instance id, name and bound property for each model value set, in
        /// the same order the sets are added to the space.
        /// </summary>
        private SolutionDecoder mDecoder;
        private SolutionSpace mSolutionSpace;

        /// <summary>
        /// Constructor
        /// </summary>
        public ModelSpaceGeneratorProcess()
        {

        }

        #region Process Methods

        /// <summary>
        /// Initializes the process.
        /// </summary>
        /// <param name="configData">The config data.</param>
        public override void Initialize(ProcessConfigData configData)
        {
            // Runs first so the config data is stored before the helpers below read it.
            base.Initialize(configData);

            mVariables = GetVariables(configData);
            InitRefBrixAndConnections(configData);

            mDecoder = new SolutionDecoder(Logger);
            // Tagging the space with the decoder id ties each model value set back to the
            // decoder's entries.
            mSolutionSpace = new SolutionSpace(mDecoder.Id);
        }
        #endregion

        #region ISolutionSpaceGenerator Members

        /// <summary>
        /// Iterates the variables, finding all the instances of brix. This method calls
        /// the variable's IValueSet implementation to generate the IValueSet for the solution space
        /// and caches, in the solution decoder, the ids that make up each item in the solution space.
        /// </summary>
        public override void Run()
        {
            if (Logger != null)
                Logger.LogInformation("Solution Space", "Generating solution space for the analysis.", null);

            List<IBrix> brix = new List<IBrix>();
            List<IConnection> conns = new List<IConnection>();

            foreach (IVariableBrix current in mVariables)
            {
                // Done is set by Kill. Breaking out still reaches the cleanup after the loop.
                if (Done)
                    break;

                if (!current.Use)
                    continue;

                // perform non-model generation 
                if (current.IsNonModel)
                {
                    // Non-model variables are not tied to any brix, so they pass null and get no
                    // decoder entry.
                    IValueSet vs = current.GetValueSet(null);
                    if (vs != null)
                    {
                        mSolutionSpace.ValueSets.Add(vs);
                    }
                }
                // perform model generation 
                else
                {
                    // These two lists are reused for every variable, so they are emptied before
                    // each model variable is matched.
                    brix.Clear();
                    conns.Clear();

                    String property = current.BoundProperty;

                    // Instance binding: each listed id is looked up in the map for the bound kind.
                    // Ids not found are skipped without notice, and a repeated id yields a
                    // repeated value set.
                    if (current.AllowBindToInstances)
                    {
                        foreach (Guid guid in current.BoundInstanceIds)
                        {
                            if (current.BoundToConnection)
                            {
                                IConnection conn = null;
                                if (mRefConns.TryGetValue(guid, out conn))
                                    conns.Add(conn);
                            }
                            else
                            {
                                IBrix target = null;
                                if (mRefBrix.TryGetValue(guid, out target))
                                    brix.Add(target);
                            }
                        }
                    }
                    else
                    {
                        // Template binding: every reference brix or connection whose template's
                        // TemplateIds contain this id is matched.
                        Guid templateId = current.BoundTemplateId;

                        if (current.BoundToConnection)
                        {
                            foreach (IConnection conn in mRefConns.Values)
                            {
                                if( conn.ConnectionTemplate.TemplateIds.Contains(templateId) )
                                    conns.Add(conn);
                            }
                        }
                        else
                        {
                            foreach (IBrix target in mRefBrix.Values)
                            {
                                if( target.Template.TemplateIds.Contains(templateId) )
                                    brix.Add(target);
                            }
                        }
                    }

                    foreach (IBrix target in brix)
                    {
                        if (Done)
                            break;

                        // One value set per matched brix. If it returns null, that target adds
                        // nothing to the space and gets no decoder entry.
                        IValueSet vs = current.GetValueSet(target);

                        if (vs != null)
                        {
                            mSolutionSpace.ValueSets.Add(vs);
                            mDecoder.AddEntry(target.TemplateId, target.Id, target.Name, property);
                        }
                    }

                    foreach(IConnection connection in conns)
                    {
                        if( Done )
                            break;

                        IValueSet vs = current.GetValueSet(connection);

                        if (vs != null)
                        {
                            mSolutionSpace.ValueSets.Add(vs);
                            mDecoder.AddEntry(connection.TemplateId, connection.Id, connection.Name, property);
                        }
                    }
                }
            }

            // Releases the reference maps and variable list once generation ends. After this, Run
            // fails unless Initialize runs again.
            mRefBrix.Clear();
            mRefBrix = null;

            mRefConns.Clear();
            mRefConns = null;

            mVariables.Clear();
            mVariables = null;
        }

        /// <summary>
        /// Gets the decoder.
        /// </summary>
        /// <value>The decoder.</value>
        public SolutionDecoder Decoder
        {
            get { return mDecoder; }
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

        #region helper methods
        /// <summary>
        /// Picks the variables in priority order. A non-empty VariableBrix from the config data is
        /// used as is. Otherwise an analysis document's Variables are copied. Otherwise the
        /// top-level brix that are IVariableBrix are kept. Example: no config variables and a brix
        /// document with 5 brix, 2 of them variables, gives a list of 2.
        /// </summary>
        private List<IVariableBrix> GetVariables(ProcessConfigData configData)
        {
            IAnalysisDocument opt = configData.Document as IAnalysisDocument;
            IBrixDocument modelDoc = configData.Document as IBrixDocument;

            ICollection<IBrix> brix = configData.Brix;


            // The as cast gives null if the collection is not a List<IVariableBrix>.
            if (configData.VariableBrix != null && configData.VariableBrix.Count > 0)
                return configData.VariableBrix as List<IVariableBrix>;
            else if (opt != null)
            {
                return new List<IVariableBrix>(opt.Variables);
            }

            // A brix document's own brix take the place of the config data's Brix.
            if (modelDoc != null)
            {
                brix = modelDoc.Brix;
            }

            List<IVariableBrix> varList = new List<IVariableBrix>();
            if (brix != null)
            {
                foreach (IBrix b in brix)
                {
                    IVariableBrix varb = b as IVariableBrix;

                    if (varb != null)
                        varList.Add(varb);
                }
            }

            return varList;
        }

        /// <summary>
        /// Indexes the brix and connections that variables can bind to. For an analysis document
        /// these come from its reference document, fetched through the doc manager. Otherwise they
        /// come from a brix document, or else from the config data's Brix, and that last branch
        /// adds no connections.
        /// </summary>
        private void InitRefBrixAndConnections(ProcessConfigData configData)
        {
            mRefBrix = new Dictionary<Guid, IBrix>();
            mRefConns = new Dictionary<Guid, IConnection>();

            IAnalysisDocument opt = configData.Document as IAnalysisDocument;
            IBrixDocument modelDoc = configData.Document as IBrixDocument;

            // If the analysis document is found but the manager is null or the reference is not a
            // brix document, both maps stay empty and no model variable matches anything.
            if (opt != null && configData.DocManager != null)
            {
                IBrixDocument bodies = configData.DocManager.GetDocument(opt.ReferenceDocumentId) as IBrixDocument;
                if (bodies != null)
                {
                    foreach (IBrix b in bodies.Brix)
                    {
                        // Dictionary.Add throws on a repeated id, so ids must be unique across the
                        // whole tree, vector rows included.
                        mRefBrix.Add(b.Id, b);
                        AddChildBrix(b);
                    }

                    foreach (IConnection connection in bodies.Connections)
                    {
                        // Connections with an empty template id or the reference connection
                        // template id are left out and cannot be bound.
                        if (connection.TemplateId != Guid.Empty &&
                            connection.TemplateId != ConnectionTemplate.ReferenceTemplateId)
                            mRefConns.Add(connection.Id, connection);
                    }
                }
            }
            else if (modelDoc != null)
            {
                foreach (IBrix b in modelDoc.Brix)
                {
                    mRefBrix.Add(b.Id, b);
                    AddChildBrix(b);
                }

                foreach (IConnection connection in modelDoc.Connections)
                {
                    if (connection.TemplateId != Guid.Empty &&
                        connection.TemplateId != ConnectionTemplate.ReferenceTemplateId)
                        mRefConns.Add(connection.Id, connection);
                }
            }
            else if (configData.Brix != null)
            {
                foreach (IBrix b in configData.Brix)
                {
                    mRefBrix.Add(b.Id, b);
                    AddChildBrix(b);
                }
            }
        }

        /// <summary>
        /// Adds a brix's descendants to the maps. Rows of each BrixVector property are added but
        /// not searched further. Child brix are added and recursed into. Child connections are only
        /// read when the parent has children.
        /// </summary>
        private void AddChildBrix(IBrix parent)
        {
            IList<IMetaProperty> rows = parent.BrixTemplate.GetPropertiesOfType(PropertyType.BrixVector);
            foreach (IMetaProperty p in rows)
            {
                BrixDataCollection dataRows = parent.GetValue(p.Key) as BrixDataCollection;

                if (dataRows != null)
                {
                    foreach (IBrix r in dataRows)
                        mRefBrix.Add(r.Id, r);
                }
            }

            if (parent.HasChildren)
            {
                foreach (IBrix child in parent.ChildBrix)
                {
                    mRefBrix.Add(child.Id, child);
                    AddChildBrix(child);
                }

                if (parent.HasConnections)
                {
                    foreach (IConnection conn in parent.ChildConnections)
                    {
                        if (conn.TemplateId != Guid.Empty &&
                            conn.TemplateId != ConnectionTemplate.ReferenceTemplateId)
                            mRefConns.Add(conn.Id, conn);
                    }
                }
            }
        }

        #endregion
    }


}
