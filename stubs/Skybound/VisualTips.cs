// Stand-in for the Skybound VisualTips library, written from the callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Skybound.VisualTips.Rendering;

namespace Skybound.VisualTips
{
    /// <summary>A tip: title, text and font.</summary>
    public class VisualTip
    {
        public VisualTip()
        {
            Font = SystemFonts.StatusFont ?? Control.DefaultFont;
        }

        public string Text { get; set; }
        public string Title { get; set; }
        /// <summary>Kept for the callers; the balloon draws in the system's tip font.</summary>
        public Font Font { get; set; }
    }

    public enum VisualTipDisplayMode { FadeOnClient }

    [Flags]
    public enum VisualTipDisplayOptions { ShowOnMouseUp = 1, ShowOnFocus = 2 }

    /// <summary>Shows tips as balloons of a WinForms ToolTip.</summary>
    public class VisualTipProvider : Component
    {
        private const int Duration = 5000;
        private readonly ToolTip mToolTip = new ToolTip { IsBalloon = true };
        private readonly Dictionary<object, VisualTip> mTips = new Dictionary<object, VisualTip>();
        private Control mShownOn;
        private DateTime mShownUntil;

        public VisualTipOfficeRenderer Renderer { get; set; }
        /// <summary>Kept for the callers; a balloon is always opaque.</summary>
        public double Opacity { get; set; }

        public VisualTipDisplayMode DisplayMode
        {
            get { return VisualTipDisplayMode.FadeOnClient; }
            set { mToolTip.UseFading = value == VisualTipDisplayMode.FadeOnClient; }
        }

        /// <summary>Whether a tip shown by ShowTip is still up.</summary>
        public bool IsTipDisplayed { get { return mShownOn != null && DateTime.Now < mShownUntil; } }

        /// <summary>Gives an object its tip; a control shows it when the mouse rests on it.</summary>
        public void SetVisualTip(object component, VisualTip tip)
        {
            mTips[component] = tip;
            if (component is Control c) mToolTip.SetToolTip(c, tip == null ? null : tip.Text);
        }

        /// <summary>Shows the tip under the screen rectangle, on the control, until it times out or the control loses focus.</summary>
        public void ShowTip(VisualTip tip, Rectangle bounds, Control control, VisualTipDisplayOptions options)
        {
            if (tip == null || control == null || !control.IsHandleCreated) return;
            Hide();
            mToolTip.ToolTipTitle = tip.Title ?? string.Empty;
            mToolTip.Show(tip.Text ?? string.Empty, control, control.PointToClient(new Point(bounds.Left, bounds.Bottom)), Duration);
            mShownOn = control;
            mShownUntil = DateTime.Now.AddMilliseconds(Duration);
            if ((options & VisualTipDisplayOptions.ShowOnFocus) != 0) control.LostFocus += OnLostFocus;
        }

        private void OnLostFocus(object sender, EventArgs e) { Hide(); }

        private void Hide()
        {
            if (mShownOn == null) return;
            mShownOn.LostFocus -= OnLostFocus;
            mToolTip.Hide(mShownOn);
            mShownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) mToolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace Skybound.VisualTips.Rendering
{
    public enum VisualTipOfficePreset { AutoSelect }
    public enum VisualTipOfficeBackgroundEffect { Solid }

    /// <summary>Office look of the tips; kept for the callers, the balloon uses the system colours.</summary>
    public class VisualTipOfficeRenderer
    {
        public VisualTipOfficePreset Preset { get; set; }
        public VisualTipOfficeBackgroundEffect BackgroundEffect { get; set; }
    }
}
