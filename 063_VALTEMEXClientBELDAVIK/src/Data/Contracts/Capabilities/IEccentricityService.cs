/*
 * Eccentricity records are keyed by a model weighing configuration identifier; save returns the
 * entity and delete takes it.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IEccentricityService
    {
        IEccentricity GetEccentricityByConfiguration(Identifier<IModelWeighingConfiguration> configurationId);

        IEccentricity SaveEccentricity(IEccentricity eccentricity);

        void DeleteEccentricity(IEccentricity eccentricity);
    }
}
