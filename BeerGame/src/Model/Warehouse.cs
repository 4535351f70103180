using System;
using RenvoDor.Model;
using RenvoDor.Properties.Value;

namespace BeerGame.Model
{
  [Serializable]
  public class Warehouse : Facility
  {
    /// <summary>
    /// Static, so the first instance to initialize sets the associations for all warehouses.
    /// </summary>
    private static IAssociation mAssocOut;
    private static IAssociation mAssocIn;

    public Warehouse()
      : base()
		{
    }

    public override void Initialize(IBrixOwner host, IBrix parent, IBrixTemplate template)
		{
      base.Initialize(host, parent, template);
      //Create references to common I/O containers so the base class
      //does not have to decide how to store these things.
      if (mAssocOut == null)
      {
        // Filled only once, from the template of the first instance to run.
        mAssocOut = template.GetAssociationByName("Shipments");
      }
      if (mAssocIn == null)
      {
        mAssocIn = template.GetAssociationByName("Orders");
      }
		}

    internal override object Material
    {
      get { return null; }
    }

  }
}
