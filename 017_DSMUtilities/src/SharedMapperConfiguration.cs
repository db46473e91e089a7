using System;
using System.Collections.Generic;
using AutoMapper;

namespace DSMUtilities
{
    /// <summary>
    /// AutoMapper's static Mapper can be initialized once per process, while DSM configures the profiles of
    /// several assemblies one after another (App: EVNOVIK, then DSMSync; the hosted ARM service: its own).
    /// Every configuration given here is kept, and the static Mapper is built again over all of them.
    /// </summary>
    public static class SharedMapperConfiguration
    {
        private static readonly List<Action<IMapperConfigurationExpression>> Configurations = new List<Action<IMapperConfigurationExpression>>();

        public static void Initialize(Action<IMapperConfigurationExpression> configuration)
        {
            lock (Configurations)
            {
                Configurations.Add(configuration);
                Mapper.Reset();
                Mapper.Initialize(cfg => Configurations.ForEach(add => add(cfg)));
            }
        }
    }
}
