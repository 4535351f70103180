/*
 * Describes the "Statistics" view to the view framework: a fixed template id, display name,
 * description, publisher, version and the view class to create.
 */
using System;
using RenvoDor;
using RenvoDor.Platform;
using DranoNo.Platform;
using DranoNo.Views;

namespace AnalysisDocView.Views
{
	public sealed class MonteCarloStatsViewTemplate : ViewTemplate
	{
		public static Guid ReferenceTemplateId = 
			new System.Guid("A96AAA04-5263-4288-922B-07FAFA44441C");
		
		public MonteCarloStatsViewTemplate()
		{
			this.Id = ReferenceTemplateId;
			this.Name = "Statistics";
			this.Description = "Provides a view for displaying Monte Carlo analysis results.";
			this.Publisher = new AuthorInformation();
			this.Publisher.Firm = "Contoso Modeling, Inc.";
			this.Publisher.Version = new DranoNo.Platform.Version(3, 0, 0);
			// This names StatsView in AnalysisDocView.Views, so that class must keep its name and
			// namespace for this reference to match.
			this.ViewClass = new RenvoDor.Platform.ClassInfo(".", "AnalysisDocView", 
				"AnalysisDocView.Views", "StatsView");
		}
	}
}
