/*
 * Runs an HttpListener on a free loopback port and serves a minimal Atom OData service over an
 * in-memory Products dictionary that tests seed and inspect directly. The constructor picks the
 * port, starts listening and launches Serve on a background task, which hands each request to
 * Answer until the listener stops. Answer logs the request, enforces the token handshake on
 * non-GET methods, then serves the service document, $metadata, the feed, single entries, creates,
 * updates and deletes. Entry and Property build the Atom markup, ReadProperties parses posted
 * entries, and Write sends every response and closes its stream.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Sap.Tests
{
    /// <summary>
    /// A small OData V2 service (Atom) on 127.0.0.1 for the tests: Products with inline Parts, answering each request
    /// from what it carries (entries read from the posted body, keys from the path) and asking for an X-CSRF token
    /// on changing requests, as an SAP gateway does.
    /// </summary>
    internal sealed class TestODataService : IDisposable
    {
        /// <summary>
        /// The only token accepted on changing requests; it is handed out to any request sending
        /// X-CSRF-Token: Fetch.
        /// </summary>
        private const string Token = "csrf-token-1";
        /// <summary>
        /// Atom, OData data (d) and metadata (m) namespaces used to build entries and read posted
        /// properties; Document declares the d and m prefixes on each root.
        /// </summary>
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace D = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        private static readonly XNamespace M = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";

        private readonly HttpListener listener = new HttpListener();

        public TestODataService()
        {
            // A TcpListener bound to port 0 gets a free port from the OS; it is read and released
            // at once so HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // HttpListener prefixes must end with a slash, and Answer strips exactly /svc/ from
            // each request path.
            this.BaseUri = "http://127.0.0.1:" + port + "/svc/";
            this.listener.Prefixes.Add(this.BaseUri);
            this.listener.Start();
            // Not awaited: Serve runs on the thread pool for the life of the listener.
            Task.Run(() => this.Serve());
        }

        public string BaseUri { get; private set; }

        /// <summary>Products by ID: Name, Price, Internal (as sent), Parts (PartID, Title).</summary>
        public readonly Dictionary<int, Dictionary<string, object>> Products = new Dictionary<int, Dictionary<string, object>>();

        /// <summary>
        /// Each request as "METHOD path", appended under a lock on the list itself; a reader should
        /// take the same lock.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        private async Task Serve()
        {
            // Requests are handled one at a time: Answer finishes before the next context is
            // awaited.
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // GetContextAsync throws once the listener is stopped or closed, which ends
                    // the loop.
                    return;
                }

                try
                {
                    this.Answer(context);
                }
                catch (Exception ex)
                {
                    // Any exception from Answer becomes a 500 whose body is the exception text.
                    Write(context.Response, 500, "text/plain", ex.ToString());
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            // The path after /svc/ is unescaped, so /svc/Products(7) gives Products(7) and /svc/
            // gives the empty string.
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath.Substring("/svc/".Length));
            lock (this.Requests)
            {
                this.Requests.Add(request.HttpMethod + " " + path);
            }

            string csrf = request.Headers["X-CSRF-Token"];
            // Fetch is matched case-insensitively and answered with the token on any method, GET
            // included.
            if (string.Equals(csrf, "Fetch", StringComparison.OrdinalIgnoreCase))
            {
                response.AddHeader("X-CSRF-Token", Token);
            }

            // A non-GET without the exact token gets 403 with X-CSRF-Token: Required; GET passes
            // with or without a token.
            if (request.HttpMethod != "GET" && csrf != Token)
            {
                response.AddHeader("X-CSRF-Token", "Required");
                Write(response, 403, "text/plain", "CSRF token validation failed");
                return;
            }

            // The empty path answers with the service document listing the single Products
            // collection.
            if (path == "")
            {
                Write(response, 200, "application/atomsvc+xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><service xmlns=\"http://www.w3.org/2007/app\" xmlns:atom=\"http://www.w3.org/2005/Atom\"><workspace><atom:title>Data</atom:title><collection href=\"Products\"><atom:title>Products</atom:title></collection></workspace></service>");
                return;
            }

            if (path == "$metadata")
            {
                Write(response, 200, "application/xml", Metadata);
                return;
            }

            // Only Products or Products(n) with a decimal key match; group 2 holds the key, so
            // Products(12) gives 12 and Products gives none.
            var match = Regex.Match(path, @"^Products(\((\d+)\))?$");
            if (!match.Success)
            {
                Write(response, 404, "text/plain", "not found");
                return;
            }

            int? key = match.Groups[2].Success ? int.Parse(match.Groups[2].Value) : null;
            switch (request.HttpMethod)
            {
                case "GET":
                    if (key == null)
                    {
                        // The feed lists entries in ascending key order, each built by Entry;
                        // xml:base lets the relative edit links resolve against BaseUri.
                        var feed = new XElement(Atom + "feed", new XAttribute(XNamespace.Xml + "base", this.BaseUri),
                            new XElement(Atom + "id", this.BaseUri + "Products"),
                            this.Products.Keys.OrderBy(k => k).Select(this.Entry));
                        Write(response, 200, "application/atom+xml;type=feed", Document(feed));
                    }
                    else if (this.Products.ContainsKey(key.Value))
                    {
                        Write(response, 200, "application/atom+xml;type=entry", Document(this.Entry(key.Value)));
                    }
                    else
                    {
                        Write(response, 404, "text/plain", "not found");
                    }

                    return;

                case "POST":
                    {
                        // The key comes from the posted ID, not the URL; a stored product with
                        // that ID is replaced.
                        var values = ReadProperties(request);
                        int id = (int)values["ID"];
                        // Posted entries carry no parts, so the product starts with an empty Parts
                        // list, which Entry needs to find.
                        values["Parts"] = new List<KeyValuePair<int, string>>();
                        this.Products[id] = values;
                        // Answers 201 with a Location for the new entry and the entry itself as
                        // the body.
                        response.AddHeader("Location", this.BaseUri + "Products(" + id + ")");
                        Write(response, 201, "application/atom+xml;type=entry", Document(this.Entry(id)));
                        return;
                    }

                case "PATCH":
                case "MERGE":
                case "PUT":
                    // PUT is handled like MERGE and PATCH: posted properties overwrite stored
                    // ones, others keep their values, and ID is skipped so the stored key stays
                    // unchanged.
                    foreach (var pair in ReadProperties(request).Where(p => p.Key != "ID"))
                    {
                        this.Products[key.Value][pair.Key] = pair.Value;
                    }

                    Write(response, 204, null, null);
                    return;

                case "DELETE":
                    // Removing a key that is not stored answers 204 all the same.
                    this.Products.Remove(key.Value);
                    Write(response, 204, null, null);
                    return;
            }

            // Reached only for methods not handled above, such as HEAD or OPTIONS.
            Write(response, 405, "text/plain", "method not allowed");
        }

        /// <summary>
        /// Builds the Atom entry for a stored product: id, category TEST_SRV.Product, an edit link,
        /// the Parts navigation link with its parts inlined as a feed, and the properties. The
        /// stored Parts must be a List&lt;KeyValuePair&lt;int, string&gt;&gt;, key as PartID and
        /// value as Title, or the cast throws.
        /// </summary>
        private XElement Entry(int id)
        {
            var product = this.Products[id];
            var parts = (List<KeyValuePair<int, string>>)product["Parts"];
            string self = "Products(" + id + ")";
            return new XElement(Atom + "entry", new XAttribute(XNamespace.Xml + "base", this.BaseUri),
                new XElement(Atom + "id", this.BaseUri + self),
                new XElement(Atom + "category", new XAttribute("term", "TEST_SRV.Product"), new XAttribute("scheme", "http://schemas.microsoft.com/ado/2007/08/dataservices/scheme")),
                new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("href", self)),
                new XElement(Atom + "link", new XAttribute("rel", "http://schemas.microsoft.com/ado/2007/08/dataservices/related/Parts"),
                    new XAttribute("type", "application/atom+xml;type=feed"), new XAttribute("href", self + "/Parts"),
                    new XElement(M + "inline", new XElement(Atom + "feed",
                        parts.Select(p => new XElement(Atom + "entry",
                            new XElement(Atom + "id", this.BaseUri + "Parts(" + p.Key + ")"),
                            new XElement(Atom + "category", new XAttribute("term", "TEST_SRV.Part")),
                            new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("href", "Parts(" + p.Key + ")")),
                            new XElement(Atom + "content", new XAttribute("type", "application/xml"),
                                new XElement(M + "properties",
                                    new XElement(D + "PartID", new XAttribute(M + "type", "Edm.Int32"), p.Key),
                                    new XElement(D + "Title", p.Value)))))))),
                new XElement(Atom + "content", new XAttribute("type", "application/xml"),
                    new XElement(M + "properties",
                        new XElement(D + "ID", new XAttribute(M + "type", "Edm.Int32"), id),
                        Property("Name", product["Name"], null),
                        Property("Price", product["Price"], "Edm.Decimal"),
                        Property("Internal", product["Internal"], null))));
        }

        /// <summary>
        /// Writes one d: property, adding m:type when given and m:null="true" for a null value;
        /// values use the invariant culture, so 1.25m is written as 1.25 in any locale.
        /// </summary>
        private static XElement Property(string name, object value, string type)
        {
            var element = new XElement(D + name);
            if (type != null) element.Add(new XAttribute(M + "type", type));
            if (value == null) element.Add(new XAttribute(M + "null", "true"));
            else element.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
            return element;
        }

        /// <summary>The properties of the Atom entry in the request body, typed as the metadata says.</summary>
        private static Dictionary<string, object> ReadProperties(HttpListenerRequest request)
        {
            XDocument body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = XDocument.Parse(reader.ReadToEnd());
            }

            var values = new Dictionary<string, object>();
            foreach (var property in body.Descendants(M + "properties").Elements())
            {
                // A property flagged m:null reads as null; otherwise its element text is used.
                string text = (string)property.Attribute(M + "null") == "true" ? null : property.Value;
                switch (property.Name.LocalName)
                {
                    // ID and Price are typed as the metadata declares; every other property,
                    // Internal included, is kept as a string.
                    case "ID": values["ID"] = int.Parse(text); break;
                    // Parsed with the invariant culture to match how Property writes it, so 12.5
                    // round-trips.
                    case "Price": values["Price"] = text == null ? null : decimal.Parse(text, CultureInfo.InvariantCulture); break;
                    default: values[property.Name.LocalName] = text; break;
                }
            }

            return values;
        }

        private static string Document(XElement root)
        {
            // Declaring d and m on the root makes child elements in those namespaces serialise
            // with these short prefixes.
            root.Add(new XAttribute(XNamespace.Xmlns + "d", D.NamespaceName), new XAttribute(XNamespace.Xmlns + "m", M.NamespaceName));
            // Disabling formatting keeps the whole body on one line after the XML declaration.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + root.ToString(SaveOptions.DisableFormatting);
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, string body)
        {
            response.StatusCode = status;
            // A null body sends zero bytes, as the 204 answers do.
            var bytes = body == null ? new byte[0] : Encoding.UTF8.GetBytes(body);
            if (contentType != null) response.ContentType = contentType;
            // The length is set before any bytes are written to the output stream.
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            // Closing the output stream completes the response for the client.
            response.OutputStream.Close();
        }

        /// <summary>
        /// Stop makes the pending GetContextAsync in Serve throw, so its loop returns; Close then
        /// releases the listener.
        /// </summary>
        public void Dispose()
        {
            this.listener.Stop();
            this.listener.Close();
        }

        /// <summary>
        /// Entity model served at $metadata: Product keyed by ID with Parts as a one-to-many
        /// navigation to Part keyed by PartID, and Price declared as Edm.Decimal to match the
        /// typing in Entry and ReadProperties.
        /// </summary>
        private const string Metadata = @"<?xml version=""1.0"" encoding=""utf-8""?>
<edmx:Edmx Version=""1.0"" xmlns:edmx=""http://schemas.microsoft.com/ado/2007/06/edmx"" xmlns:m=""http://schemas.microsoft.com/ado/2007/08/dataservices/metadata"">
  <edmx:DataServices m:DataServiceVersion=""2.0"">
    <Schema Namespace=""TEST_SRV"" xmlns=""http://schemas.microsoft.com/ado/2008/09/edm"">
      <EntityType Name=""Product"">
        <Key><PropertyRef Name=""ID""/></Key>
        <Property Name=""ID"" Type=""Edm.Int32"" Nullable=""false""/>
        <Property Name=""Name"" Type=""Edm.String""/>
        <Property Name=""Price"" Type=""Edm.Decimal""/>
        <Property Name=""Internal"" Type=""Edm.String""/>
        <NavigationProperty Name=""Parts"" Relationship=""TEST_SRV.ProductParts"" FromRole=""Product"" ToRole=""Part""/>
      </EntityType>
      <EntityType Name=""Part"">
        <Key><PropertyRef Name=""PartID""/></Key>
        <Property Name=""PartID"" Type=""Edm.Int32"" Nullable=""false""/>
        <Property Name=""Title"" Type=""Edm.String""/>
      </EntityType>
      <Association Name=""ProductParts"">
        <End Type=""TEST_SRV.Product"" Role=""Product"" Multiplicity=""1""/>
        <End Type=""TEST_SRV.Part"" Role=""Part"" Multiplicity=""*""/>
      </Association>
      <EntityContainer Name=""TEST_SRV_Entities"" m:IsDefaultEntityContainer=""true"">
        <EntitySet Name=""Products"" EntityType=""TEST_SRV.Product""/>
        <EntitySet Name=""Parts"" EntityType=""TEST_SRV.Part""/>
        <AssociationSet Name=""ProductPartsSet"" Association=""TEST_SRV.ProductParts"">
          <End EntitySet=""Products"" Role=""Product""/>
          <End EntitySet=""Parts"" Role=""Part""/>
        </AssociationSet>
      </EntityContainer>
    </Schema>
  </edmx:DataServices>
</edmx:Edmx>";
    }
}
