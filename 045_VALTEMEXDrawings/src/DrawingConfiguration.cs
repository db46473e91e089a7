using System;
using System.Drawing;

namespace VALTEMEX.Drawings
{
    /// <summary>
    /// Size, colours and fonts shared by every drawing. The legend font grows with the drawing, so a
    /// larger image keeps its proportions.
    /// </summary>
    [Serializable]
    public class DrawingConfiguration
    {
        public DrawingConfiguration(int height, int width)
        {
            Height = height;
            Width = width;
            FontName = "Arial";
            LegendFontHeight = height / 40.0f;
        }

        /// <summary>
        /// Copies the stored values of another configuration.
        /// </summary>
        protected DrawingConfiguration(DrawingConfiguration other)
        {
            Height = other.Height;
            Width = other.Width;
            FontName = other.FontName;
            LegendFontHeight = other.LegendFontHeight;
        }

        public int Height { get; private set; }

        public int Width { get; private set; }

        public string FontName { get; private set; }

        public float LegendFontHeight { get; private set; }

        public Color Black => Color.Black;

        public Color White => Color.White;

        public Color Gray => Color.FromArgb(128, 128, 128);

        public Color LightGray => Color.FromArgb(217, 217, 217);

        /// <summary>Light gray at half opacity, for areas that lie over other series.</summary>
        public Color TransparentLightGray => Color.FromArgb(128, 217, 217, 217);

        public Color DarkGreen => Color.FromArgb(0, 100, 0);

        public Color MtBlue => Color.FromArgb(0, 76, 151);

        public Color MtCyan => Color.FromArgb(0, 159, 218);

        public Color MtGreen => Color.FromArgb(120, 190, 32);
    }
}
