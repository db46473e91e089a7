using System.Drawing;
using System.Drawing.Drawing2D;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;

namespace VALTEMEX.Drawings.Dimensioning
{
    /// <summary>
    /// Shared base for the dimensioning drawings; the passed size is handed to the base as height
    /// first, then width.
    /// </summary>
    public abstract class DimensioningDrawingBase : BaseDrawing
    {
        /// <summary>
        ///     Constructor de la clase <see cref="DimensioningDrawingBase" />, encargado de inicializar las propiedades del objeto
        /// </summary>
        /// <param name="imageSize">Objeto que contiene las dimensiones de la imagen que se va a dibujar</param>
        /// <param name="dimensioningGraphSetting">Objeto con los datos y traducciones que acompañaran el grafico de dimensioning</param>
        protected DimensioningDrawingBase(Size imageSize, DimensioningGraphData dimensioningGraphSetting) : base(
            imageSize.Height, imageSize.Width)
        {
            // Kept so subclasses can read the static flag and the translated labels when they
            // draw.
            DimensioningGraphSetting = dimensioningGraphSetting;
        }

        /// <summary>
        ///     Objeto que contiene los datos relacionados al gráfico que se va a dibujar
        /// </summary>
        public DimensioningGraphData DimensioningGraphSetting { get; set; }

        /// <summary>
        ///     Metodo para crear un rectangulo de forma estatica
        /// </summary>
        /// <param name="rectangleWidth">Ancho del rectangulo que se quiere pintar</param>
        /// <param name="rectangleHeight">Alto del rectangulo que se quiere pintar</param>
        /// <param name="fillBrush">Pincel para rellenar el rectangulo</param>
        /// <param name="borderPen">Pincel para colorear el borde del rectangulo</param>
        /// <param name="radius">Radio de curvatura de las esquinas del rectangulo</param>
        /// <param name="text">Texto que se pintara dentro del rectangulo</param>
        /// <param name="textColor">Color de la fuente del rectangulo</param>
        /// <param name="textFont">Fuente del rectangulo</param>
        /// <returns>Un objeto de tipo <see cref="Image" /> que contiene el rectangulo generado</returns>
        protected Image DrawRectangle(int rectangleWidth, int rectangleHeight, SolidBrush fillBrush, Pen borderPen,
            int radius = 0, string text = null, Color textColor = default(Color), Font textFont = null)
        {
            // Each call allocates its own bitmap; a zero or negative width or height makes the
            // Bitmap constructor throw.
            Bitmap rectangle = new Bitmap(rectangleWidth, rectangleHeight);

            using (Graphics graphics = Graphics.FromImage(rectangle))
            {
                RectangleF bounds = new RectangleF(0, 0, rectangleWidth, rectangleHeight);
                ExtendedGraphics extendedGraphics = new ExtendedGraphics(graphics);
                // Fill first, then the border, so the border stays visible over the fill.
                extendedGraphics.FillRoundRectangle(fillBrush, bounds, radius);
                extendedGraphics.DrawRoundRectangle(borderPen, bounds, radius);
                // Empty or whitespace text skips the label, so a null font is only a problem when
                // text is given.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    StringFormat textAlignment = new StringFormat
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Center,
                        FormatFlags = StringFormatFlags.NoWrap
                    };

                    graphics.DrawString(text, textFont, new SolidBrush(textColor), bounds, textAlignment);
                }

                // These quality settings come after the drawing in this block, so they do not
                // affect what was already drawn.
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
            }

            return rectangle;
        }

        /// <summary>
        ///     Metodo que permite rotar un rectangulo en una angulo determinado
        /// </summary>
        /// <param name="g">Objeto que permite pintar la grafica</param>
        /// <param name="rectangle">Dimensiones del rectangulo a pintar</param>
        /// <param name="angle">Angulo al que se quiere rotar el rectangulo</param>
        /// <param name="fillBrush">Pincel que permite pintar el interior del rectangulo</param>
        /// <param name="cornerRadius">Curvatura de las esquinas del rectangulo</param>
        protected void RotateFilledRectangle(Graphics g, Rectangle rectangle, float angle, SolidBrush fillBrush,
            int cornerRadius = 0)
        {
            // The matrix is disposed after use; the rotation pivots on the rectangle's centre, so
            // the shape turns in place.
            using (Matrix matrix = new Matrix())
            {
                // Integer division on width and height can shift the pivot by half a pixel for odd
                // sizes.
                matrix.RotateAt(angle,
                    new PointF(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2));
                g.Transform = matrix;
                ExtendedGraphics extendedGraphics = new ExtendedGraphics(g);
                extendedGraphics.FillRoundRectangle(fillBrush, rectangle, cornerRadius);
                // Resetting is required: the transform is set on the shared Graphics and would
                // otherwise rotate every later drawing.
                g.ResetTransform();
            }
        }

        /// <summary>
        ///     Metodo que permite rotar un rectangulo en una angulo determinado
        /// </summary>
        /// <param name="g">Objeto que permite pintar la grafica</param>
        /// <param name="rectangle">Dimensiones del rectangulo a pintar</param>
        /// <param name="angle">Angulo al que se quiere rotar el rectangulo</param>
        /// <param name="pen">Lapiz que permite pintar el borde del rectangulo</param>
        /// <param name="cornerRadius">Curvatura de las esquinas del rectangulo</param>
        protected void RotateRectangle(Graphics g, Rectangle rectangle, float angle, Pen pen, int cornerRadius = 0)
        {
            using (Matrix matrix = new Matrix())
            {
                matrix.RotateAt(angle,
                    new PointF(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2));
                // Same pattern as the filled version: rotate, outline, then reset the shared
                // transform.
                g.Transform = matrix;
                ExtendedGraphics extendedGraphics = new ExtendedGraphics(g);
                extendedGraphics.DrawRoundRectangle(pen, rectangle, cornerRadius);
                g.ResetTransform();
            }
        }

        /// <summary>
        ///     Genera el grafico de dimensioning del test correspondiente
        /// </summary>
        /// <returns>Un objeto de tipo <see cref="DimensioningGraph" /> que contiene el grafico generado</returns>
        public abstract DimensioningGraph GenerateGraph();
    }
}
