/*
 * Renders a GWP graph as a base64 PNG-style string, starting from an embedded template image
 * picked by graph type. DrawGraphs loads the template with GetImageBase, then DrawImage scales it
 * to the configured size and hands it to ApplyTranslations. ApplyTranslations stamps text labels
 * onto it, each rendered as its own bitmap by DrawText, and crops the result. All sizes and
 * positions are derived from DrawingConfiguration, which the constructor replaces before any
 * drawing happens.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using VALTEMEX.WPF.Core.DataModels;

namespace VALTEMEX.Drawings
{
  public class GwpDrawing : BaseDrawing
  {
    /// <summary>
    /// Swaps the base configuration for a GWP-specific one built from the same dimensions; every
    /// later size, font and colour lookup reads from it.
    /// </summary>
    public GwpDrawing(int height, int width)
      : base(height, width)
    {
      OverwriteConfiguration(new GwpDrawingConfiguration(height, width));
    }

    public GwpGraph DrawGraphs(GraphData data)
    {
      var graph = new GwpGraph();
      GwpData gwpData = data.GwpData;
      // Missing GWP data or an undefined type yields a graph whose base64 string was never set,
      // instead of an exception.
      if (gwpData == null || gwpData.GwpGraphType == GwpGraphTypes.Undefined) return graph;
      Bitmap image = GetImageBase(gwpData.GwpGraphType);
      image = DrawImage(image, gwpData, DrawingConfiguration.Height, DrawingConfiguration.Width);
      graph.GwpBase64StringGraph = ToBase64String(image);
      return graph;
    }

    /// <summary>
    /// Places each label at fixed fractions of the configured width and height, with some offsets
    /// chosen by graph type. Labels whose x is Width minus the label width end flush with the right
    /// edge.
    /// </summary>
    private Bitmap ApplyTranslations(Bitmap image, GwpData data)
    {
      // With Height 800 this is 800 * 0.77 * 0.5 = 308, so the vertical-axis label starts at y =
      // 30.8.
      float middleOfVertical = DrawingConfiguration.Height * 0.77f * 0.5f;

      using (Graphics graphics = Graphics.FromImage(image))
      {
        //Left
        string translatedText = data.VerticalAxisTranslation.TranslationValue;
        // Rotate270 turns the axis caption to read bottom-to-top along the left side.
        Bitmap text = DrawText(RotateFlipType.Rotate270FlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black);
        graphics.DrawImage(text, new PointF(DrawingConfiguration.Width * 0.08f, middleOfVertical * 0.1f));

        translatedText = data.CurveTranslation.TranslationValue;
        Bitmap text2 = DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black);
        graphics.DrawImage(text2, new PointF(DrawingConfiguration.Width * (data.GwpGraphType == GwpGraphTypes.ErrorForNewsCheckWeigher ? 0.38f : 0.3f), DrawingConfiguration.Height * (data.GwpGraphType == GwpGraphTypes.ErrorForNewsCheckWeigher ? 0.11f : 0.21f)));

        //Right
        translatedText = data.WeighingTolenraceToPrint;
        text2 = DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black);
        graphics.DrawImage(text2, new PointF(DrawingConfiguration.Width - text2.Width, (DrawingConfiguration.Height - text2.Height) * (data.GwpGraphType == GwpGraphTypes.ErrorForNewsCheckWeigher || data.GwpGraphType == GwpGraphTypes.UnderWeightCheckWeigher ? 0.44f : 0.35f)));

        //Center bottom

        translatedText = data.HorizontalAxisDescriptionToPrint;
        graphics.DrawImage(DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black), new PointF(DrawingConfiguration.Width * 0.5f, DrawingConfiguration.Height * 0.72f));

        translatedText = data.CapacityTranslation.TranslationValue;

        Bitmap capacityText = DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black);
        graphics.DrawImage(capacityText, new PointF(DrawingConfiguration.Width - capacityText.Width, DrawingConfiguration.Height * 0.72f));

        // The error-for-new-checkweigher graph has no safe-area caption and no minimum-weight
        // caption.
        if (data.GwpGraphType != GwpGraphTypes.ErrorForNewsCheckWeigher)
        {
          translatedText = data.SafeToWeightAreaTranslation.TranslationValue;
          Bitmap safeAreaText = DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.DarkGreen, 2f, 4f, FontStyle.Bold);
          graphics.DrawImage(safeAreaText, new PointF(DrawingConfiguration.Width * 0.45f, DrawingConfiguration.Height * 0.54f));

          // Under-weight graphs put the smallest net weight at 12% of the width and the minimum
          // weight at 30%. The over/under and reject graphs use the reverse order, with the second
          // value at 25%.
          translatedText = data.GwpGraphType == GwpGraphTypes.UnderWeightCheckWeigher ? data.SmallestNetWeightToPrint : data.MinimumWeightToPrint;
          Bitmap textSequence = DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black, 0.8f, 1.6f);
          graphics.DrawImage(textSequence, new PointF(DrawingConfiguration.Width * 0.12f, DrawingConfiguration.Height * 0.83f));
        }

        //Extra
        translatedText = data.ReadabilityToPrint;
        Bitmap readabilityText = DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black, 0.8f, 1.6f);
        graphics.DrawImage(readabilityText, new PointF(0, DrawingConfiguration.Height * 0.83f));

        if (data.GwpGraphType == GwpGraphTypes.OverAndUnderWeightCheckWeigher || data.GwpGraphType == GwpGraphTypes.UnderWeightCheckWeigher || data.GwpGraphType == GwpGraphTypes.RejectCheckWeigher)
        {
          translatedText = data.GwpGraphType == GwpGraphTypes.UnderWeightCheckWeigher ? data.MinimumWeightToPrint : data.SmallestNetWeightToPrint;
          Bitmap weightText = DrawText(RotateFlipType.RotateNoneFlipNone, translatedText, DrawingConfiguration.LegendFontHeight, DrawingConfiguration.Black, 0.8f, 1.6f);
          graphics.DrawImage(weightText, new PointF(DrawingConfiguration.Width * (data.GwpGraphType == GwpGraphTypes.UnderWeightCheckWeigher ? 0.3f : 0.25f), DrawingConfiguration.Height * 0.83f));
        }

        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graphics.SmoothingMode = SmoothingMode.HighQuality;
      }

      return CropImage(image, 95);
    }

    private Bitmap DrawImage(Bitmap image, GwpData data, int height, int width)
    {
      // Ratios scale the template to the configured size; a 400-pixel-high template with Height
      // 800 gives ratioHeight 2.0.
      float ratioHeight = (float)height / image.Height;
      float ratioWidth = (float)width / image.Width;
      image = ResizeBitmap(image, ratioHeight, ratioWidth);
      return ApplyTranslations(image, data);
    }

    /// <summary>
    /// Renders text on a large canvas sized from the configured height, then scales it down to a
    /// target size set by textSize and the width/height factors. Text that is empty after trimming
    /// leaves no rows, and Max then throws outside the try block.
    /// </summary>
    private Bitmap DrawText(RotateFlipType rotationType, string textToPrint, float textSize, Color textColor, float widthFactor = 1, float heightFactor = 2, FontStyle fontStyle = FontStyle.Regular)
    {
      textToPrint = textToPrint.Trim();
      string[] rowsOfText = textToPrint.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.RemoveEmptyEntries);
      float maxColumns = rowsOfText.Max(x => x.Length);
      // Short rows get extra width and long rows slightly less; 6 characters become 7.5 columns
      // and 20 become 19.
      if (maxColumns <= 7) maxColumns *= 1.25f;
      else if (maxColumns > 10) maxColumns *= 0.95f;
      float rows = rowsOfText.Length * 1.2f;
      // For textSize 10, 7.5 columns, one row (1.2) and default factors, the target is 75 by 24
      // pixels.
      var size = new Size((int)(textSize * maxColumns * widthFactor), (int)(textSize * rows * heightFactor));

      // Height 800 with 7.5 columns and 1.2 rows gives a 375 by 120 canvas, matching the font size
      // of Height / 16 * 1.2 = 60.
      float largeNumberW = DrawingConfiguration.Height * maxColumns / 16;
      float largeNumberH = DrawingConfiguration.Height * rows / 8;
      try
      {
        // Clamps before the cast so a huge float cannot overflow the int conversion.
        int w = largeNumberW > int.MaxValue ? int.MaxValue : (int)largeNumberW;
        int h = largeNumberH > int.MaxValue ? int.MaxValue : (int)largeNumberH;
        using (var image = new Bitmap(w, h, PixelFormat.Format1bppIndexed))
        {
          image.MakeTransparent();

          using (Graphics graphics = Graphics.FromImage(image))
          {
            graphics.DrawString(textToPrint, new Font(DrawingConfiguration.FontName, DrawingConfiguration.Height / 16f * 1.2f, fontStyle), new SolidBrush(textColor),
                                new RectangleF(0, 0, largeNumberW, largeNumberH));

            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
          }

          // The ratios map the large canvas onto the target size, for example 24 / 120 = 0.2
          // vertically.
          using (Bitmap resizedImage = ResizeBitmap(image, size.Height / largeNumberH, size.Width / largeNumberW))
          {
            resizedImage.RotateFlip(rotationType);
            // Copies the rotated bitmap so the result outlives the disposed intermediate.
            return new Bitmap(resizedImage);
          }
        }
      }
      catch (Exception ex)
      {
        // Wraps any drawing failure and reports the canvas dimensions that were attempted.
        throw new ApplicationException(string.Format("Application failed to generate text as a drawing with following parameters: Width:{0}, Heignt:{1}", largeNumberW, largeNumberH), ex);
      }
    }

    private Bitmap GetImageBase(GwpGraphTypes graphType)
    {
      System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
      Bitmap gwpGraph;
      // The resource name joins this type's namespace, the GWPDrawings folder and the graph type's
      // description, so each type needs a matching embedded PNG.
      using (Stream stream = assembly.GetManifestResourceStream(GetType().Namespace + ".GWPDrawings." + graphType.GetDescription() + ".png"))
      {
        gwpGraph = new Bitmap(stream);
      }
      return gwpGraph;
    }

  }
}
