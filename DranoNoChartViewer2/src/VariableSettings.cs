/*
 * Holds a serializable color and dash-flag pair, built empty, from explicit values, or as a copy
 * of another instance.
 */
using System;
using System.Drawing;

namespace DranoNo.ChartViewer2
{
    [Serializable]
    public class VariableSettings
    {
        public VariableSettings() { }
        public VariableSettings(Color color, bool dash)
        {
            this.Color = color;
            this.Dash = dash;
        }
        public VariableSettings(VariableSettings rh)
        {
            // A null source leaves the defaults: Color.Empty and Dash false.
            if (rh != null)
            {
                this.Dash = rh.Dash;
                this.Color = rh.Color;
            }
        }
        public Color Color { get; set; }
        public bool Dash { get; set; }
    }
}
