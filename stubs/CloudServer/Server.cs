// A small working stand-in for the UDI cloud server, which can't be had here. It answers the four
// calls UDI_API makes (api/user_account, api/productlist, api/productdetail, api/putProductList)
// over HTTP on a loopback port, from a JSON data file of accounts, products and product details,
// in the envelopes UDI_API reads: {"status":"200","description":...}, or on a failure an HTTP
// error status whose status text is the message, with the body {"status":"<code>","message":...}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    /// <summary>
    /// Serves http://127.0.0.1:port/ from a data file laid out as
    /// {"accounts":[{"account","rolecode","password",...}], "products":{"company":[product,...]},
    /// "details":{"company":{"product_pk":detail}}}. Every call must carry the account (the
    /// company), rolecode and password of one of the accounts. A put replaces the company's
    /// product list for the life of the server; the data file is only read.
    /// </summary>
    public class Server
    {
        private readonly object _lock = new object();
        private HttpListener _listener;
        private Thread _thread;
        private JObject _data;

        /// <summary>
        /// The base address, "http://127.0.0.1:port/", once started.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// Reads dataFile and starts answering on the loopback port. Throws if the file can't be
        /// read or the port can't be had.
        /// </summary>
        public void Start(int port, string dataFile)
        {
            _data = JObject.Parse(File.ReadAllText(dataFile, Encoding.UTF8));
            Url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            _listener = listener;
            _thread = new Thread(() => _serve(listener));
            _thread.IsBackground = true;
            _thread.Start();
        }

        public void Stop()
        {
            if (_listener == null)
            {
                return;
            }
            _listener.Close();
            _thread.Join(5000);
            _listener = null;
        }

        private void _serve(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Close ends the wait for the next request.
                    return;
                }
                try
                {
                    _answer(context);
                }
                catch (Exception ex)
                {
                    try
                    {
                        _write(context.Response, 500, "Server error", _error(500, ex.Message));
                    }
                    catch (Exception)
                    {
                        // The client has gone.
                    }
                }
            }
        }

        private void _answer(HttpListenerContext context)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Dictionary<string, string> form = ParseForm(body);
            string call = context.Request.Url.AbsolutePath.Trim('/');
            int code;
            string message;
            JToken description;
            lock (_lock)
            {
                code = _handle(call, form, out message, out description);
            }
            if (code == 200)
            {
                JObject ok = new JObject();
                ok["status"] = "200";
                ok["description"] = description;
                _write(context.Response, 200, "OK", ok);
            }
            else
            {
                _write(context.Response, code, message, _error(code, message));
            }
        }

        /// <summary>
        /// Gives the HTTP status; on 200 the description to send, otherwise the message.
        /// </summary>
        private int _handle(string call, Dictionary<string, string> form, out string message, out JToken description)
        {
            message = null;
            description = null;
            string[] calls = { "api/user_account", "api/productlist", "api/productdetail", "api/putProductList" };
            if (!calls.Contains(call))
            {
                message = "No such call: /" + call;
                return 404;
            }
            JObject account = _login(form);
            if (account == null)
            {
                message = "Wrong account, rolecode or password";
                return 401;
            }
            string company = (string)account["account"];
            switch (call)
            {
                case "api/user_account":
                    description = new JArray(_data["accounts"].Children<JObject>().Where(a => (string)a["account"] == company));
                    return 200;

                case "api/productlist":
                    description = _data["products"]?[company] ?? new JArray();
                    return 200;

                case "api/productdetail":
                    form.TryGetValue("product_pk", out string pk);
                    description = pk == null ? null : _data["details"]?[company]?[pk];
                    if (description == null)
                    {
                        message = "No product detail for " + pk;
                        return 404;
                    }
                    return 200;

                default:
                    JArray products = null;
                    try
                    {
                        products = JObject.Parse(form.ContainsKey("data") ? form["data"] : "")["description"] as JArray;
                    }
                    catch (JsonException)
                    {
                    }
                    if (products == null)
                    {
                        message = "data holds no product list";
                        return 400;
                    }
                    if (!(_data["products"] is JObject))
                    {
                        _data["products"] = new JObject();
                    }
                    _data["products"][company] = products;
                    description = products.Count + " products stored";
                    return 200;
            }
        }

        private JObject _login(Dictionary<string, string> form)
        {
            form.TryGetValue("account", out string account);
            form.TryGetValue("rolecode", out string rolecode);
            form.TryGetValue("password", out string password);
            if (account == null || rolecode == null || password == null)
            {
                return null;
            }
            return _data["accounts"].Children<JObject>().FirstOrDefault(a => (string)a["account"] == account
                && (string)a["rolecode"] == rolecode && (string)a["password"] == password);
        }

        /// <summary>
        /// Splits a url-encoded form body into its name=value pairs, each decoded.
        /// </summary>
        public static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            return form;
        }

        private static JObject _error(int code, string message)
        {
            JObject error = new JObject();
            error["status"] = code.ToString();
            error["message"] = message;
            return error;
        }

        private static void _write(HttpListenerResponse response, int code, string statusText, JObject body)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(body.ToString(Formatting.None));
            response.StatusCode = code;
            response.StatusDescription = statusText;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
