using System.Drawing;

namespace DranoNo.Extensions.Editors
{
	/// <summary>
	/// The editors' images, named as the editor designers read them; they are held by
	/// DranoNo.Extensions.Resources.
	/// </summary>
	internal static class Resources
	{
		internal static Bitmap Add { get { return global::DranoNo.Extensions.Resources.Add; } }
		internal static Bitmap Delete { get { return global::DranoNo.Extensions.Resources.Delete; } }
		internal static Bitmap Arrow_Up { get { return global::DranoNo.Extensions.Resources.Arrow_Up; } }
		internal static Bitmap Arrow_Down { get { return global::DranoNo.Extensions.Resources.Arrow_Down; } }
		internal static Bitmap steptable { get { return global::DranoNo.Extensions.Resources.steptable; } }
		internal static Bitmap smoothtable { get { return global::DranoNo.Extensions.Resources.smoothtable; } }
	}
}
