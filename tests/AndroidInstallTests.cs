using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Alnotor.PocketSetup;
using Xunit;

namespace Alnotor.Tests
{
    public class AndroidInstallTests
    {
        private const string Package = "com.alnotor.android.MobileSMARTS.v3.WH";
        private const string Sent = "The database sent to the device!";

        /// <summary>
        /// Builds a minimal real APK with aapt from a manifest naming only the package, so the
        /// installer's APK reader has a valid file. A non-zero aapt exit fails the test here. The
        /// path is returned so a call can stand inline.
        /// </summary>
        private static string Apk(string file, string package = Package)
        {
            string dir = Ui.TempDir();
            File.WriteAllText(Path.Combine(dir, "AndroidManifest.xml"), "<manifest package=\"" + package + "\"><application/></manifest>");
            string output;
            Assert.Equal(0, AndroidDevice.Run("aapt", "package -f -M \"" + Path.Combine(dir, "AndroidManifest.xml") + "\" -F \"" + file + "\"", out output));
            return file;
        }

        /// <summary>
        /// A database whose Update/Android index names its client package.
        /// </summary>
        private static string Database(string filePath, bool apk = true)
        {
            // Documents/Receipt.xml is the file later expected on the device, which proves the
            // database was sent.
            string database = Installer.Database(), android = Path.Combine(database, "Update", "Android");
            Directory.CreateDirectory(android);
            File.WriteAllText(Path.Combine(database, "Documents", "Receipt.xml"), "receipt");
            // With apk false the file is plain text, so reading the APK information fails.
            if (apk)
                Apk(Path.Combine(android, "wh.apk"));
            else
                File.WriteAllText(Path.Combine(android, "wh.apk"), "not an APK");
            // FilePath is written as given, so callers choose the separator. The local tests use
            // backslashes and the server test uses slashes.
            File.WriteAllText(Path.Combine(android, "Versions.xml"), "<Versions><Version Variant=\"WH\" Number=\"3.1.0.5\" FilePath=\"" + filePath + "\"/></Versions>");
            return database;
        }

        /// <summary>
        /// The leading slash is trimmed because Path.Combine drops the terminal folder when the
        /// second path is rooted.
        /// </summary>
        private static string Device(string terminal, string path) => Path.Combine(terminal, path.TrimStart('/'));

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Starts a Python HTTP server on a free port of 127.0.0.1 and waits until it answers.
        /// </summary>
        public static Process Serve(string arguments, out int port)
        {
            port = FreePort();
            // The arguments take {0} for the port through string.Format, so any other brace in
            // them must be doubled.
            Process process = Process.Start(new ProcessStartInfo("python3", string.Format(arguments, port)) { UseShellExecute = false, RedirectStandardError = true });
            // The out parameter is copied because a lambda cannot capture an out parameter.
            int open = port;
            // A refused connection raises SocketException and counts as not yet listening. The
            // test fails if the server never answers.
            Assert.True(Ui.WaitFor(() => { try { using (new TcpClient("127.0.0.1", open)) return true; } catch (SocketException) { return false; } }, 10));
            return process;
        }

        public static string DataServer(string folder, out Process server)
        {
            int port;
            server = Serve("\"" + Path.Combine(Path.GetDirectoryName(typeof(AndroidInstallTests).Assembly.Location), "dataserver.py") + "\" {0} \"" + folder + "\"", out port);
            return "http://127.0.0.1:" + port + "/DataStorage.asmx";
        }

        private static void Install(Installer installer, string ending)
        {
            // The failure message lists every message shown, so a wrong ending can be seen.
            installer.Call("adbInstall_Click", null, EventArgs.Empty);
            Assert.True(Ui.WaitFor(() => Ui.Messages.Contains(ending), 60), string.Join(" | ", Ui.Messages));
            // Waiting for the button to be enabled again keeps the next step from starting while
            // this install still runs.
            Assert.True(Ui.WaitFor(() => installer.Get<Button>("buttonInstallAdb").Enabled, 10));
        }

        [Fact]
        public void InstallsTheClientOfALocalDatabaseAndSendsTheDatabase()
        {
            string database = Database(@"\Android\wh.apk"), terminal = Ui.TempDir();
            // Fields are id, name, folder, mode, connection and appId.
            Installer.Register(new[] { "a1_3", "North", database, "Local", "", "WarehouseFull" });
            using (Installer installer = new Installer(database, androidDevice: terminal))
            {
                Assert.True(Ui.WaitFor(() => installer.Get<Panel>("androidPanel").Visible, 10));
                // Kiosk gives the device-owner file, and autorun gives autorun=true in
                // started.txt.
                installer.Get<CheckBox>("checkBoxKiosk").Checked = true;
                installer.Get<CheckBox>("checkBoxAutoRun").Checked = true;
                Install(installer, Sent);
                Assert.Equal(Package + "\n", File.ReadAllText(Device(terminal, "/data/system/packages.txt")));
                Assert.Equal(Package + "/.AdminReceiver\n", File.ReadAllText(Device(terminal, "/data/system/device_owner.txt")));
                Assert.Equal(Package + " autorun=true\n", File.ReadAllText(Device(terminal, "/data/system/started.txt")));
                Assert.Equal("receipt", File.ReadAllText(Device(terminal, "/sdcard/PocketStore/MobileSMARTS/Documents/a1_3/Receipt.xml")));
                Assert.True(File.Exists(Device(terminal, "/sdcard/PocketStore/MobileSMARTS/Documents/a1_3/Configuration.xml")));
            }
        }

        [Fact]
        public void InstallsTheClientOfAServerDatabaseThroughTheServer()
        {
            string database = Database("/Android/wh.apk"), terminal = Ui.TempDir();
            Process server;
            string url = DataServer(database, out server);
            try
            {
                Installer.Register(new[] { "a2_3", "Server", database, "Server", url, "WarehouseBase" });
                using (Installer installer = new Installer(database, androidDevice: terminal))
                {
                    Install(installer, Sent);
                    Assert.Equal(Package + " autorun=false\n", File.ReadAllText(Device(terminal, "/data/system/started.txt")));
                    // Without kiosk no device owner is set.
                    Assert.False(File.Exists(Device(terminal, "/data/system/device_owner.txt")));
                    Assert.True(File.Exists(Device(terminal, "/sdcard/PocketStore/MobileSMARTS/Documents/a2_3/Receipt.xml")));
                }
            }
            finally
            {
                // The server is killed even when an assertion fails, so it does not outlive the
                // test.
                server.Kill();
            }
        }

        [Fact]
        public void OffersTheUpdateSiteWhenTheDatabaseHasNoClient()
        {
            // The proxy serves the site's files over TLS alone and writes each plain request to refused.
            string database = Installer.Database(), terminal = Ui.TempDir(), site = Ui.TempDir(), android = Path.Combine(site, "updates", "Android"), refused = Path.Combine(site, "refused.txt");
            Directory.CreateDirectory(android);
            Apk(Path.Combine(android, "ms.apk"), "com.alnotor.android.MobileSMARTS.v3");
            string index = Path.Combine(android, "Versions.xml"), versions = "<Versions><Version Variant=\"MobileSMARTS\" Number=\"3.2\" FilePath=\"{0}://alnotor.ru/updates/Android/ms.apk\"/></Versions>";
            File.WriteAllText(index, string.Format(versions, "http"));
            Installer.Register(new[] { "a3_3", "North", database, "Local", "", "" });
            int port;
            Process proxy = Serve("\"" + Path.Combine(Path.GetDirectoryName(typeof(AndroidInstallTests).Assembly.Location), "siteproxy.py") + "\" {0} \"" + site + "\" \"" + refused + "\"", out port);
            // Proxy and certificate validation are process-wide, so both are saved and restored in
            // finally. Otherwise later tests would go through the proxy and accept any
            // certificate.
            IWebProxy systemProxy = WebRequest.DefaultWebProxy;
            RemoteCertificateValidationCallback validation = ServicePointManager.ServerCertificateValidationCallback;
            try
            {
                using (Installer installer = new Installer(database, androidDevice: terminal))
                {
                    // Ui.Answer answers every question. No declines the update site and ends with
                    // the no-package message.
                    Ui.Answer = text => DialogResult.No;
                    installer.Call("adbInstall_Click", null, EventArgs.Empty);
                    Assert.True(Ui.WaitFor(() => installer.Get<Button>("buttonInstallAdb").Enabled));
                    Assert.StartsWith("No Android client installation package found", Ui.LastMessage);

                    // Every WebRequest goes through the local proxy, so the site's host is served
                    // from the site folder.
                    WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                    // The certificate that the proxy made for the site is taken in this test alone.
                    ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, errors) => true;
                    Ui.Answer = text => DialogResult.Yes;
                    // With the http link the download yields no readable APK and nothing is
                    // installed.
                    Install(installer, "Android client not installed. Failed to retrieve information from the APK file. The file may be corrupt.");
                    Assert.False(File.Exists(Device(terminal, "/data/system/packages.txt")));
                    File.WriteAllText(index, string.Format(versions, "https"));
                    Install(installer, Sent);
                    Assert.Equal("com.alnotor.android.MobileSMARTS.v3\n", File.ReadAllText(Device(terminal, "/data/system/packages.txt")));
                    // The refused file stays absent, so neither attempt sent a plain HTTP request
                    // through the proxy.
                    Assert.False(File.Exists(refused));
                }
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = validation;
                WebRequest.DefaultWebProxy = systemProxy;
                proxy.Kill();
            }
        }

        [Fact]
        public void RefusesAPackageThatIsNotAnApk()
        {
            string database = Database(@"\Android\wh.apk", apk: false), terminal = Ui.TempDir();
            Installer.Register(new[] { "a4_3", "North", database, "Local", "", "WarehouseFull" });
            using (Installer installer = new Installer(database, androidDevice: terminal))
            {
                Install(installer, "Android client not installed. Failed to retrieve information from the APK file. The file may be corrupt.");
                Assert.False(File.Exists(Device(terminal, "/data/system/packages.txt")));
            }
        }

        [Fact]
        public void DoesNotSendTheDatabaseWhenTheClientIsNotRun()
        {
            string database = Database(@"\Android\wh.apk"), terminal = Ui.TempDir();
            Installer.Register(new[] { "a5_3", "North", database, "Local", "", "WarehouseFull" });
            using (Installer installer = new Installer(database, androidDevice: terminal))
            {
                // No leaves the app unrun on the device. The package is installed, but the
                // database is not sent because the app folder is missing.
                Ui.Answer = text => DialogResult.No;
                Install(installer, "The database not sent to the device!\r\nMain app folder not yet created.\r\nTo create, run the app on the device.");
                Assert.True(File.Exists(Device(terminal, "/data/system/packages.txt")));
                Assert.False(Directory.Exists(Device(terminal, "/sdcard/PocketStore")));
            }
        }

        [Fact]
        public void PushReportsItsProgressAndStopsWhenCancelled()
        {
            string terminal = Ui.TempDir(), apk = Apk(Path.Combine(Ui.TempDir(), "wh.apk"));
            // There is no Installer here, so the device folder is set directly.
            System.Environment.SetEnvironmentVariable("ADB_DEVICE_DIR", terminal);
            using (AndroidDeviceAdbManager manager = new AndroidDeviceAdbManager(AndroidDevice.AdbPath, "aapt"))
            {
                CancellationTokenSource cancel = new CancellationTokenSource();
                // A token cancelled before the copy makes it return null and create nothing in
                // /data/local/tmp.
                cancel.Cancel();
                Assert.Null(manager.CopyFileToRemoteTempDirectory(apk, Package, cancel.Token));
                Assert.False(Directory.Exists(Device(terminal, "/data/local/tmp")));

                // The handler is added after the cancelled call, so only the second copy reports.
                // The sender carries the percentage, and the last report is 100.
                int last = -1;
                manager.FileProgress += (s, e) => last = (int)s;
                Assert.Equal("/data/local/tmp/" + Package + ".apk", manager.CopyFileToRemoteTempDirectory(apk, Package, CancellationToken.None));
                Assert.Equal(100, last);
                // A missing file gives null rather than an exception.
                Assert.Null(manager.GetApkInfo(Path.Combine(terminal, "missing.apk")));
            }
        }

        [Fact]
        public void ChoosesTheHighestVersionAboveTheCurrentOfTheVariant()
        {
            XDocument index = XDocument.Parse("<Versions><Version Variant=\"WH\" Number=\"3.1.0.5\" FilePath=\"wh31\"/><Version Variant=\"WH\" Number=\"3.10\" FilePath=\"wh310\"/>"
                + "<Version Variant=\"Retail\" Number=\"4.0\" FilePath=\"retail\"/></Versions>");
            // Variant matching ignores case. An empty variant takes the highest of all variants.
            // The chosen version must be strictly above the current one, and numbers compare as
            // versions: 3.10 is above 3.1.0.5.
            Func<string, Version, string> pick = (variant, current) => CheckUpdate.FindNewest(index, current, variant)?.FilePath;
            Assert.Equal("wh310", pick("wh", new Version(0, 0)));
            Assert.Equal("retail", pick("", new Version(0, 0)));
            Assert.Null(pick("WH", new Version(3, 10)));
            Assert.Null(pick("Egais3", new Version(0, 0)));

            string folder = Ui.TempDir();
            // No Versions.xml, an unparsable Number and an unreachable URL each give null. The
            // unreachable URL is also logged.
            Assert.Null(CheckUpdate.IsUpdateAvailableFullInfoPathLocal(folder, new Version(0, 0), "", ""));
            File.WriteAllText(Path.Combine(folder, "Versions.xml"), "<Versions><Version Number=\"x\"/></Versions>");
            Assert.Null(CheckUpdate.IsUpdateAvailableFullInfoPathLocal(folder, new Version(0, 0), "", ""));
            Assert.Null(CheckUpdate.IsUpdateAvailableFullInfoPath("http://127.0.0.1:" + FreePort() + "/Update/Android", new Version(0, 0), "", "", false));
            Assert.Contains("Reading the client versions at http://127.0.0.1", Installer.ReadLog());
        }
    }
}
