using System.Linq;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using VALTEMEX.Client.BELDAVIK.Data.Mappings;
using VALTEMEX.Data.Core.Interfaces.NHibernateImplementation;
using Xunit;

namespace ClientData.Tests
{
    public class FluentMappingTests
    {
        [Fact]
        public void The_mapping_assembly_builds_the_NHibernate_configuration_without_a_connection()
        {
            // Built the way NHibernateInternalSessionManager builds it: the exported types of the
            // mapping namespace, the hbm mappings of the assembly and the conventions of
            // VALTEMEX.Data.Core. The connection string is never opened.
            var assembly = typeof(DeviceMap).Assembly;
            var types = assembly.GetExportedTypes().Where(x => x.Namespace == typeof(DeviceMap).Namespace).ToList();

            var configuration = Fluently.Configure()
                .Database(MsSqlConfiguration.MsSql2008.ConnectionString("Server=127.0.0.1;Database=DSM;Integrated Security=true"))
                .Mappings(m =>
                {
                    types.ForEach(t => m.FluentMappings.Add(t));
                    m.HbmMappings.AddFromAssembly(assembly);
                    m.FluentMappings.Conventions.AddFromAssemblyOf<DecimalConvention>();
                })
                .BuildConfiguration();

            Assert.NotNull(configuration.GetClassMapping(typeof(VALTEMEX.Client.BELDAVIK.Data.Entities.Device)));
            Assert.True(configuration.ClassMappings.Count > 100);
            // The associations that name entity interfaces resolve to their entity classes.
            configuration.BuildMappings();
        }
    }
}
