/*
 * xUnit tests of the Windows CE installer form. Device paths are resolved as files under the local
 * folder returned by Installer.CeTerminal. Each test registers entries with Installer.Register and
 * opens an Installer. It then sets controls reached by name and runs the install through Setup,
 * which calls the private click handler. Results are checked through files under that folder, the
 * installer log and the recorded message box texts.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Alnotor.Tests
{
    public class WinCeSetupTests
    {
        /// <summary>
        /// With terminal T, the path \Program Files\X\Settings.config loses its leading backslash,
        /// its backslashes become slashes, and the result is T/Program Files/X/Settings.config.
        /// </summary>
        private static string OnTerminal(string terminal, string path) => Path.Combine(terminal, path.TrimStart('\\').Replace('\\', '/'));

        /// <summary>
        /// The handler is called directly with a null sender. The button must be enabled before the
        /// call and again after it, so a finished or failed run leaves it usable.
        /// </summary>
        private static void Setup(Installer installer)
        {
            Assert.True(installer.Get<Button>("setupButton").Enabled);
            installer.Call("setupButton_Click", null, EventArgs.Empty);
            Assert.True(installer.Get<Button>("setupButton").Enabled);
        }

        [Fact]
        public void InstallsSettingsAndClientFilesWithNoConfiguration()
        {
            Installer.Register();
            string terminal = Installer.CeTerminal(), client = Path.Combine(Installer.ProgramDir, "Client");
            // Client files are read from ProgramDir\Client, and the Lib subfolder must reach the
            // device's install folder with the same content.
            Directory.CreateDirectory(Path.Combine(client, "Lib"));
            File.WriteAllText(Path.Combine(client, "Lib", "Client.dll"), "client");
            try
            {
                using (Installer installer = new Installer(ceDevice: terminal))
                {
                    installer.Get<ComboBox>("msServerIpBox").Text = "10.1.1.1";
                    Setup(installer);
                    Assert.Equal("The installation is completed.", Ui.LastMessage);
                    Assert.Contains("value=\"10.1.1.1\"", File.ReadAllText(OnTerminal(terminal, @"\Program Files\MobileSMARTS\Settings.config")));
                    Assert.Equal("client", File.ReadAllText(OnTerminal(terminal, @"\Program Files\MobileSMARTS\Lib\Client.dll")));
                }
            }
            finally
            {
                // ProgramDir is shared by all tests, so the client folder is removed even when an
                // assertion fails.
                Directory.Delete(client, true);
            }
        }

        [Fact]
        public void InstallsTheConfigurationAndTheFilteredDocumentsIntoTheDefaultFolder()
        {
            string database = Installer.Database(), terminal = Installer.CeTerminal(), config = Path.Combine(Installer.ProgramDir, "CommonConfig.xml");
            foreach (string name in new[] { "Receipt.xml", "old.xml", "notes.bak" })
                File.WriteAllText(Path.Combine(database, "Documents", name), name);
            Installer.Register(new[] { "f_3", "North", database, "Local", "", "" });
            // goodFiles keeps names ending in .xml (Receipt.xml and old.xml), then badFiles drops
            // names starting with old. notes.bak and old.xml therefore stay behind, and only
            // Receipt.xml joins Configuration.xml on the device.
            File.WriteAllText(config, "<CommonConfig><goodFiles>\\.xml$</goodFiles><badFiles>^old</badFiles></CommonConfig>");
            try
            {
                using (Installer installer = new Installer(database, terminal))
                {
                    installer.Get<ComboBox>("presetsBox").SelectedItem = "Default";
                    Setup(installer);
                    string documents = OnTerminal(terminal, @"\Program Files\MobileSMARTS\Documents");
                    Assert.Equal(new[] { "Configuration.xml", "Receipt.xml" }, Array.ConvertAll(Directory.GetFiles(documents), Path.GetFileName));
                }
            }
            finally
            {
                // Removed whatever the outcome, since this file lives in the shared ProgramDir.
                File.Delete(config);
            }
        }

        [Fact]
        public void InstallsTheDatabaseIntoTheChosenFolderAndNeedsOneChosen()
        {
            string database = Installer.Database(), terminal = Installer.CeTerminal();
            Installer.Register(new[] { "g_3", "North", database, "Local", "", "" });
            using (Installer installer = new Installer(database, terminal))
            {
                installer.Get<ComboBox>("presetsBox").SelectedItem = "Default";
                // Choosing a custom documents folder while none is picked turns Setup off.
                installer.Get<RadioButton>("modPathButton").Checked = true;
                Assert.False(installer.Get<Button>("setupButton").Enabled);

                // The first listed choice resolves to \Storage Card\...\Documents, as the
                // assertion shows; a typed path such as \Data\Docs\ is used as given.
                installer.Get<ComboBox>("whdocsBox").SelectedIndex = 0;
                Setup(installer);
                Assert.True(File.Exists(OnTerminal(terminal, @"\Storage Card\MobileSMARTS\Documents\Configuration.xml")));

                installer.Get<ComboBox>("whdocsBox").Text = @"\Data\Docs\";
                Setup(installer);
                Assert.True(File.Exists(OnTerminal(terminal, @"\Data\Docs\Configuration.xml")));
            }
        }

        [Fact]
        public void ReportsAndLogsAFailedInstallation()
        {
            Installer.Register();
            string terminal = Installer.CeTerminal();
            using (Installer installer = new Installer(ceDevice: terminal))
            {
                // Removing the terminal folder after the form has opened makes the install fail.
                // The failure must appear both as a message box and in the installer's log.
                Directory.Delete(terminal, true);
                Setup(installer);
                Assert.Equal("Installation error. RAPI not connected", Ui.LastMessage);
                Assert.Contains("Installation error.", Installer.ReadLog());
            }
        }

        [Fact]
        public void RunsSetSecurityFlagWhenTheTerminalRefusesTheSecurityPolicy()
        {
            Installer.Register();
            string terminal = Installer.CeTerminal();
            // A registry.denied file in the terminal folder makes the terminal refuse the security
            // policy while the form opens.
            File.WriteAllText(Path.Combine(terminal, "registry.denied"), "");
            using (Installer installer = new Installer(ceDevice: terminal))
            {
                // Before anything runs, the form tells the user to watch the device. processes.txt
                // then holds one line per started process: SetSecurityFlag.exe with ItsUtils.dll
                // as its argument. Neither file is left on the terminal afterwards.
                Assert.StartsWith("After this message is closed, look at your mobile device screen!", Ui.Messages[0]);
                Assert.Equal(new[] { @"\SetSecurityFlag.exe  \ItsUtils.dll" }, File.ReadAllLines(Path.Combine(terminal, "processes.txt")));
                Assert.False(File.Exists(Path.Combine(terminal, "SetSecurityFlag.exe")));
                Assert.False(File.Exists(Path.Combine(terminal, "ItsUtils.dll")));
                Assert.True(installer.Get<Panel>("mainPanel").Visible);
            }
        }

        [Fact]
        public void SettingsWrittenToTheTerminalLoadBackToTheSameScreen()
        {
            // Each file gets its own temp folder: one for the settings read in and one for the
            // file the form writes.
            string source = Path.Combine(Ui.TempDir(), "source.config"), written = Path.Combine(Ui.TempDir(), "written.config");
            File.WriteAllText(source, "<configuration><appSettings><add key=\"screenMode\" value=\"full\"/><add key=\"defaultPort\" value=\"8080\"/>"
                + "<add key=\"vibrateDuration\" value=\"7\"/><add key=\"escKey\" value=\"F4\"/><add key=\"sounds\" value=\"False\"/></appSettings>"
                + "<scanner><add key=\"prefix\" value=\"]C1\"/></scanner></configuration>");
            using (Installer installer = new Installer(start: false))
            {
                // An empty path with true loads the defaults, which the checks after the later
                // reset show: empty screenMode, sounds on and vibration 5.
                installer.Call("LoadAppSettings", "", true);
                installer.Call("LoadAppSettings", source, false);
                installer.Get<TextBox>("proxyTextBox").Text = "proxy:3128";
                // Only the proxy is changed by hand; every other saved value comes from the loaded
                // source.
                installer.Call("SaveAppSettings", written);

                installer.Call("LoadAppSettings", "", true);
                Assert.Equal("", installer.Get<string>("screenMode"));
                Assert.True(installer.Get<CheckBox>("soundsBox").Checked);
                Assert.Equal(5, installer.Get<NumericUpDown>("vibrateDeviceBox").Value);

                // Reloading the written file must bring back every value, the proxy included, and
                // the source's scanner section must survive in that file.
                installer.Call("LoadAppSettings", written, false);
                Assert.Equal("full", installer.Get<string>("screenMode"));
                Assert.Equal("8080", installer.Get<string>("defaultPort"));
                Assert.Equal(7, installer.Get<NumericUpDown>("vibrateDeviceBox").Value);
                Assert.Equal("F4", installer.Get<ComboBox>("escComboBox").Text);
                Assert.False(installer.Get<CheckBox>("soundsBox").Checked);
                Assert.Equal("proxy:3128", installer.Get<TextBox>("proxyTextBox").Text);
                Assert.Contains("<scanner>", File.ReadAllText(written));
            }
        }
    }
}
