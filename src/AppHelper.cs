using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
#if !__MACOS__
using Microsoft.Samples;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
#endif

namespace Ardio
{
    /// <summary>
    /// The helpers of both programs; the Windows program's own are inside !__MACOS__, the macOS
    /// program's in AppHelper.Mac.cs.
    /// </summary>
    partial class AppHelper
    {
#if !__MACOS__
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr LoadCursor(IntPtr hInstance, int lpCursorName);
#endif
        public static readonly HttpClient restClient = new HttpClient();

        public enum win32cursors
        {
            IDC_APPSTARTING = 32650,
            IDC_ARROW = 32512,
            IDC_CROSS = 32515,
            IDC_HAND = 32649,
            IDC_HELP = 32651,
            IDC_IBEAM = 32513,
            IDC_NO = 32648,
            IDC_SIZEALL = 32646,
            IDC_SIZENESW = 32643,
            IDC_SIZENS = 32645,
            IDC_SIZENWSE = 32642,
            IDC_SIZEWE = 32644,
            IDC_UPARROW = 32516,
            IDC_WAIT = 32514
        }

        public static int systemDpi
        {
            get;
            set;
        }

#if !__MACOS__
        public static Cursor GetSystemCursor(win32cursors curType)
        {
            return new Cursor(LoadCursor(IntPtr.Zero, (int)curType));
        }
#endif

        public static bool IsHighDPI()
        {
            // 120 DPI corresponds to 125% scaling; at 96 DPI or below the normal layout is used.
            if (AppHelper.systemDpi >= 120)
                return true;

            return false;
        }

#if !__MACOS__
        /// <summary>
        /// Fire-and-forget: an async void method, so callers cannot await it, and any network or
        /// parse failure is swallowed without a message.
        /// </summary>
        public static async void CheckForUpdate(Form parent)
        {
            // The platform and running version travel as query parameters, so the service decides
            // whether the reply marks a newer build.
            string url = string.Concat(Ardio.Constants.ardioUpdateUrl, "?p=win&v=", Application.ProductVersion);

            try
            {
                var response = await restClient.GetAsync(url);
                var content = await response.Content.ReadAsStringAsync();

                UpdateInfo(content, parent);
            }
            catch (Exception)
            { 
                
            }
        }

        private static void UpdateInfo(string content, Form parent)
        {
            try
            {
                UpdateObject uo = JsonConvert.DeserializeObject<UpdateObject>(content);

                // A reply whose "new" field is false or missing shows nothing.
                if (uo.isNew)
                {
                    TaskDialog td = new TaskDialog();
                    // The custom button id 99 is what Show returns when the download button is
                    // pressed; any other result, including Cancel, leaves without action.
                    TaskDialogButton tdbOK = new TaskDialogButton(99, "Last ned");
                    TaskDialogButton[] tdButtons = { tdbOK };
                    td.CommonButtons = TaskDialogCommonButtons.Cancel;
                    td.Buttons = tdButtons;
                    td.CustomMainIcon = parent.Icon;
                    td.WindowTitle = Application.ProductName;
                    td.MainInstruction = "En oppdatering er tilgjengelig";
                    td.Content = UpdateText(uo, Application.ProductVersion);

                    if (td.Show(parent) == 99)
                    {
                        OpenDownload(uo.url);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
#endif

        /// <summary>
        /// The text of an update offer, as both programs show it.
        /// </summary>
        static string UpdateText(UpdateObject uo, string currentVersion)
        {
            return "En oppdatering er tilgjengelig for Ardio\n\n" + "Ny versjon: " + uo.version +
               "\nDin versjon: " + currentVersion +
               "\n\nNytt i denne versjonen:\n" + uo.whatsnew + "\n\nVil du laste ned oppdateringen?";
        }

        static void OpenDownload(string url)
        {
            Uri downloadUri;
            // Only an absolute http or https URL from the reply is opened in the
            // browser; anything else is ignored without notice.
            if (Uri.TryCreate(url, UriKind.Absolute, out downloadUri) &&
                (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
            {
                OpenUrl(downloadUri.AbsoluteUri);
            }
        }

        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters, two per byte.
        /// </summary>
        public static string GenerateHash(string input)
        {
            var md5 = MD5.Create();
            var comp = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sb = new StringBuilder();

            foreach (byte b in comp)
            {
                sb.Append(b.ToString("x2"));
            }

            return sb.ToString();
        }

#if !__MACOS__
        public static void SimpleAlert(string text, string title, Microsoft.Samples.TaskDialogIcon icon, Form owner)
        {
            TaskDialog dialog = new TaskDialog()
            {
                MainInstruction = title,
                Content = text,
                MainIcon = icon,
                WindowTitle = Application.ProductName
            };

            dialog.Show(owner);

        }
#endif

        public static async Task<string> GetFinalRedirectAsync(string url)
        {
            return await Task.Factory.StartNew<string>(() =>
            {
                // A null, empty or whitespace URL is handed back unchanged without any request
                // being made.
                if (string.IsNullOrWhiteSpace(url))
                    return url;

                // The loop runs until the counter, tested and then decremented, goes below zero,
                // so at most nine HEAD requests are made before the last Location seen is
                // returned.
                int maxRedirCount = 8;  // prevent infinite loops
                string newUrl = url;
                do
                {
                    HttpWebRequest req = null;
                    HttpWebResponse resp = null;
                    try
                    {

                        req = (HttpWebRequest)WebRequest.Create(url);
                        req.Method = "HEAD";
                        // Redirects are followed by hand so that each Location can be captured and
                        // resolved against the current URL.
                        req.AllowAutoRedirect = false;
                        resp = (HttpWebResponse)req.GetResponse();
                        switch (resp.StatusCode)
                        {
                            case HttpStatusCode.OK:
                                // A 200 ends the walk at the URL that answered.
                                return newUrl;
                            case HttpStatusCode.Redirect:
                            case HttpStatusCode.MovedPermanently:
                            case HttpStatusCode.RedirectKeepVerb:
                            case HttpStatusCode.RedirectMethod:
                                newUrl = resp.Headers["Location"];
                                if (newUrl == null)
                                    return url;

                                // A Location without "://" is resolved against the URL that was
                                // just requested, so "/live" from a stream host becomes an
                                // absolute URL on that host.
                                if (newUrl.IndexOf("://", System.StringComparison.Ordinal) == -1)
                                {
                                    // Doesn't have a URL Schema, meaning it's a relative or absolute URL 
                                    var u = new Uri(new Uri(url), newUrl);
                                    newUrl = u.ToString();
                                }
                                break;
                            default:
                                // Any other status, such as 304 or a 3xx not listed above, stops
                                // the walk and returns the current URL.
                                return newUrl;
                        }
                        // The next pass requests the resolved target, so newUrl and url match at
                        // the top of every pass after the first.
                        url = newUrl;
                    }
                    catch (WebException)
                    {
                        // Return the last known good URL
                        return newUrl;
                    }
                    catch (Exception)
                    {
                        // Any non-web failure, such as a malformed Location that Uri cannot parse,
                        // yields null rather than a URL.
                        return null;
                    }
                    finally
                    {
                        if (resp != null)
                            resp.Close();
                    }
                } while (maxRedirCount-- > 0);

                return newUrl;
            });
        }

        public static void GoogleSearch(string searchString)
        {
            // The query is escaped so spaces and symbols survive; a null search opens an empty
            // query.
            OpenUrl("http://www.google.com/search?q=" + (searchString == null ? "" : Uri.EscapeDataString(searchString)));
        }

        /// <summary>
        /// Hands a URL to the browser. Where the runtime can't (Mono on Linux throws), xdg-open
        /// is asked instead.
        /// </summary>
        public static void OpenUrl(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                Process.Start("xdg-open", url);
            }
        }

        /// <summary>
        /// Channels match on favId alone, so two items with different ids but the same favId count
        /// as the same channel.
        /// </summary>
        public static bool ContainChannel(List<ChannelItem> channelList, ChannelItem channelToFind)
        {
            foreach (var channel in channelList)
            {
                if (channel.favId == channelToFind.favId)
                {
                    return true;
                }
            }

            return false;
        }
    }

    class UpdateObject
    {
        /// <summary>
        /// The service sends the flag as "new", which is a C# keyword, so it is mapped onto isNew.
        /// </summary>
        [JsonProperty("new")]
        public bool isNew { get; set; }
        public string whatsnew { get; set; }
        public string url { get; set; }
        public string version { get; set; }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
