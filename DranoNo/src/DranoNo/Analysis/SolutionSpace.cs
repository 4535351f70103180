using System;
using System.Collections.Generic;

namespace DranoNo.Analysis
{
    [Serializable]
    public class SolutionSpace : ISolutionSpace
    {
        /// <summary>
        /// Order matters: solutions index their values by position in this list.
        /// </summary>
        private IList<IValueSet> mValueSets;
        private Guid mDecoderId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolutionSpace"/> class.
        /// </summary> 
        /// <param name="decoderId">UniqueId of the decoder.</param>
        public SolutionSpace(Guid decoderId)
        {
            mValueSets = new List<IValueSet>();
            // Guid.Empty marks a space that has no decoder.
            mDecoderId = decoderId;
        }

        #region ISolutionSpace Members

        /// <summary>
        /// Gets the value sets.
        /// </summary>
        /// <value>The value sets.</value>
        public IList<IValueSet> ValueSets
        {
            get { return mValueSets; }
        } 

        /// <summary>
        /// Gets the solution decoder id.
        /// </summary>
        /// <value>The solution decoder id.</value>
        public Guid SolutionDecoderId
        {
            get { return mDecoderId; }
        }
        #endregion
    }
}
