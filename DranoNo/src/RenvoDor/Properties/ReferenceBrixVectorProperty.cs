/*
 * Describes a setting whose value is a collection of Guids of several brix, with a list of allowed
 * template Guids and a deep-search flag. Two code constructors, one for a single template and one
 * for an array of them, share one path. A third builds the property from a saved definition whose
 * entries are Guid strings. A value is saved as a GuidList holding one string per Guid in
 * collection order, and XmlToValue reads that back into a new collection. Clone copies the
 * template list into a new list, and Equals compares the base data, the flag and the template
 * Guids in order.
 */
using System;
using System.Collections.Generic;
using RenvoDor.Platform;
using RenvoDor.Properties.Value;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is a ReferenceBrixDataCollection: the Guids of several brix made from
    /// the given templates.
    /// </summary>
    public sealed class ReferenceBrixVectorProperty : MetaProperty, IReferenceBrixVectorProperty
    {
        /// <summary>
        /// Returned as-is by ReferenceBrixIds, so edits made through that property change this list
        /// directly.
        /// </summary>
        private List<Guid> mIds;
        private bool mDeepSearch;

        /// <summary>
        /// Builds the property from code for brix of one template.
        /// </summary>
        public ReferenceBrixVectorProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, Guid referenceTemplateId, bool deepSearch)
            : this(name, category, display, description, editor, readOnly, visibility, new Guid[] { referenceTemplateId }, deepSearch)
        {
        }

        /// <summary>
        /// Builds the property from code for brix of several templates.
        /// </summary>
        public ReferenceBrixVectorProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, Guid[] referenceTemplateIds, bool deepSearch)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.ReferenceBrixVector;
            mIds = new List<Guid>();
            // A null array leaves the template list empty instead of throwing.
            if (referenceTemplateIds != null)
                mIds.AddRange(referenceTemplateIds);
            mDeepSearch = deepSearch;
        }

        /// <summary>
        /// Builds the property from its saved definition.
        /// </summary>
        public ReferenceBrixVectorProperty(Ser::ReferenceBrixVectorProperty definition)
            : base(definition)
        {
            Type = PropertyType.ReferenceBrixVector;
            mIds = new List<Guid>();
            if (definition != null)
            {
                if (definition.referenceBrix != null)
                {
                    // Each entry must be Guid text; new Guid throws on a malformed or null string,
                    // so one bad entry aborts loading the definition.
                    foreach (string id in definition.referenceBrix)
                        mIds.Add(new Guid(id));
                }
                mDeepSearch = definition.deepSearch;
            }
        }

        private ReferenceBrixVectorProperty(ReferenceBrixVectorProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                // A new list, so the clone and the original can be edited apart.
                mIds = new List<Guid>(rhs.mIds);
                mDeepSearch = rhs.mDeepSearch;
            }
        }

        /// <summary>
        /// A new empty collection on each read.
        /// </summary>
        public override object Default
        {
            // A fresh collection per read keeps a value that started from the default and was then
            // edited from changing what later reads return.
            get { return new ReferenceBrixDataCollection(); }
        }

        public IList<Guid> ReferenceBrixIds
        {
            get { return mIds; }
        }

        /// <summary>
        /// True if the whole document is searched for candidates, not only the owner's siblings.
        /// </summary>
        public bool DeepSearch
        {
            get { return mDeepSearch; }
        }

        public override bool IsValid(object val)
        {
            // Any collection passes here; its Guids are not checked against the allowed templates.
            if (val is ReferenceBrixDataCollection)
                return true;
            return IsExternalValue(val);
        }

        /// <summary>
        /// The Guids are saved as a GuidList of strings, in collection order.
        /// </summary>
        public override object ValueToXml(object value)
        {
            ReferenceBrixDataCollection col = value as ReferenceBrixDataCollection;
            if (col != null)
            {
                Ser::GuidList list = new Ser::GuidList();
                // For a collection of three Guids the array has three strings, in the same order;
                // an empty collection gives a zero-length array, not null.
                list.id = new string[col.Count];
                for (int i = 0; i < col.Count; i++)
                    list.id[i] = col[i].ToString();
                return list;
            }
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            Ser::GuidList list = xml as Ser::GuidList;
            if (list != null)
            {
                ReferenceBrixDataCollection col = new ReferenceBrixDataCollection();
                // A GuidList whose id is null loads as an empty collection, the same result as a
                // zero-length array.
                if (list.id != null)
                {
                    foreach (string id in list.id)
                        col.Add(new Guid(id));
                }
                return col;
            }
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new ReferenceBrixVectorProperty(this);
        }

        public override bool Equals(object obj)
        {
            // Only this concrete class matches; any other object, even one implementing
            // IReferenceBrixVectorProperty, compares unequal.
            ReferenceBrixVectorProperty rp = obj as ReferenceBrixVectorProperty;
            if (rp != null)
            {
                // Counts are compared first so the loop below never indexes past the shorter list;
                // order matters, so {A, B} and {B, A} differ.
                bool equal = base.Equals(obj) && mDeepSearch == rp.mDeepSearch && mIds.Count == rp.mIds.Count;
                for (int i = 0; equal && i < mIds.Count; i++)
                    equal = mIds[i] == rp.mIds[i];
                return equal;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Only base data feeds the hash; properties differing just in templates or flag share
            // a hash, and Equals separates them.
            return base.GetHashCode();
        }
    }
}
