using VALTEMEX.Drawings.Contracts.Input;
using VALTEMEX.Drawings.Contracts.Output;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Drawings.Dimensioning
{
    /// <summary>
    ///     Este modulo crea las imagenes del grafico de dimensioning
    /// </summary>
    public class DimensioningDrawingDispatcher
    {
        /// <summary>
        ///     Genera los graficos de dimensioning a partir de los datos contenidos en el objeto <see cref="GraphData" />
        /// </summary>
        /// <param name="data">
        ///     Objeto con los parametros de configuracion del grafico a dibujar y los graficos que se deben
        ///     generar
        /// </param>
        /// <returns>Una secuencia de objetos que contiene la coleccion de graficos generados</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     Se lanza cuando se pretende generar una grafica que no esta implementada o de
        ///     la cual no se ha previsto la funcionalidad para generar.
        /// </exception>
        public static IEnumerable<DimensioningGraph> DrawGraphs(GraphData data)
        {
            // A missing settings object, a null list or an empty list all yield an empty sequence
            // instead of throwing, so callers can always enumerate the result.
            if (data.DimensioningGraphData?.GraphsToGenerate == null ||
                !data.DimensioningGraphData.GraphsToGenerate.Any())
                return Enumerable.Empty<DimensioningGraph>();
            return GenerateGraphs(data.DimensioningGraphData);
        }

        /// <summary>
        /// Iterator method: nothing is drawn until the caller enumerates, and each graph is built
        /// only when its turn comes, so an unknown test type throws partway through enumeration.
        /// </summary>
        private static IEnumerable<DimensioningGraph> GenerateGraphs(DimensioningGraphData settings)
        {
            foreach (DimensioningTestType test in settings.GraphsToGenerate)
            {
                DimensioningDrawingBase drawingGenerator;

                // One generator per requested test, in request order; duplicate entries produce
                // duplicate graphs.
                switch (test)
                {
                    case DimensioningTestType.Accuracy:
                        drawingGenerator = new AccuracyDrawing(settings);
                        break;
                    case DimensioningTestType.Performance:
                        drawingGenerator = new PerformanceDrawing(settings);
                        break;
                    case DimensioningTestType.ClippingZone:
                        drawingGenerator = new ClippingZoneDrawing(settings);
                        break;
                    default:
                        // Any test type without a drawing class stops the whole enumeration here.
                        throw new ArgumentOutOfRangeException();
                }

                yield return drawingGenerator?.GenerateGraph();
            }
        }
    }
}
