/*
 * Describes the "Definition" view to the view framework: its fixed template id, display name,
 * description, publisher, version and the view class to create.
 */
using System;
using DranoNo;
using DranoNo.Platform;
using DranoNo.Views;


namespace AnalysisDocView.Views
{
    public class AnalysisDefViewTemplate : ViewTemplate
	{
		public static Guid ReferenceTemplateId = new System.Guid("91F494C5-87B0-40de-B99C-29B74B0A8587");
		
		public AnalysisDefViewTemplate()
		{
			this.Id = ReferenceTemplateId;
			this.Name = "Definition";
			this.Description = "Provides a view for defining a Monte Carlo analysis domain.";
			this.Publisher = new AuthorInformation(); this.Publisher.Firm = "Contoso Modeling, Inc.";
			this.Publisher.Version = new DranoNo.Platform.Version(3, 0, 0);
			// The view type is named by assembly, namespace and class, so renaming or moving
			// DefinitionView leaves this reference stale.
			this.ViewClass = new RenvoDor.Platform.ClassInfo(".", "AnalysisDocView", 
				"AnalysisDocView.Views", "DefinitionView");
		}
	}
}
