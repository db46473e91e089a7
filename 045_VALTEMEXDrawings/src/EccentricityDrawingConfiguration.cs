/*
 * Holds the sizes and pen settings for an eccentricity drawing on top of the base height and
 * width. The public constructor reserves a square for the load receptor and takes it from the
 * drawing area. The private copy constructor backs Clone.
 */
using System;
using System.Drawing;

namespace VALTEMEX.Drawings
{
    [Serializable]
    public class EccentricityDrawingConfiguration : DrawingConfiguration
    {
        public EccentricityDrawingConfiguration(int height, int width, Boolean showLoadReceptorLocation)
            : base(height, width)
        {
            ShowLoadReceptorLocation = showLoadReceptorLocation;
            //setting the "default" pen width
            PenWidth = 3.0f;
            ReadingFontHeight = 200.0f;
            int reading_font_height = (int)Math.Round(LegendFontHeight, 0);
            // When the location is hidden the square is empty (0×0); otherwise each side is
            // LegendFontHeight rounded to an int, e.g. 12.6 gives 13×13.
            LoadReceptorSize = !ShowLoadReceptorLocation ? new Size() : new Size(reading_font_height, reading_font_height);
            // The drawing area shrinks by the receptor square, e.g. 400×300 with a 13×13 square
            // leaves 387×287.
            DrawingHeight = Height - LoadReceptorSize.Height;
            DrawingWidth = Width - LoadReceptorSize.Width;
        }
        private EccentricityDrawingConfiguration(EccentricityDrawingConfiguration other)
            : base(other)
        {
            ShowLoadReceptorLocation = other.ShowLoadReceptorLocation;
            DrawingWidth = other.DrawingWidth;
            DrawingHeight = other.DrawingHeight;
            LoadReceptorSize = other.LoadReceptorSize;
            PenWidth = other.PenWidth;
            ReadingFontHeight = other.ReadingFontHeight;
        }
        public Boolean ShowLoadReceptorLocation
        {
            get;
            private set;
        }
        public int DrawingWidth
        {
            get;
            private set;
        }
        public int DrawingHeight
        {
            get;
            private set;
        }
        public Size LoadReceptorSize
        {
            get;
            private set;
        }
        public float PenWidth
        {
            get;
            private set;
        }
        public float CtrPenWidth
        {
            // Five thirds of PenWidth, so the default 3.0 gives 5.0.
            get {  return PenWidth * 5.0f / 3.0f; }
        }
        public float ReadingFontHeight
        {
            get;
            private set;
        }
        public float LoadReceptorOffset
        {
            get
            {
                // Integer division: a 13-wide square gives 6. It is 0 when hidden or when the
                // square's height rounded to 0.
                return (DrawingHeight == Height) || !ShowLoadReceptorLocation ? 0 : LoadReceptorSize.Width / 2;
            }
        }
        public object Clone()
        {
            // Size is a struct, so the copy shares no state with the original.
            return new EccentricityDrawingConfiguration(this);
        }
    }
}
