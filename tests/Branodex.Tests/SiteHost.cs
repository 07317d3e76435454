using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;

namespace Branodex.Tests
{
    /// <summary>
    /// A fresh temporary copy of site/ run as an ASP.NET application domain. Run makes one request
    /// in it: HttpContext.Current from a SimpleWorkerRequest, a new session, and the cookies that
    /// earlier requests set, carried as a browser carries them.
    /// </summary>
    public sealed class Site : IDisposable
    {
        /// <summary>Under Mono, application domains created from several threads at once race.</summary>
        private static readonly object Creating = new object();

        private readonly SiteHost host;

        public Site()
        {
            string testBin = AppDomain.CurrentDomain.BaseDirectory;
            string source = testBin;
            while (!Directory.Exists(Path.Combine(source, "site", "App_Data")))
            {
                source = Path.GetDirectoryName(source.TrimEnd(Path.DirectorySeparatorChar));
            }
            Root = Path.Combine(Path.GetTempPath(), "branodex-site-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(source, "site"), Root);
            Copy(testBin, Path.Combine(Root, "bin"));
            host = CreateHost();
        }

        /// <summary>The physical folder of the site copy.</summary>
        public string Root { get; private set; }

        /// <summary>The Cookie header that the next request sends.</summary>
        public string Cookies { get; set; }

        public string AppData(string FileName)
        {
            return File.ReadAllText(Path.Combine(Root, "App_Data", FileName));
        }

        /// <summary>
        /// Runs the call inside one request of the site. The call must capture nothing (it crosses
        /// into the site's domain): what it needs it reads from App_Data, the session or cookies.
        /// </summary>
        public void Run(Action call)
        {
            string failure;
            Cookies = host.Execute(call, Cookies, out failure);
            if (failure != null)
            {
                throw new Exception("In the site: " + failure);
            }
        }

        /// <summary>
        /// Runs the call in several requests, as requests of many visitors reach the site together:
        /// the first alone, the others at once, each on its own thread. Mono crashes when several
        /// threads load the same assembly reference at once, so the first loads what the call needs.
        /// </summary>
        public void RunAtOnce(int requests, Action call)
        {
            string cookies = Cookies;
            var failures = new string[requests];
            host.Execute(call, cookies, out failures[0]);
            var threads = Enumerable.Range(1, requests - 1).Select(i => new Thread(() => host.Execute(call, cookies, out failures[i]))).ToList();
            threads.ForEach(t => t.Start());
            threads.ForEach(t => t.Join());
            if (failures.Any(f => f != null))
            {
                throw new Exception("In the site: " + failures.First(f => f != null));
            }
        }

        /// <summary>Runs a call inside one request and hands its result back.</summary>
        public T Run<T>(Func<T> call)
        {
            return Run(host, call);
        }

        /// <summary>
        /// Saving Web.config restarts an ASP.NET application, and the site's settings are read once
        /// per application domain: this runs the call in a new domain over the same site copy, as
        /// the restarted application would.
        /// </summary>
        public T RunRestarted<T>(Func<T> call)
        {
            return Run(CreateHost(), call);
        }

        private SiteHost CreateHost()
        {
            lock (Creating)
            {
                return (SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", Root);
            }
        }

        private T Run<T>(SiteHost on, Func<T> call)
        {
            string failure;
            object result;
            Cookies = on.Execute(call, Cookies, out result, out failure);
            if (failure != null)
            {
                throw new Exception("In the site: " + failure);
            }
            return (T)result;
        }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }
    }

    /// <summary>Lives in the site's application domain and makes the requests there.</summary>
    public sealed class SiteHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string Execute(Action call, string cookies, out string failure)
        {
            object result;
            return Execute<object>(() => { call(); return null; }, cookies, out result, out failure);
        }

        public string Execute<T>(Func<T> call, string cookies, out object result, out string failure)
        {
            var context = new HttpContext(new Request(cookies));
            var session = new HttpSessionStateContainer(Guid.NewGuid().ToString("N"), new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            SessionStateUtility.AddHttpSessionStateToContext(context, session);
            HttpContext.Current = context;
            result = null;
            failure = null;
            try
            {
                result = call();
            }
            catch (Exception e)
            {
                failure = e.ToString();
            }
            finally
            {
                HttpContext.Current = null;
            }
            return Carry(cookies, context.Response.Cookies);
        }

        /// <summary>
        /// The browser's cookie jar after the response: set cookies replace (the last of one name
        /// wins), expired ones go.
        /// </summary>
        private static string Carry(string cookies, HttpCookieCollection set)
        {
            var jar = (cookies ?? "").Split(new[] { "; " }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Split(new[] { '=' }, 2)).ToDictionary(c => c[0], c => c.Length > 1 ? c[1] : "");
            for (int i = 0; i < set.Count; i++)
            {
                HttpCookie cookie = set[i];
                if (cookie.Expires != DateTime.MinValue && cookie.Expires < DateTime.Now)
                {
                    jar.Remove(cookie.Name);
                }
                else
                {
                    jar[cookie.Name] = cookie.Value;
                }
            }
            return jar.Count == 0 ? null : string.Join("; ", jar.Select(c => c.Key + "=" + c.Value));
        }

        private sealed class Request : SimpleWorkerRequest
        {
            private readonly string cookies;

            public Request(string cookies) : base("Default.aspx", "", new StringWriter())
            {
                this.cookies = cookies;
            }

            public override string GetKnownRequestHeader(int index)
            {
                return index == HeaderCookie ? cookies : base.GetKnownRequestHeader(index);
            }
        }
    }
}
