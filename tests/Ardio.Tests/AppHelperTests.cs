/*
 * Tests the program's AppHelper, which is reached by reflection through Harness. The redirect walk
 * in GetFinalRedirectAsync runs against a small HTTP host on the loopback address. The update
 * check is driven both through CheckForUpdate and by feeding JSON replies straight into
 * UpdateInfo, with the dialog's answer and the URLs handed to the browser collected for the
 * asserts.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static Ardio.Tests.Harness;

namespace Ardio.Tests
{
    public class AppHelperTests
    {
        /// <summary>
        /// A host of the test's own on 127.0.0.1 (not proxied): /abs redirects with an absolute
        /// Location to the stand-in's relative redirect, /loop to itself, anything else is 404.
        /// </summary>
        static int RedirectHost()
        {
            // Port 0 lets the system choose a free port, which the caller builds into its URLs.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Serves one request per connection until the process ends, reading only the request
            // line; as a background thread it never holds the test run open.
            new Thread(() =>
            {
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        // A request line such as "GET /abs HTTP/1.1" splits on spaces, so its
                        // second token is the path.
                        string path = new StreamReader(stream).ReadLine().Split(' ')[1];
                        string answer = path == "/abs" ? "301 Moved\r\nLocation: http://tx-bauerno.sharp-stream.com/http_live.php?i=kiss_no_mp3"
                            : path == "/loop" ? "302 Found\r\nLocation: /loop" : "404 Not Found";
                        // Content-Length 0 and Connection: close let the client finish without
                        // waiting for a body or reusing the socket.
                        byte[] bytes = Encoding.ASCII.GetBytes("HTTP/1.1 " + answer + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static string FinalUrl(string url)
        {
            // The returned task is awaited synchronously through Result.
            return ((System.Threading.Tasks.Task<string>)Call(ProgramType("Ardio.AppHelper"), "GetFinalRedirectAsync", url)).Result;
        }

        [Fact]
        public void TheRedirectWalkFollowsAbsoluteAndRelativeLocationsToItsEnd()
        {
            string host = "http://127.0.0.1:" + RedirectHost();
            // After the absolute redirect, the walk also follows the next host's relative
            // redirect, resolved against that host.
            Assert.Equal("http://tx-bauerno.sharp-stream.com/kiss_no_mp3", FinalUrl(host + "/abs"));
            Assert.Equal("http://p4.p4groupaudio.com/P04_MH", FinalUrl("http://p4.p4groupaudio.com/P04_MH"));
            // A redirect to itself ends the walk at the URL it started from.
            Assert.Equal(host + "/loop", FinalUrl(host + "/loop"));
            Assert.Equal(host + "/gone", FinalUrl(host + "/gone"));
            // Input that is not a usable URL comes back unchanged.
            Assert.Equal(" ", FinalUrl(" "));
        }

        [Fact]
        public void ANewerVersionIsOfferedAndItsDownloadHandedOn()
        {
            FreshPrefs();
            var form = new Form();
            RestartServer("99.0.0");
            try
            {
                // The answer is armed before the call that shows the offer, and the texts it
                // collects are checked afterwards.
                var offer = Press("Last ned");
                Call(ProgramType("Ardio.AppHelper"), "CheckForUpdate", form);
                Assert.True(WaitFor(() => BrowsedUrls().Length == 1));
                Assert.Contains("En oppdatering er tilgjengelig", offer);
                Assert.Equal("http://blog.radioapp.example/ardio/download", BrowsedUrls()[0]);
            }
            finally
            {
                // Restored in finally so the raised version does not outlast this test, even when
                // an assert fails.
                RestartServer("1.0.0");
            }
        }

        /// <summary>
        /// A reply without "new" offers nothing; an offer whose URL is not http or https hands
        /// nothing to the browser.
        /// </summary>
        [Fact]
        public void RepliesWithoutANewWebVersionHandNothingOn()
        {
            FreshPrefs();
            var form = new Form();
            var offers = Press("Last ned");
            // Without "new", even a valid http URL gives no offer.
            Call(ProgramType("Ardio.AppHelper"), "UpdateInfo", "{\"version\":\"9.0\",\"url\":\"http://x.example/\"}", form);
            Assert.Empty(offers);
            Call(ProgramType("Ardio.AppHelper"), "UpdateInfo", "{\"new\":true,\"version\":\"9.0\",\"url\":\"file:///etc/passwd\"}", form);
            Assert.NotEmpty(offers);
            // The condition never holds, so this simply waits half a second, giving any late
            // hand-off time to appear before the empty check.
            WaitFor(() => false, 0.5);
            Assert.Empty(BrowsedUrls());
        }
    }
}
