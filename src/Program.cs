/*
 * Downloads one configured URL into a configured directory over and over, pausing a configured
 * number of minutes between passes. Settings are read once at startup, and each pass writes to a
 * side file before moving it over the target.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;

namespace SemenProductionPlant {
    class Program {
        static void Main(string[] args) {
            var downloadFileUrl = ConfigurationManager.AppSettings["downloadFileUrl"];
            var checkEveryNthMinute = Convert.ToInt32(ConfigurationManager.AppSettings["checkEveryNthMinute"]);
            var saveToDirectory = ConfigurationManager.AppSettings["saveToDirectory"];

            var uri = new Uri(downloadFileUrl);
            // The saved name is the last segment of the URL path, so a path of /a/b.zip gives
            // b.zip.
            var filename = Path.GetFileName(uri.LocalPath);

            while (true) {
                Console.WriteLine("Downloading file '{0}' to directory '{1}'", filename, saveToDirectory);
                using (var client = new WebClient()) {
                    // Each pass overwrites the same target file, so only the latest download is
                    // kept.
                    // A failed pass leaves it in place and is retried on the next pass.
                    var target = String.Format("{0}/{1}", saveToDirectory, filename);
                    try {
                        // Writing to a .part file first means the target is replaced only after a
                        // download completes.
                        client.DownloadFile(uri.AbsoluteUri, target + ".part");
                        File.Move(target + ".part", target, true);
                    } catch (WebException e) {
                        Console.WriteLine("Download failed: {0}", e.Message);
                    }
                }

                Console.WriteLine("Done. Sleeping for '{0}' minute(s)", checkEveryNthMinute);
                // The setting fills the minutes field, so 15 pauses fifteen minutes.
                Thread.Sleep(new TimeSpan(0, 0, checkEveryNthMinute, 0));
            }
        }
    }
}
