// Stand-in for an 8000 scale's HTTP/JSON API (the program's EvleTro client and Lordedor codec),
// for runs and tests without the device. Usable in-process (new HttpScale().Start(0)) and from
// Program. It listens on 127.0.0.1, keeps what it is sent (departments, products and the other tables,
// parameters, keypads, uploaded files, its date and time, its sales) and answers every read from what it holds.
// Replies use the scale's envelope {"code","data","message"}; tables are read in pages
// {"content":[...],"empty":bool}, pages counted from 1 with "size" rows each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ScaleStandIn
{
    /// <summary>
    /// Accepts requests on a background thread and hands each one to the thread pool. Serve reads
    /// the whole body, splits out the path and query, and calls Route while holding m_lock, so
    /// requests touch the held tables, files, parameters, keypads, clock and sales one at a time.
    /// Route picks a branch by HTTP method and path. A false result becomes status 404, and an
    /// exception becomes status 400 with its message as data. Unless Route filled rawReply (a label
    /// file's bytes), the result is wrapped in the JSON envelope, with code 0 on success. Start
    /// must run before Stop, which closes the listener and so ends the accept loop.
    /// </summary>
    public class HttpScale
    {
        private readonly object m_lock = new object();
        private HttpListener m_listener;
        private Thread m_thread;

        /// <summary>Tables by path name ("departments", "products", "user" ...), rows by key.</summary>
        private readonly Dictionary<string, Dictionary<string, JObject>> m_tables = new Dictionary<string, Dictionary<string, JObject>>();
        /// <summary>Uploaded files by type (PRODUCT, CATEGORY, LABEL, MOVIE), then file name.</summary>
        private readonly Dictionary<string, Dictionary<string, byte[]>> m_files = new Dictionary<string, Dictionary<string, byte[]>>();
        private readonly Dictionary<string, JObject> m_parameters = new Dictionary<string, JObject>();
        private JToken m_keypads = new JArray();
        private JToken m_slideshowParameter = new JObject();
        /// <summary>The date and time last sent ("yyyy-MM-dd HH:mm:ss"); null: the PC's clock.</summary>
        private string m_strDateTime;
        private readonly List<JObject> m_sales = new List<JObject>();
        private DateTime m_reportStart = DateTime.Now;

        public int Port { get; private set; }
        public string Model { get; set; }
        public string Version { get; set; }
        public string Country { get; set; }
        public string Language { get; set; }
        public string ScaleType { get; set; }
        public string Customer { get; set; }
        public int ScaleId { get; set; }

        public HttpScale()
        {
            Model = "8000";
            Version = "V1.00";
            Country = "KR";
            Language = "KO";
            ScaleType = "self";
            Customer = "0";
            ScaleId = 1;
        }

        /// <summary>Listens on 127.0.0.1:nPort (0 picks a free port, see Port).</summary>
        public void Start(int nPort)
        {
            if (nPort == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                nPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = nPort;
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", nPort));
            m_listener.Start();
            m_thread = new Thread(Listen);
            m_thread.IsBackground = true;
            m_thread.Start();
        }

        public void Stop()
        {
            m_listener.Close();
        }

        /// <summary>
        /// A sale made on the scale: it enters the reports until the transactions are deleted.
        /// Price and weight are in units (12.5, 0.350).
        /// </summary>
        public void RecordSale(int nDepartmentId, int nProductId, double dPrice, double dWeight, int nQty)
        {
            JObject sale = new JObject();
            sale["departmentId"] = nDepartmentId;
            sale["productId"] = nProductId;
            sale["price"] = dPrice;
            sale["weight"] = dWeight;
            sale["qty"] = nQty;
            RecordSale(sale);
        }

        private void RecordSale(JObject sale)
        {
            lock (m_lock)
            {
                sale["time"] = DateTime.Now;
                m_sales.Add(sale);
            }
        }

        private void Listen()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
            }
        }

        private void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int nStatus = 200;
            JToken data = null;
            byte[] rawReply = null;
            try
            {
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string path = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
                Dictionary<string, string> query = ParseQuery(request.Url.Query);
                lock (m_lock)
                {
                    if (!Route(request.HttpMethod, path, query, request.ContentType, body, ref data, ref rawReply))
                    {
                        nStatus = 404;
                    }
                }
            }
            catch (Exception ex)
            {
                nStatus = 400;
                data = ex.Message;
            }

            HttpListenerResponse response = context.Response;
            response.StatusCode = nStatus;
            byte[] reply = rawReply;
            if (reply == null)
            {
                JObject envelope = new JObject();
                envelope["code"] = nStatus == 200 ? 0 : nStatus;
                envelope["data"] = data;
                envelope["message"] = nStatus == 200 ? "" : "failed";
                reply = Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None));
                response.ContentType = "application/json";
            }
            response.ContentLength64 = reply.Length;
            response.OutputStream.Write(reply, 0, reply.Length);
            response.OutputStream.Close();
        }

        private bool Route(string method, string path, Dictionary<string, string> query, string contentType, byte[] body, ref JToken data, ref byte[] rawReply)
        {
            string text = Encoding.UTF8.GetString(body);
            string[] parts = path.Split('/');

            switch (method)
            {
                case "GET":
                    if (path == "scale-version/clworks")
                    {
                        JObject version = new JObject();
                        version["country"] = Country;
                        version["model"] = Model;
                        version["language"] = Language;
                        version["type"] = ScaleType;
                        version["version"] = Version;
                        version["customer"] = Customer;
                        data = version;
                        return true;
                    }
                    if (parts[0] == "transactions" && parts.Length == 3 && parts[1] == "report")
                    {
                        data = Report(parts[2]);
                        return true;
                    }
                    if (path == "dateTime")
                    {
                        data = m_strDateTime ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        return true;
                    }
                    if (path == "setupPrice/works")
                    {
                        data = Page(path, GetInt(query, "page", 1), GetInt(query, "size", 20));
                        return true;
                    }
                    if (path == "movie")
                    {
                        // the movie and slide show files uploaded, by name
                        data = new JArray(Files("MOVIE").Select(f => new JObject(new JProperty("fileName", f.Key), new JProperty("size", f.Value.Length))));
                        return true;
                    }
                    if (path == "parameter/slideshow")
                    {
                        JToken wait = m_slideshowParameter.SelectToken("..advertisementWaitTime");
                        data = wait ?? 0;
                        return true;
                    }
                    if (path == "setupLabel/labelList")
                    {
                        JArray labels = new JArray();
                        int nId = 0;
                        int nMin = GetInt(query, "min", 1);
                        int nMax = GetInt(query, "max", int.MaxValue);
                        foreach (string name in Files("LABEL").Keys)
                        {
                            nId++;
                            if (nId >= nMin && nId <= nMax)
                            {
                                labels.Add(new JObject(new JProperty("id", nId), new JProperty("name", name)));
                            }
                        }
                        data = labels;
                        return true;
                    }
                    if (parts[0] == "labelFiles" && parts.Length == 2)
                    {
                        if (!Files("LABEL").TryGetValue(parts[1], out rawReply)) return false;
                        return true;
                    }
                    if (path == "keypadTypes/keypadSize")
                    {
                        int nCol = GetInt(query, "col", 0);
                        int nRow = GetInt(query, "row", 0);
                        data = nCol >= 1 && nCol <= 10 && nRow >= 1 && nRow <= 10;
                        return true;
                    }
                    if (path == "keypads/info")
                    {
                        data = m_keypads;
                        return true;
                    }
                    if (parts[0] == "setupScaleInfo" && parts.Length == 2)
                    {
                        JObject setting;
                        if (!Table("setupScaleInfo").TryGetValue(parts[1], out setting)) return false;
                        data = setting;
                        return true;
                    }
                    if (parts.Length == 1 || (parts.Length == 2 && parts[1] == "list"))
                    {
                        if (parts[0].Length == 0) return false;
                        data = Page(parts[0], GetInt(query, "page", 1), GetInt(query, "size", 20));
                        return true;
                    }
                    return false;

                case "POST":
                case "PUT":
                    if (path == "dateTime/bulk")
                    {
                        m_strDateTime = (string)JObject.Parse(text)["dateTime"];
                        return true;
                    }
                    if (path == "setupPrice/works/bulk")
                    {
                        foreach (JObject row in JArray.Parse(text))
                        {
                            Store("setupPrice/works", row);
                        }
                        return true;
                    }
                    if (path == "transactions")
                    {
                        RecordSale(JObject.Parse(text));
                        return true;
                    }
                    if (path == "fileUpload")
                    {
                        string strType = query.ContainsKey("type") ? query["type"] : "";
                        string strName = query.ContainsKey("fileName") ? query["fileName"] : "";
                        Files(strType)[strName] = MultipartFile(contentType, body);
                        return true;
                    }
                    if (path == "parameterMatch")
                    {
                        foreach (JObject item in JObject.Parse(text)["parameterMatchRequestDto"])
                        {
                            JObject parameter;
                            string key = item["code"].ToString();
                            if (!m_parameters.TryGetValue(key, out parameter))
                            {
                                parameter = new JObject(new JProperty("code", item["code"]), new JProperty("menuName", ""), new JProperty("fieldName", ""));
                                m_parameters[key] = parameter;
                            }
                            parameter["value"] = item["value"];
                        }
                        return true;
                    }
                    if (path == "parameterMatch/all")
                    {
                        data = new JArray(m_parameters.Values.OrderBy(p => (long)p["code"]));
                        return true;
                    }
                    if (path == "keypads")
                    {
                        m_keypads = JToken.Parse(text);
                        data = m_keypads;
                        return true;
                    }
                    if (path == "parameter/bulk")
                    {
                        m_slideshowParameter = JToken.Parse(text);
                        return true;
                    }
                    if (parts.Length == 2 && parts[1] == "success")
                    {
                        // A refresh signal: answered only for a table (or the keypads) it holds.
                        return m_tables.ContainsKey(parts[0]) || parts[0] == "keypads";
                    }
                    if ((parts.Length == 2 && parts[1] == "bulk") || path == "products/bulk/custom")
                    {
                        JToken rows = JToken.Parse(text);
                        foreach (JObject row in (rows is JArray ? (JArray)rows : new JArray(rows)))
                        {
                            Store(parts[0], row);
                        }
                        return true;
                    }
                    return false;

                case "DELETE":
                    if (path == "transactions/all")
                    {
                        m_sales.Clear();
                        m_reportStart = DateTime.Now;
                        return true;
                    }
                    if (path == "fileUpload")
                    {
                        JObject file = JObject.Parse(text);
                        return Files(file["type"].ToString()).Remove(file["fileName"].ToString());
                    }
                    if (parts.Length == 2 && parts[1] == "list")
                    {
                        foreach (JToken key in JArray.Parse(text))
                        {
                            Table(parts[0]).Remove(key.ToString());
                        }
                        return true;
                    }
                    if (parts.Length == 3 && parts[1] == "all")
                    {
                        Table(parts[0]).Clear();
                        return true;
                    }
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Adds or updates one row. A product row keeps the fields it had (or the defaults of a new
        /// product) that the request leaves out.
        /// </summary>
        private void Store(string strTable, JObject row)
        {
            string key = RowKey(strTable, row);
            Dictionary<string, JObject> table = Table(strTable);
            JObject stored;
            if (!table.TryGetValue(key, out stored))
            {
                stored = NewRow(strTable);
                table[key] = stored;
            }
            stored.Merge(row, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge });
        }

        private static string RowKey(string strTable, JObject row)
        {
            switch (strTable)
            {
                case "products":
                    return string.Format("{0}-{1}", row["departmentId"], row["productId"]);
                case "user":
                    return row["code"].ToString();
                default:
                    return row["id"].ToString();
            }
        }

        /// <summary>
        /// A new row holds every field the scale keeps for that table, empty until it is sent.
        /// </summary>
        private static JObject NewRow(string strTable)
        {
            JObject row = new JObject();
            switch (strTable)
            {
                case "products":
                    foreach (string name in new[] { "productType", "name1", "name2", "name3", "name4", "name5", "name6", "name7", "name8",
                                                    "prefix", "imgName", "ingredient", "ingredient2" })
                    {
                        row[name] = "";
                    }
                    foreach (string name in new[] { "itemCode", "unitPrice", "specialPrice", "pieces", "presetTare", "tareId", "tarePer",
                                                    "tarePerLimit", "label1Id", "label2Id", "barcode1Id", "barcode2Id", "symbolId",
                                                    "producedDate", "packedDateDuration", "packedTimeDuration", "sellByDateDuration",
                                                    "sellByTimeDuration", "cookByDate", "groupId", "originId", "fixedWeight", "taxId",
                                                    "unitWeight", "packedDateFlag", "packedTimeFlag", "sellByDateFlag", "sellByTimeFlag",
                                                    "ingredientId", "saleMsgId", "productCategoryId", "productShortCode" })
                    {
                        row[name] = 0;
                    }
                    row["useFixedPrice"] = false;
                    JObject nutriFact = new JObject();
                    foreach (string name in new[] { "description", "servingSizeText", "servingPer" })
                    {
                        nutriFact[name] = "";
                    }
                    foreach (string name in new[] { "type", "unit", "servingSize", "baseSize", "calories", "caloriesFat", "totalFat",
                                                    "saturatedFat", "cholesterol", "sodium", "carbohydrate", "dietaryFibers", "sugars",
                                                    "protein", "vitaminA", "vitaminC", "calcium", "iron", "etc" })
                    {
                        nutriFact[name] = 0;
                    }
                    row["nutriFact"] = nutriFact;
                    break;
                case "tax":
                    row["name"] = "";
                    break;
                case "setupScaleInfo":
                    row["periodStdDate"] = "";
                    row["periodEndDate"] = "";
                    break;
            }
            return row;
        }

        private JObject Page(string strTable, int nPage, int nSize)
        {
            IEnumerable<JObject> rows = Table(strTable).Values;
            if (strTable == "products")
            {
                rows = rows.OrderBy(r => (long)r["departmentId"]).ThenBy(r => (long)r["productId"]);
            }
            else
            {
                rows = rows.OrderBy(r => RowKey(strTable, r).PadLeft(20, '0'));
            }
            JArray content = new JArray(rows.Skip((Math.Max(nPage, 1) - 1) * nSize).Take(nSize));
            JObject page = new JObject();
            page["content"] = content;
            page["empty"] = content.Count == 0;
            return page;
        }

        /// <summary>
        /// Totals of the sales since the last delete, one row per department, product, group, hour
        /// ... as the report asks.
        /// </summary>
        private JArray Report(string strKind)
        {
            Dictionary<string, JObject> products = Table("products");
            Func<JObject, JObject> productOf = delegate (JObject sale)
            {
                JObject product;
                products.TryGetValue(string.Format("{0}-{1}", sale["departmentId"], sale["productId"]), out product);
                return product ?? NewRow("products");
            };

            IEnumerable<JObject> sales = m_sales;
            Func<JObject, JObject> keyOf;
            switch (strKind)
            {
                case "scale":
                    keyOf = s => new JObject();
                    break;
                case "plu":
                    keyOf = s => new JObject(new JProperty("department_id", s["departmentId"]), new JProperty("product_id", s["productId"]),
                                             new JProperty("product_type", ProductType(productOf(s)["productType"].ToString())));
                    break;
                case "department":
                    keyOf = s => new JObject(new JProperty("department_id", s["departmentId"]));
                    break;
                case "group":
                    keyOf = s => new JObject(new JProperty("group_code", productOf(s)["groupId"]));
                    break;
                case "hourly":
                    keyOf = s => new JObject(new JProperty("hour", ((DateTime)s["time"]).Hour));
                    break;
                case "tax":
                    keyOf = s => new JObject(new JProperty("tax_id", productOf(s)["taxId"]));
                    break;
                case "clerk":
                    keyOf = s => new JObject(new JProperty("clerk_id", s["clerkId"] ?? 0));
                    break;
                case "nonPlu":
                    sales = sales.Where(s => (long)s["productId"] == 0);
                    keyOf = s => new JObject(new JProperty("department_id", s["departmentId"]));
                    break;
                default:
                    return new JArray();
            }

            JArray report = new JArray();
            foreach (IGrouping<string, JObject> group in sales.GroupBy(s => keyOf(s).ToString(Formatting.None)))
            {
                JObject row = new JObject();
                row["scaleId"] = ScaleId;
                row["sysDate"] = m_reportStart.ToString("yyMMdd");
                row["sysTime"] = m_reportStart.ToString("HHmmss");
                foreach (JProperty property in JObject.Parse(group.Key).Properties())
                {
                    row[property.Name] = property.Value;
                }
                row["total_price"] = Math.Round(group.Sum(s => (double)s["price"]), 6);
                row["pluCount"] = group.Count();
                row["weight"] = Math.Round(group.Sum(s => (double)s["weight"]), 6);
                row["qty"] = group.Sum(s => (int)s["qty"]);
                report.Add(row);
            }
            return report;
        }

        private static int ProductType(string strType)
        {
            switch (strType)
            {
                case "WEIGHT": return 1;
                case "COUNT": return 2;
                case "PCS": return 3;
                default: return 0;
            }
        }

        private Dictionary<string, JObject> Table(string strTable)
        {
            Dictionary<string, JObject> table;
            if (!m_tables.TryGetValue(strTable, out table))
            {
                table = new Dictionary<string, JObject>();
                m_tables[strTable] = table;
            }
            return table;
        }

        private Dictionary<string, byte[]> Files(string strType)
        {
            Dictionary<string, byte[]> files;
            if (!m_files.TryGetValue(strType, out files))
            {
                files = new Dictionary<string, byte[]>();
                m_files[strType] = files;
            }
            return files;
        }

        /// <summary>
        /// The bytes of the first part of a multipart/form-data body (empty when it has none).
        /// </summary>
        private static byte[] MultipartFile(string contentType, byte[] body)
        {
            int nAt = contentType == null ? -1 : contentType.IndexOf("boundary=");
            if (nAt < 0) return body;
            byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + contentType.Substring(nAt + 9).Trim('"'));
            int nPart = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), 0);
            if (nPart < 0) return new byte[0];
            nPart += 4;
            int nEnd = IndexOf(body, delimiter, nPart);
            if (nEnd < 0) nEnd = body.Length;
            return body.Skip(nPart).Take(nEnd - nPart).ToArray();
        }

        private static int IndexOf(byte[] buffer, byte[] pattern, int nStart)
        {
            for (int i = nStart; i <= buffer.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && buffer[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        private static Dictionary<string, string> ParseQuery(string strQuery)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in strQuery.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int nAt = pair.IndexOf('=');
                string name = nAt < 0 ? pair : pair.Substring(0, nAt);
                query[Uri.UnescapeDataString(name)] = nAt < 0 ? "" : Uri.UnescapeDataString(pair.Substring(nAt + 1));
            }
            return query;
        }

        private static int GetInt(Dictionary<string, string> query, string name, int nDefault)
        {
            int nValue;
            return query.ContainsKey(name) && int.TryParse(query[name], out nValue) ? nValue : nDefault;
        }
    }
}
