/*
 * The constructor installs the WPF types and creates a temporary folder for each test, and Dispose
 * deletes it. The first test writes a template and a resumed file, points the program's clients at
 * LocalServices, loads the document, edits a value, saves it and reopens the saved XML.
 * LocalServices answers SOAP calls on a free loopback port, returns the temporary folder as the
 * app-data path and records the last other operation. The second test needs no services and only
 * checks which view model each control type gets.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using DocGenerator.Core.Service.Processess;
using DocGenerator.Core.ViewModels;
using DocGenerator.Core.ViewModels.DocGeneratorControls;
using DocGenerator.Core.ViewModels.DocGeneratorDocLevels;
using DocGenerator.Core.ViewModels.Factory.Dev.Base;
using Tests.Shared;
using Xunit;

namespace DocGenerator.Tests
{
    /// <summary>
    /// The DocGenerator model job through the program's view models (the WPF types they hold come
    /// from WpfTypesForMono): the template is read into the document, a calculated control evaluates
    /// its NCalc formula when another control's value changes, and MainViewModel's save writes the
    /// resumable XML and queues it through the ARM service, here a listener on 127.0.0.1.
    /// </summary>
    public class DocumentModelTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets a folder of its own.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "docgen-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Weight and factor name c as their dependent, so a change to either recomputes result
        /// through a*b+1.
        /// </summary>
        private const string Template =
@"<report>
  <TemplateName>Cal</TemplateName>
  <ReportName>Calibration</ReportName>
  <page name='p1' label='Page 1'>
    <section name='s1' label='Section 1'>
      <subsection name='ss1' label='Sub 1'>
        <numeric name='weight' label='Weight' variable='a' variableDependent='c' />
        <numeric name='factor' label='Factor' variable='b' variableDependent='c' />
        <numeric name='result' label='Result' variable='c' action='a*b+1' autoCalculate='true' />
      </subsection>
    </section>
  </page>
</report>";

        // A resumed document: the values entered so far.
        private const string Resumed =
@"<report>
  <TemplateName>Cal</TemplateName>
  <lastPageIndex>0</lastPageIndex>
  <control><name>weight</name><value>2.5</value></control>
  <control><name>factor</name><value>4</value></control>
</report>";

        public DocumentModelTests()
        {
            WpfTypesForMono.Install();
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The recursive delete also removes the saved report tree the save writes under this
            // folder.
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void TemplateIsReadCalculatedControlEvaluatesAndSaveWritesTheXmlBack()
        {
            var templatePath = Path.Combine(_dir, "cal.xml");
            var resumedPath = Path.Combine(_dir, "resumed.xml");
            File.WriteAllText(templatePath, Template);
            File.WriteAllText(resumedPath, Resumed);

            using (var services = new LocalServices(_dir))
            {
                services.Register();
                // SP1 comes back below as the queued request's serviceProviderNumber.
                var main = new MainViewModel { DefaultServiceProvider = "SP1", Counter = 7 };
                main.CurrentDoc = new DocGeneratorDocumentViewModel(null, main, true);
                // The template supplies the controls, and the resumed file fills weight with 2.5
                // and factor with 4.
                main.CurrentDoc.InitDocGenerator(templatePath, resumedPath, false);
                // The template has one page, so Single succeeds.
                main.CurrentPage = main.CurrentDoc.DocPages.Single();

                var weight = (DocGeneratorNumericViewModel)main.CurrentDoc.FindControl("weight");
                var result = (DocGeneratorNumericViewModel)main.CurrentDoc.FindControl("result");
                Assert.Equal(4m, ((DocGeneratorNumericViewModel)main.CurrentDoc.FindControl("factor")).Value);
                weight.Value = 3m;
                // Worked example: 3 * 4 + 1 = 13.
                Assert.Equal(13m, result.Value);

                // The save ends in a call to the ARM operation, which LocalServices records as
                // LastArmRequest.
                main.SaveDocToDB();

                var queued = services.LastArmRequest;
                Assert.Equal("SaveServiceDocumentQueueWithAlternateId", queued.Name.LocalName);
                var savedPath = queued.Elements().Single(e => e.Name.LocalName == "fullName").Value;
                // The path sits under the temporary folder because GetLocalUserAppDataPath is
                // answered with _dir.
                Assert.StartsWith(Path.Combine(_dir, "DSM/ServiceReports", "DocGenerator", "Cal"), savedPath);
                Assert.Equal("SP1", queued.Elements().Single(e => e.Name.LocalName == "serviceProviderNumber").Value);

                // Using the saved file as the resume source shows that both the edited weight and
                // the computed result went into the XML.
                var reopened = new DocGeneratorDocumentViewModel(null, main, true);
                reopened.InitDocGenerator(templatePath, savedPath, false);
                Assert.Equal(13m, ((DocGeneratorNumericViewModel)reopened.FindControl("result")).Value);
                Assert.Equal(3m, ((DocGeneratorNumericViewModel)reopened.FindControl("weight")).Value);
            }
        }

        [Fact]
        public void TemplateLabelServiceEventButtonHyperlinkAndVideoGetTheirOwnViewModels()
        {
            var templatePath = Path.Combine(_dir, "links.xml");
            // Inserts the four extra controls before the weight numeric by replacing its opening
            // text.
            File.WriteAllText(templatePath, Template.Replace("<numeric name='weight'", @"<label name='title' label='Title' bold='true' />
        <button name='event' label='Event' buttontype='device1' serviceEventIndex='2' affectsOn='weight' />
        <hyperlink name='manual' label='Manual' serviceLibraryFile='manual.pdf' />
        <video name='howto' label='How to' serviceLibraryFile='howto.mp4' />
        <numeric name='weight'"));

            var doc = new DocGeneratorDocumentViewModel(true);
            // A null resume path loads the template alone.
            doc.InitDocGenerator(templatePath, null, false);

            // Assert.IsType fails unless the exact type matches, and it returns the cast control.
            Assert.True(Assert.IsType<DocGeneratorLabelViewModel>(doc.FindControl("title")).Bold);
            var button = Assert.IsType<DocGeneratorServiceEventButtonViewModel>(doc.FindControl("event"));
            Assert.Equal("device1", button.ButtonTypeString);
            Assert.Equal(2, button.ServiceEventIndex);
            Assert.Equal("weight", button.AffectsOnName);
            Assert.Equal("manual.pdf", Assert.IsType<DocGeneratorLinkViewModel>(doc.FindControl("manual")).ServiceLibraryFile);
            Assert.Equal("howto.mp4", Assert.IsType<DocGeneratorVideoControlViewModel>(doc.FindControl("howto")).ServiceLibraryFile);
        }

        /// <summary>
        /// The ARM and Utilities services DSM hosts for the DocGenerator, answered on 127.0.0.1,
        /// and the configuration that points the program's clients at them.
        /// </summary>
        private sealed class LocalServices : IApplicationConfigurationProcess, IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            private readonly string _appDataPath;

            public LocalServices(string appDataPath)
            {
                _appDataPath = appDataPath;
                // Binding port 0 lets the system pick a free port, which the HttpListener then
                // takes over after the probe stops.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                ArmServiceUri = $"http://127.0.0.1:{port}/Arm";
                UtilitiesServiceUri = $"http://127.0.0.1:{port}/Utilities";
                // A single root prefix serves both the /Arm and /Utilities paths.
                _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                _listener.Start();
                Task.Run(Serve);
            }

            public string ArmServiceUri { get; }

            public string UtilitiesServiceUri { get; }

            /// <summary>
            /// Written on the listener thread; the test reads it once the save has returned.
            /// </summary>
            public XElement LastArmRequest { get; private set; }

            /// <summary>
            /// Set after the DocGenerator's own registries (Proxy.Current), which it replaces.
            /// </summary>
            public void Register()
            {
                // Read only for its side effect, so the program's own registrations happen before
                // the one below.
                var unused = DocGenerator.Core.Proxy.Current;
                // Registered as a singleton factory returning this object, so the clients take
                // both service URIs from here.
                VALTEMEX.Core.Container.Current.Register<IApplicationConfigurationProcess>(() => this, true);
            }

            private void Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        // Blocks until a request arrives; once Dispose stops the listener, it
                        // throws and the loop ends.
                        context = _listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    // The envelope's last child is the Body, and its only child is the operation;
                    // Single throws if the Body holds anything else.
                    var operation = XDocument.Load(context.Request.InputStream).Root.Elements().Last().Elements().Single();
                    string body;
                    if (operation.Name.LocalName == "GetLocalUserAppDataPath")
                    {
                        body = $"<GetLocalUserAppDataPathResponse xmlns='http://tempuri.org/'><GetLocalUserAppDataPathResult>{_appDataPath}</GetLocalUserAppDataPathResult></GetLocalUserAppDataPathResponse>";
                    }
                    else
                    {
                        // Every other operation counts as an ARM call and gets an empty response
                        // element named after it.
                        LastArmRequest = operation;
                        body = $"<{operation.Name.LocalName}Response xmlns='http://tempuri.org/' />";
                    }

                    // The reply is wrapped in a SOAP 1.1 envelope so the program's clients can
                    // read it.
                    var bytes = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body>" + body + "</s:Body></s:Envelope>");
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                // Stopping makes the pending GetContext in Serve throw, which ends that loop.
                _listener.Stop();
                _listener.Close();
            }
        }
    }
}
