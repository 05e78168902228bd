using System;
using AppKit;
using Foundation;
using Newtonsoft.Json;

namespace Ardio
{
    /// <summary>
    /// The macOS program's helpers.
    /// </summary>
    partial class AppHelper
    {
        /// <summary>
        /// The version of the app bundle, from its Info.plist.
        /// </summary>
        public static string VersionNo => NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleShortVersionString").ToString();

        /// <summary>
        /// A user notification, shown even while Ardio is the active app.
        /// </summary>
        public static void ShowNotification(string title, string text)
        {
            var center = NSUserNotificationCenter.DefaultUserNotificationCenter;
            center.ShouldPresentNotification = (c, n) => true;
            center.DeliverNotification(new NSUserNotification { Title = title, InformativeText = text });
        }

        public static void SimpleAlert(string text, string title, NSAlertStyle style, NSWindow owner)
        {
            var alert = new NSAlert
            {
                MessageText = title,
                InformativeText = text,
                AlertStyle = style
            };
            alert.RunSheetModal(owner);
        }

        /// <summary>
        /// Asks the update service as the Windows program does, with p=mac; a newer version is
        /// offered in an alert whose first button hands the download to the browser.
        /// </summary>
        public static async void CheckForUpdate(NSWindow parent)
        {
            string url = string.Concat(Constants.ardioUpdateUrl, "?p=mac&v=", VersionNo);

            try
            {
                var response = await restClient.GetAsync(url);
                UpdateObject uo = JsonConvert.DeserializeObject<UpdateObject>(await response.Content.ReadAsStringAsync());

                if (uo.isNew)
                {
                    var alert = new NSAlert
                    {
                        MessageText = "En oppdatering er tilgjengelig",
                        InformativeText = UpdateText(uo, VersionNo)
                    };
                    alert.AddButton("Last ned");
                    alert.AddButton("Avbryt");
                    // RunSheetModal returns 1000 for the first added button.
                    if (alert.RunSheetModal(parent) == 1000)
                        OpenDownload(uo.url);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
