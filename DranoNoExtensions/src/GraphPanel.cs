using System.Windows.Forms;

namespace DranoNo.Extensions
{
	/// <summary>
	/// A double-buffered panel: the table editors draw the graph in its Paint event and take the
	/// mouse to set values, without flicker.
	/// </summary>
	public class GraphPanel : Panel
	{
		public GraphPanel()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}
	}
}
