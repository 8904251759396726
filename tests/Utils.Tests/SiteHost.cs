/*
 * Runs the example site in-process for the tests. Site copies the needed assemblies into the
 * site's bin folder and creates an ASP.NET application domain with SiteHost as its entry object.
 * Its Get, Status and Post calls cross into that domain through SiteHost.Request. Request drives
 * HttpRuntime with a SiteRequest, which carries a form body when posting, records the status and
 * signals when the request ends. SiteCollection makes xunit build one Site for every class in the
 * "Site" collection, so they share one application and its state.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using Utils.Web.SchemaValidator;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// Runs requests inside the example site's ASP.NET application domain.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        private class SiteRequest : SimpleWorkerRequest
        {
            private readonly byte[] _body;
            private readonly ManualResetEvent _ended = new ManualResetEvent(false);
            public int Status = 200;

            public SiteRequest(string page, string query, TextWriter output, string body)
                : base(page, query, output)
            {
                // A null body means a GET; otherwise the body is sent as UTF-8 bytes.
                _body = body == null ? null : Encoding.UTF8.GetBytes(body);
            }

            public override string GetHttpVerbName() { return _body == null ? "GET" : "POST"; }

            public override string GetKnownRequestHeader(int index)
            {
                // For a POST the runtime needs the content type and length to parse the form.
                // Every other header comes from the base request.
                if (_body != null && index == HeaderContentType)
                    return "application/x-www-form-urlencoded";
                if (_body != null && index == HeaderContentLength)
                    return _body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }

            public override byte[] GetPreloadedEntityBody() { return _body; }

            /// <summary>
            /// The whole body is preloaded, so the runtime has nothing more to read.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return _body != null; }

            public override void SendStatus(int statusCode, string statusDescription)
            {
                Status = statusCode;
                base.SendStatus(statusCode, statusDescription);
            }

            public override void EndOfRequest()
            {
                base.EndOfRequest();
                _ended.Set();
            }

            /// <summary>
            /// Waits at most 60 seconds; after a timeout Request returns whatever has been written
            /// so far.
            /// </summary>
            public void WaitForEnd() { _ended.WaitOne(TimeSpan.FromSeconds(60)); }
        }

        /// <summary>
        /// A GET, or a form POST when body is given; returns the status code and the page's HTML.
        /// </summary>
        public string[] Request(string page, string query, string body)
        {
            var writer = new StringWriter();
            var request = new SiteRequest(page, query ?? string.Empty, writer, body);
            HttpRuntime.ProcessRequest(request);
            // Processing can finish after ProcessRequest returns, so the writer is read only after
            // EndOfRequest.
            request.WaitForEnd();
            // Returns plain strings, which can cross the application domain boundary.
            return new[] { request.Status.ToString(), writer.ToString() };
        }

        /// <summary>
        /// SchemaValidators.DefaultProvider.Validate as a page calls it.
        /// </summary>
        public string[] Validate(string field, string schema, string value)
        {
            // The provider runs in the site's domain and expects an HttpContext, so a fresh one is
            // set for each call.
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("Default.aspx", string.Empty, new StringWriter()));
            return SchemaValidators.DefaultProvider.Validate(field, schema, value);
        }

        /// <summary>
        /// A null lease keeps this remote object alive, so the proxy in Site never expires during a
        /// long run.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }
    }

    /// <summary>
    /// The example site copied beside the tests, with Utils.dll, the stand-in and this assembly in its bin/.
    /// </summary>
    public class Site
    {
        public readonly SiteHost Host;

        public Site()
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string site = Path.Combine(baseDirectory, "Site");
            // CreateDirectory does nothing if bin already exists, and the copies overwrite, so
            // each run refreshes the assemblies.
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            foreach (string assembly in new[] { "Utils.dll", "AjaxControlToolkit.dll", "Utils.Tests.dll" })
                File.Copy(Path.Combine(baseDirectory, assembly), Path.Combine(site, "bin", assembly), true);
            // The new domain loads SiteHost from the site's bin, which is why Utils.Tests.dll is
            // copied there.
            Host = (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", site);
        }

        public string Get(string page, string query = null)
        {
            string[] response = Host.Request(page, query, null);
            // Any status other than 200 fails the test; Status is used where other codes are
            // expected.
            Assert.Equal("200", response[0]);
            return response[1];
        }

        public int Status(string page, string query)
        {
            return int.Parse(Host.Request(page, query, null)[0]);
        }

        /// <summary>
        /// Posts the form of the page's HTML with its view state and the given fields.
        /// </summary>
        public string Post(string page, string html, NameValueCollection fields)
        {
            var body = new StringBuilder();
            // Copies the hidden state fields from the previous response by HTML-decoding each
            // attribute value and URL-encoding it. A field that is missing is skipped.
            foreach (string hidden in new[] { "__VIEWSTATE", "__EVENTVALIDATION", "__VIEWSTATEGENERATOR" })
            {
                var match = System.Text.RegularExpressions.Regex.Match(html, "id=\"" + hidden + "\" value=\"([^\"]*)\"");
                if (match.Success)
                    body.Append(hidden + "=" + HttpUtility.UrlEncode(HttpUtility.HtmlDecode(match.Groups[1].Value)) + "&");
            }
            // The given fields come after the hidden ones, and the trailing "&" is left in the
            // body.
            foreach (string key in fields)
                body.Append(HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(fields[key]) + "&");
            string[] response = Host.Request(page, null, body.ToString());
            Assert.Equal("200", response[0]);
            return response[1];
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }
}
