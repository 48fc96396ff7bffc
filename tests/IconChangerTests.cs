/*
 * Exercises the IconChanger plug-in against the app's logo picture box: saving a local file or a
 * web address, falling back to the temp copy, reapplying saved settings at logon, and refusing to
 * save on failure or for standard users. xUnit makes a new instance per test, so each test gets
 * its own logged-on host, a plug-in bound to it and the logo found by name, and Dispose frees the
 * host. Save fills the plug-in's page controls and calls OnSave, keeping the shown messages in
 * messages for the asserts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using MideTro.IconChanger;
using Xunit;

namespace MideTro.Tests
{
    public class IconChangerTests : IDisposable
    {
        // The plug-in's own temp copy; MONO_IOMAP maps its backslash.
        private static readonly string TempCopy = Path.GetTempPath() + @"\MideTroIconChanger";
        private readonly TestHost host = new TestHost();
        private readonly IconChanger.IconChanger plugin;
        private readonly PictureBox logo;
        private List<string> messages;

        public IconChangerTests()
        {
            // Deleting any copy left by an earlier test keeps the cached-copy checks from passing
            // on stale bytes.
            File.Delete(TempCopy);
            host.LogOn();
            plugin = new IconChanger.IconChanger { ActApp = host.App };
            // Searches all nested controls for q7Picture and takes the first match.
            logo = (PictureBox)host.App.Controls.Find("q7Picture", true)[0];
        }

        public void Dispose() => host.Dispose();

        [Fact]
        public void SavingALocalFileShowsItStretchedKeepsACopyAndAnEmptyPathRestoresTheLogoAlsoAtTheNextLogon()
        {
            Image original = logo.Image;
            string file = Png(Color.Red, Path.Combine(host.Folder, "logo.png"));

            Assert.True(Save(file, local: true));

            // Png fills every pixel of a 4×4 image, so pixel (1,1) shows the colour however the
            // image is stretched.
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)logo.Image).GetPixel(1, 1).ToArgb());
            Assert.Equal(PictureBoxSizeMode.StretchImage, logo.SizeMode);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(TempCopy));
            Assert.Contains(file, File.ReadAllText(Path.Combine(host.Folder, "Images", "IconChanger.json")));

            // An empty path must restore the very Image object that was shown before the first
            // save, so Assert.Same checks the reference.
            Assert.True(Save("", local: true));
            Assert.Same(original, logo.Image);

            // A new plug-in at a licensed logon reads the saved empty path and leaves the original
            // logo in place.
            Licence.Set(true);
            new IconChanger.IconChanger { ActApp = host.App }.OnActLogon();
            Assert.Same(original, logo.Image);
        }

        [Fact]
        public void AWebAddressIsDownloadedAndShownAndAFailedDownloadFallsBackToTheCachedCopy()
        {
            string url;
            using (var server = new ImageServer(Color.Lime))
            {
                url = server.Url;
                Assert.True(Save(url, local: false));
                Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)logo.Image).GetPixel(1, 1).ToArgb());
            }
            // The server is closed and the logo cleared, so the lime on the next save can only
            // come from the cached copy.
            logo.Image = null;

            Assert.True(Save(url, local: false));

            Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)logo.Image).GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void LogonBehindTheLicenceLoadsTheSavedSettingsIntoThePageAndAppliesThem()
        {
            string file = Png(Color.Red, Path.Combine(host.Folder, "logo.png"));
            Save(file, local: true, copy: true);
            Image before = logo.Image = new Bitmap(2, 2);
            var next = new IconChanger.IconChanger { ActApp = host.App };

            // Without a licence, this logon must leave the logo untouched.
            next.OnActLogon();
            Assert.Same(before, logo.Image);

            Licence.Set(true);
            next.OnActLogon();

            UserControl page = next.ConfigurationInterface;
            Assert.Equal(file, page.Controls["tbFilePath"].Text);
            Assert.True(((CheckBox)page.Controls["ckbSaveLocalCopy"]).Checked);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)logo.Image).GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void ASaveFailureShowsTheMessageAndKeepsThePageOpenAndOnlyAdministratorsSave()
        {
            // A directory in the place where the settings file goes makes writing that file fail.
            Directory.CreateDirectory(Path.Combine(host.Folder, "Images", "IconChanger.json"));

            Assert.False(Save("x.png", local: true));

            Assert.StartsWith("Icon Changer: The settings could not be saved: ", Assert.Single(messages));

            // A standard user gets no configuration page, and OnSave still returns true.
            host.LogOnStandardUser();
            Assert.Null(plugin.ConfigurationInterface);
            Assert.True(plugin.OnSave());
        }

        private bool Save(string path, bool local, bool copy = false)
        {
            UserControl page = plugin.ConfigurationInterface;
            page.Controls["tbFilePath"].Text = path;
            ((RadioButton)page.Controls[local ? "rbLocal" : "rbURL"]).Checked = true;
            ((CheckBox)page.Controls["ckbSaveLocalCopy"]).Checked = copy;
            bool saved = false;
            // Every message shown during OnSave is answered with OK and returned, replacing the
            // previous list.
            messages = Dialogs.Answer(() => saved = plugin.OnSave(), "OK");
            return saved;
        }

        private static byte[] Png(Color color)
        {
            using var bitmap = new Bitmap(4, 4);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Png);
            return stream.ToArray();
        }

        private static string Png(Color color, string file)
        {
            File.WriteAllBytes(file, Png(color));
            return file;
        }

        /// <summary>Serves one PNG from 127.0.0.1 on a free port until disposed.</summary>
        private sealed class ImageServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public ImageServer(Color color)
            {
                // Binding to port 0 lets the system pick a free port; the probe is then stopped so
                // that HttpListener can take the port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                WebRequest.DefaultWebProxy = null;
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                Url = $"http://127.0.0.1:{port}/logo.png";
                byte[] png = Png(color);
                new Thread(() =>
                {
                    try
                    {
                        // Every request gets the same bytes. After Close, GetContext throws and
                        // the empty catch ends the thread, which runs in the background so it
                        // never holds the process open.
                        while (true)
                        {
                            HttpListenerContext context = listener.GetContext();
                            context.Response.OutputStream.Write(png, 0, png.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }) { IsBackground = true }.Start();
            }

            public string Url { get; }

            public void Dispose() => listener.Close();
        }
    }
}
