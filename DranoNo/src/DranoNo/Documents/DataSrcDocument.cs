/*
 * Exposes the data-source members of a brix document and answers whether any of them has bindings
 * for a given property type, by filtering the document's Brix collection on demand.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Model;
using RenvoDor.Properties;
using IO = System.IO;

namespace DranoNo.Documents
{
    public class DataSrcDocument : DranoNoBrixDoc, IDataSrcDocument
    {
        /// <summary>
        /// Rebuilt on every read as a new read-only list of the brix that implement IDataSource, in
        /// collection order; the list is empty when none do.
        /// </summary>
        public override ICollection<IDataSource> DataSources
        {
            get
            {
                List<IDataSource> _DataSources = new List<IDataSource>(this.Brix.Count);
                foreach(IBrix brix in this.Brix)
                {
                    if(brix is IDataSource)
                    {
                        _DataSources.Add(brix as IDataSource);
                    }
                }
                return _DataSources.AsReadOnly();
            }
        }

        public bool HasBindingsForType(PropertyType type)
        {
            foreach (IDataSource dataSrc in DataSources)
            {
                if (dataSrc.HasBindingsForType(type))
                    return true;
            }
            return false;
        }
    }
}
