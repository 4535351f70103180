/*
 * Holds a view's per-template Brix filters and answers visibility questions from them. The filters
 * sit in one private list, each keyed by its Id, and every port, connection and visibility query
 * resolves a template through the BrixFilter lookups. A template with no filter counts as hidden,
 * and so do its ports and connections. Only AddBrixFilter, RemoveBrixFilter and Clear change the
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

using System.Collections.ObjectModel;
using RenvoDor.Model;


namespace DranoNo.Views
{
    [Serializable]
    public sealed class ViewFilter : IViewFilter
    {
        private string mName;
        private Guid mViewTemplateId;
        private Guid mEntityId;
        private bool mEditable;
        private bool mDefault;
        /// <summary>
        /// Lookups take the first match, and AddBrixFilter skips Ids already present, so Ids stay
        /// unique.
        /// </summary>
        private List<IBrixFilter> mVisibleBrix;

        public ViewFilter(string name, Guid viewId, Guid entityId, bool editable, bool isDefault)
        {
            mName = name;
            mViewTemplateId = viewId;
            mEntityId = entityId;
            mEditable = editable;
            mDefault = isDefault;
            mVisibleBrix = new List<IBrixFilter>();
        }
        /// <summary>
        /// Entity id is Guid.Empty here, and Editable and IsDefault keep their default false.
        /// </summary>
        public ViewFilter(string name, Guid viewId)
        {
            mName = name;
            mViewTemplateId = viewId;
            mEntityId = Guid.Empty;
            mVisibleBrix = new List<IBrixFilter>();
        }

        #region IViewFilter Members

        public string Name
        {
            get { return this.mName; }
        }

        public Guid ViewId
        {
            get { return this.mViewTemplateId;}
        }

        public Guid EntityId
        {
            get { return this.mEntityId; }
        }

        public bool Editable
        {
            get { return this.mEditable; }
        }

        public bool IsDefault
        {
            get { return mDefault; }
        }

        public IBrixFilter BrixFilter(Guid templateId)
        {
            return mVisibleBrix.Find(
                delegate(IBrixFilter f)
                { return f.Id == templateId; });
        }

        /// <summary>
        /// Matches a filter whose Id is any of the given ids, so a template carrying several ids is
        /// found through whichever one was registered; a null list or no match gives null.
        /// </summary>
        public IBrixFilter BrixFilter(IList<Guid> templateIds)
        {
            if (templateIds != null)
                return mVisibleBrix.Find(
                    delegate(IBrixFilter f)
                    { return templateIds.Contains(f.Id); });
            return null;
        }

        public ReadOnlyCollection<IBrixFilter> BrixFilters
        {
            get
            {
                // The collection wraps the live list rather than a copy, so later adds and removes
                // show through it.
                if (this.mVisibleBrix != null)
                    return new ReadOnlyCollection<IBrixFilter>(mVisibleBrix);
                else
                    return new ReadOnlyCollection<IBrixFilter>(new List<IBrixFilter>());
            }
        }

        public bool BrixVisible(Guid templateId)
        {
            return mVisibleBrix.Find(
                delegate(IBrixFilter f)
                { return f.Id == templateId; })!= null;
        }

        public bool BrixVisible(IList<Guid> templateIds)
        {
            if (templateIds != null)
                return mVisibleBrix.Find(
                    delegate(IBrixFilter f)
                    { return templateIds.Contains(f.Id); }) != null;
            return false;
        }

        public bool ConnectionVisible(IConnection connection)
        {
            // Each end resolves through all ids of its template; a missing end, template or filter
            // leaves that side null.
            IBrixFilter fromFilter = (connection.From != null && connection.From.Template != null)
                                         ? BrixFilter(connection.From.Template.TemplateIds)
                                         : null;
            IBrixFilter toFilter = (connection.To != null && connection.To.Template != null)
                                       ? BrixFilter(connection.To.Template.TemplateIds)
                                       : null;
            // Both ends must be filtered in, and each side must show the port for its association;
            // a visible From Brix whose FromAssociation port is hidden hides the whole connection.
            if (fromFilter != null &&
                toFilter != null)
            {
                return fromFilter.PortVisible(connection.FromAssociation) &&
                       toFilter.PortVisible(connection.ToAssociation);
            }
            return false;
        }

        public bool PortVisible(Guid templateId, string name)
        {
            IBrixFilter brixFilter = BrixFilter(templateId);
            if (brixFilter!=null)
                return brixFilter.PortVisible(name);
            return false;
        }

        public IList<string> VisiblePorts(Guid templateId)
        {
            IBrixFilter brixFilter = BrixFilter(templateId);
            if (brixFilter != null)
            {
                // Returns the filter's own Ports list; null, not an empty list, means the template
                // has no filter.
                return brixFilter.Ports;
            }
            return null;
        }
        #endregion

        public void AddBrixFilter(IBrixFilter filter)
        {
            // filter must not be null because its Id is read here; a duplicate Id is dropped and
            // the first filter kept.
            IBrixFilter brixFilter = BrixFilter(filter.Id);
            if (brixFilter == null)
                mVisibleBrix.Add(filter);
        }

        public void RemoveBrixFilter(Guid templateId)
        {
            // Only the first match is removed, which is the only one while Ids stay unique;
            // unknown ids are ignored.
            IBrixFilter brixFilter = mVisibleBrix.Find(
                delegate(IBrixFilter f)
                { return f.Id == templateId; });
            if (brixFilter != null)
                mVisibleBrix.Remove(brixFilter);
        }

        public void Clear()
        {
            // Name, ids and flags stay; every template is hidden until filters are added again.
            mVisibleBrix.Clear();
        }


    }
}
