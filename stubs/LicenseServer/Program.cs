// Stand-in for the maker's licence server, which can't be had here. It listens on this machine at
// the address that the checker's string table names, reads the fields of the two requests that
// VWLicense sends, the online check and activation, and always refuses: every device is blocked
// and no licence key is known.
using System;
using System.Net;
using System.Text;
using System.Threading;
using ResourceStrings;

namespace LicenseServer
{
    public static class Program
    {
        public static void Main()
        {
            HttpListener listener = Start();
            Console.WriteLine("Licence server stand-in listening on " + string.Join(", ", listener.Prefixes));
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Starts listening and answers requests on a background thread until the listener is stopped.</summary>
        public static HttpListener Start()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(new Uri(ResourceLookup.rJJbjrvABH(1658)).GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            new Thread(() => Serve(listener)) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                string answer = Answer(context.Request);
                context.Response.StatusCode = answer == null ? 400 : 200;
                byte[] body = Encoding.UTF8.GetBytes(answer ?? "Bad request");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string Answer(HttpListenerRequest request)
        {
            string product = request.QueryString["product"];
            string deviceId = request.QueryString["deviceId"];
            if (string.IsNullOrEmpty(product) || string.IsNullOrEmpty(deviceId))
                return null;
            string path = request.Url.AbsolutePath;
            string licenseType = request.QueryString["licenseType"];
            if (path == PathOf(1658) && !string.IsNullOrEmpty(licenseType))
            {
                Console.WriteLine("Online check of " + product + " (" + licenseType + ") on " + deviceId + ": blocked");
                return ResourceLookup.rJJbjrvABH(1874);
            }
            string licenseKey = request.QueryString["licenseKey"];
            if (path == PathOf(4558) && !string.IsNullOrEmpty(licenseKey))
            {
                Console.WriteLine("Activation of " + product + " with key " + licenseKey + " on " + deviceId + ": unknown key");
                return ResourceLookup.rJJbjrvABH(4818);
            }
            return null;
        }

        static string PathOf(int id)
        {
            return new Uri(ResourceLookup.rJJbjrvABH(id)).AbsolutePath;
        }
    }
}
