using DevComponents.DotNetBar;
using DranoNo;
using DranoNo.Analysis;
using DranoNoDocView;
using RenvoDor;

namespace AnalysisDocView.Documents {
	/// <summary>
	/// This class represents a Monte Carlo Simulation Analysis instance, which includes the model being analyzed,
	/// the simulation results, chart and grid information, variable bindings and other related information.
	/// Standard analysis document functionality is handled in the <see cref="DranoNo.Analysis.DranoNoAnalysisDoc"/> base class.
	/// </summary>
	public class MCAnalysisDoc : DranoNoAnalysisDoc {

		/// <summary>
		/// Creates a new Monte Carlo instance.
		/// </summary>
		public MCAnalysisDoc() : base() {
		}
	}
}
