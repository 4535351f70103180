/*
 * Records which named ports are visible for the item with the given id. A port shows only if its
 * name is in the list, and AddPort keeps that list free of duplicates.
 */
namespace DranoNo.Views
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class BrixFilter : IBrixFilter
    {
        private Guid mId;
        private List<string> mPorts;

        /// <summary>
        /// Constructs a new instance of the BrixFilter class.
        /// </summary>
        public BrixFilter(Guid id)
        {
            mId = id;
            mPorts = new List<string>();
        }

        #region IBrixFilter Members

        public Guid Id
        {
            get { return mId; }
        }

        public IList<string> Ports
        {
            // This returns the live list, so adds made through it skip AddPort's duplicate check.
            get { return mPorts; }
        }

        public bool PortVisible(string name)
        {
            return mPorts.Contains(name);
        }

        public void AddPort(string name)
        {
            if (! mPorts.Contains(name)) mPorts.Add(name);
        }

        public void RemovePort(string name)
        {
            mPorts.Remove(name);
        }

        #endregion
    }
}
