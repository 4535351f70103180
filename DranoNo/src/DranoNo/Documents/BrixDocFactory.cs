/*
 * Builds a simulation world from a brix document. The document's id is registered first, and any
 * documents named by its sub-model file properties are then loaded and built into the same world.
 * Next its property values become world values, and its connections and brix become sim
 * connections and renvodor objects. Brix are walked depth first: each renvodor is added to the
 * world and attached to its parent, and the connections stored on that brix are built right after
 * it. The whole build of one top-level document, sub-documents included, runs under a single
 * static lock shared by every instance.
 */
using System.Collections.Generic;
using System.IO;
using DranoNo.Platform;
using DranoNo.Simulation;
using RenvoDor.Model;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;

namespace DranoNo.Documents
{
    /// <summary>BrixDocFactory.cs</summary>
    public sealed class BrixDocFactory : IRenvoDorFactory
    {
        /// <summary>
        /// Shared by all instances, so only one document build runs at a time across them. The
        /// nested build started for a sub-document re-enters this lock on the same thread, which a
        /// C# lock allows without blocking.
        /// </summary>
        static object locker = new object();

        public BrixDocFactory()
        {
        }

        public void PopulateWorld(IWorld world, bool includeProperties)
        {
        }

        /// <summary>
        /// Entry point for one document. A null document is ignored before anything is registered.
        /// With includeProperties false, no world values are added and no sub-documents are loaded,
        /// because sub-document discovery also depends on that flag; connections and brix are still
        /// built.
        /// </summary>
        public void PopulateWorldFromDoc(IDocManager docMgr, IWorld world, IBrixDocument brixDoc, bool includeProperties)
        {
            lock (locker)
            {
                if (brixDoc == null) return;
                world.RegisterDocument(brixDoc.Id);

                // look for and populate file properties
                AddSubDocs(docMgr, brixDoc, world, includeProperties);

                // These values are added after those of every sub-document, so for a key present
                // in both, the parent document's AddWorldValue call comes last.
                if (includeProperties)
                {
                    foreach (IMetaProperty prop in brixDoc.DocTemplate.Properties.Values)
                    {
                        world.AddWorldValue(prop.Key, brixDoc.GetValue(prop.Key));
                    }
                }

                if (brixDoc.HasConnections)
                {
                    // Top-level connections are built before any renvodor exists, so a connection
                    // template cannot count on its end brix already being in the world.
                    ConstructSimConnections(world, brixDoc.Connections);
                }

                if (brixDoc.HasBrix)
                {
                    foreach (IBrix master in brixDoc.Brix)
                    {
                        // A top-level brix with no template, or whose template does not support
                        // renvodor, is skipped together with its child connections and its whole
                        // subtree.
                        if ((master.BrixTemplate != null) && (master.BrixTemplate.SupportsRenvoDor))
                        {
                            IRenvoDor master_sim = master.BrixTemplate.CreateRenvoDor(world, master);
                            if (master_sim != null)
                            {
                                world.AddRenvoDor(master_sim);
                                // For a master A with a child B, A is added, then A's child
                                // connections are built, then B is added. Connections under A are
                                // therefore built before any of A's children are in the world.
                                ConstructSimConnections(world, master.ChildConnections);
                                ConstructChildRenvoDor(world, master, master_sim);
                            }
                            else
                            {
                                // Only a failed top-level CreateRenvoDor is logged, and that
                                // master's connections and children are then skipped.
                                world.Logger.LogError("RenvoDor not constructed", "An instance of the RenvoDor class could not be constructed.", master);
                            }
                        }
                    }
                }
            }
        }

        #region Private methods

        /// <summary>
        /// Collects the document-level file and file-list properties marked as sub-model documents,
        /// then builds each named file into the same world. All single-file properties are
        /// processed before any file-list property.
        /// </summary>
        private void AddSubDocs(IDocManager docMgr, IBrixDocument brixDoc, IWorld world, bool includeProperties)
        {
            // look for and populate file properties
            List<IFileProperty> fileProps = new List<IFileProperty>();
            List<IFileListProperty> fileListProps = new List<IFileListProperty>();
            if (includeProperties)
            {
                foreach (IMetaProperty prop in brixDoc.DocTemplate.Properties.Values)
                {
                    if (prop.Type == PropertyType.File)
                    {
                        IFileProperty fileProp = prop as IFileProperty;
                        if (fileProp != null && fileProp.IsSubModelDoc)
                            fileProps.Add(fileProp);
                    }
                    else if (prop.Type == PropertyType.FileList)
                    {
                        IFileListProperty fileListProp = prop as IFileListProperty;
                        if (fileListProp != null && fileListProp.IsSubModelDoc)
                            fileListProps.Add(fileListProp);
                    }
                }
            }
            foreach (IFileProperty fileProp in fileProps)
            {
                // The stored value is turned into a path with ToString.
                string file = brixDoc.GetValue(fileProp.Key).ToString();
                SubDocPopulateWorld(docMgr, file, world, includeProperties);
            }

            // for file list properties
            foreach (IFileListProperty fileListProp in fileListProps)
            {
                // A file-list value that is not a StringDataCollection is skipped without a
                // warning; each string in the collection is one path.
                var sdc = brixDoc.GetValue(fileListProp.Key) as StringDataCollection;
                if (sdc != null)
                {
                    foreach (string file in sdc)
                    {
                        SubDocPopulateWorld(docMgr, file, world, includeProperties);
                    }
                }
            }
        }

        /// <summary>
        /// Loads one sub-document and builds it into the same world with a new factory, passing the
        /// include flag down so nested sub-documents are followed too. A null doc manager or a path
        /// that does not exist produces a warning. A load that yields something other than an
        /// IBrixDocument is passed over silently. Exceptions from loading or building are not
        /// caught here; the finally block only clears the local reference.
        /// </summary>
        private void SubDocPopulateWorld(IDocManager docMgr, string file, IWorld world, bool includeProperties)
        {
            IBrixDocument subBrixDoc = null;
            try
            {
                if ((docMgr != null) && System.IO.File.Exists(file))
                {
                    subBrixDoc = docMgr.LoadDocument(file) as IBrixDocument;
                    if (subBrixDoc != null)
                    {
                        BrixDocFactory subFactory = new BrixDocFactory();
                        subFactory.PopulateWorldFromDoc(docMgr, world, subBrixDoc, includeProperties);
                    }
                }
                else
                {
                    world.Logger.LogWarning("SubDoc not loaded", "Could not load file: " + file, null);
                }
            }
            finally
            {
                subBrixDoc = null;
            }
        }

        /// <summary>
        /// Builds the renvodor tree under one brix from three sources in turn: its child brix, the
        /// brix held in its BrixVector properties, and its components. Each created object is added
        /// to the world, attached to simParent (components under their dictionary key), and then
        /// recursed into. Child connections are built only for child brix; the ChildConnections of
        /// vector entries and components themselves are not built. A null from CreateRenvoDor skips
        /// that item and its subtree without a log entry.
        /// </summary>
        private void ConstructChildRenvoDor(IWorld world, IBrix parent, IRenvoDor simParent)
        {
            if(parent.HasChildren)
            {
                foreach(IBrix child in parent.ChildBrix)
                {
                    // Child brix are assumed to have a template; unlike top-level brix, support
                    // for renvodor is not checked.
                    IRenvoDor child_sim = child.BrixTemplate.CreateRenvoDor(world, child);
                    if (child_sim != null)
                    {
                        world.AddRenvoDor(child_sim);
                        simParent.AddChildBrix(child_sim);
                        ConstructSimConnections(world, child.ChildConnections);
                        ConstructChildRenvoDor(world, child, child_sim);
                    }
                }
            }

            // auto populate BrixVector properties 
            IList<IMetaProperty> propList = parent.BrixTemplate.GetPropertiesOfType(PropertyType.BrixVector);
            // Vector entries go through the same recursion, so a vector brix's own child brix,
            // vectors and components are built as well. A property value that is not a
            // BrixDataCollection is skipped.
            foreach (IMetaProperty prop in propList)
            {
                BrixDataCollection bdc = parent.GetValue(prop.Key) as BrixDataCollection;
                if (bdc != null)
                {
                    foreach (IBrix child in bdc)
                    {
                        IRenvoDor child_sim = child.BrixTemplate.CreateRenvoDor(world, child);
                        if (child_sim != null)
                        {
                            world.AddRenvoDor(child_sim);
                            simParent.AddChildBrix(child_sim);
                            ConstructChildRenvoDor(world, child, child_sim);
                        }
                    }
                }
            }

            if (parent.HasComponents)
            {
                foreach (KeyValuePair<string, IPropertyOwner> cpair in parent.Components)
                {
                    // Components that are not brix are skipped.
                    IBrix cbrix = cpair.Value as IBrix;
                    if (cbrix != null)
                    {
                        IRenvoDor component_sim = cbrix.BrixTemplate.CreateRenvoDor(world, cbrix);
                        if (component_sim != null)
                        {
                            world.AddRenvoDor(component_sim);
                            simParent.AddComponent(cpair.Key, component_sim);
                            ConstructChildRenvoDor(world, cbrix, component_sim);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each connection into a sim connection registered under the connection's Id. A null
        /// list, a connection without a template, or a null result is skipped without logging.
        /// </summary>
        private void ConstructSimConnections(IWorld world, IList<IConnection> connections)
        {
            if (connections != null)
            {
                foreach (IConnection con in connections)
                {
                    if (con.ConnectionTemplate != null)
                    {
                        ISimConnection con_sim = con.ConnectionTemplate.CreateSimConnection(world, con);
                        if (con_sim != null)
                        {
                            world.AddSimConnection(con.Id, con_sim);
                        }
                    }
                }
            }
        }
        #endregion Private methods
    }
}
