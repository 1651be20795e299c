/*
 * Starts an external Python blog server once per test run from the static constructor, on a port
 * found free, and waits until it accepts connections before any test uses it. Url builds addresses
 * on that port. State reads the server's whole recorded state as JSON, and Post picks one recorded
 * post by its title. Weblog builds a weblog aimed at a path on the server. BlogServerFixture kills
 * the process when the xUnit collection "blog server" is done.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using Xunit;

namespace Syveren.Blogging.Tests
{
    /// <summary>
    /// The stand-in blog server of stubs/, started once on a free port for the tests that talk to
    /// a server, with its default user jane / secret, two blogs and three categories.
    /// </summary>
    static class BlogServer
    {
        public static readonly string Stubs;
        public static readonly int Port;
        private static Process server;

        static BlogServer()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder until one holding stubs/blogserver.py is found.
            // If no such folder exists, GetDirectoryName eventually returns null and Path.Combine
            // throws, failing type initialisation.
            while (!File.Exists(Path.Combine(folder, "stubs", "blogserver.py")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            Stubs = Path.Combine(folder, "stubs");

            // Binding port 0 lets the system pick a free loopback port. The listener is stopped
            // straight away so the server process can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            ProcessStartInfo start = new ProcessStartInfo("python3", Path.Combine(Stubs, "blogserver.py") + " " + Port);
            start.UseShellExecute = false;
            server = Process.Start(start);
            // Polls with a TCP connect every 100 ms. After more than 100 refused tries, roughly
            // ten seconds, the SocketException is rethrown and every test using BlogServer fails
            // to start.
            for (int tries = 0; ; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                    {
                        break;
                    }
                }
                catch (SocketException)
                {
                    if (tries > 100)
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                }
            }
        }

        public static void Stop()
        {
            server.Kill();
        }

        public static string Url(string path)
        {
            return "http://127.0.0.1:" + Port + path;
        }

        public static Dictionary<string, object> State()
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                // DeserializeObject yields nested dictionaries and object arrays, which the tests
                // cast as they read; UTF-8 keeps the non-ASCII names intact.
                return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(client.DownloadString(Url("/state")));
            }
        }

        /// <summary>
        /// The post the server keeps under this title.
        /// </summary>
        public static Dictionary<string, object> Post(string title)
        {
            // Single throws unless exactly one recorded post has this title. The state outlives
            // each test, so titles must differ across all tests that publish.
            return ((Dictionary<string, object>)State()["posts"]).Values.Cast<Dictionary<string, object>>().Single(post => (string)post["title"] == title);
        }

        public static Weblog Weblog(string name, BlogTool tool, string path)
        {
            Weblog weblog = App.NewWeblog(name, tool, Url(path));
            // Points the blog's own address at the server root in place of the closed-port address
            // App.NewWeblog sets.
            weblog.BlogUrl = Url("/");
            return weblog;
        }
    }

    /// <summary>
    /// Stops the server once the tests that use it are done.
    /// </summary>
    public class BlogServerFixture : IDisposable
    {
        public void Dispose()
        {
            BlogServer.Stop();
        }
    }

    /// <summary>
    /// Every class marked [Collection("blog server")] shares one fixture instance, so Stop runs
    /// once after all of them. Being in one collection also keeps them from running in parallel.
    /// </summary>
    [CollectionDefinition("blog server")]
    public class BlogServerCollection : ICollectionFixture<BlogServerFixture>
    {
    }
}
