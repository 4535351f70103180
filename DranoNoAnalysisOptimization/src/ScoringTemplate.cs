/*
 * Describes the scorer template. InitCore fixes its identity, publisher, image and two class
 * bindings: a SubscriptionBrix brix and a Scorer runtime object. InitProperties then registers the
 * binding, bound-instance and evaluation-mode settings, and the constructor calls the two methods
 * in that order.
 */
using System;

using DranoNo.Analysis.Value;
using DranoNo.Platform;
using RenvoDor.Model;
using RenvoDor.Platform;
using RenvoDor.Properties;

namespace DranoNo.Analysis.Optimization
{
public class ScoringTemplate : BrixTemplate {
  // property keys
  public const string BoundPropertyKey  = "Configuration.Bind";
  public const string BoundInstancesKey = "Configuration.Instance";
  public const string EvalModeKey       = "Configuration.Mode";

  // Unique Template identifier
  public static Guid ReferenceTemplateId =
    new Guid("4EAEF8E1-A237-46ae-97D2-36F8F6B7F6D7");

  // construction/initialization
  public ScoringTemplate() {
    InitCore();
    InitProperties();
  }

  /// <summary>
  /// Private and non-virtual, unlike InitCore in the other templates, so a subclass cannot replace
  /// it. Both ClassInfo entries use "." as their location, where the other templates use the
  /// install directory setting.
  /// </summary>
  private void InitCore() {
    TemplateType = TemplateType.Standard;
    Id = ReferenceTemplateId;
    Name = "Scorer";

    AuthorInformation publisher = new AuthorInformation();
    publisher.Firm        = "DranoNo";
    publisher.Version     = new DranoNo.Platform.Version(3,1,0);
    publisher.Description = "Defines a scorer. Instances of this type will receive data from a running simulation and evaluate the result to generate a fitness score.";
    Publisher = publisher;

    Image = Resources.scoring;

    BrixInstance    = new ClassInfo(".", "DranoNo", "DranoNo.Analysis", "SubscriptionBrix");
    RenvoDorInstance = new ClassInfo(".", "OptimizationSDK", "DranoNo.Analysis.Optimization", "Scorer");
  }

  protected override void InitProperties() {
    base.InitProperties();
    // keyArray is reused for each key, and each split yields the second part first:
    // "Configuration.Mode" gives "Mode", then "Configuration".
    string[] keyArray;

    keyArray = BoundPropertyKey.Split(new char[] { '.' });
    AddProperty(new CustomProperty(keyArray[1], keyArray[0], "Active Binding",
      "Establishes the type of property the this brix is bound to.",
      null, false, Visibility.Visible, typeof(BoundResultInfo), "Description=Undefined"));

    keyArray = BoundInstancesKey.Split(new char[] { '.' });
    AddProperty(new ReferenceBrixVectorProperty(keyArray[1], keyArray[0], "Bound Instances",
      "Identifies the specific instances the variable will be modifying",
      null, false, Visibility.Visible, Guid.Empty, true));

    keyArray = EvalModeKey.Split(new char[] { '.' });
    // Offers three fixed choices, with Average as the default.
    AddProperty(new EnumProperty(keyArray[1], keyArray[0], "Evaluation Method",
      "Specifies how the values returned by the simulation are to be scored.",
      null, false, Visibility.Visible, new string[] { "Average", "Maximum", "Minimum" }, "Average"));
  }
}
}
