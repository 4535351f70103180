/*
 * Paints the label's text itself, turned about the centre of the client area. Changing any of the
 * three properties invalidates the label so it repaints. OnPaint uses RotationAngle only when
 * TextOrientation is Rotate and draws the text level otherwise.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DranoNo.Extensions
{
	/// <summary>
	/// A label that draws its text turned by RotationAngle degrees about its centre (Rotate),
	/// e.g. -90 for a Y-axis caption read from bottom to top.
	/// </summary>
	public class OrientedTextLabel : Label
	{
		public OrientedTextLabel()
		{
			// UserPaint hands all drawing to OnPaint, and ResizeRedraw repaints on resize so the
			// text stays centred.
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		[DefaultValue(0D)]
		public double RotationAngle
		{
			get { return mRotationAngle; }
			set { mRotationAngle = value; Invalidate(); }
		}

		[DefaultValue(Direction.Clockwise)]
		public Direction TextDirection
		{
			get { return mTextDirection; }
			set { mTextDirection = value; Invalidate(); }
		}

		[DefaultValue(Orientation.Rotate)]
		public Orientation TextOrientation
		{
			get { return mTextOrientation; }
			set { mTextOrientation = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			// The text is drawn directly onto the surface, so the old contents are cleared first.
			g.Clear(BackColor);
			string text = Text ?? String.Empty;
			float angle = (float)mRotationAngle;
			if (mTextOrientation != Orientation.Rotate)
				angle = 0f;

			SizeF size = g.MeasureString(text, Font);
			using (Brush brush = new SolidBrush(ForeColor))
			{
				// The origin moves to the centre and the text is drawn half its size up and left,
				// so it turns about its own middle; e.g. a 100×20 client and 60×14 text give
				// origin (50,10) and a draw point of (-30,-7).
				g.TranslateTransform(ClientSize.Width / 2f, ClientSize.Height / 2f);
				g.RotateTransform(angle);
				g.DrawString(text, Font, brush, -size.Width / 2f, -size.Height / 2f);
				// The transform is reset so later drawing on this Graphics is not rotated.
				g.ResetTransform();
			}
		}

		private double mRotationAngle;
		private Direction mTextDirection = Direction.Clockwise;
		private Orientation mTextOrientation = Orientation.Rotate;
	}
}
