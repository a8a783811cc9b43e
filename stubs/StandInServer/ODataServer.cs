// Stand-in for two services that can't be had here: the Windows Azure table service (the storage
// emulator's account devstoreaccount1) and the LittleBlackBook data service (DataService.svc).
// A small HTTP server on loopback that answers the OData Atom of a data service client; the data is
// kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace StandInServer
{
    /// <summary>A property value as it travels: its Edm type and its text, null for m:null.</summary>
    public class Property
    {
        public string Type;
        public string Value;
    }

    public class EntitySet
    {
        public string Name;
        public string[] KeyNames;
        /// <summary>The category term of its entries; none when null.</summary>
        public string TypeName;
        /// <summary>When true the server hands out the next integer key on insert.</summary>
        public bool Numbered;
        public bool Timestamped;
        public int LastKey;
        public List<Dictionary<string, Property>> Rows = new List<Dictionary<string, Property>>();

        /// <summary>The key as it stands in a URI: (3), or (PartitionKey='a',RowKey='b').</summary>
        public string KeyOf(Dictionary<string, Property> row)
        {
            if (KeyNames.Length == 1) return Literal(row[KeyNames[0]]);
            return string.Join(",", KeyNames.Select(k => k + "=" + Literal(row[k])));
        }

        /// <summary>The entry's address relative to the service root: people(3).</summary>
        public string Href(Dictionary<string, Property> row)
        {
            return Name + "(" + KeyOf(row) + ")";
        }

        private static string Literal(Property p)
        {
            if (p.Type == "Edm.String") return "'" + p.Value.Replace("'", "''") + "'";
            return p.Value;
        }
    }

    public class ODataServer
    {
        private const string TableAccount = "devstoreaccount1";
        private const string TablesSet = "Tables";
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        private static readonly XNamespace D = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        private static readonly XNamespace M = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Dictionary<string, EntitySet>> services = new Dictionary<string, Dictionary<string, EntitySet>>();

        /// <param name="prefix">The address to listen on, such as http://127.0.0.1:10002/</param>
        public ODataServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
            services[TableAccount] = Sets(new EntitySet { Name = TablesSet, KeyNames = new[] { "TableName" } });
            services["DataService.svc"] = Sets(
                new EntitySet { Name = "people", KeyNames = new[] { "ID" }, TypeName = "LittleBlackBookModel.people", Numbered = true },
                new EntitySet { Name = "bets", KeyNames = new[] { "id" }, TypeName = "LittleBlackBookModel.bets", Numbered = true });
        }

        private static Dictionary<string, EntitySet> Sets(params EntitySet[] sets)
        {
            return sets.ToDictionary(s => s.Name);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    Handle(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                XElement body;
                var status = Answer(context.Request, response, out body);
                response.StatusCode = (int)status;
                if (status >= HttpStatusCode.BadRequest) Error(response, status.ToString());
                else if (body != null) Send(response, body);
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                Error(response, e.Message);
            }
            response.Close();
        }

        /// <summary>
        /// No Authorization header is looked at here, unlike the Azure table service, which refuses
        /// a request that lacks a valid shared key signature.
        /// </summary>
        private HttpStatusCode Answer(HttpListenerRequest request, HttpListenerResponse response, out XElement body)
        {
            body = null;
            // /service/set(key): the key part is empty for the whole set.
            var segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            Dictionary<string, EntitySet> sets;
            if (segments.Length != 2 || !services.TryGetValue(segments[0], out sets)) return HttpStatusCode.NotFound;
            var open = segments[1].IndexOf('(');
            var setName = open < 0 ? segments[1] : segments[1].Substring(0, open);
            var key = open < 0 ? "" : segments[1].Substring(open + 1).TrimEnd(')');
            EntitySet set;
            if (!sets.TryGetValue(setName, out set)) return HttpStatusCode.NotFound;
            var root = request.Url.GetLeftPart(UriPartial.Authority) + "/" + segments[0] + "/";
            var row = set.Rows.FirstOrDefault(r => set.KeyOf(r) == key);
            // Adding or removing an entry of the account's Tables set adds or removes that table.
            var tables = sets == services[TableAccount] && set.Name == TablesSet;
            response.AddHeader("DataServiceVersion", "1.0;");

            switch (request.HttpMethod)
            {
                case "GET":
                    if (key == "")
                    {
                        // Every matching row comes back in one feed with no continuation headers,
                        // unlike the Azure table service, which returns at most 1000 entities per
                        // response.
                        var rows = set.Rows.Where(Filter(request.QueryString["$filter"]));
                        body = new XElement(Atom + "feed", Namespaces(root),
                            new XElement(Atom + "title", set.Name), new XElement(Atom + "id", root + set.Name),
                            new XElement(Atom + "updated", XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc)),
                            rows.Select(r => Entry(root, set, r)));
                        return HttpStatusCode.OK;
                    }
                    if (row == null) return HttpStatusCode.NotFound;
                    body = Entry(root, set, row, Namespaces(root));
                    return HttpStatusCode.OK;
                case "POST":
                    row = Read(request);
                    if (set.Numbered) row[set.KeyNames[0]] = new Property { Type = "Edm.Int32", Value = (++set.LastKey).ToString() };
                    if (set.Rows.Any(r => set.KeyOf(r) == set.KeyOf(row))) return HttpStatusCode.Conflict;
                    Stamp(set, row);
                    set.Rows.Add(row);
                    if (tables)
                    {
                        var table = row["TableName"].Value;
                        sets[table] = new EntitySet { Name = table, KeyNames = new[] { "PartitionKey", "RowKey" }, Timestamped = true };
                    }
                    response.AddHeader("Location", root + set.Href(row));
                    body = Entry(root, set, row, Namespaces(root));
                    return HttpStatusCode.Created;
                // If-Match is ignored and entries carry no ETag, so an update never fails as
                // stale, unlike the Azure table service, which answers 412 when the ETag given
                // does not match.
                case "MERGE":
                case "PUT":
                    if (row == null) return HttpStatusCode.NotFound;
                    var changed = Read(request);
                    if (request.HttpMethod == "PUT")
                        foreach (var name in row.Keys.Except(set.KeyNames).ToList()) row.Remove(name);
                    foreach (var pair in changed.Where(p => !set.KeyNames.Contains(p.Key))) row[pair.Key] = pair.Value;
                    Stamp(set, row);
                    return HttpStatusCode.NoContent;
                case "DELETE":
                    if (row == null) return HttpStatusCode.NotFound;
                    set.Rows.Remove(row);
                    if (tables) sets.Remove(row["TableName"].Value);
                    return HttpStatusCode.NoContent;
            }
            return HttpStatusCode.MethodNotAllowed;
        }

        private static void Stamp(EntitySet set, Dictionary<string, Property> row)
        {
            if (set.Timestamped)
                row["Timestamp"] = new Property { Type = "Edm.DateTime", Value = XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc) };
        }

        /// <summary>
        /// A $filter of "Name eq literal" terms joined by "and"; a string literal is quoted, any
        /// other is compared as it is written.
        /// </summary>
        private static Func<Dictionary<string, Property>, bool> Filter(string filter)
        {
            // Any operator other than eq or and throws, so the client gets a 500, whereas the
            // Azure table service also accepts ne, gt, ge, lt, le, or and not.
            if (string.IsNullOrEmpty(filter)) return r => true;
            var terms = filter.Split(new[] { " and " }, StringSplitOptions.None).Select(term =>
            {
                var parts = term.Trim().Trim('(', ')').Split(new[] { " eq " }, 2, StringSplitOptions.None);
                if (parts.Length != 2) throw new NotSupportedException("Only eq and and are supported in $filter: " + filter);
                var literal = parts[1].Trim();
                if (literal.StartsWith("'")) literal = literal.Substring(1, literal.Length - 2).Replace("''", "'");
                return new { Name = parts[0].Trim(), Value = literal };
            }).ToList();
            return r => terms.All(t => r.ContainsKey(t.Name) && r[t.Name].Value == t.Value);
        }

        private static Dictionary<string, Property> Read(HttpListenerRequest request)
        {
            var properties = XDocument.Load(request.InputStream).Descendants(M + "properties").Single();
            return properties.Elements().ToDictionary(e => e.Name.LocalName, e => new Property
            {
                Type = (string)e.Attribute(M + "type") ?? "Edm.String",
                Value = (string)e.Attribute(M + "null") == "true" ? null : e.Value
            });
        }

        private static object[] Namespaces(string root)
        {
            return new object[]
            {
                new XAttribute(XNamespace.Xml + "base", root), new XAttribute("xmlns", Atom.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "d", D.NamespaceName), new XAttribute(XNamespace.Xmlns + "m", M.NamespaceName)
            };
        }

        private static XElement Entry(string root, EntitySet set, Dictionary<string, Property> row, params object[] extra)
        {
            var href = set.Href(row);
            return new XElement(Atom + "entry", extra,
                new XElement(Atom + "id", root + href),
                new XElement(Atom + "title", new XAttribute("type", "text")),
                new XElement(Atom + "updated", XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc)),
                new XElement(Atom + "author", new XElement(Atom + "name")),
                new XElement(Atom + "link", new XAttribute("rel", "edit"), new XAttribute("title", set.Name), new XAttribute("href", href)),
                set.TypeName == null ? null : new XElement(Atom + "category", new XAttribute("term", set.TypeName),
                    new XAttribute("scheme", "http://schemas.microsoft.com/ado/2007/08/dataservices/scheme")),
                new XElement(Atom + "content", new XAttribute("type", "application/xml"),
                    new XElement(M + "properties", row.Select(p => new XElement(D + p.Key,
                        p.Value.Type == "Edm.String" ? null : new XAttribute(M + "type", p.Value.Type),
                        p.Value.Value == null ? (object)new XAttribute(M + "null", "true") : p.Value.Value)))));
        }

        private static void Send(HttpListenerResponse response, XElement body)
        {
            response.ContentType = "application/atom+xml;charset=utf-8";
            Write(response, body);
        }

        private static void Error(HttpListenerResponse response, string message)
        {
            response.ContentType = "application/xml;charset=utf-8";
            Write(response, new XElement(M + "error", new XElement(M + "code", response.StatusCode), new XElement(M + "message", message)));
        }

        private static void Write(HttpListenerResponse response, XElement body)
        {
            var bytes = new UTF8Encoding(false).GetBytes(new XDocument(new XDeclaration("1.0", "utf-8", "yes"), body).Declaration + body.ToString(SaveOptions.DisableFormatting));
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
