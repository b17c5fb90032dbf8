/*
 * Handles this form's Windows Forms events and installs the Android client on a connected device.
 * A timer-driven poll checks off the UI thread for an attached Windows or Android terminal and
 * hands the result back to the UI thread. Link and picture handlers open support or download
 * addresses, some built once by a cached links provider. The site install runs on its own thread
 * in this order: download the APK, read its package name, push it to the device, install and
 * optionally start it, wait for the app's folder, then copy the database. The worker updates the
 * progress form only through Invoke.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Alnotor.Warehouse;
using System.Management;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Devices;
using System.ServiceProcess;
using System.Threading;
using Alnotor.Infrastructure;
using MultiLang;
using Alnotor.Warehouse.Addins;

namespace Alnotor.PocketSetup
{
    public partial class MainFormAdb : Form
    {
        #region windows handlers
        /// <summary>
        /// Stops the timer before starting a check so that polls never overlap. The slow device
        /// probe runs on a pool thread, and its result is marshalled back through Invoke so
        /// AfterAvailable runs on the UI thread.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            System.Threading.ThreadPool.QueueUserWorkItem((x) =>
            {
                TSD_Type result = TerminalAvailable();
                Invoke(new Action(() =>
                {
                    AfterAvailable(result);
                }));
            });
        }
        /// <summary>
        /// Marks the terminal as available, refreshes the device code, and switches to the main
        /// panel while hiding the wait and Android panels.
        /// </summary>
        private void ShowMainState()
        {
            terminalAvaible = true;
            UpdateDeviceCode(false);

            mainPanel.Visible = true;
            waitPanel.Visible = false;
            androidPanel.Visible = false;
        }
        /// <summary>
        /// Probes for Android first and then for a Windows device. A Windows device wins even when
        /// an Android device is also attached. When the Windows probe throws, the error is logged
        /// and the Android result, or None, is returned.
        /// </summary>
        private TSD_Type TerminalAvailable()
        {
            TSD_Type res = TSD_Type.None;

            // The Android probe is skipped while an install is in progress, because the install
            // sets stopCheckAndroidDevice and clears it again when it ends.
            if (!stopCheckAndroidDevice)
            {
                if (AndroidDevice.IsAndroidDeviceConnected())
                    res = TSD_Type.Android;
            }

            RemoteDeviceManager manager = null;
            try
            {
                manager = new RemoteDeviceManager();
                if (manager.Devices.FirstConnectedDevice != null)
                {
                    // The manager is disposed and set to null here so that the finally block does
                    // not dispose it a second time.
                    manager.Dispose();
                    manager = null;
                    return TSD_Type.Win;
                }
            }
            catch (System.Exception exc)
            {
                Log.Write(exc);
            }
            finally
            {
                if (manager != null)
                    manager.Dispose();
            }

            return res;
        }

        private void copyToBufferButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(deviceCodeTextBox.Text);
        }
        private void advOpsButton_Click(object sender, EventArgs e)
        {
            // Toggles between the basic and advanced settings panels. The button caption always
            // names the panel the next click will show.
            if (simplePropsPanel.Visible)
            {
                simplePropsPanel.Visible = false;
                advPropsPanel.Visible = true;
                advOpsButton.Text = TR.Translate("AQn4Gg-137", "To basic settings...");
            }
            else
            {
                simplePropsPanel.Visible = true;
                advPropsPanel.Visible = false;
                advOpsButton.Text = TR.Translate("AQn4Gw-138", "Advanced settings...");
            }
        }
        /// <summary>
        /// Enables the setup button only when the current inputs form a complete setup request.
        /// Each rule can only clear the flag, so any single failing rule disables the button.
        /// </summary>
        private void CheckSetupAvaibility()
        {
            bool isAvaible = true;
            // With no environment loaded, the only acceptable choice is the "no configuration"
            // entry. Any other selected configuration disables setup.
            if (currentEnvironment == null)
            {
                ConfigItem item = (ConfigItem)(chooseConfigComboBox.SelectedItem);
                if (item.Text != _strNoConfiguration) isAvaible = false;
            }
            else
            {
                if (presetsBox.SelectedItem == null)
                    isAvaible = false;

                // A custom path is required only when the custom-path option is checked. The same
                // rule applies to the server URL, which is required only when its box is visible.
                if (modPathButton.Checked && string.IsNullOrEmpty(whdocsBox.Text))
                    isAvaible = false;

                if (configSelectPanel.Visible && !(chooseConfigComboBox.SelectedItem is ConfigItem))
                    isAvaible = false;

                if (serverConfigBox.Visible && string.IsNullOrEmpty(webServiceUrlTextBox.Text))
                    isAvaible = false;
            }

            setupButton.Enabled = isAvaible;
        }

        private void whdocsBox_TextChanged(object sender, EventArgs e)
        {
            // Re-validates only when the path box matters, which is when the custom-path option is
            // checked.
            if (modPathButton.Checked)
                CheckSetupAvaibility();
        }

        private void activeSyncLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RunProcess.OpenPage(TR.Translate("AQoJUA-155", "http://www.microsoft.com/downloads/ru-ru/details.aspx?FamilyID=9e641c34-6f7f-404d-a04b-dc09f8141141"), "");
        }

        private void deviceManager32LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RunProcess.OpenPage(TR.Translate("AQoJUw-156", "http://www.microsoft.com/downloads/ru-ru/details.aspx?FamilyID=46f72df1-e46a-4a5f-a791-09f07aaa1914"), "");
        }

        private void deviceManager64LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RunProcess.OpenPage(TR.Translate("AQoJVA-157", "http://www.microsoft.com/downloads/ru-ru/details.aspx?FamilyID=4F68EB56-7825-43B2-AC89-2030ED98ED95"), "");
        }

        private void addinsButton_Click(object sender, EventArgs e)
        {
            using (AddinsForm f = new AddinsForm())
                f.ShowDialog();
        }

        // Обработчик клика на ссылку по любому адресу
        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = "";
            if (e.Link.LinkData != null)
            {
                url = e.Link.LinkData.ToString();
            }

            // An address without a scheme separator is given the http scheme. An empty url
            // therefore becomes just the scheme prefix.
            if (!url.Contains("://")) // add default url schema if not specified
                url = "http://" + url;

            openUrl(url, sender);
        }

        /// <summary>
        /// Opens the address in the browser and logs a failure instead of rethrowing. The label is
        /// marked visited even when opening failed. A sender that is not a LinkLabel, including
        /// null, is ignored.
        /// </summary>
        private void openUrl(string url, object linkLabel)
        {
            try
            {
                RunProcess.OpenPage(url, "");
            }
            catch (Exception exc)
            {
                Log.Write(TR.Translate("AQoJVQ-158", "Error opening URL in browser"), exc);
            }

            LinkLabel targetlinkLabel = linkLabel as LinkLabel;
            if (targetlinkLabel != null)
            {
                targetlinkLabel.LinkVisited = true;
            }
        }

        /// <summary>
        /// Creates the links provider lazily on first use, passing the selected instance's app
        /// description or null when no instance is selected. Later calls reuse the same provider
        /// for as long as the field stays set.
        /// </summary>
        private string GetDynamicLink(DynamicLink linkType)
        {
            if (linksProvider == null)
            {
                if (selectedInstance != null)
                    linksProvider = new DynamicLinksProvider(selectedInstance.GetAppDescription());
                else
                    linksProvider = new DynamicLinksProvider(null);
            }

            return linksProvider[linkType];
        }

        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            openUrl("http://www.alnotor.ru/support/2593/", linkLabel3);
        }

        private void APKpicture_Click(object sender, EventArgs e)
        {
            openUrl(GetDynamicLink(DynamicLink.APK), null);
        }

        private void Marketpicture_Click(object sender, EventArgs e)
        {
            openUrl(GetDynamicLink(DynamicLink.Market), null);
        }

        private void linkLabel6_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            openUrl("http://www.alnotor.ru/support/18412/", sender);
        }

        private void linkLabel5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            openUrl("http://www.alnotor.ru/support/2837/", sender);
        }

        private void MarketpictureBox_MouseHover(object sender, EventArgs e)
        {
            // The tooltip shows the resolved address that a click on this picture would open.
            toolTip.SetToolTip(sender as PictureBox, GetDynamicLink(DynamicLink.Market));
        }

        private void APKpictureBox_MouseHover(object sender, EventArgs e)
        {
            toolTip.SetToolTip(sender as PictureBox, GetDynamicLink(DynamicLink.APK));
        }

        private string TryFindBaseClientInstall(out string packageName)
        {
            packageName = "";
            // check current selected instance root's subfolder
            // any platform
            if (selectedInstance != null)
            {
                string dataServerLink = selectedInstance.CreateAppInstanceInfo(true, false).DataServerUrl;
                string baseUpdateUrl = String.Empty;
                Version curVersion = new Version(0, 0, 0, 0);
                AppDescription appDescr = selectedInstance?.GetAppDescription();
                CheckUpdate.SoftwareVersionDescription versionDescr = null;
                if (!String.IsNullOrEmpty(dataServerLink) && dataServerLink.EndsWith("DataStorage.asmx"))
                {
                    // Strips the service file name to get the server base, then appends
                    // Update/Android. For example, a base ending in svc/DataStorage.asmx becomes
                    // svc/Update/Android.
                    dataServerLink = dataServerLink.Substring(0, dataServerLink.Length - "DataStorage.asmx".Length);
                    baseUpdateUrl = dataServerLink + "Update/Android";
                    versionDescr = CheckUpdate.IsUpdateAvailableFullInfoPath(baseUpdateUrl, curVersion, GetAndroidClientVariant(appDescr), "", false);
                    // Если не нашли сборки с базовым функционалом - пробуем найти хоть какой-нибудь
                    if (appDescr != null && versionDescr == null)
                    {
                        versionDescr = CheckUpdate.IsUpdateAvailableFullInfoPath(baseUpdateUrl, curVersion, String.Empty, "", false);
                        // Clearing appDescr after the fallback makes the package name below
                        // resolve to the default package, which matches the generic build that was
                        // found.
                        appDescr = null;
                    }
                }
                else
                {
                    dataServerLink = selectedInstance.Folder;
                    baseUpdateUrl = System.IO.Path.Combine(dataServerLink, "Update", "Android");

                    versionDescr = CheckUpdate.IsUpdateAvailableFullInfoPathLocal(baseUpdateUrl, curVersion, GetAndroidClientVariant(appDescr), "");
                    // Если не нашли сборки с базовым функционалом - пробуем найти хоть какой-нибудь
                    if (appDescr != null && versionDescr == null)
                    {
                        versionDescr = CheckUpdate.IsUpdateAvailableFullInfoPathLocal(baseUpdateUrl, curVersion, String.Empty, "");
                        appDescr = null;
                    }
                    if (versionDescr != null)
                    {
                        // The local branch returns here straight away, so packageName stays empty
                        // for local results. A leading backslash is removed because Path.Combine
                        // would treat a rooted part as absolute and discard the folder prefix.
                        return System.IO.Path.Combine(dataServerLink, "Update", versionDescr.FilePath.StartsWith("\\") ? versionDescr.FilePath.Substring(1) : versionDescr.FilePath);
                    }
                }
                packageName = GetAndroidClientPackageNameVariant(appDescr);
                
                // check site
                if (versionDescr != null)
                {
                    string dwnldPath = versionDescr.FilePath;
                    // A server-relative path such as /Android/client.apk is joined to the server
                    // base and Update, giving base + Update/Android/client.apk. Absolute URLs are
                    // returned unchanged.
                    if (dwnldPath.StartsWith("/")) dwnldPath = dataServerLink + "Update" + dwnldPath;
                    return dwnldPath;
                }
            }
            return null;
        }

        private bool CanTryAlnotorRu()
        {
            return MessageBox.Show(this, TR.Translate("AQoJWg-159", "No Android client installation package found in the selected database. Download the latest version from alnotor.ru?"), 
                                                TR.Translate("AQoJWw-160", "Install Android client"), 
                                                MessageBoxButtons.YesNo, 
                                                MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Returns a new, non-existing temporary file path ending in .apk and makes sure its parent
        /// folder exists. The loop draws random names until the path without the extension does not
        /// exist as a directory.
        /// </summary>
        public String GetTempDirectory()
        {
            // исправление бага 3.1.127 для ситуаций,когда по какой-то причине была изменена переменная Temp
            // и поставлен кириллический путь. В Windows XP/2003 ADB не работает с директориями TEMP,
            // которые содержат кириллицу, поэтому проверяем на кириллицу и добавляем папку PocketSetup
            // Перестраховка на случай проблем с правами и доступом к TEMP - используем FolderInfo.GetPlatformDataDir
            string path;
            do
            {
                path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                if (HasCyrillic(path))
                {
                    // Uses a Temp folder next to the system directory, which is the parent of the
                    // system folder plus Temp.
                    string securityTempPath = Path.Combine(Directory.GetParent(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System)).FullName, "Temp");
                    path = Path.Combine(securityTempPath, Path.GetRandomFileName());
                    try
                    {
                        // Reading the ACL serves only as an access probe. When access is denied,
                        // the platform data folder is used instead.
                        System.Security.AccessControl.DirectorySecurity ds = Directory.GetAccessControl(securityTempPath);
                    }
                    catch (UnauthorizedAccessException exc)
                    {
                        path = Path.Combine(FolderInfo.GetPlatformDataDir(), Path.GetRandomFileName());
                    }
                }
            } while (Directory.Exists(path)); 

            // Only the parent folder is created. The file itself is created later by the download.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path + ".apk";
        }

        private bool HasCyrillic(string path)
        {
            foreach (char c in path)
            {
                // Matches the basic Cyrillic capital and small letters, plus the two letters that
                // lie outside that range.
                if ((c >= '\x0410' && c <= '\x044f') || c == '\x0401' || c == '\x0451')
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Asks whether to download the client from the update site. On yes, a background thread
        /// runs the whole download, install and database copy. Both paths re-enable the install
        /// button, clear stopCheckAndroidDevice and invoke the download-completed handler. Every UI
        /// change from the thread goes through Invoke.
        /// </summary>
        private void TryInstallSiteClient()
        {
            bool downloadRu = MessageBox.Show(this, TR.Translate("AQoJWg-159", "No Android client installation package found in the selected database. Download the latest version from alnotor.ru?"), 
                                                TR.Translate("AQoJWw-160", "Install Android client"), 
                                                MessageBoxButtons.YesNo, 
                                                MessageBoxIcon.Question) == DialogResult.Yes;

            if (downloadRu)
            {
                new Thread(new ThreadStart(() =>
                {
                    // Reset first, so that an empty value after TestPackageValidity reliably means
                    // the APK could not be read. The final message depends on this.
                    packageNameApk = String.Empty;
                    Version curVersion = new Version(0, 0, 0, 0);
                    string baseUpdateUrl = DynamicLinksProvider.UpdateSite;
                    AppDescription appDescr = selectedInstance?.GetAppDescription();
                    CheckUpdate.SoftwareVersionDescription versionDescr = CheckUpdate.IsUpdateAvailableFullInfoPath(baseUpdateUrl, curVersion, GetAndroidClientVariant(appDescr), "", false);
                    // Если не нашли сборки с базовым функционалом - пробуем найти хоть какой-нибудь
                    if (appDescr != null && versionDescr == null)
                    {
                        appDescr = null;
                        // The fallback asks for the default variant, because
                        // GetAndroidClientVariant with no argument returns the default name.
                        versionDescr = CheckUpdate.IsUpdateAvailableFullInfoPath(baseUpdateUrl, curVersion, GetAndroidClientVariant(), "", false);
                    }
                    bool clientInstalled = false;
                    // найдена сборка
                    if (versionDescr != null && !String.IsNullOrEmpty(versionDescr.FilePath) && versionDescr.FilePath.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        String tmpFileAPK = GetTempDirectory();
                        try
                        {
                            // The progress form is created and shown on the UI thread, and its
                            // cancel event is wired to ProcessForm_ProcessCancelled.
                            Invoke(new Action(() =>
                            {
                                processForm = new ProcessFormAdb();
                                processForm.ProcessCanceled += ProcessForm_ProcessCancelled;
                                processForm.Text = TR.Translate("AQoJWw-160", "Install Android client");
                                processForm.Label.Text = TR.Translate("AQoJYA-161", "Downloading the installation package from alnotor.ru…");
                                processForm.ProgressBar.Maximum = 100;
                                processForm.ProgressBar.Value = 0;
                                processForm.Show(this);
                            }));
                            webClient = new WebClientTimeout();
                            // Default credentials let the request pass through an authenticating
                            // proxy.
                            webClient.Credentials = CredentialCache.DefaultCredentials; // Для возможности работать через прокси
                            webClient.UseDefaultCredentials = true;
                            webClient.DownloadProgressChanged += downloadBaseClient_DownloadProgressChanged;
                            webClient.DownloadFileCompleted += downloadBaseClient_DownloadFileCompleted;
                            if (File.Exists(tmpFileAPK))
                                File.Delete(tmpFileAPK);
                            // DownloadFileAsync returns at once, so this thread blocks on eventM
                            // until it is set. The outer finally also sets it, so a waiter is
                            // released on every path.
                            eventM = new ManualResetEventSlim(false);
                            webClient.DownloadFileAsync(new Uri(versionDescr.FilePath), tmpFileAPK);                            
                            eventM.Wait();
                            webClient.Dispose();
                            webClient = null;
                            eventM = null;
                            // Proceeds only when the download was not cancelled and the file was
                            // actually written.
                            if (!cancelled && File.Exists(tmpFileAPK))
                            {
                                using (var manager = new AndroidDeviceAdbManager(GetAdbFilePath(), GetAaptFilePath()))
                                {
                                    // Reads the APK's package name into packageNameApk. When it
                                    // stays empty, the file is treated as unreadable and nothing
                                    // is pushed to the device.
                                    TestPackageValidity(manager, tmpFileAPK);
                                    if (!String.IsNullOrEmpty(packageNameApk))
                                    {
                                        var packageName = GetAndroidClientPackageNameVariant(appDescr);

                                        System.Threading.CancellationTokenSource cancelToken = new System.Threading.CancellationTokenSource();
                                        manager.FileProgress += Manager_FileProgress;
                                        Invoke(new Action(() =>
                                        {
                                            processForm.Label.Text = TR.Translate("AQoJYA-162", "Sending the app to the device...");
                                            processForm.ProgressBar.Maximum = 100;
                                            processForm.ProgressBar.Value = 0;
                                            // Cancel is disabled from here on because the copy and
                                            // install steps below do not stop when the form is
                                            // cancelled.
                                            processForm.ButtonCancel.Enabled = false;
                                        }));
                                        try
                                        {
                                            String resultPath = manager.CopyFileToRemoteTempDirectory(tmpFileAPK, packageNameApk, cancelToken.Token);
                                            if (!String.IsNullOrEmpty(resultPath))
                                            {
                                                // Waits a second after the copy before starting the
                                                // install.
                                                Thread.Sleep(1000);
                                                // запускаем установку apk.
                                                Invoke(new Action(() =>
                                                {
                                                    processForm.ButtonCancel.Enabled = false;
                                                    processForm.Label.Text = TR.Translate("AQoJYQ-163", "Installing the app on the device...");
                                                    processForm.ProgressBar.Style = ProgressBarStyle.Marquee;
                                                }));
                                                // Installs from the device-side path. The kiosk
                                                // checkbox is passed through to the install call.
                                                if (manager.RemoteInstallApp(resultPath, packageNameApk, checkBoxKiosk.Checked))
                                                {
                                                    clientInstalled = true;
                                                    if (IsStartAppQuestion())
                                                    {
                                                        manager.StartApp(packageNameApk, checkBoxAutoRun.Checked);
                                                    }

                                                    // дожидаемся запуска (создания основной папки на устройстве)
                                                    bool appRunning = false;
                                                    // Polls once a second for the installed app on the
                                                    // device. Counting from 30 down to 0 gives 31
                                                    // checks, or roughly 31 seconds, before giving up.
                                                    for (int i = 30; i >= 0; --i)
                                                    {
                                                        System.Threading.Thread.Sleep(1000);
                                                        if (AndroidDevice.DeviceWithMobileSMARTSConnected())
                                                        {
                                                            appRunning = true;
                                                            break;
                                                        }
                                                    }
                                                    if (appRunning)
                                                    {
                                                        // отправляем базу.
                                                        Invoke(new Action(() =>
                                                        {
                                                            processForm.ButtonCancel.Enabled = false;
                                                            processForm.Label.Text = TR.Translate("AQoJYQ-164", "Sending the database to the device...");
                                                            processForm.ProgressBar.Style = ProgressBarStyle.Marquee;
                                                        }));
                                                        // The database is copied only after the app has run
                                                        // and created its folder tree on the device.
                                                        InstallBaseIfMobileSMARTSFolderExists();
                                                    }

                                                    if (processForm != null)
                                                    {
                                                        Invoke(new Action(() =>
                                                        {
                                                            processForm.Close();
                                                            processForm = null;
                                                        }));
                                                    }
                                                    // Without a running app, the user is told the
                                                    // database was not sent and is asked to start the
                                                    // app on the device.
                                                    if (!appRunning)
                                                        Invoke(new Action(() =>
                                                        {
                                                            MessageBox.Show(TR.Translate("AQoJYw-165", "The database not sent to the device!\r\nMain app folder not yet created.\r\nTo create, run the app on the device."),
                                                                                TR.Translate("AQoJZA-166", "Client app installation"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                        }));
                                                    else
                                                        Invoke(new Action(() =>
                                                        {
                                                            MessageBox.Show(TR.Translate("AQoJZw-167", "The database sent to the device!"),
                                                                                TR.Translate("AQoJWw-160", "Install Android client"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                                        }));
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            // Always detaches the progress handler and runs the
                                            // completion handler, whether the copy or install
                                            // succeeded or threw.
                                            manager.FileProgress -= Manager_FileProgress;
                                            downloadBaseClient_DownloadFileCompleted(null, new AsyncCompletedEventArgs(null, false, null));
                                            // Each close path checks processForm and sets it to
                                            // null, so whichever close runs first wins and the
                                            // later ones skip.
                                            if (processForm != null)
                                            {
                                                Invoke(new Action(() =>
                                                {
                                                    processForm.Close();
                                                    processForm = null;
                                                }));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            // Any failure from the download through the database copy is logged
                            // here, and the thread goes on to clean up and report.
                            Log.Write("Installing the Android client from " + versionDescr.FilePath, exc);
                        }
                        finally
                        {
                            // Releases the web client and the wait event if an exception skipped
                            // the normal disposal after the download. Setting the event first
                            // frees any waiter.
                            if (webClient != null)
                            {
                                webClient.Dispose();
                                webClient = null;
                            }
                            if (eventM != null)
                            {
                                eventM.Set();
                                eventM.Dispose();
                                eventM = null;
                            }
                            if (processForm != null)
                            {
                                Invoke(new Action(() =>
                                {
                                    processForm.Close();
                                    processForm = null;
                                }));
                            }
                        }
                        // The downloaded APK is deleted in every case once the attempt ends.
                        if (File.Exists(tmpFileAPK))
                            File.Delete(tmpFileAPK);
                    }

                    // Runs on the UI thread. It re-enables the install button and, on failure,
                    // reports either an unreadable APK, when no package name was read, or a
                    // general install failure.
                    Invoke(new Action(() =>
                    {
                        buttonInstallAdb.Enabled = true;
                        if (!clientInstalled)
                        {
                            downloadBaseClient_DownloadFileCompleted(null, new AsyncCompletedEventArgs(null, false, null));
                            if (String.IsNullOrEmpty(packageNameApk))
                            {
                                MessageBox.Show(this, TR.Translate("AQoJbA-168", "Android client not installed. Failed to retrieve information from the APK file. The file may be corrupt."), TR.Translate("AQoJWw-160", "Install Android client"), MessageBoxButtons.OK);
                                return;
                            }
                            MessageBox.Show(this, TR.Translate("AQoJcQ-169", "Android client not installed"), TR.Translate("AQoJWw-160", "Install Android client"));
                        }
                    }));
                    // Resumes Android polling in TerminalAvailable only after the whole attempt
                    // has finished.
                    stopCheckAndroidDevice = false;
                })).Start();
            }
            else
            {
                buttonInstallAdb.Enabled = true;
                stopCheckAndroidDevice = false;
                downloadBaseClient_DownloadFileCompleted(null, new AsyncCompletedEventArgs(null, false, null));
            }
        }

        /// <summary>
        /// Maps groups of application ids from the app description to the variant name used in
        /// update lookups. A null description or an unmatched id falls through to the default
        /// variant.
        /// </summary>
        private string GetAndroidClientVariant(AppDescription descr = null)
        {
            if (descr != null)
            {
                if (descr.AppId == Apps.ExpressMini.Id ||
                                                   descr.AppId == Apps.ExpressBase.Id ||
                                                   descr.AppId == Apps.ExpressAdv.Id ||
                                                   descr.AppId == Apps.Express.Id)
                {
                    return "Express";
                }
                else if (descr.AppId == Apps.RetailMini.Id ||
                                                   descr.AppId == Apps.RetailBase.Id ||
                                                   descr.AppId == Apps.RetailAdv.Id ||
                                                   descr.AppId == Apps.Retail.Id)
                {
                    return "Retail";
                }
                else if (descr.AppId == Apps.PriceCheckerMini.Id ||
                                                   descr.AppId == Apps.PriceCheckerBase.Id ||
                                                   descr.AppId == Apps.PriceCheckerAdv.Id ||
                                                   descr.AppId == Apps.PriceCheckerFull.Id)
                {
                    return "PriceCheck";
                }
                else if (descr.AppId == Apps.WarehouseMini.Id ||
                                                   descr.AppId == Apps.WarehouseBase.Id ||
                                                   descr.AppId == Apps.WarehouseAdv.Id ||
                                                   descr.AppId == Apps.WarehouseFull.Id)
                {
                    return "WH";
                }
                else if (descr.AppId == Apps.EGAIS3Mini.Id ||
                                   descr.AppId == Apps.EGAIS3Base.Id ||
                                   descr.AppId == Apps.EGAIS3Adv.Id ||
                                   descr.AppId == Apps.EGAIS3Full.Id)
                {
                    return "Egais3";
                }
                else if (descr.AppId == Apps.ShoesMarkForeignWH.Id ||
                         descr.AppId == Apps.ShoesMarkFromScratch.Id ||
                         descr.AppId == Apps.ShoesMarkFullCycle.Id ||
                         descr.AppId == Apps.ShoesMarkStickCodes.Id ||
                         descr.AppId == Apps.ShoesMarkStickCodesOnRemains.Id)
                {
                    return "Kirovka";
                }
                else if (descr.AppId == Apps.MdlpCloud.Id ||
                         descr.AppId == Apps.MdlpLocal.Id)
                {
                    return "MDLPTSD";
                }
                else if (descr.AppId == Apps.MdlpReverceAccept.Id )
                {
                    return "MDLPRA";
                }
            }
            return "MobileSMARTS"; // по умолчанию 
        }

        /// <summary>
        /// Maps application ids to the Android package name. It covers fewer groups than
        /// GetAndroidClientVariant, so ids only matched there, and null descriptions, get the
        /// default package.
        /// </summary>
        private string GetAndroidClientPackageNameVariant(AppDescription descr = null)
        {
            if (descr != null)
            {
                if (descr.AppId == Apps.ExpressMini.Id ||
                                                   descr.AppId == Apps.ExpressBase.Id ||
                                                   descr.AppId == Apps.ExpressAdv.Id ||
                                                   descr.AppId == Apps.Express.Id)
                {
                    return "com.alnotor.android.MobileSMARTS.v3.Express";
                }
                else if (descr.AppId == Apps.RetailMini.Id ||
                                                   descr.AppId == Apps.RetailBase.Id ||
                                                   descr.AppId == Apps.RetailAdv.Id ||
                                                   descr.AppId == Apps.Retail.Id)
                {
                    return "com.alnotor.android.MobileSMARTS.v3.Retail";
                }
                else if (descr.AppId == Apps.PriceCheckerMini.Id ||
                                                   descr.AppId == Apps.PriceCheckerBase.Id ||
                                                   descr.AppId == Apps.PriceCheckerAdv.Id ||
                                                   descr.AppId == Apps.PriceCheckerFull.Id)
                {
                    return "com.alnotor.android.MobileSMARTS.v3.PriceCheck";
                }
                else if (descr.AppId == Apps.WarehouseMini.Id ||
                                                   descr.AppId == Apps.WarehouseBase.Id ||
                                                   descr.AppId == Apps.WarehouseAdv.Id ||
                                                   descr.AppId == Apps.WarehouseFull.Id)
                {
                    return "com.alnotor.android.MobileSMARTS.v3.WH";
                }
                else if (descr.AppId == Apps.EGAIS3Mini.Id ||
                                   descr.AppId == Apps.EGAIS3Base.Id ||
                                   descr.AppId == Apps.EGAIS3Adv.Id ||
                                   descr.AppId == Apps.EGAIS3Full.Id)
                {
                    return "com.alnotor.android.MobileSMARTS.v3.Egais3";
                }
            }
            return "com.alnotor.android.MobileSMARTS.v3"; // по умолчанию 
        }

        /// <summary>
        /// Путь к ADB файлу 
        /// </summary>
        private static string GetAdbFilePath()
        {
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            FileInfo fi = new FileInfo(location);
            if (fi != null)
            {
                return Path.Combine(fi.Directory.FullName, "adb.exe");
            }
            return String.Empty;
        }

        /// <summary>
        /// Путь к AAPT файлу 
        /// </summary>
        private static string GetAaptFilePath()
        {
            string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
            FileInfo fi = new FileInfo(location);
            if (fi != null)
            {
                return Path.Combine(fi.Directory.FullName, "aapt.exe");
            }
            return String.Empty;
        }

        /// <summary>
        /// Копируем базу в папку PocketStore\MobileSMARTS\Documents\xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx_x
        /// Вызывается после запуска приложения (когда создается структура папок)
        /// </summary>
        private void InstallBaseIfMobileSMARTSFolderExists()
        {
            string res;
            string newRes;
           string exceptions;

            string configurationFile = String.Empty;
            string documentsFolder = String.Empty;
            string imageFolder = String.Empty;           

            AndroidDevice device = new AndroidDevice();
            device.Connect();
            if (device.Connected)
            {
                // Путь к папке PocketStore\MobileSMARTS
                string productionFolder = device.GetMobileSMARTSPath();

                string documents = Path.Combine(productionFolder, "Documents");
                if (!device.DeviceDirectoryExists(documents))
                {
                    device.CreateDeviceDirectory(documents);
                }

                string instanceFolder = Path.Combine(documents, selectedInstance.Id); // MobileSMARTS/Documents/{GUID}_3
                if (!device.DeviceDirectoryExists(instanceFolder))
                {
                    device.CreateDeviceDirectory(instanceFolder);
                }

                // The result strings are not used after the call.
                CopyConfigurationAndDocumentsAndroid(productionFolder, device, true, selectedInstance.Id, out res, out newRes);
            }
        }

        /// <summary>
        /// Проверка валидности файла *.APK, что действительно выбрали файл с MobileSMARTS
        /// Забираем информацию о пакете.
        /// </summary>
        private void TestPackageValidity(AndroidDeviceAdbManager manager, string filename)
        {
            try
            {
                var badging = manager.GetApkInfo(filename);

                if (badging != null)
                {
                    packageNameApk = badging.Package.Name;
                }
            }
            catch (System.Exception exc)
            {
                Log.Write("Reading the package " + filename, exc);
            }
        }
        #endregion

    }
}
