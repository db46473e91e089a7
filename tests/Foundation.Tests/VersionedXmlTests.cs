/*
 * Checks that a main model, Probe, travels to and from XML through a versioned XML model, ProbeV1.
 * A mapper converts between the two, and an XSD from the test assembly's resources describes the
 * XML. The container gets the schema, the mapper and a Probe serializer that maps ProbeV1 to the
 * namespace, and then the library's installers. One test writes a model, validates the XML and
 * reads it back; the other reads a document that breaks the schema and expects a schema error.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using PRIRONOR.VersionedXml;
using PRIRONOR.VersionedXml.Windsor;
using Xunit;

namespace Foundation.Tests
{
    public class VersionedXmlTests
    {
        /// <summary>
        /// The same namespace ties together the XSD registration, the XmlType and XmlRoot of
        /// ProbeV1, and the serializer mapping, so all three must match.
        /// </summary>
        private const string Ns = "http://tests.example/Probe/V1";

        public class Probe
        {
            public decimal Speed { get; set; }
            public string[] Lanes { get; set; }
        }

        [XmlType(AnonymousType = true, Namespace = Ns)]
        [XmlRoot("Probe", Namespace = Ns, IsNullable = false)]
        public class ProbeV1
        {
            /// <summary>
            /// XmlElement on an array writes each lane as a repeated Lane element with no wrapping
            /// element.
            /// </summary>
            [XmlElement("Lane")] public string[] Lane { get; set; }
            /// <summary>
            /// Speed is written as an attribute of the root element.
            /// </summary>
            [XmlAttribute] public decimal Speed { get; set; }
        }

        public class ProbeV1Mapper : IModelMapper<Probe, ProbeV1>
        {
            public Probe MapFromXmlModel(ProbeV1 xmlModel) => new Probe { Speed = xmlModel.Speed, Lanes = xmlModel.Lane };
            public ProbeV1 MapToXmlModel(Probe mainModel) => new ProbeV1 { Speed = mainModel.Speed, Lane = mainModel.Lanes };
        }

        // Registered as 008's AdditionalServiceInstaller does, and installed as 014's IocContainer does.
        private static IWindsorContainer Container()
        {
            var container = new WindsorContainer();
            container.Register(
                Xsd.ForNamespace(Ns).InResources(InAssembly.This(), "Foundation.Tests.Probe.xsd"),
                Component.For<IModelMapper<Probe, ProbeV1>>().ImplementedBy<ProbeV1Mapper>());
            // ProbeV1 becomes the XML model for Ns, and the mapper registered above converts
            // between it and Probe.
            container.RegisterXmlSerializerFor<Probe>(cfg => cfg.MapTypeToNamespace<ProbeV1>(Ns, true));
            container.Install(Castle.Windsor.Installer.FromAssembly.Containing<IXmlSchemaProvider>());
            return container;
        }

        [Fact]
        public void A_model_is_written_valid_against_its_schema_and_read_back()
        {
            var container = Container();

            string xml = container.Resolve<IXmlModelSerializer<Probe>>().WriteToXml(new Probe { Speed = 1.5m, Lanes = new[] { "L1", "L2" } });

            // The validation callback rethrows, so any schema error fails the test.
            XDocument.Parse(xml).Validate(container.Resolve<IXmlSchemaProvider>().GetSchema(Ns), (s, e) => throw e.Exception);
            var read = container.Resolve<IXmlModelDeserializer<Probe>>().ReadFromXml(xml);
            Assert.Equal(1.5m, read.Speed);
            Assert.Equal(new[] { "L1", "L2" }, read.Lanes);
        }

        [Fact]
        public void A_document_that_breaks_the_schema_is_refused()
        {
            var deserializer = Container().Resolve<IXmlModelDeserializer<Probe>>();

            // Speed is required by the schema.
            var error = Assert.ThrowsAny<Exception>(() => deserializer.ReadFromXml($"<Probe xmlns=\"{Ns}\"><Lane>L1</Lane></Probe>"));
            // The schema exception may come directly or wrapped, so either the error or its inner
            // exception must be an XmlSchemaException.
            Assert.IsAssignableFrom<XmlSchemaException>(error as XmlSchemaException ?? error.InnerException);
        }
    }
}
