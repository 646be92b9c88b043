/*
 * The test side's client for the running site. It builds SOAP envelopes by hand, sends the login
 * as a compressed, serialized AppUser header, issues plain GETs and form posts, and reads results
 * back from the download folder or the database. Every path comes from Root, four levels above the
 * test binaries, so .svc markup, the download folder and .run are found from the repository. Sql
 * connects through the Oracle client types, which here reach PostgreSQL. Tests run one at a time
 * because they share one database and its folders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BLL;
using Model;
using Oracle.ManagedDataAccess.Client;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Calls the started site as its client does: SOAP with the AppUser header, or a plain GET; and makes rows.</summary>
    public static class Site
    {
        /// <summary>
        /// Paths are appended directly, so the URL must end with '/'.
        /// </summary>
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/";
        /// <summary>
        /// Uses the host:port/database form that OracleConnection splits into host, port and
        /// database.
        /// </summary>
        public const string DataString = "127.0.0.1:5432/fenrato";
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Arrays = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        /// <summary>
        /// One shared client for all calls; the five-minute timeout leaves room for long jobs.
        /// </summary>
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };

        /// <summary>
        /// The default login for headers; the password parameter lets tests send a wrong one.
        /// </summary>
        public static modUser Login(string password = "Fenra#2026")
        {
            return new modUser { UserName = "fenra", Password = password, DataString = DataString, FirmNumber = "01", FinancialYear = "2026-2027", BranchID = "HO" };
        }

        /// <summary>Calls an operation (or a whole action, in its namespace) with its arguments as name/value pairs, in order; returns the response element or throws the fault's text.</summary>
        public static XElement Call(string service, string operation, modUser user, params object[] args)
        {
            int slash = operation.LastIndexOf('/');
            string action = slash < 0 ? "urn:" + Contract(service) + "/" + operation : operation;
            XNamespace space = slash < 0 ? "" : operation.Substring(0, operation.LastIndexOf('/', slash - 1) + 1);
            var body = new XElement(space + operation.Substring(slash + 1));
            // Arguments come in pairs; a null value drops its element entirely, and an odd count
            // throws.
            for (int i = 0; i < args.Length; i += 2)
                if (args[i + 1] != null)
                    body.Add(new XElement(space + (string)args[i], ToXml(args[i + 1])));
            var header = new XElement(Soap + "Header");
            if (user != null)
            {
                // The same packing Packed uses: serialized, compressed with an empty key, then
                // base64.
                byte[] login = Compressor.getCompressByteArray(Serialization.Server.Serialize(user), "");
                header.Add(new XElement(XName.Get("AppUser", "http://tempuri.org"), new XElement(XName.Get("ListItem", "http://schemas.datacontract.org/2004/07/Model"), Convert.ToBase64String(login))));
            }
            var envelope = new XElement(Soap + "Envelope", header, new XElement(Soap + "Body", body));
            // An absolute service URL, as AdLoginTests uses for its other port, is sent as is;
            // otherwise it is relative to Url.
            var request = new HttpRequestMessage(HttpMethod.Post, service.StartsWith("http") ? service : Url + service) { Content = new StringContent(envelope.ToString(), Encoding.UTF8, "text/xml") };
            request.Headers.Add("SOAPAction", "\"" + action + "\"");
            // The HTTP status is not checked: a fault reply is parsed like any other body.
            string reply = Http.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
            // The first element of Body is either the response or a Fault, whose faultstring is
            // unqualified.
            XElement result = XDocument.Parse(reply).Root.Element(Soap + "Body").Elements().First();
            if (result.Name == Soap + "Fault")
                throw new SoapFault((string)result.Element("faultstring"));
            return result;
        }

        /// <summary>The contract of a .svc: the last part of the class its markup names.</summary>
        static string Contract(string service)
        {
            // Without markup the file name is used, e.g. "Service1.svc" gives "Service1". With
            // markup but no Service attribute, the contract is empty.
            string markup = Path.Combine(Root, "src", service);
            if (!File.Exists(markup))
                return Path.GetFileNameWithoutExtension(service);
            string type = System.Text.RegularExpressions.Regex.Match(File.ReadAllText(markup), "Service=\"([^\"]+)\"").Groups[1].Value;
            return type.Substring(type.LastIndexOf('.') + 1);
        }

        static object ToXml(object value)
        {
            // Sent without fraction or zone.
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss");
            // XML Schema booleans are lower case.
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (value is byte[])
                return Convert.ToBase64String((byte[])value);
            if (value is XNode)
                return value;
            // Model objects, and generic collections of them, go through the data contract
            // serializer. This is tested before the plain sequence branch, since a List of Model
            // objects is also IEnumerable.
            if (value.GetType().Namespace.StartsWith("Model") || value is IEnumerable && value.GetType().GetGenericArguments().Any(t => t.Namespace.StartsWith("Model")))
                return DataContract(value);
            // Strings are excluded because they are sequences of chars. Other sequences become one
            // Arrays "string" element per item, e.g. {"A","B"} gives two.
            if (value is IEnumerable && !(value is string))
                return ((IEnumerable)value).Cast<object>().Select(item => new XElement(Arrays + "string", item));
            // Invariant culture keeps '.' as the decimal point.
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>A Model object, or a list of them, as the data contract serializer writes it: its members, with their namespace declarations.</summary>
        static object[] DataContract(object value)
        {
            var text = new StringBuilder();
            using (var writer = System.Xml.XmlWriter.Create(text))
                new DataContractSerializer(value.GetType()).WriteObject(writer, value);
            XDocument document = XDocument.Parse(text.ToString());
            // Only the root's members and its namespace declarations are kept, so the element
            // named by the argument takes the root's place. The default xmlns is dropped because
            // it would clash with the wrapper's own namespace when written.
            return document.Root.Attributes().Where(a => a.Name != "xmlns").Cast<object>().Concat(document.Root.Nodes()).ToArray();
        }

        /// <summary>The text of a result or out value of a response.</summary>
        public static string Value(this XElement response, string name)
        {
            // Matches the full name, so a namespaced result needs the "{namespace}name" form.
            XElement element = response.Element(name);
            return element == null ? null : element.Value;
        }

        /// <summary>The rows a clsZipFile result or out value names, read back from the download folder.</summary>
        public static T Unzip<T>(this XElement response, string name) where T : class
        {
            // The named element must exist; a result with no ZipName child gives null.
            XElement zipName = response.Element(name).Elements().SingleOrDefault(e => e.Name.LocalName == "ZipName");
            // Unpacks with the same empty key that Packed uses.
            return zipName == null ? null : Compressor.DecompExecute<T>(File.ReadAllBytes(DownloadFile(zipName.Value)), "");
        }

        /// <summary>A query as the client sends it to LD_Datatable / LD_DataSet: serialized and compressed.</summary>
        public static byte[] Packed(string sql)
        {
            return Compressor.getCompressByteArray(Serialization.Server.Serialize(sql), "");
        }

        /// <summary>Writes a file the client uploads into the download folder; its name.</summary>
        public static string Upload(string name, params string[] lines)
        {
            // Returns the bare name, not the path, for the service to look up in its download
            // folder.
            File.WriteAllLines(DownloadFile(name), lines);
            return name;
        }

        public static string DownloadFile(string name)
        {
            Directory.CreateDirectory(Path.Combine(Root, "src", "App_Data", "Download"));
            // The folder is created on every call. A name may climb out with "..", as the tests do
            // to reach .run and web.config.
            return Path.Combine(Root, "src", "App_Data", "Download", name);
        }

        public static string Get(string pathAndQuery, string host = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, Url + pathAndQuery);
            if (host != null)
                request.Headers.Host = host;
            HttpResponseMessage response = Http.SendAsync(request).Result;
            // Status code and body are joined by a space, e.g. "200 Credential header not passed".
            return (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result;
        }

        public static string Post(string pathAndQuery, string body)
        {
            HttpResponseMessage response = Http.PostAsync(Url + pathAndQuery, new StringContent(body)).Result;
            return (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>A job page's login token (Protector's form): the text in URL-safe base64 without padding.</summary>
        public static string Token(string text = "fenra|Fenra#2026|" + DataString + "|HO|01|2026-2027")
        {
            // Drops the '=' padding and swaps '+' and '/' for '-' and '_', e.g. "ab" gives "YWI="
            // and then "YWI".
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        /// <summary>Posts a page's form back: its hidden fields from a GET, then the given name/value pairs.</summary>
        public static string PostForm(string path, params string[] fields)
        {
            // Matches only hidden inputs with attributes in the order type, name, id, value, and
            // decodes their HTML entities.
            var values = Regex.Matches(Get(path), "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value))).ToList();
            // The given fields come after the hidden ones; a name already present is sent twice.
            for (int i = 0; i < fields.Length; i += 2)
                values.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            HttpResponseMessage response = Http.PostAsync(Url + path, new FormUrlEncodedContent(values)).Result;
            return (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Runs SQL as the seeded login, binds given as name/value pairs.</summary>
        public static DataTable Sql(string sql, params object[] binds)
        {
            // Each call opens its own connection. Several statements separated by ';' run in one
            // command, and a statement with no result set leaves the table empty.
            var table = new DataTable();
            using (var connection = new OracleConnection("Data Source=" + DataString + ";User Id=fenra;Password=Fenra#2026"))
            {
                connection.Open();
                var command = new OracleCommand(sql, connection);
                for (int i = 0; i < binds.Length; i += 2)
                    command.Parameters.Add(new OracleParameter((string)binds[i], binds[i + 1]));
                new OracleDataAdapter(command).Fill(table);
            }
            return table;
        }
    }

    /// <summary>
    /// Carries the fault's faultstring as its Message, so tests can compare it directly.
    /// </summary>
    public class SoapFault : Exception
    {
        public SoapFault(string message) : base(message) { }
    }
}
