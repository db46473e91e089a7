using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace VALTEMEX.Drawings.Dimensioning
{
    /// <summary>
    ///     Metodo que permite generar graficos de dimensioning para el caso de test de accuracy
    /// </summary>
    public class AccuracyDrawing : DimensioningDrawingBase
    {
        /// <summary>
        ///     Constructor de la clase <see cref="AccuracyDrawing" />
        /// </summary>
        /// <param name="settings">Objeto con la configuracion para dibujar los diferentes componentes de la foto</param>
        public AccuracyDrawing(DimensioningGraphData settings) : base(
            settings.IsStatic ? settings.StaticAccuracyImageSize : settings.DynamicAccuracyImageSize, settings)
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
                return new DimensioningGraph(DimensioningTestType.Accuracy);

            //Creo el recuadro donde voy a pintar la foto
            Bitmap graphic = new Bitmap(DrawingConfiguration.Width, DrawingConfiguration.Height);

            // Every drawing call goes through this Graphics, which is disposed before the bitmap
            // is encoded.
            using (Graphics graphics = Graphics.FromImage(graphic))
            {
                // Static and dynamic graphs use different layouts; only the dynamic one shows
                // left, centre and right arrows.
                if (DimensioningGraphSetting.IsStatic)
                {
                    //Si el grafico es estatico solicito la creacion del grafico
                    GenerateStaticAccuracyGraph(graphics, DimensioningGraphSetting.FieldOfViewTranslation.TranslationValue);
                }
                else
                {
                    //Si el grafico es dinamico solicito la creacion del grafico pasandole como parametro los valores de las traducciones izquierda, 
                    //derecha y del campo
                    GenerateDynamicAccuracyGraph(graphics,
                        DimensioningGraphSetting.FieldOfViewTranslation.TranslationValue,
                        DimensioningGraphSetting.LeftTranslation.TranslationValue,
                        DimensioningGraphSetting.CenterTranslation.TranslationValue,
                        DimensioningGraphSetting.RightTranslation.TranslationValue);
                }

                // Set after drawing, so they do not change the picture that was already drawn.
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
            }

            // The bitmap is encoded as base64 text by the inherited helper.
            return new DimensioningGraph(DimensioningTestType.Accuracy, ToBase64String(graphic));
        }

        /// <summary>
        ///     Metodo que permite dibujar la grafica dinamica teniendo en cuenta las traducciones que se hallan respecto a las
        ///     diferentes
        ///     esquinas y al centro de la grafica
        /// </summary>
        /// <param name="graphics">Objeto que permite pintar</param>
        /// <param name="fieldOfViewTranslation">Traduccion del campo de la foto</param>
        /// <param name="leftTranslation">Traduccion de la esquina izquierda de la foto</param>
        /// <param name="centerTranslation">Traduccion del centro de la foto</param>
        /// <param name="rightTranslation">Traduccion de la esquina derecha de la foto</param>
        private void GenerateDynamicAccuracyGraph(Graphics graphics, string fieldOfViewTranslation,
            string leftTranslation, string centerTranslation, string rightTranslation)
        {
            //Determino el tamaño de la grafica en caso de que el campo se encuentre traducido
            Size size = new Size((int) (DrawingConfiguration.Width * 0.75),
                (int) (DrawingConfiguration.Height * 0.85f));
            // Border and padding scale with the diagram width; for a 400 px wide image the diagram
            // is 300 px, the border 3 px and the padding 9 px.
            int imageBorderSize = (int) (size.Width * 0.01);
            int innerPadding = (int) (size.Width * 0.03);
            Pen borderPen = new Pen(DrawingConfiguration.MtBlue, imageBorderSize);
            SolidBrush filledBrush = new SolidBrush(DrawingConfiguration.MtBlue);
            SolidBrush fontBrush = new SolidBrush(DrawingConfiguration.White);
            // Four boxes, each a quarter of the diagram width, lie in one row across the middle.
            float rectangleWidth = size.Width * 0.25f;
            float rectangleHeight = size.Height * 0.22f;
            // Font size follows the diagram height, so labels scale with the image.
            float fontSize = size.Height * 0.07f;
            Font textFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Regular);

            StringFormat textFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap
            };

            // Paint the whole image white first; the white brush serves both as background and as
            // label colour.
            RectangleF backgroundRectangle = new RectangleF(0, 0, DrawingConfiguration.Width, DrawingConfiguration.Height);
            graphics.FillRectangle(fontBrush, Rectangle.Round(backgroundRectangle));

            ExtendedGraphics extendedGraphics = new ExtendedGraphics(graphics);
            // The border is inset by half its width so the pen stroke, centred on the path, stays
            // inside the diagram.
            extendedGraphics.DrawRoundRectangle(borderPen, imageBorderSize / 2, imageBorderSize / 2,
                size.Width - imageBorderSize, size.Height - imageBorderSize, 4);

            Image rectangle = DrawRectangle((int) rectangleWidth, (int) rectangleHeight, filledBrush, borderPen, 0,
                "1", DrawingConfiguration.White, textFont);

            // Box 1 is upright and vertically centred; later boxes use its height to line up.
            graphics.DrawImage(rectangle, imageBorderSize / 2 + innerPadding, size.Height / 2 - rectangle.Height / 2,
                rectangleWidth, rectangleHeight);

            // Each next box shifts right by one box width plus a growing share of the padding.
            Rectangle rotatedRectangle = new Rectangle(imageBorderSize / 2 + (int) (1.5 * innerPadding) +
                                                       (int) rectangleWidth, size.Height / 2 - rectangle.Height / 2,
                (int) rectangleWidth, (int) rectangleHeight);

            // The rotation is applied around the rectangle's centre, so the label drawn into the
            // same rectangle stays unrotated and centred.
            RotateFilledRectangle(graphics, rotatedRectangle, 45, filledBrush);

            graphics.DrawString("2", textFont, new SolidBrush(DrawingConfiguration.White), rotatedRectangle, textFormat);

            rotatedRectangle = new Rectangle(imageBorderSize / 2 + 2 * innerPadding + (int) rectangleWidth * 2,
                size.Height / 2 - rectangle.Height / 2, (int) rectangleWidth, (int) rectangleHeight);
            RotateFilledRectangle(graphics, rotatedRectangle, -45, filledBrush);
            graphics.DrawString("3", textFont, new SolidBrush(DrawingConfiguration.White), rotatedRectangle, textFormat);

            // This offset uses a third of the border and a single padding, unlike the earlier
            // boxes.
            rotatedRectangle = new Rectangle(imageBorderSize / 3 + innerPadding + (int) rectangleWidth * 3,
                size.Height / 2 - rectangle.Height / 2, (int) rectangleWidth, (int) rectangleHeight);
            RotateFilledRectangle(graphics, rotatedRectangle, 90, filledBrush);
            graphics.DrawString("4", textFont, new SolidBrush(DrawingConfiguration.White), rotatedRectangle, textFormat);

            Font fovFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Bold);
            // The field-of-view caption band spans the diagram width and the bottom 15% of the
            // image, under the 85% diagram area.
            Image fovRectangle = DrawRectangle(size.Width, (int) (DrawingConfiguration.Height * 0.15),
                new SolidBrush(DrawingConfiguration.MtBlue), new Pen(DrawingConfiguration.MtBlue), 6,
                fieldOfViewTranslation, DrawingConfiguration.White, fovFont);

            graphics.DrawImage(fovRectangle, 1, DrawingConfiguration.Height * 0.85f, fovRectangle.Width,
                fovRectangle.Height);

            // Labels are aligned to the far side inside the arrow strip.
            textFormat.Alignment = StringAlignment.Far;
            // The arrow strip fills the width left to the right of the diagram, at the same height
            // as the diagram.
            Image arrows = GenerateArrows(leftTranslation, centerTranslation, rightTranslation,
                new Size(DrawingConfiguration.Width - size.Width, size.Height), textFont, DrawingConfiguration.White,
                textFormat);
            graphics.DrawImage(arrows, size.Width, 0, arrows.Width, arrows.Height);
        }

        /// <summary>
        ///     Metodo que dibuja la grafica estatica de accuracy
        /// </summary>
        /// <param name="graphics">Objeto que permite realizar el pintado de la grafica</param>
        /// <param name="fieldOfViewTranslation">
        ///     Valor de la traduccion del campo de la foto para mostrar que se esta midiendo esa
        ///     esa propiedad
        /// </param>
        private void GenerateStaticAccuracyGraph(Graphics graphics, string fieldOfViewTranslation)
        {
            // The static diagram takes the full width and the top 85% of the height; the rest is
            // for the caption.
            Size size = new Size(DrawingConfiguration.Width, (int) (DrawingConfiguration.Height * 0.85f));
            // For a 400 × 400 image: border 8 px, padding 12 px, boxes about 132 × 64 px.
            int imageBorderSize = (int) (size.Width * 0.02);
            int innerPadding = (int) (size.Width * 0.03);
            Pen borderPen = new Pen(DrawingConfiguration.MtBlue, imageBorderSize);
            SolidBrush filledBrush = new SolidBrush(DrawingConfiguration.MtBlue);
            SolidBrush fontBrush = new SolidBrush(DrawingConfiguration.White);
            float rectangleWidth = size.Width * 0.33f;
            float rectangleHeight = size.Height * 0.19f;
            float fontSize = size.Height * 0.07f;
            Font textFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Regular);

            RectangleF backgroundRectangle = new RectangleF(0, 0, DrawingConfiguration.Width, DrawingConfiguration.Height);
            graphics.FillRectangle(fontBrush, Rectangle.Round(backgroundRectangle));

            ExtendedGraphics extendedGraphics = new ExtendedGraphics(graphics);
            extendedGraphics.DrawRoundRectangle(borderPen, imageBorderSize / 2, imageBorderSize / 2,
                size.Width - imageBorderSize, size.Height - imageBorderSize, 4);

            Image rectangle = DrawRectangle((int) rectangleWidth, (int) rectangleHeight, filledBrush, borderPen, 0,
                "2", DrawingConfiguration.White, textFont);

            // Boxes 2 and 3 sit in the top corners and boxes 1 and 4 in the bottom corners, each
            // inset by border plus padding.
            graphics.DrawImage(rectangle, imageBorderSize + innerPadding, imageBorderSize + innerPadding, rectangleWidth,
                rectangleHeight);

            rectangle = DrawRectangle((int) rectangleWidth, (int) rectangleHeight, filledBrush, borderPen, 0, "3",
                DrawingConfiguration.White, textFont);

            graphics.DrawImage(rectangle, size.Width - imageBorderSize - innerPadding - rectangleWidth,
                imageBorderSize + innerPadding, rectangleWidth, rectangleHeight);

            rectangle = DrawRectangle((int) rectangleWidth, (int) rectangleHeight, filledBrush, borderPen, 0, "1",
                DrawingConfiguration.White, textFont);

            graphics.DrawImage(rectangle, imageBorderSize + innerPadding,
                size.Height - imageBorderSize - innerPadding - rectangleHeight, rectangleWidth, rectangleHeight);

            rectangle = DrawRectangle((int) rectangleWidth, (int) rectangleHeight, filledBrush, borderPen, 0, "4",
                DrawingConfiguration.White, textFont);

            graphics.DrawImage(rectangle, size.Width - imageBorderSize - innerPadding - rectangleWidth,
                size.Height - imageBorderSize - innerPadding - rectangleHeight, rectangleWidth, rectangleHeight);

            // One centred rectangle drawn at -45 and +45 degrees forms the central cross.
            Rectangle rotatedRectangle = new Rectangle((int) (size.Width / 2 - rectangleWidth / 2),
                (int) (size.Height / 2 - rectangleHeight / 2), (int) rectangleWidth, (int) rectangleHeight);
            RotateFilledRectangle(graphics, rotatedRectangle, -45, filledBrush);
            RotateFilledRectangle(graphics, rotatedRectangle, 45, filledBrush);
            // A white outline over the +45 arm separates it from the -45 arm where they overlap.
            RotateRectangle(graphics, rotatedRectangle, 45, new Pen(DrawingConfiguration.White));
            // Labels 5 and 6 are placed from font-size offsets around the centre to sit on the two
            // arms.
            graphics.DrawString("5", textFont, fontBrush, size.Width / 2 - 2 * fontSize, size.Height / 2 - 2 * fontSize - imageBorderSize);
            graphics.DrawString("6", textFont, fontBrush, size.Width / 2 + fontSize - imageBorderSize, size.Height / 2 - 2 * fontSize - 2 * imageBorderSize);

            Font fovFont = new Font(DrawingConfiguration.FontName, fontSize, FontStyle.Bold);
            // Two pixels narrower than the image and drawn at x = 1, leaving a one-pixel margin on
            // each side.
            Image fovRectangle = DrawRectangle(DrawingConfiguration.Width - 2, (int) (DrawingConfiguration.Height * 0.14),
                new SolidBrush(DrawingConfiguration.MtBlue), new Pen(DrawingConfiguration.MtBlue), 6,
                fieldOfViewTranslation, DrawingConfiguration.White, fovFont);

            graphics.DrawImage(fovRectangle, 1, DrawingConfiguration.Height * 0.855f, fovRectangle.Width,
                fovRectangle.Height);
        }
    }
}
