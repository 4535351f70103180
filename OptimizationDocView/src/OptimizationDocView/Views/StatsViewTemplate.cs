using System;
using DranoNo.Platform;
using DranoNo.Views;
using RenvoDor.Platform;

namespace OptimizationDocView.Views
{
	/// <summary>
	/// View template for the optimization statistics view.
    /// 
    /// UI Components:
    ///     StatsView.cs
	/// </summary>
	public sealed class StatsViewTemplate : ViewTemplate
    {
        /// <summary>
		/// This can be used by specific forms of this template
		/// </summary>
		public static Guid ReferenceTemplateId = new Guid( "4F2E65A9-3ACB-4342-97AF-9040C3314CB5" );

        /// <summary>
		/// Public constructor
		/// </summary>
		public StatsViewTemplate()
		{
			// This fixed Id identifies the template. The public static ReferenceTemplateId lets
			// other code refer to it.
			Id = ReferenceTemplateId;
            Name = "Solutions";
			Description = "Provides a view for displaying solutions from an optimization run.";
			Publisher = new AuthorInformation();
			Publisher.Firm = "Example Modeling Inc.";
			Publisher.Version = new DranoNo.Platform.Version( 3, 0, 0 );

			// These strings must match the namespace and class name of StatsView.
			ViewClass = new ClassInfo( ".", "OptimizationDocView", "OptimizationDocView.Views", "StatsView" );
		}
	}
}
