using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Contract for the temperature tolerance of a model weighing configuration; unlike
    /// temperatures, a configuration yields a single tolerance.
    /// </summary>
    public interface ITemperatureToleranceProcess
    {
        /// <summary>
        /// Inicializa las unidades de temperaturaTolerance
        /// </summary>
        /// <returns>Regresa la una temperaturaTolerance inicializada de forma local</returns>
        ITemperatureTolerance InitializeTemperatureTolerance();

        /// <summary>
        /// Obtiene una temperaturaTolerance a partir de su configuración
        /// </summary>
        /// <param name="configurationId">Obtiene la temperaturaTolerance a partir de su configuration id</param>
        /// <returns>temperatura</returns>
        ITemperatureTolerance GetTemperatureToleranceByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Actualiza o agrega un objeto de TemperaturaTolerance en la base de datos
        /// </summary>
        /// <param name="sensitivity">Objeto de TemperaturaTolerance</param>
        /// <param name="loadAll">Indica si recupera todos los campos del objeto sensitivity(Solo el id) al hacer 
        /// insert o update. </param>
        /// <returns>Objeto de TemperaturaTolerance</returns>
        ITemperatureTolerance SaveTemperatureTolerance(ITemperatureTolerance sensitivity,
            bool loadAll = true);

        /// <summary>
        /// Elimina el objeto de TemperaturaTolerance en la base de datos
        /// </summary>
        /// <param name="temperatureTolerance">Objeto de TemperaturaTolerance</param>
        void DeleteTemperatureTolerance(ITemperatureTolerance temperatureTolerance);
    }
}
