using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Alnotor.PocketSetup;
using Alnotor.Warehouse;
using Alnotor.Warehouse.Addins;
using Microsoft.Win32;
using Xunit;

namespace Alnotor.Tests
{
    public class InstallerStartTests
    {
        /// <summary>
        /// The presets folder is shared by all tests, so files a test adds there are deleted in
        /// finally.
        /// </summary>
        private static readonly string Presets = Installer.PresetsDir;

        [Fact]
        public void StartsOnTheWaitPanelWithNoTerminal()
        {
            Installer.Register();
            using (Installer installer = new Installer())
            {
                // This wait always runs out, which gives the form time to poll before the test
                // checks that it stayed on the wait panel.
                Ui.WaitFor(() => false, 3);
                Assert.True(installer.Get<Panel>("waitPanel").Visible);
                Assert.False(installer.Get<Panel>("mainPanel").Visible);
                Assert.True(installer.Get<MRG.Controls.UI.LoadingCircle>("loadingCircle1").Active);
                Assert.Empty(Ui.Messages);
            }
        }

        [Fact]
        public void StartsOnTheMainScreenOfAWindowsCeTerminalAndFollowsItsRemoval()
        {
            // The database without a configuration is listed first. North is chosen because it is
            // the one passed to the form.
            string north = Installer.Database(), empty = Installer.Database(null);
            Installer.Register(new[] { "a_3", "Empty", empty, "Local", "", "" }, new[] { "b_3", "North", north, "Local", "", "" });
            // The preset copies Default.config with two values changed. The replaced text must
            // match Default.config exactly, or the preset keeps the defaults and the asserts fail.
            File.WriteAllText(Path.Combine(Presets, "Memor.config"), File.ReadAllText(Path.Combine(Presets, "Default.config"))
                .Replace("key=\"serverIp\" value=\"\"", "key=\"serverIp\" value=\"10.0.0.5\"").Replace("key=\"kiosk\" value=\"False\"", "key=\"kiosk\" value=\"True\""));
            // Both keys must match the terminal for the preset to be chosen.
            File.WriteAllText(Path.Combine(Presets, "Memor.xml"), "<preset><modelKeys><!-- Datalogic --><oemInfo mode=\"AND\">memor</oemInfo><platformName>CE 6</platformName></modelKeys></preset>");
            string terminal = Installer.CeTerminal();
            try
            {
                using (Installer installer = new Installer(north, terminal))
                {
                    Assert.True(installer.Get<Panel>("mainPanel").Visible);
                    Assert.Equal("Memor", installer.Get<ComboBox>("presetsBox").SelectedItem);
                    Assert.Equal("North", installer.Get<ComboBox>("chooseConfigComboBox").Text);
                    Assert.Equal("North store", installer.Get<Label>("configDescrLabel").Text);
                    // ToShortDateString follows the current culture, so the expected text is built
                    // the same way.
                    Assert.Equal(new DateTime(2024, 5, 1).ToShortDateString(), installer.Get<Label>("configDateLabel").Text);
                    Assert.Equal("J. Smith", installer.Get<Label>("configAuthorLabel").Text);
                    Assert.True(installer.Get<CheckBox>("kioskBox").Checked);
                    Assert.Equal("10.0.0.5", installer.Get<ComboBox>("msServerIpBox").Text);
                    // The device id is shown in upper case.
                    Assert.Equal("6F9619FF-8B86-D011-B42D-00C04FC964FF", installer.Get<TextBox>("deviceCodeTextBox").Text);
                    installer.Call("copyToBufferButton_Click", null, EventArgs.Empty);
                    Assert.Equal("6F9619FF-8B86-D011-B42D-00C04FC964FF", Clipboard.GetText());
                    Assert.True(installer.Get<Button>("setupButton").Enabled);

                    // Removing the terminal folder counts as unplugging the terminal.
                    Directory.Delete(terminal, true);
                    Assert.True(Ui.WaitFor(() => installer.Get<Panel>("waitPanel").Visible, 10));
                    Assert.False(installer.Get<Panel>("mainPanel").Visible);
                }
            }
            finally
            {
                File.Delete(Path.Combine(Presets, "Memor.config"));
                File.Delete(Path.Combine(Presets, "Memor.xml"));
            }
        }

        [Fact]
        public void ReportsAndLogsABrokenConfiguration()
        {
            // The XML is cut off so that the configuration cannot be parsed.
            string broken = Installer.Database("<Environment Description=");
            Installer.Register(new[] { "c_3", "Broken", broken, "Local", "", "" });
            using (Installer installer = new Installer(broken, Installer.CeTerminal()))
            {
                Assert.Contains("could not be read", installer.Get<Label>("configDescrLabel").Text);
                Assert.Null(installer.Get<Warehouse.Environment>("currentEnvironment"));
                Assert.False(installer.Get<Button>("setupButton").Enabled);
                Assert.Contains("Error reading the configuration of Broken", Installer.ReadLog());
            }
        }

        [Fact]
        public void SelectsTheDatabaseOfTheCommandLineElseTheFirstElseNone()
        {
            string first = Installer.Database(), second = Installer.Database();
            Installer.Register(new[] { "d_3", "First", first, "Local", "", "" }, new[] { "e_3", "Second", second, "Local", "", "" });
            Func<string, string> selected = path =>
            {
                using (Installer installer = new Installer(path, start: false))
                {
                    installer.Call("FillConfigs");
                    installer.Call("SelectBaseFromList");
                    return installer.Get<ComboBox>("chooseConfigComboBox").Text;
                }
            };
            // A trailing slash still matches the registered folder. An unknown folder falls back
            // to the first database, and an empty list gives the placeholder.
            Assert.Equal("Second", selected(second + "/"));
            Assert.Equal("First", selected("/nowhere"));
            Installer.Register();
            Assert.Equal("(no configuration)", selected(""));
        }

        [Fact]
        public void MatchesPresetKeysAgainstTheTerminalValuesReadOncePerScan()
        {
            string terminal = Installer.CeTerminal("Datalogic Memor X3");
            using (Installer installer = new Installer(ceDevice: terminal, start: false))
            {
                System.Devices.RemoteDevice device = new System.Devices.RemoteDeviceManager().Devices.FirstConnectedDevice;
                Func<string, string, bool> check = (name, text) =>
                {
                    XmlElement element = new XmlDocument().CreateElement(name);
                    element.InnerText = text;
                    return (bool)installer.Call("CheckModelElementForDevice", element, null, device);
                };
                // Keys match case-insensitively as parts of the terminal's values. A key the
                // terminal lacks never matches.
                Assert.True(check("oemInfo", "MEMOR x3"));
                Assert.False(check("oemInfo", "Zebra"));
                Assert.True(check("platformName", "ce 6"));
                Assert.True(check("platformType", "pocket"));
                Assert.False(check("deviceName", "Memor"));

                // The checks use the values read during the last scan, so rewriting device.txt
                // changes nothing until FindDeviceConfig scans again.
                File.WriteAllText(Path.Combine(terminal, "device.txt"), "OemInfo=Zebra MC3300\n");
                Assert.True(check("oemInfo", "memor"));
                installer.Call("FindDeviceConfig");
                device = new System.Devices.RemoteDeviceManager().Devices.FirstConnectedDevice;
                Assert.True(check("oemInfo", "zebra"));
            }
        }

        [Fact]
        public void FiltersTheDocumentsSentToATerminal()
        {
            string config = Path.Combine(Installer.ProgramDir, "CommonConfig.xml");
            using (Installer installer = new Installer(start: false))
            {
                installer.Call("LoadCommonConfigXml");
                // Without CommonConfig.xml every document is sent. With it, the name must match
                // goodFiles, ignoring case, and must not match badFiles.
                Assert.True((bool)installer.Call("IsDocumentSent", "old.bak"));
                File.WriteAllText(config, "<CommonConfig><goodFiles>\\.xml$</goodFiles><badFiles>^old</badFiles></CommonConfig>");
                try
                {
                    installer.Call("LoadCommonConfigXml");
                    Assert.True((bool)installer.Call("IsDocumentSent", "Receipt.XML"));
                    Assert.False((bool)installer.Call("IsDocumentSent", "old.xml"));
                    Assert.False((bool)installer.Call("IsDocumentSent", "Receipt.bak"));
                }
                finally
                {
                    File.Delete(config);
                }
            }
        }

        [Fact]
        public void ShowsThePanelOfEachPolledTerminal()
        {
            string adb = AndroidDevice.AdbPath;
            Installer.Register();
            using (Installer installer = new Installer())
            {
                installer.Call("AfterAvailable", TSD_Type.Android);
                Assert.True(installer.Get<Panel>("androidPanel").Visible && !installer.Get<Panel>("panelNoAdb").Visible);
                // The finally block moves adb back so later tests find it.
                File.Move(adb, adb + ".away");
                try
                {
                    installer.Call("AfterAvailable", TSD_Type.Android);
                    Assert.True(installer.Get<Panel>("panelNoAdb").Visible);
                }
                finally
                {
                    File.Move(adb + ".away", adb);
                }

                installer.Call("AfterAvailable", TSD_Type.None);
                Assert.True(installer.Get<Panel>("waitPanel").Visible && !installer.Get<Panel>("androidPanel").Visible);
                // When the App Paths key is gone and no terminal is present, the form shows the
                // no-ActiveSync panel instead of waiting.
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE");
                installer.Call("AfterAvailable", TSD_Type.None);
                Assert.True(installer.Get<Panel>("noactiveSyncPanel").Visible && !installer.Get<Panel>("waitPanel").Visible);

                installer.Call("AfterAvailable", TSD_Type.Win);
                Assert.True(installer.Get<Panel>("mainPanel").Visible && !installer.Get<Panel>("noactiveSyncPanel").Visible);
                // The timer keeps polling after a terminal is shown.
                Assert.True(installer.Get<Timer>("timer1").Enabled);
            }
        }

        [Fact]
        public void GetsTheDeviceCodeOnlyFromAConnectedTerminal()
        {
            using (Installer installer = new Installer(start: false))
            {
                // The old text shows that the click clears the code when no CE terminal is
                // connected.
                installer.Get<TextBox>("deviceCodeTextBox").Text = "old";
                installer.Form.Show();
                installer.Call("getDeviceCodeButton_Click", null, EventArgs.Empty);
                Assert.Equal("", installer.Get<TextBox>("deviceCodeTextBox").Text);
                Assert.Equal("RAPI not connected", Ui.LastMessage);
            }
        }

        [Fact]
        public void PresetAndDocumentsFolderChoicesChangeTheScreen()
        {
            Installer.Register();
            // A picture named after the preset is shown when that preset is chosen.
            using (Bitmap picture = new Bitmap(4, 4))
                picture.Save(Path.Combine(Presets, "Default.png"), System.Drawing.Imaging.ImageFormat.Png);
            try
            {
                using (Installer installer = new Installer())
                {
                    installer.Get<CheckBox>("gzipBox").Checked = false;
                    installer.Get<ComboBox>("presetsBox").SelectedItem = "Default";
                    // Choosing the preset sets the gzip box from it, undoing the manual change.
                    Assert.True(installer.Get<CheckBox>("gzipBox").Checked);
                    Assert.NotNull(installer.Get<PictureBox>("tsdPictureBox").Image);

                    // The documents folder box is enabled only while the modified-path choice is
                    // checked.
                    Assert.False(installer.Get<ComboBox>("whdocsBox").Enabled);
                    installer.Get<RadioButton>("modPathButton").Checked = true;
                    Assert.True(installer.Get<ComboBox>("whdocsBox").Enabled);
                }
            }
            finally
            {
                File.Delete(Path.Combine(Presets, "Default.png"));
            }
        }

        [Fact]
        public void ExitClosesTheForm()
        {
            using (Installer installer = new Installer())
            {
                installer.Call("exitButton_Click", null, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => !installer.Form.Visible, 5));
            }
        }

        [Fact]
        public void ListsTheModulesOfTheAddinsFolder()
        {
            using (Installer installer = new Installer(start: false))
            {
                Assert.False((bool)installer.Call("AddinsAvaible"));
                Directory.CreateDirectory(Path.Combine(AddinsForm.AddinsFolder, "Weighing"));
                try
                {
                    Assert.True((bool)installer.Call("AddinsAvaible"));
                    using (AddinsForm form = new AddinsForm())
                        Assert.Equal(new object[] { "Weighing" }, form.Controls.OfType<ListBox>().Single().Items.Cast<object>());
                }
                finally
                {
                    // The whole add-ins folder is removed so that the first assertion holds on the
                    // next run.
                    Directory.Delete(AddinsForm.AddinsFolder, true);
                }
            }
        }

        [Fact]
        public void LinksLeadToTheClientPages()
        {
            using (Installer installer = new Installer(start: false))
            {
                Assert.Equal(DynamicLinksProvider.UpdateSite, installer.Call("GetDynamicLink", DynamicLink.APK));
                Assert.Equal(DynamicLinksProvider.MarketPage, installer.Call("GetDynamicLink", DynamicLink.Market));
            }
        }
    }
}
