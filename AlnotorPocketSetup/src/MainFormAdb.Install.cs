/*
 * Installs the client on a Windows CE terminal through RAPI, and sends a database to an Android
 * terminal. setupButton_Click takes the first connected device. It saves the form's settings to a
 * local file with SaveAppSettings and copies that file, then copies every file under the Client
 * folder beside the program. When a database is selected, it also copies the files
 * GetDocumentsToSend picks. Each copy goes through CopyFileToDevice, which makes the target folder
 * first, and progress goes to processForm, which is set only while the setup runs. The Android
 * method pushes the same set of files through adb into the database's own folder under Documents.
 */
using System;
using System.Collections.Generic;
using System.Devices;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alnotor.Infrastructure;

namespace Alnotor.PocketSetup
{
    public partial class MainFormAdb : Form
    {
        public const string ClientFolder = @"\Program Files\MobileSMARTS";
        public const string SettingsFileName = "Settings.config";

        /// <summary>
        /// The documents folder on the Windows CE terminal: the chosen one, else the client's.
        /// </summary>
        private string DocumentsFolder
        {
            // Trailing backslashes are cut so that appending a backslash and a relative path gives
            // one separator: a chosen \Storage\Docs\ becomes \Storage\Docs.
            get { return modPathButton.Checked ? whdocsBox.Text.TrimEnd('\\') : ClientFolder + @"\Documents"; }
        }

        /// <summary>
        /// Refresh repaints at once, because the setup runs on the UI thread and the message loop
        /// does not run again until it returns.
        /// </summary>
        private void ShowProgress(string text, int percent)
        {
            processForm.Label.Text = text;
            processForm.ProgressBar.Value = percent;
            processForm.Refresh();
        }

        private static void CopyFileToDevice(RemoteDevice device, string localFile, string remoteFile)
        {
            // Makes the parent folder of the target, which is the text before the last backslash:
            // \Program Files\MobileSMARTS\Settings.config gives \Program Files\MobileSMARTS. The
            // copy then overwrites any file already there.
            device.CreateDirectory(remoteFile.Substring(0, remoteFile.LastIndexOf('\\')));
            device.CopyFileToDevice(localFile, remoteFile, true);
        }

        /// <summary>
        /// Setup: writes the client's settings, its program files and the selected database to
        /// the Windows CE terminal.
        /// </summary>
        private void setupButton_Click(object sender, EventArgs e)
        {
            setupButton.Enabled = false;
            processForm = new ProcessFormAdb();
            processForm.Text = MultiLang.TR.Translate("SetupTitle", "Client installation");
            processForm.ButtonCancel.Enabled = false;
            processForm.Show(this);
            try
            {
                using (RemoteDeviceManager manager = new RemoteDeviceManager())
                {
                    RemoteDevice device = manager.Devices.FirstConnectedDevice;
                    // Without a connected device the exception goes to the catch below, which logs
                    // it and shows its message.
                    if (device == null)
                        throw new Exception(MultiLang.TR.Translate("AQnqtw-36", "RAPI not connected"));

                    ShowProgress(MultiLang.TR.Translate("SetupSettings", "Writing the client settings..."), 0);
                    string settingsFile = Path.Combine(GetFilesPath(), SettingsFileName);
                    SaveAppSettings(settingsFile);
                    CopyFileToDevice(device, settingsFile, ClientFolder + @"\" + SettingsFileName);

                    ShowProgress(MultiLang.TR.Translate("SetupClient", "Copying the client files..."), 30);
                    string client = Path.Combine(Application.StartupPath, "Client");
                    if (Directory.Exists(client))
                        foreach (string file in Directory.GetFiles(client, "*", SearchOption.AllDirectories))
                            CopyFileToDevice(device, file, ClientFolder + @"\" + file.Substring(client.Length + 1).Replace('/', '\\'));

                    // The (no configuration) entry has no instance, so then only the settings and
                    // client files go; GetDocumentsToSend needs a selected database.
                    if (selectedInstance != null)
                    {
                        ShowProgress(MultiLang.TR.Translate("SetupDatabase", "Copying the database..."), 60);
                        foreach (KeyValuePair<string, string> file in GetDocumentsToSend())
                            CopyFileToDevice(device, file.Value, DocumentsFolder + @"\" + file.Key.Replace('/', '\\'));
                    }
                    ShowProgress("", 100);
                }
                // processForm is closed on both paths before the message box and cleared after it,
                // so it is set only while a setup runs.
                processForm.Close();
                MessageBox.Show(this, MultiLang.TR.Translate("SetupDone", "The installation is completed."), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception exc)
            {
                Log.Write(MultiLang.TR.Translate("SetupError", "Installation error."), exc);
                processForm.Close();
                MessageBox.Show(this, MultiLang.TR.Translate("SetupError", "Installation error.") + " " + exc.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            processForm = null;
            CheckSetupAvaibility();
        }

        /// <summary>
        /// Copies ItsUtils.dll from the program folder to the terminal and gives its path there.
        /// </summary>
        private string CopyItsUtils(RemoteDevice device)
        {
            string remotePath = @"\ItsUtils.dll";
            device.CopyFileToDevice(Path.Combine(Application.StartupPath, "ItsUtils.dll"), remotePath, true);
            return remotePath;
        }

        /// <summary>
        /// Sends the selected database to the documents folder of the database on the Android
        /// terminal; res lists the files sent, newRes those that were not there before.
        /// </summary>
        private void CopyConfigurationAndDocumentsAndroid(string productionFolder, AndroidDevice device, bool overwrite, string instanceId, out string res, out string newRes)
        {
            // Files go under Documents/<instance id> in the production folder, and backslashes in
            // the keys become slashes: sub\x.xml goes to <production>/Documents/<id>/sub/x.xml.
            string instanceFolder = productionFolder + "/Documents/" + instanceId;
            List<string> sent = new List<string>();
            List<string> added = new List<string>();
            foreach (KeyValuePair<string, string> file in GetDocumentsToSend())
            {
                string relative = file.Key.Replace('\\', '/');
                string remote = instanceFolder + "/" + relative;
                bool exists = device.DeviceDirectoryExists(remote);
                // A file already there is skipped unless overwrite is set, and a skipped file
                // appears in neither list.
                if (exists && !overwrite)
                    continue;
                // Only a nested path needs its folder made; for sub/x.xml the folder made is
                // <production>/Documents/<id>/sub.
                if (relative.Contains("/"))
                    device.CreateDeviceDirectory(remote.Substring(0, remote.LastIndexOf('/')));
                device.PushFile(file.Value, remote);
                sent.Add(relative);
                if (!exists)
                    added.Add(relative);
            }
            // Each list becomes one line per file, and an empty list gives an empty string.
            res = string.Join(System.Environment.NewLine, sent);
            newRes = string.Join(System.Environment.NewLine, added);
        }
    }
}
