/*
 * Builds the solution space for an analysis from a document and a list of variables. Generate
 * first indexes every brix in the document tree by id. It also indexes every connection whose
 * template id is neither empty nor the reference template. It then walks the variables in order:
 * unused ones are skipped, and non-model ones add one value set with no decoder entry. Each
 * remaining variable is resolved to brix or connections, either by its listed instance ids or by
 * its template id. Every resolved item that yields a value set adds that set to the solution space
 * and records a decoder entry keyed by the variable's bound property.
 */
using System;
using System.Collections.Generic;
using DranoNo.Simulation;
using RenvoDor.Model;
using RenvoDor.Properties;

using DranoNo.Analysis.Value;
using DranoNo.Documents;

namespace DranoNo.Analysis.Processes
{
    /// <summary>
    /// This class manages the tasks in order to keep track
    /// of the created models
    /// </summary>
    public static class GenerateModelSpace
    {
        /// <summary>
        /// Generates the specified solution space.
        /// </summary>
        /// <param name="decoder">The decoder.</param>
        /// <param name="solutionSpace">The solution space.</param>
        /// <param name="document">The document.</param>
        /// <param name="variables">The variables.</param>
        public static void Generate(ISolutionDecoder decoder, ISolutionSpace solutionSpace, IBrixDocument document, IList<IVariableBrix> variables)
        {
            // Both maps are filled once and reused for every variable. They are keyed by id
            // through Dictionary.Add, so a duplicate id anywhere in the tree throws inside
            // InitRefBrixAndConnections.
            Dictionary<Guid, IBrix> refBrix = new Dictionary<Guid, IBrix>();// non-variables
            Dictionary<Guid, IConnection> refConns = new Dictionary<Guid, IConnection>(); // connection variables

            InitRefBrixAndConnections(refBrix, refConns, document);

            // only add brixs or connections, not non-model variables
            List<IBrix> refBrixs = new List<IBrix>();
            // These lists are cleared at the start of each model variable, so they only ever hold
            // the targets of the current variable.
            List<IConnection> refConnects = new List<IConnection>();

            foreach (IVariableBrix varBrix in variables)
            {
                if (!varBrix.Use)
                    continue;

                if (varBrix.IsNonModel)
                {
                    // A non-model value has no owning brix or connection, so the value set is
                    // requested with a null owner.
                    IValueSet vs = varBrix.GetValueSet(null);
                    if (vs != null)
                        solutionSpace.ValueSets.Add(vs);

                    continue;
                }

                refBrixs.Clear();
                refConnects.Clear();

                string key = varBrix.BoundProperty;

                // Instance binding picks items by explicit id. An id missing from the maps, such
                // as that of a connection on the reference template, is skipped without error.
                if (varBrix.AllowBindToInstances)
                {
                    if (varBrix.BoundToConnection)
                    {
                        foreach (Guid id in varBrix.BoundInstanceIds)
                        {
                            IConnection conn = null;
                            if (refConns.TryGetValue(id, out conn))
                                refConnects.Add(conn);
                        }
                    }
                    else
                    {
                        foreach (Guid id in varBrix.BoundInstanceIds)
                        {
                            IBrix brix = null;
                            if (refBrix.TryGetValue(id, out brix))
                                refBrixs.Add(brix);
                        }
                    }
                }                
                else
                {
                    // Template binding picks every indexed item whose template's TemplateIds
                    // contains this id. A variable bound to template T with three matching brix
                    // can therefore produce up to three value sets.
                    Guid tempId = varBrix.BoundTemplateId;
                    if (varBrix.BoundToConnection)
                    {
                        foreach (IConnection conn in refConns.Values)
                        {
                            if (conn.Template.TemplateIds.Contains(tempId))
                                refConnects.Add(conn);
                        }
                    }
                    else
                    {
                        foreach (IBrix brix in refBrix.Values)
                        {
                            if (brix.Template.TemplateIds.Contains(tempId))
                                refBrixs.Add(brix);
                        }
                    }
                }

                // Only a non-null value set creates a decoder entry. If two of three matching brix
                // return a set, the space gains two sets and the decoder two entries, added in the
                // same order.
                foreach (IBrix brix in refBrixs)
                {
                    IValueSet vs = varBrix.GetValueSet(brix);
                    if (vs != null)
                    {
                        solutionSpace.ValueSets.Add(vs);
                        decoder.AddEntry(brix.TemplateId, brix.Id, brix.Name, key);
                    }
                }

                foreach (IConnection conn in refConnects)
                {
                    IValueSet vs = varBrix.GetValueSet(conn);
                    if (vs != null)
                    {
                        solutionSpace.ValueSets.Add(vs);
                        decoder.AddEntry(conn.TemplateId, conn.Id, conn.Name, key);
                    }
                }
            }

            refBrix.Clear();
            refBrix = null;
        }

        /// <summary>
        /// Initializes the brix and reference value brix
        /// collections.
        /// </summary>
        /// <param name="refBrix">The reference brix.</param>
        /// <param name="refConns">The reference connections.</param>
        /// <param name="brixDoc">The brix document.</param>
        private static void InitRefBrixAndConnections(IDictionary<Guid, IBrix> refBrix, IDictionary<Guid, IConnection> refConns, IBrixDocument brixDoc)
        {
            // A null document leaves both maps empty, so only non-model variables can then
            // contribute value sets.
            if (brixDoc != null)
            {
                foreach (IBrix brix in brixDoc.Brix)
                {
                    refBrix.Add(brix.Id, brix);
                    AddChildBrix(refBrix, refConns, brix);
                }

                if (brixDoc.HasConnections)
                {
                    foreach (IConnection conn in brixDoc.Connections)
                    {
                        // Connections with an empty template id or the reference template id never
                        // enter the map, so no variable can bind to them.
                        if (conn.TemplateId != Guid.Empty && conn.TemplateId != ConnectionTemplate.ReferenceTemplateId)
                            refConns.Add(conn.Id, conn); // Add real connections only
                    }
                }
            }
        }

        /// <summary>
        /// Adds the children of the provided parent
        /// to the list of child brix.
        /// </summary>
        /// <param name="refBrix">The reference brix.</param>
        /// <param name="refConns">The reference connections.</param>
        /// <param name="parent">The parent.</param>
        private static void AddChildBrix(IDictionary<Guid, IBrix> refBrix, IDictionary<Guid, IConnection> refConns, IBrix parent)
        {
            // This check wraps both loops, so a parent's child connections are only examined when
            // it also has child brix.
            if (parent.HasChildren)
            {
                foreach (IBrix brix in parent.ChildBrix)
                {
                    // The recursion walks the whole subtree depth first, so brix nested at any
                    // depth are indexed.
                    refBrix.Add(brix.Id, brix);
                    AddChildBrix(refBrix, refConns, brix);
                }

                if (parent.HasConnections)
                {
                    foreach (IConnection conn in parent.ChildConnections)
                    {
                        if (conn.TemplateId != Guid.Empty && conn.TemplateId != ConnectionTemplate.ReferenceTemplateId)
                            refConns.Add(conn.Id, conn); // Add real connections only
                    }
                }
            }
        }
    }
}
