/*
 * Root template for PSO topologies. The constructor only sets the name, Id and description, which
 * derived templates such as GlobalTopologyTemplate overwrite in their own InitCore.
 */
using System;

using DranoNo.Analysis;
using DranoNo.Analysis.Optimization.PSO;
using RenvoDor.Model;

namespace DranoNo.Analysis.Optimization.PSO {
public class TopologyBaseTemplate : BrixTemplate {
  // Unique Template identifier
  public static Guid ReferenceTemplateId =
    new Guid("2A29A77C-9698-4bc6-9430-9B7FE68E433C");

  // construction/initialization
  public TopologyBaseTemplate() {
    Name = "Topology";
    Id = ReferenceTemplateId;
    Description = "This template defines the base PSO topology template type.";
  }
}
}
