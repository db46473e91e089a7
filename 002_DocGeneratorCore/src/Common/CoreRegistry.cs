using DocGenerator.Core.Service;
using DocGenerator.Core.Service.Clients;
using VALTEMEX.Core;

namespace DocGenerator.Core.Common
{
    public class CoreRegistry : IRegistry
    {
        /// <summary>
        /// Maps each service interface to its implementation in this assembly. All four pass false
        /// alike.
        /// </summary>
        public void Register(IContainer container)
        {
            container.Register<IDsmUtilitiesWrapper, DsmUtilitiesWrapper>(false);
            container.Register<ILanguageInstance, LanguageInstance>(false);
            container.Register<ILoggerConfiguration, DocGeneratorLoggerConfiguration>(false);
            container.Register<ILogger, DocGeneratorLogger>(false);
        }
    }
}
