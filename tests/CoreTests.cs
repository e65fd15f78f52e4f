/*
 * Exercises the core helpers one at a time: the bool-list text format, the settings wrapper's
 * defaults and stored values, the URL taken from a launch intent, and the photo upload over HTTP.
 * The upload test points the static DataService.UPLOAD_PHOTO_SERVICE field at a local
 * HttpListener. It then plays the server side of each request, so the request format and the
 * mapping from status to result can be checked.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using LanleDex.Core;
using LanleDex.Core.Utils;
using LanleDex.Droid.Utils;
using Plugin.Settings;
using Xunit;

namespace LanleDex.Tests
{
    public class CoreTests
    {
        [Fact]
        public void BoolStringConverterRoundTripsAndRejectsEmptyPieces()
        {
            // Convert joins the values with '|' using each bool's text form, and ConvertBack
            // splits and parses them back. Null input gives an empty array, while a trailing '|'
            // leaves a piece that bool parsing rejects with FormatException.
            Assert.Equal("True|False|True", BoolStringConverter.Convert(new[] { true, false, true }));
            Assert.Equal(new[] { true, false, true }, BoolStringConverter.ConvertBack("True|False|True"));
            Assert.Empty(BoolStringConverter.ConvertBack(null));
            Assert.Throws<FormatException>(() => BoolStringConverter.ConvertBack("True|"));
        }

        /// <summary>
        /// Clearing the in-memory values makes every getter fall back to its default, as on a fresh
        /// install: first launch true, topics off, global on, no saved selection.
        /// </summary>
        [Fact]
        public void SettingsManagerKeepsEachSettingWithItsDefault()
        {
            ((MemorySettings)CrossSettings.Current).Values.Clear();
            Assert.True(SettingsManager.IsFirstLaunch);
            Assert.False(SettingsManager.GetTopicsNotifications);
            Assert.True(SettingsManager.GetGlobalNotifications);
            Assert.Null(SettingsManager.Indexes);
            Assert.Equal("", SettingsManager.GeneralSettings);

            // A written value must then win over the default on the next read.
            SettingsManager.GetGlobalNotifications = false;
            SettingsManager.Indexes = "True";
            Assert.False(SettingsManager.GetGlobalNotifications);
            Assert.Equal("True", SettingsManager.Indexes);
        }

        [Fact]
        public void GetIntentUrlTakesTheDataThenTheExtra()
        {
            var link = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://www.torbezo.pt/noticias/1")).PutExtra("path_url", "other");
            Assert.Equal("www.torbezo.pt/noticias/1", IntentUtils.GetIntentUrl(link, "path_url"));
            Assert.Equal("https://www.torbezo.pt/x", IntentUtils.GetIntentUrl(new Intent(Intent.ActionView).PutExtra("path_url", "https://www.torbezo.pt/x"), "path_url"));
            Assert.Null(IntentUtils.GetIntentUrl(new Intent(Intent.ActionView).PutExtra("other", "x"), "path_url"));
        }

        [Fact]
        public async Task FileUploadPutsTheStreamAndAnswersTrueOnlyOn200()
        {
            // Port 0 makes the OS pick a free port, and the listener is stopped at once so
            // HttpListener can take the same port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            DataService.UPLOAD_PHOTO_SERVICE = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/photo/";
            port.Stop();
            using var server = new HttpListener();
            // HttpListener needs prefixes that end in '/', which the built service address does.
            server.Prefixes.Add(DataService.UPLOAD_PHOTO_SERVICE);
            server.Start();

            foreach (var status in new[] { 200, 500 })
            {
                // The upload starts before GetContextAsync so the request is already in flight.
                // Its task cannot finish until the response below is closed.
                var upload = DataService.FileUpload(new MemoryStream(new byte[] { 1, 2, 3 }));
                var context = await server.GetContextAsync();
                Assert.Equal("PUT", context.Request.HttpMethod);
                Assert.StartsWith("multipart/form-data; boundary=", context.Request.ContentType);
                // Latin1 maps each byte to one char, so bytes 1, 2, 3 read back as U+0001..U+0003.
                // That lets the raw file part, followed by CRLF and the next boundary's "--", be
                // matched as text.
                Assert.Contains("name=file\r\n\r\n\u0001\u0002\u0003\r\n--", new StreamReader(context.Request.InputStream, Encoding.Latin1).ReadToEnd());
                context.Response.StatusCode = status;
                context.Response.Close();
                Assert.Equal(status == 200, await upload);
            }
            // A null stream is expected to give false.
            Assert.False(await DataService.FileUpload(null));
        }
    }
}
