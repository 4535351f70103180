/*
 * Describes the global-topology template, which sits beneath TopologyBaseTemplate. The base
 * constructor runs first and sets Name, Id and Description. This constructor's InitCore then
 * overwrites all three with the global values and sets the parent link, publisher, image and
 * runtime class. InitProperties and Initialize add nothing beyond their base calls.
 */
using System;
using System.Collections.Generic;

using DranoNo.Analysis;
using DranoNo.Analysis.Optimization;
using DranoNo.Analysis.Optimization.PSO;
using DranoNo.Platform;
using DranoNo.SLX;
using RenvoDor.Model;
using RenvoDor.Platform;

namespace DranoNo.Analysis.Optimization.PSO {
public class GlobalTopologyTemplate : TopologyBaseTemplate {
  // Unique Template identifier
  public static Guid ReferenceTemplateId =
    new Guid("1A8605AF-3F64-4f92-9589-7A5EF51C06C7");

  // construction/initialization
  public GlobalTopologyTemplate() {
    InitCore();
    InitProperties();
  }

  protected virtual void InitCore() {
    Id = ReferenceTemplateId;
    TemplateType = RenvoDor.Platform.TemplateType.Standard;
    // ParentId takes the Guid that the base constructor had stored in Id, which the assignment
    // above has just replaced.
    ParentId = TopologyBaseTemplate.ReferenceTemplateId;
    Name = "Global Topology";
    Description = "A neighborhood topology in which all particles in the swarm are" +
      " fully connected to each other.";

    AuthorInformation publisher = new AuthorInformation();
    publisher.Firm = Resources.strCompanyName;
    publisher.Version = new DranoNo.Platform.Version(1,0,0);
    publisher.Web = Resources.strCompanyUrl;
    Publisher = publisher;

    Image = Resources.GlobalTopology;

    // Points at GlobalTopology in the PSO namespace of OptimizationSDK, located through the
    // install directory from settings.
    RenvoDorInstance = new ClassInfo(DranoNo.Analysis.Optimization.Properties.Settings.Default.InstallDirectory,
		  "OptimizationSDK", "DranoNo.Analysis.Optimization.PSO", "GlobalTopology");
  }

  public override void Initialize(IBrixManager mgr, IList<ITemplate> registeredTemplates) {
    base.Initialize(mgr, registeredTemplates);
  }

  /// <summary>
  /// This methods setups the additional optional GlobalTopology template properties.
  /// </summary>
  protected override void InitProperties() {
    base.InitProperties();
  }
}
}
