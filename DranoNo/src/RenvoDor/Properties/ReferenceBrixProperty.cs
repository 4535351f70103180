/*
 * Describes a setting whose value is the Guid of one other brix, restricted to a list of allowed
 * template Guids. The constructors fill that list from code (one template) or from a saved
 * definition (one Guid string per entry). The deep-search flag is set the same way, and the brix
 * manager is attached afterwards through its setter. Values are checked, saved and loaded as a
 * Guid whose saved form is its text.
 */
using System;
using System.Collections.Generic;
using DranoNo.Platform;
using RenvoDor.Platform;
using Ser = RenvoDor.Platform.Serialization;

namespace RenvoDor.Properties
{
    /// <summary>
    /// Setting whose value is the Guid of another brix made from one of the given templates;
    /// Guid.Empty means no reference.
    /// </summary>
    public sealed class ReferenceBrixProperty : MetaProperty, IReferenceBrixProperty
    {
        /// <summary>
        /// The live list: ReferenceBrixIds returns this same object, so a caller's edits to it
        /// change this property and its equality.
        /// </summary>
        private List<Guid> mIds;
        private bool mDeepSearch;
        /// <summary>
        /// Neither public constructor sets it; it stays null until the BrixManager setter runs, and
        /// Clone passes the same instance on.
        /// </summary>
        private IBrixManager mMgr;

        /// <summary>
        /// Builds the property from code for brix of one template.
        /// </summary>
        public ReferenceBrixProperty(string name, string category, string display, string description, IClassInfo editor, bool readOnly, Visibility visibility, Guid referenceTemplateId, bool deepSearch)
            : base(name, category, display, description, editor, readOnly, visibility)
        {
            Type = PropertyType.ReferenceBrix;
            mIds = new List<Guid>();
            mIds.Add(referenceTemplateId);
            mDeepSearch = deepSearch;
        }

        /// <summary>
        /// Builds the property from its saved definition.
        /// </summary>
        public ReferenceBrixProperty(Ser::ReferenceBrixProperty definition)
            : base(definition)
        {
            Type = PropertyType.ReferenceBrix;
            mIds = new List<Guid>();
            if (definition != null)
            {
                if (definition.referenceBrix != null)
                {
                    // Each entry must be Guid text; new Guid throws on a malformed or null string,
                    // so one bad entry stops the whole definition from loading.
                    foreach (string id in definition.referenceBrix)
                        mIds.Add(new Guid(id));
                }
                mDeepSearch = definition.deepSearch;
            }
        }

        private ReferenceBrixProperty(ReferenceBrixProperty rhs)
            : base(rhs)
        {
            if (rhs != null)
            {
                // A new list, so later edits to the clone's template Guids do not reach the
                // original.
                mIds = new List<Guid>(rhs.mIds);
                mDeepSearch = rhs.mDeepSearch;
                mMgr = rhs.mMgr;
            }
        }

        public override object Default
        {
            get { return Guid.Empty; }
        }

        public IList<Guid> ReferenceBrixIds
        {
            get { return mIds; }
        }

        public bool DeepSearch
        {
            get { return mDeepSearch; }
        }

        /// <summary>
        /// The template manager where this property sits.
        /// </summary>
        public IBrixManager BrixManager
        {
            get { return mMgr; }
            set { mMgr = value; }
        }

        public override bool IsValid(object val)
        {
            if (val is Guid)
                return true;
            return IsExternalValue(val);
        }

        /// <summary>
        /// The Guid is saved as its string form.
        /// </summary>
        public override object ValueToXml(object value)
        {
            // ToString gives the hyphenated form, which XmlToValue turns back with new
            // Guid(string), so a value survives a save and load unchanged.
            if (value is Guid)
                return value.ToString();
            return base.ValueToXml(value);
        }

        public override object XmlToValue(object xml)
        {
            string text = xml as string;
            // Any string is taken as a Guid; a malformed one throws FormatException instead of
            // falling back to the base conversion.
            if (text != null)
                return new Guid(text);
            return base.XmlToValue(xml);
        }

        public override object Clone()
        {
            return new ReferenceBrixProperty(this);
        }

        public override bool Equals(object obj)
        {
            IReferenceBrixProperty rp = obj as IReferenceBrixProperty;
            if (rp != null && rp.ReferenceBrixIds != null)
            {
                // The template lists must match element by element in order, so {A, B} and {B, A}
                // differ; the brix manager is not compared.
                bool equal = base.Equals(obj) && mDeepSearch == rp.DeepSearch && mIds.Count == rp.ReferenceBrixIds.Count;
                for (int i = 0; equal && i < mIds.Count; i++)
                    equal = mIds[i] == rp.ReferenceBrixIds[i];
                return equal;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Only base data feeds the hash, so properties that differ just in templates or flag
            // share a hash and Equals tells them apart.
            return base.GetHashCode();
        }
    }
}
