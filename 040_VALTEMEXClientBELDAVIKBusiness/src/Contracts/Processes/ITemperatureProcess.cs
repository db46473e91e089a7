using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Contract for the temperature settings of a model weighing configuration; one configuration
    /// can hold several temperatures, so lookups return a list.
    /// </summary>
    public interface ITemperatureProcess
    {
        /// <summary>
        /// Inicializa las unidades de temperatura
        /// </summary>
        /// <returns>Regresa la una temperatura inicializada de forma local</returns>
        ITemperature InitializeTemperature();

        /// <summary>
        /// Obtiene las temperaturas a partir de su configuración
        /// </summary>
        /// <param name="configurationId">Obtiene la temperatura a partir de su configuration id</param>
        /// <returns>Lista de temperaturas</returns>
        IList<ITemperature> GetTemperatureByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        /// <summary>
        /// Actualiza o agrega un objeto de Temperatura en la base de datos
        /// </summary>
        /// <param name="sensitivity">Objeto de Temperatura</param>
        /// <param name="loadAll">Indica si recupera todos los campos del objeto sensitivity(Solo el id) al hacer 
        /// insert o update. </param>
        /// <returns>Objeto de Temperatura</returns>
        ITemperature SaveTemperature(ITemperature sensitivity,
            bool loadAll = true);

        /// <summary>
        /// Elimina el objeto de Temperatura en la base de datos
        /// </summary>
        /// <param name="temperature">Objeto de Temperatura</param>
        void DeleteTemperature(ITemperature temperature);
    }
}
