/*
 * Moves the client's settings between the form and a settings file, picks the database files a
 * terminal gets, and reacts to the database list and to terminal polling. SettingControls maps
 * each settings key to its control. LoadAppSettings fills those controls, eight key-only fields
 * and differentSections, either from a file or from the defaults taken on the first default load.
 * SaveAppSettings writes the same three groups back, so both must use the same keys.
 * GetDocumentsToSend uses the selectedInstance set by the list's selection handler and the
 * goodFiles and badFiles filters set by LoadCommonConfigXml.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Alnotor.Infrastructure;
using Alnotor.Warehouse;
using Special.Configuration;

namespace Alnotor.PocketSetup
{
    public partial class MainFormAdb : Form
    {
        /// <summary>
        /// Text of the last list entry, the one whose instance is null.
        /// </summary>
        private readonly string _strNoConfiguration = MultiLang.TR.Translate("NoConfiguration", "(no configuration)");
        /// <summary>
        /// Control values caught on the first default load; null until then.
        /// </summary>
        private Dictionary<string, string> defaultSettings;

        /// <summary>
        /// The settings controls of the simple and advanced panels by the keys of the settings file.
        /// </summary>
        private Dictionary<string, Control> SettingControls
        {
            get
            {
                // A new dictionary is built on each read; its keys are the appSettings keys that
                // SaveAppSettings writes and LoadAppSettings reads.
                return new Dictionary<string, Control>
                {
                    { "serverIp", msServerIpBox }, { "webServiceUrl", webServiceUrlTextBox }, { "gzip", gzipBox },
                    { "noMenu", nomenuBox }, { "kiosk", kioskBox }, { "changeUserKey", changeUserBox },
                    { "enterKey", enterComboBox }, { "blockWindowKey", blockWindowBox }, { "escKey", escComboBox },
                    { "sounds", soundsBox }, { "vibrate", vibrateBox }, { "vibrateDuration", vibrateDeviceBox },
                    { "processLog", processLogBox }, { "frameworkVersion", versionBox }, { "block", blockBox },
                    { "autorun", autorunBox }, { "delayConnection", delayConnectionBox }, { "syncOnline", checkBox1 },
                    { "syncOnlinePeriod", syncOnlineBox }, { "checkConnectionHost", checkConnectionBox }, { "syncTime", syncTimeBox },
                    { "networkName", networkNameBox }, { "domain", domainTextBox }, { "user", userTextBox },
                    { "password", pswdTextBox }, { "proxy", proxyTextBox }
                };
            }
        }

        /// <summary>
        /// A check box gives True or False, and a number is written in the invariant culture, so
        /// 1.5 stays 1.5 and does not become 1,5.
        /// </summary>
        private static string GetSettingValue(Control control)
        {
            if (control is CheckBox)
                return ((CheckBox)control).Checked.ToString();
            if (control is NumericUpDown)
                return ((NumericUpDown)control).Value.ToString(CultureInfo.InvariantCulture);
            return control.Text;
        }

        /// <summary>
        /// The reverse of GetSettingValue: bool.Parse takes True or true but throws on other text,
        /// decimal.Parse reads the invariant culture, and a NumericUpDown throws when the value
        /// lies outside its Minimum and Maximum.
        /// </summary>
        private static void SetSettingValue(Control control, string value)
        {
            if (control is CheckBox)
                ((CheckBox)control).Checked = bool.Parse(value);
            else if (control is NumericUpDown)
                ((NumericUpDown)control).Value = decimal.Parse(value, CultureInfo.InvariantCulture);
            else
                control.Text = value;
        }

        /// <summary>
        /// With defaults, puts every settings control back to the designer's value; otherwise
        /// reads the settings file at path into the controls, the key-only fields and the sections
        /// the form has no controls for.
        /// </summary>
        private void LoadAppSettings(string path, bool defaults)
        {
            if (defaults)
            {
                // The first default load records the controls as they stand, so it gives the
                // designer's values only when it runs before any file has been loaded.
                if (defaultSettings == null)
                    defaultSettings = SettingControls.ToDictionary(p => p.Key, p => GetSettingValue(p.Value));
                Dictionary<string, Control> controls = SettingControls;
                foreach (KeyValuePair<string, string> setting in defaultSettings)
                    SetSettingValue(controls[setting.Key], setting.Value);
                // The key-only fields and the kept sections are cleared, so a later save writes
                // empty values and no extra sections.
                checkAfterSave = askAboutAutorun = folderBasedExchangeVal = storageMemoryAllocationVal = "";
                screenMode = memoryWarnings = defaultPort = connectionType = "";
                differentSections.Clear();
                return;
            }

            config = new ConfigurationFile(path);
            Dictionary<string, string> settings = config.AppSettings.Settings;
            string value;
            // Only keys present in the file change a control; the others keep whatever they
            // showed, so a preset without a key leaves the earlier value.
            foreach (KeyValuePair<string, Control> setting in SettingControls)
                if (settings.TryGetValue(setting.Key, out value))
                    SetSettingValue(setting.Value, value);
            // Gives the file's value, or the field's current value when the key is missing.
            Func<string, string, string> read = (key, current) => settings.TryGetValue(key, out value) ? value : current;
            checkAfterSave = read("checkAfterSave", checkAfterSave);
            askAboutAutorun = read("askAboutAutorun", askAboutAutorun);
            folderBasedExchangeVal = read("folderBasedExchangeVal", folderBasedExchangeVal);
            storageMemoryAllocationVal = read("storageMemoryAllocationVal", storageMemoryAllocationVal);
            screenMode = read("screenMode", screenMode);
            memoryWarnings = read("memoryWarnings", memoryWarnings);
            defaultPort = read("defaultPort", defaultPort);
            connectionType = read("connectionType", connectionType);
            // Every section except appSettings is kept so that SaveAppSettings can add it again.
            differentSections = config.Sections.Where(s => s.Name != ConfigurationFile.AppSettingsName).ToList();
        }

        /// <summary>
        /// Writes what LoadAppSettings reads: the controls, the key-only fields and the kept sections.
        /// </summary>
        private void SaveAppSettings(string path)
        {
            // The file is built from nothing, so appSettings keys other than the mapped ones and
            // the eight fields are not written, even if the loaded file had them.
            ConfigurationFile file = new ConfigurationFile();
            Dictionary<string, string> settings = file.AppSettings.Settings;
            foreach (KeyValuePair<string, Control> setting in SettingControls)
                settings[setting.Key] = GetSettingValue(setting.Value);
            settings["checkAfterSave"] = checkAfterSave;
            settings["askAboutAutorun"] = askAboutAutorun;
            settings["folderBasedExchangeVal"] = folderBasedExchangeVal;
            settings["storageMemoryAllocationVal"] = storageMemoryAllocationVal;
            settings["screenMode"] = screenMode;
            settings["memoryWarnings"] = memoryWarnings;
            settings["defaultPort"] = defaultPort;
            settings["connectionType"] = connectionType;
            file.Sections.AddRange(differentSections);
            file.Save(path);
        }

        /// <summary>
        /// Reads the filters of the documents sent to a terminal from CommonConfig.xml beside the
        /// program: &lt;CommonConfig&gt;&lt;goodFiles&gt;…&lt;/goodFiles&gt;&lt;badFiles&gt;…&lt;/badFiles&gt;.
        /// </summary>
        private void LoadCommonConfigXml()
        {
            // The filters are cleared first, so a missing file or an empty element means no
            // filter.
            goodFiles = null;
            badFiles = null;
            string path = Path.Combine(Application.StartupPath, "CommonConfig.xml");
            if (!File.Exists(path))
                return;
            XElement root = XDocument.Load(path).Root;
            // The string cast gives null for an absent element, which IsNullOrEmpty treats like
            // empty text.
            string good = (string)root.Element("goodFiles");
            string bad = (string)root.Element("badFiles");
            if (!string.IsNullOrEmpty(good))
                goodFiles = new Regex(good, RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(bad))
                badFiles = new Regex(bad, RegexOptions.IgnoreCase);
        }

        private bool IsDocumentSent(string fileName)
        {
            // A file name is sent when it matches goodFiles, if that is set, and does not match
            // badFiles, if that is set: with good \.xml$ and bad ^tmp, a.xml is sent, while
            // tmp.xml and a.txt are not.
            return (goodFiles == null || goodFiles.IsMatch(fileName)) && (badFiles == null || !badFiles.IsMatch(fileName));
        }

        /// <summary>
        /// The selected database's files to send to a terminal, by their paths relative to the
        /// documents folder there: Configuration.xml and the documents the filters let through.
        /// </summary>
        private Dictionary<string, string> GetDocumentsToSend()
        {
            Dictionary<string, string> files = new Dictionary<string, string>();
            // Configuration.xml is always included, whatever the filters say; selectedInstance
            // must not be null here.
            files["Configuration.xml"] = Path.Combine(selectedInstance.Folder, "Configuration.xml");
            string documents = Path.Combine(selectedInstance.Folder, "Documents");
            if (Directory.Exists(documents))
                foreach (string file in Directory.GetFiles(documents, "*", SearchOption.AllDirectories))
                    if (IsDocumentSent(Path.GetFileName(file)))
                        files[file.Substring(documents.Length + 1)] = file;
            return files;
        }

        private void FillConfigs()
        {
            chooseConfigComboBox.Items.Clear();
            foreach (AppInstance instance in AppInstance.GetInstances())
                chooseConfigComboBox.Items.Add(new ConfigItem(instance.Name, instance));
            // The entry with no database is always added last, so the list is never empty after
            // this.
            chooseConfigComboBox.Items.Add(new ConfigItem(_strNoConfiguration, null));
        }

        /// <summary>
        /// Selects the database in the folder given on the command line, else the first one.
        /// </summary>
        private void SelectBaseFromList()
        {
            // Paths are compared as full paths without trailing separators and ignoring case, so
            // C:\Bases\One\ and c:\bases\one count as the same.
            Func<string, string> normalize = p => Path.GetFullPath(p).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            List<ConfigItem> items = chooseConfigComboBox.Items.Cast<ConfigItem>().ToList();
            ConfigItem item = null;
            if (!string.IsNullOrEmpty(_strPath))
                item = items.FirstOrDefault(i => i.Instance != null && !string.IsNullOrEmpty(i.Instance.Folder)
                    && string.Equals(normalize(i.Instance.Folder), normalize(_strPath), StringComparison.OrdinalIgnoreCase));
            // With no match, or no path given, the first entry is chosen: the first registered
            // database, or the entry with no database when none is registered. First throws on an
            // empty list, which FillConfigs prevents.
            chooseConfigComboBox.SelectedItem = item ?? items.First();
        }

        private void chooseConfigComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigItem item = chooseConfigComboBox.SelectedItem as ConfigItem;
            // Nothing selected is treated like the entry with no database.
            selectedInstance = item == null ? null : item.Instance;
            currentEnvironment = null;
            configDescrLabel.Text = configDateLabel.Text = configAuthorLabel.Text = "";
            // The header labels stay empty when no database is chosen; a read failure is logged,
            // its message is shown in the description label, and currentEnvironment is left null.
            if (selectedInstance != null)
            {
                try
                {
                    currentEnvironment = (Warehouse.Environment)Serializer.Deserialize(Path.Combine(selectedInstance.Folder, "Configuration.xml"));
                    configDescrLabel.Text = currentEnvironment.Description;
                    configDateLabel.Text = currentEnvironment.Date.ToShortDateString();
                    configAuthorLabel.Text = currentEnvironment.Author;
                }
                catch (Exception exc)
                {
                    currentEnvironment = null;
                    Log.Write(MultiLang.TR.Translate("ConfigurationReadError", "Error reading the configuration of ") + selectedInstance.Name, exc);
                    configDescrLabel.Text = MultiLang.TR.Translate("ConfigurationNotRead", "The configuration could not be read: ") + exc.Message;
                }
            }
            // linksProvider is cleared on every change of database.
            linksProvider = null;
            CheckSetupAvaibility();
        }

        /// <summary>
        /// Whether the terminal's value that the element names contains the element's text. Each
        /// value is read from the terminal once per scan.
        /// </summary>
        private bool CheckModelElementForDevice(XmlElement element, System.Devices.RemoteDeviceManager manager, System.Devices.RemoteDevice device)
        {
            string value;
            switch (element.Name)
            {
                case "oemInfo":
                    value = oemInfoValue ?? (oemInfoValue = device.OemInfo);
                    break;
                case "platformType":
                    value = platformTypeValue ?? (platformTypeValue = device.PlatformType);
                    break;
                case "platformName":
                    value = platformNameValue ?? (platformNameValue = device.PlatformName);
                    break;
                default:
                    // Any other element name never matches.
                    return false;
            }
            // A case-insensitive substring test on the trimmed text: a platform name WinCE matches
            // <platformName>ce</platformName>, and an element with blank text matches any value.
            return value.IndexOf(element.InnerText.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void UpdateDeviceCode(bool showErrors)
        {
            using (System.Devices.RemoteDeviceManager manager = new System.Devices.RemoteDeviceManager())
            {
                System.Devices.RemoteDevice device = manager.Devices.FirstConnectedDevice;
                if (device == null)
                {
                    // With no device the box is cleared, and a warning appears only when it was
                    // asked for.
                    deviceCodeTextBox.Text = "";
                    if (showErrors)
                        MessageBox.Show(this, MultiLang.TR.Translate("AQnqtw-36", "RAPI not connected"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                deviceCodeTextBox.Text = device.DeviceId.ToString().ToUpper();
                device.Dispose();
            }
        }

        private void getDeviceCodeButton_Click(object sender, EventArgs e)
        {
            UpdateDeviceCode(true);
        }

        /// <summary>
        /// Shows the panel of the terminal found by the last poll, then polls again. While an
        /// Android install runs, polling is paused and the panels stay.
        /// </summary>
        private void AfterAvailable(TSD_Type result)
        {
            // The timer is turned back on before any early return, so the next poll is always
            // scheduled.
            timer1.Enabled = true;
            if (stopCheckAndroidDevice)
                return;
            if (result == TSD_Type.Android)
            {
                terminalAvaible = false;
                androidPanel.Visible = true;
                // The no-adb panel is visible only when no file exists at GetAdbFilePath().
                panelNoAdb.Visible = !File.Exists(GetAdbFilePath());
                mainPanel.Visible = waitPanel.Visible = noactiveSyncPanel.Visible = false;
            }
            else if (result == TSD_Type.Win)
            {
                // Only a switch into the main panel runs FindDeviceConfig; later polls that find
                // the same terminal change nothing.
                if (!mainPanel.Visible)
                {
                    noactiveSyncPanel.Visible = false;
                    ShowMainState();
                    FindDeviceConfig();
                }
            }
            else
            {
                terminalAvaible = false;
                // With no terminal, the wait panel shows when ActiveSync is found, and the
                // no-ActiveSync panel when it is not.
                bool noActiveSync = string.IsNullOrEmpty(FindActiveSync());
                mainPanel.Visible = androidPanel.Visible = false;
                noactiveSyncPanel.Visible = noActiveSync;
                waitPanel.Visible = !noActiveSync;
            }
        }

        private void presetsBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (presetsBox.SelectedItem != null)
            {
                string presets = Path.Combine(Application.StartupPath, "Presets");
                // A preset is Presets\<name>.config beside the program, loaded over the current
                // values, so keys it lacks keep what was shown; its picture, <name>.png, is shown
                // if present.
                LoadAppSettings(Path.Combine(presets, presetsBox.SelectedItem + ".config"), false);
                string picture = Path.Combine(presets, presetsBox.SelectedItem + ".png");
                tsdPictureBox.Image = File.Exists(picture) ? Image.FromFile(picture) : null;
            }
            CheckSetupAvaibility();
        }

        private void defaultPathButton_CheckedChanged(object sender, EventArgs e)
        {
            // The typed documents folder can be edited only while modPathButton is checked, the
            // same test DocumentsFolder uses.
            whdocsBox.Enabled = modPathButton.Checked;
            CheckSetupAvaibility();
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private bool AddinsAvaible()
        {
            // Add-ins count as available when their folder exists and holds at least one
            // subfolder.
            return Directory.Exists(Warehouse.Addins.AddinsForm.AddinsFolder) && Directory.GetDirectories(Warehouse.Addins.AddinsForm.AddinsFolder).Length > 0;
        }
    }
}
