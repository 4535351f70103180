namespace DranoNo.Analysis;

using System;
using System.Collections.Generic;

/// <summary>
/// A solution is a set of values which are evaluated an objective function within the context of an optimization or 
/// sensitivity-type method to yield quantitative measures corresponding to some problem definition (which may be simply the 
/// simulation's native execution).  This is the base class for all solutions, and allows this function to take place.
/// </summary>
[Serializable()]
public class Solution : ISolution, ICloneable
{
    #region --MEMBERS--
    /// <summary>
    /// A new id is generated for each instance, and copies also get a new one, so Id never carries
    /// over from a source.
    /// </summary>
    private Guid mId;
    /// <summary>
    /// The values to which the solution directly pertains.
    /// </summary>
    private IList<object> mValues;
    private IList<double> mMetrics;
    private Guid mSolutionDecoderId;
    #endregion //Members

    #region --CTOR/DTOR--
    /// <summary>
    /// Ctor
    /// </summary>
    public Solution()
    {
        mId = Guid.NewGuid();
        mValues = new List<object>();
        mMetrics = new List<double>();
        // This gives the all-zero Guid.
        mSolutionDecoderId = new Guid();
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="src">The source object being copied.</param>
    public Solution(Solution src)
    {
        // A null source leaves every field null, including Values and Metrics.
        if (src != null)
        {
            DeepCopy(src);
            // Assigned after DeepCopy so the copy gets its own identity rather than the source's.
            mId = Guid.NewGuid();
        }
    }
    #endregion //Ctor/Dtor

    #region --PROPERTIES--
    /// <summary>
    /// Get the unique identifier for this solution.
    /// </summary>
    public Guid Id
    {
        get { return mId; }
    }

    /// <summary>
    /// Get the list of simulation values to which this solution pertains.
    /// </summary>
    public IList<object> Values
    {
        get { return mValues; }
    }

    /// <summary>
    /// Each decoder will have a unique identifier.
    /// </summary>
    public Guid SolutionDecoderId
    {
        get { return mSolutionDecoderId; }
        set { mSolutionDecoderId = value; }
    }

    public IList<double> Metrics
    {
        get { return mMetrics; }
    }
    #endregion //Properties

    #region --ICloneable--
    /// <summary>
    /// Create a deep copy of this object.
    /// </summary>
    /// <returns>A clone of this object.</returns>
    public virtual object Clone()
    {
        return new Solution(this);
    }

    /// <summary>
    /// Copy the source object into this one.
    /// </summary>
    /// <param name="src">The source object being copied.</param>
    public virtual void DeepCopy(object src)
    {
        if (src != null)
        {
            // A non-Solution source leaves this object untouched.
            Solution s = src as Solution;
            if (s != null)
            {
                mValues = new List<object>();
                foreach (var v in s.mValues)
                {
                    ICloneable val = v as ICloneable;
                    if (val != null)
                        mValues.Add(val.Clone());
                    else
                        mValues.Add(v);
                }
                mMetrics = new List<double>(s.mMetrics);
                mSolutionDecoderId = s.mSolutionDecoderId;
            }
        }
    }
    #endregion //ICloneable
}
