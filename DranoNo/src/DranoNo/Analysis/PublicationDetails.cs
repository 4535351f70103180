/*
 * Describes one published property value by its document, template, solution, instance-and-copy
 * pair and property id, with a display name and units alongside. Equals compares only the ids and
 * treats a copy id of -1 as matching any copy. GetHashCode leaves out the copy id so that such
 * wildcard matches still hash alike.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using RenvoDor.Properties.Value;

namespace DranoNo.Analysis
{
  [Serializable]
  public class PublicationDetails
  {
    /// <summary>
    /// The instance id and copy id are stored together as one pair, so Equals can handle the copy
    /// part as a wildcard.
    /// </summary>
    public PublicationDetails(Guid documentId, Guid templateId, Guid solutionId, Guid instanceId, Int32 copyId, Int32 propertyId, String name, String units)
    {
      mDocumentId       = documentId;
      mTemplateId       = templateId;
      mSolutionId       = solutionId;
      mInstanceId       = new Pair<Guid, Int32>(instanceId, copyId);
      mPropertyId       = propertyId;

      mName             = name;
      mUnits            = units;
    }

    public PublicationDetails(PublicationDetails rhs)
    {
      // A null source leaves every field at its default value.
      if (rhs != null)
      {
        mDocumentId = rhs.mDocumentId;
        mTemplateId = rhs.mTemplateId;
        mSolutionId = rhs.mSolutionId;

        mInstanceId = new Pair<Guid, int>(rhs.mInstanceId.First, rhs.mInstanceId.Second);

        mName = rhs.mName;
        mPropertyId = rhs.mPropertyId;
        mUnits = rhs.mUnits;
      }
    }

    public String Name
    {
      get
      {
        return mName;
      }
      set
      {
        mName = value;
      }
    }

    public override Boolean Equals(Object obj)
    {
      Boolean ret = false;

      PublicationDetails det = obj as PublicationDetails;

      if (det != null)
      {
        ret = mDocumentId == det.mDocumentId;
        ret &= mTemplateId == det.mTemplateId;
        ret &= mSolutionId == det.mSolutionId;

        // A copy id of -1 on either side skips the copy comparison: (g, 3) equals (g, -1) when the
        // other ids also match.
        if (mInstanceId.Second == -1 || det.mInstanceId.Second == -1)
        {
          ret &= (mInstanceId.First == det.mInstanceId.First);
        }
        else
        {
          ret &= (mInstanceId.First == det.mInstanceId.First);
          ret &= (mInstanceId.Second == det.mInstanceId.Second);
        }

        ret &= mPropertyId == det.mPropertyId;
      }
      return ret;
    }



    public override String ToString()
    {
      return mName.ToString();
    }

    /// <summary>
    /// Only the document, template, solution and instance GUIDs feed the hash. Objects that Equals
    /// calls equal differ at most in copy id, so they always get the same hash.
    /// </summary>
    public override int GetHashCode()
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(mDocumentId.ToString());
      sb.Append(mTemplateId.ToString());
      sb.Append(mSolutionId.ToString());
      sb.Append(mInstanceId.First.ToString());

      return sb.ToString().GetHashCode();
    }

    public Guid TemplateId
    {
      get
      {
        return mTemplateId;
      }
    }

    public Guid DocumentId
    {
      get
      {
        return mDocumentId;
      }
    }

    public Guid SolutionId
    {
      get
      {
        return mSolutionId;
      }
      set
      {
        mSolutionId = value;
      }
    }


    public Pair<Guid, Int32> InstanceId
    {
      get
      {
        return mInstanceId;
      }
    }

    public String Units
    {
      get
      {
        return mUnits;
      }
      set
      {
        mUnits = value;
      }
    }

    public Int32 PropertyId
    {
      get
      {
        return mPropertyId;
      }
    }



    Guid mTemplateId;
    Guid mDocumentId;
    Guid mSolutionId;

    /// <summary>
    /// First holds the instance GUID and Second holds the copy number.
    /// </summary>
    Pair<Guid, Int32> mInstanceId;

    Int32 mPropertyId;

    String mName;
    String mUnits;



    #region IEqualityComparer<SubscriptionRequest> Members

    /// <summary>
    /// This forwards to the request's own Equals(Object) override.
    /// </summary>
    public bool Equals(SubscriptionRequest x, SubscriptionRequest y)
    {
      return x.Equals((Object)y);
    }

    public int GetHashCode(SubscriptionRequest obj)
    {
      return obj.GetHashCode();
    }

    #endregion
  }
}
