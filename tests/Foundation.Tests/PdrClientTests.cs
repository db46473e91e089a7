/*
 * Runs the PDR client against a small HTTP server on the loopback address. The client factory and
 * the package download helper are resolved from a Windsor container filled by the client
 * assembly's installers. The server answers two paths: a certificate's package list, and that
 * package's content sent with a Content-MD5 header chosen by each test. One test sends the real
 * MD5 and checks the package is unpacked under a name folder and a version folder. The other sends
 * a wrong MD5 and checks the download is refused with nothing unpacked.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.Windsor;
using PRIRONOR.PDR.Client;
using PRIRONOR.PDR.Client.Exceptions;
using Xunit;

namespace Foundation.Tests
{
    public class PdrClientTests
    {
        // A 7z package holding Reports/Cert.mrt ("printout definition") and header.xml ("<header/>").
        private static readonly byte[] Package = Convert.FromBase64String(
            "N3q8ryccAAQ+OIPLoAAAAAAAAAAiAAAAAAAAANpTbKkBABtwcmludG91dCBkZWZpbml0aW9uPGhlYWRlci8+AAAAgTMHrg/QDrA8nz9HQQuzhjUvF/0mFychm2VPFIHRp9KHh7Sid0fnF/L+0SFi8j3mDmeJ5rGBCEAsRVMWlzIkwaikzh/JpA/MFRy4vzOy8TpPwkEgVTE2ilz7Ws9gbuwl/CUTaBAm64jPGQQSxQ162mztwhB9HIOBPiC4AAAAFwYgAQmAgAAHCwEAASMDAQEFXQAQAAAMgKoKAdopsCsAAA==");

        /// <summary>A PDR on 127.0.0.1: the certificate's latest package, and that package's content with the given MD5.</summary>
        private static (Uri address, Action stop) StartPdr(string contentMd5)
        {
            // Port 0 makes the system pick a free port. The probe is then stopped so that the
            // HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The server loop runs on a pool thread and serves one request at a time until the
            // listener is closed.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // When stop closes the listener, the blocked GetContext call throws and the
                    // loop returns.
                    try { context = listener.GetContext(); } catch { return; }
                    var path = context.Request.Url.AbsolutePath;
                    byte[] body;
                    // The certificate list names one package and one version, and the content path
                    // below is built from those two values.
                    if (path == "/certificates/Cert.json")
                        body = System.Text.Encoding.UTF8.GetBytes("[{\"packageName\":\"certpkg\",\"packageVersion\":\"be682\"}]");
                    else if (path == "/packages/certpkg/be682/content")
                    {
                        body = Package;
                        // The Content-MD5 value is whatever the test passed in, so each test
                        // decides whether the client's check passes or fails.
                        context.Response.AddHeader("Content-MD5", contentMd5);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                        body = new byte[0];
                    }
                    // The length is set before the body is written. Unknown paths get a 404 with
                    // an empty body.
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            // The returned stop action closes the listener, which also ends the background loop.
            return (new Uri($"http://127.0.0.1:{port}"), () => listener.Close());
        }

        /// <summary>
        /// Gives the digest as lowercase hex without dashes, the form this test sends in the
        /// Content-MD5 header.
        /// </summary>
        private static string Md5(byte[] data)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
        }

        // Installed as 015's StiPrintoutDefDownloadProcessInstaller does.
        private static IWindsorContainer Container()
        {
            var container = new WindsorContainer();
            // The typed factory facility is added before installing, so that IPdrClientFactory can
            // be resolved as a factory interface.
            container.AddFacility<TypedFactoryFacility>();
            // Runs every installer in the assembly that holds IPdrClient.
            container.Install(Castle.Windsor.Installer.FromAssembly.Containing<IPdrClient>());
            return container;
        }

        [Fact]
        public void The_client_gets_the_latest_package_of_a_certificate_and_unpacks_it_after_checking_its_MD5()
        {
            var (address, stop) = StartPdr(Md5(Package));
            try
            {
                var container = Container();
                var client = container.Resolve<IPdrClientFactory>().CreateClient(address);
                // Asks the server for the certificate's package list and takes the package
                // identity from it.
                var packageId = client.Certificates.TryGetCertificateLatestPackage("Cert");
                var folder = container.Resolve<IPackageDownloadHelper>().DownloadAndDecompress(TestFiles.NewFolder(), packageId);

                Assert.Equal("certpkg", packageId.PackageName);
                // The package is unpacked under the root into a name folder and a version folder
                // prefixed with v. Only the end of the path is compared, so the root folder
                // doesn't matter.
                Assert.Equal(Path.Combine("certpkg", "vbe682"), folder.Substring(folder.Length - "certpkg/vbe682".Length));
                Assert.Equal("printout definition", File.ReadAllText(Path.Combine(folder, "Reports", "Cert.mrt")));
                // Ordinal ordering puts Reports before header.xml because uppercase letters sort
                // before lowercase ones. No other entries may be in the folder.
                Assert.Equal(new[] { "Reports", "header.xml" }, Array.ConvertAll(Directory.GetFileSystemEntries(folder), Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            }
            finally { stop(); }
        }

        [Fact]
        public void A_package_whose_MD5_does_not_match_is_refused()
        {
            // The header carries the MD5 of a different byte array, so it cannot match the package
            // that is downloaded.
            var (address, stop) = StartPdr(Md5(new byte[] { 1 }));
            try
            {
                var container = Container();
                var packageId = container.Resolve<IPdrClientFactory>().CreateClient(address).Certificates.TryGetCertificateLatestPackage("Cert");
                var root = TestFiles.NewFolder();

                Assert.Throws<FileCorruptedException>(() => container.Resolve<IPackageDownloadHelper>().DownloadAndDecompress(root, packageId));
                // No unpacked file may be left where a successful download would have put it.
                Assert.False(File.Exists(Path.Combine(root, "certpkg", "vbe682", "header.xml")));
            }
            finally { stop(); }
        }
    }
}
