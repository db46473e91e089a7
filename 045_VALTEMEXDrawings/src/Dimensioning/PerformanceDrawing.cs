/*
 * Renders the performance dimensioning image: a rounded frame holding a cross of one vertical and
 * one horizontal outlined band, three filled ellipses labelled with the height, width and length
 * translations, a field-of-view banner along the bottom and, in dynamic mode only, a strip of
 * left, centre and right arrows on the right. The constructor picks the static or dynamic
 * performance size from the settings and hands it to DimensioningDrawingBase. GenerateGraph paints
 * everything onto one bitmap in a single pass, deriving every measure from DrawingConfiguration's
 * width and height, and returns it as a Performance DimensioningGraph.
 */
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALTEMEX.Drawings.Dimensioning
{
    /// <summary>
    ///     Metodo que permite generar graficos de dimensioning para el caso de test de performance
    /// </summary>
    public class PerformanceDrawing : DimensioningDrawingBase
    {
        /// <summary>
        ///     Constructor de la clase <see cref="PerformanceDrawing" />
        /// </summary>
        /// <param name="settings">Objeto con la configuracion para dibujar los diferentes componentes de la foto</param>
        public PerformanceDrawing(DimensioningGraphData settings) : base(
            settings.IsStatic ? settings.StaticPerformanceImageSize : settings.DynamicPerformanceImageSize, settings)
        {
        }

        /// <summary>
        ///     Metodo que permite generar un grafico en formato b64 a partir de los datos contenidos en el objeto
        ///     <see cref="BaseDrawing" />
        /// </summary>
        /// <returns>El objeto <see cref="DimensioningGraph" /> con el grafico generado</returns>
        public override DimensioningGraph GenerateGraph()
        {
            //Reviso inicialmente que el tamaño del grafico sea diferente de 0 para que la foto no sea un error. En caso de ser 0 devuelvo el valor
            //por defecto de la foto, que es un cuadrado negro totalmente transparente
            if (DrawingConfiguration.Width == 0 || DrawingConfiguration.Height == 0)
                return new DimensioningGraph(DimensioningTestType.Performance);

            // Past the zero-size guard both dimensions are non-zero, so the bitmap can be built at
            // the configured size.
            Bitmap graphic = new Bitmap(DrawingConfiguration.Width, DrawingConfiguration.Height);

            using (Graphics graphics = Graphics.FromImage(graphic))
            {
                // The framed area takes the top 85% of the height, leaving the lower 15% for the
                // field-of-view banner; in dynamic mode it also takes only 68% of the width,
                // leaving the rest for the arrows strip. Example: 1000x600 dynamic gives 680x510.
                Size size = new Size((int) (DrawingConfiguration.Width * (DimensioningGraphSetting.IsStatic ? 1 : 0.68)),
                    (int) (DrawingConfiguration.Height * 0.85f));
                // Border is 1% and padding 3% of the framed width, truncated to int; with 680 that
                // is 6 and 20.
                int imageBorderSize = (int) (size.Width * 0.01);
                int inerPadding = (int) (size.Width * 0.03);
                SolidBrush filledBrush = new SolidBrush(DrawingConfiguration.MtBlue);
                SolidBrush fontBrush = new SolidBrush(DrawingConfiguration.White);
                float fontSize = size.Height * 0.07f;
                Font textFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Regular);

                // The whole bitmap, banner and arrows strip included, is first filled with the
                // white brush so unpainted areas are not transparent.
                RectangleF backgroundRectangle = new RectangleF(0, 0, DrawingConfiguration.Width,
                    DrawingConfiguration.Height);
                graphics.FillRectangle(fontBrush, Rectangle.Round(backgroundRectangle));

                ExtendedGraphics extendedGraphics = new ExtendedGraphics(graphics);
                // The frame is inset by half the pen width (integer division) and shrunk by a full
                // width so the thick stroke stays inside the framed area: with border 6 it starts
                // at 3 and is 674 wide.
                extendedGraphics.DrawRoundRectangle(new Pen(DrawingConfiguration.MtBlue, imageBorderSize),
                    imageBorderSize / 2, imageBorderSize / 2, size.Width - imageBorderSize,
                    size.Height - imageBorderSize, 4);

                // The bands use half the frame thickness and are only outlined, so the background
                // shows through them.
                Pen bigRectanglePen = new Pen(DrawingConfiguration.MtBlue, imageBorderSize / 2);
                // Vertical band is a sixth of the framed width, spans the height minus padding top
                // and bottom, and is centred horizontally; with 680x510 and padding 20 it is
                // 113x470.
                Size verticalRectangle = new Size(size.Width / 6, size.Height - 2 * inerPadding);
                graphics.DrawRectangle(bigRectanglePen, size.Width / 2 - verticalRectangle.Width / 2, inerPadding,
                    verticalRectangle.Width, verticalRectangle.Height);

                // Horizontal band mirrors the vertical one: framed width minus both paddings, a
                // sixth of the height, centred vertically; 640x85 in the example.
                Size horizontalRectangle = new Size(size.Width - 2 * inerPadding, size.Height / 6);
                graphics.DrawRectangle(bigRectanglePen, inerPadding, size.Height / 2 - horizontalRectangle.Height / 2,
                    horizontalRectangle.Width, horizontalRectangle.Height);

                //Creo un rectangulo circular semitransparente con las traducciones
                Size transparentCircle = new Size((int) (verticalRectangle.Width / 1.25),
                    (int) (horizontalRectangle.Height / 1.25));
                // Each ellipse is 0.8 of the band width by 0.8 of the band height, and offsetting
                // by 0.4 of each centres it on the crossing. Example: 90x68 at (295, 221), since
                // 340-45 and 255-34.
                Rectangle bigCircle = new Rectangle(size.Width / 2 - (int) (verticalRectangle.Width / 2.5),
                    size.Height / 2 - (int) (horizontalRectangle.Height / 2.5), transparentCircle.Width,
                    transparentCircle.Height);
                // Label font is half the ellipse height, so text scales with the ellipse rather
                // than with the other labels.
                Font translationFont = new Font(DrawingConfiguration.FontName, bigCircle.Height * 0.5f,
                    FontStyle.Regular);
                graphics.FillEllipse(filledBrush, bigCircle);
                // A fully transparent DrawRectangle bitmap is used only to get the translation
                // text centred without wrapping; drawing it into the same bounds lays the text
                // over the blue ellipse.
                Image circle = DrawRectangle(bigCircle.Width, bigCircle.Height, new SolidBrush(Color.Transparent),
                    new Pen(Color.Transparent), 0, DimensioningGraphSetting.HeightTranslation.TranslationValue,
                    DrawingConfiguration.White, translationFont);
                graphics.DrawImage(circle, bigCircle);

                // Same-sized ellipse kept horizontally centred but moved near the top of the
                // vertical band, labelled with the width translation.
                bigCircle = new Rectangle(
                    size.Width / 2 - (int) (verticalRectangle.Width / 2.5), (int) (horizontalRectangle.Height / 2.5),
                    transparentCircle.Width, transparentCircle.Height);
                graphics.FillEllipse(filledBrush, bigCircle);
                circle = DrawRectangle(bigCircle.Width, bigCircle.Height, new SolidBrush(Color.Transparent),
                    new Pen(Color.Transparent), 0, DimensioningGraphSetting.WidthTranslation.TranslationValue,
                    DrawingConfiguration.White, translationFont);
                graphics.DrawImage(circle, bigCircle);

                // Right-hand ellipse: its left edge sits 1.25 band widths before the framed width,
                // placing it on the right arm of the horizontal band, labelled with the length
                // translation.
                bigCircle = new Rectangle(
                    size.Width - (int) (verticalRectangle.Width * 1.25),
                    size.Height / 2 - (int) (horizontalRectangle.Height / 2.5),
                    transparentCircle.Width, transparentCircle.Height);
                graphics.FillEllipse(filledBrush, bigCircle);
                circle = DrawRectangle(bigCircle.Width, bigCircle.Height, new SolidBrush(Color.Transparent),
                    new Pen(Color.Transparent), 0, DimensioningGraphSetting.LengthTranslation.TranslationValue,
                    DrawingConfiguration.White, translationFont);
                graphics.DrawImage(circle, bigCircle);

                Font fovFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Bold);
                // Banner matches the framed width, not the bitmap width, so in dynamic mode it
                // stays under the frame and leaves the arrows strip's bottom untouched.
                Image fovRectangle = DrawRectangle(size.Width, (int) (DrawingConfiguration.Height * 0.15),
                    new SolidBrush(DrawingConfiguration.MtBlue), new Pen(DrawingConfiguration.MtBlue), 6,
                    DimensioningGraphSetting.FieldOfViewTranslation.TranslationValue, DrawingConfiguration.White,
                    fovFont);

                // Placed at 85% of the height, directly under the framed area, with a one-pixel
                // left offset.
                graphics.DrawImage(fovRectangle, 1, DrawingConfiguration.Height * 0.85f, fovRectangle.Width,
                    fovRectangle.Height);

                //Si la foto es dinamica dibujo las traducciones de izquierda, centro y derecha con sus respectivas flechas
                if (!DimensioningGraphSetting.IsStatic)
                {
                    // Far alignment pushes the arrow labels to the right edge of the strip,
                    // vertically centred and unwrapped.
                    StringFormat textFormat = new StringFormat
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Center,
                        FormatFlags = StringFormatFlags.NoWrap
                    };

                    // The arrows image is sized to the space left of the framed width and to the
                    // framed height, then drawn at the frame's right edge from the top.
                    Image arrows = GenerateArrows(DimensioningGraphSetting.LeftTranslation.TranslationValue,
                        DimensioningGraphSetting.CenterTranslation.TranslationValue,
                        DimensioningGraphSetting.RightTranslation.TranslationValue,
                        new Size(DrawingConfiguration.Width - size.Width, size.Height), textFont,
                        DrawingConfiguration.White, textFormat);

                    graphics.DrawImage(arrows, size.Width, 0, arrows.Width, arrows.Height);
                }

                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
            }

            // The bitmap is converted by the base class ToBase64String and paired with the
            // Performance test type.
            return new DimensioningGraph(DimensioningTestType.Performance, ToBase64String(graphic));
        }
    }
}
