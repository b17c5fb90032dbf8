/*
 * Installs an Android client app on a connected device through adb, then offers to start it and to
 * send the database to it. A click handler runs a worker thread that gets an APK into a temporary
 * file, either by copying a local file or by downloading it, and checks that the package is valid.
 * The worker then pushes the file to the device, installs it and polls for the app's folder. The
 * worker and the progress dialog share the fields webClient, eventM, cancel, cancelled,
 * processForm and packageNameApk. Every change to a control goes through Invoke, because the work
 * runs off the UI thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using System.ComponentModel;
using System.Windows.Forms;

using Alnotor.Warehouse;
using MultiLang;
using Alnotor.Infrastructure;
using Microsoft.Win32;

namespace Alnotor.PocketSetup
{
    public partial class MainFormAdb : Form
    {
        private void adbInstall_Click(object sender, EventArgs e)
        {
            // The button stays disabled until the worker finishes, so a second click cannot start
            // a second install. packageNameApk is cleared here because later code treats a
            // non-empty value as proof that the package check succeeded.
            buttonInstallAdb.Enabled = false;
            packageNameApk = string.Empty;
            // The worker sets this flag back to false as its last statement.
            stopCheckAndroidDevice = true;

            // Both flags are captured by the worker lambda. clientExists records that a client
            // source was found, and clientInstalled records that RemoteInstallApp reported
            // success. Together they choose between the site-client fallback, the failure messages
            // and silence.
            bool clientInstalled = false;
            bool clientExists = false;
            cancelled = false;

            // A fresh token source is made for each run, so a cancel left over from an earlier run
            // cannot stop this copy.
            this.cancel = new CancellationTokenSource();
            eventM = null;

            Thread loader = new Thread(() => 
            {
                string packageName;
                // An empty result means no client source was found, so the whole block below is
                // skipped and the site client is offered instead.
                string findPathBaseClient = TryFindBaseClientInstall(out packageName);

                if (!string.IsNullOrEmpty(findPathBaseClient))
                {
                    clientExists = true;

                    string pathApk = GetTempDirectory();

                    try
                    {
                        this.Invoke(new Action(() =>
                        {
                            this.processForm = new ProcessFormAdb();
                            this.processForm.ProcessCanceled += ProcessForm_ProcessCancelled;

                            this.processForm.Text = TR.Translate("AQoJcg-170", "Downloading an Android client");
                            this.processForm.Label.Text = TR.Translate("AQoJdA-171", "Downloading the installation package from the database...");

                            processForm.ProgressBar.Maximum = 100;
                            processForm.ProgressBar.Value = 0;
                            // Marquee style is used while the copy or download has no known size
                            // yet. The progress handlers later write percentages into Value.
                            processForm.ProgressBar.Style = ProgressBarStyle.Marquee;

                            this.processForm.Show(this);
                        }));

                        // A stale temporary file is removed before the copy or download writes to
                        // that path.
                        if (File.Exists(pathApk))
                            File.Delete(pathApk);

                        FileInfo fileInfo = null;

                        // The FileInfo constructor throws on some path strings, such as URLs. The
                        // exception is swallowed and fileInfo stays null, which sends that source
                        // down the download branch.
                        try
                        {
                            fileInfo = new FileInfo(findPathBaseClient);
                        }
                        catch (Exception) { }

                        if (fileInfo != null && fileInfo.Exists)
                        {
                            // A local source is copied over the temporary file, and the bar jumps
                            // straight to 100 because no progress is reported for the copy.
                            File.Copy(findPathBaseClient, pathApk, true);

                            this.Invoke(new Action(() =>
                            {
                                if (processForm != null)
                                    processForm.ProgressBar.Value = 100;
                            }));
                        }
                        else
                        {
                            webClient = new WebClientTimeout();
                            // The download uses the current Windows user's credentials, so a
                            // source that needs Windows authentication can still be read.
                            webClient.Credentials = CredentialCache.DefaultCredentials;
                            webClient.UseDefaultCredentials = true;

                            webClient.DownloadProgressChanged += downloadBaseClient_DownloadProgressChanged;
                            webClient.DownloadFileCompleted += downloadBaseClient_DownloadFileCompleted;

                            // The worker blocks on eventM until
                            // downloadBaseClient_DownloadFileCompleted sets it. That keeps the
                            // rest of this block from running before the file is written.
                            eventM = new ManualResetEventSlim(false);

                            webClient.DownloadFileAsync(new Uri(findPathBaseClient), pathApk);
                            eventM.Wait();

                            webClient.Dispose();
                            webClient = null;
                            eventM = null;
                        }

                        // cancelled is set by ProcessForm_ProcessCancelled. When it is set, or
                        // when the temporary file is missing, installation is skipped and the code
                        // below reports a failure.
                        if (!cancelled && File.Exists(pathApk))
                        {
                            using (AndroidDeviceAdbManager manager = new AndroidDeviceAdbManager(GetAdbFilePath(), GetAaptFilePath()))
                            {

                                // Проверка пакета приложения
                                TestPackageValidity(manager, pathApk);

                                // An empty packageNameApk after the check means no usable package
                                // information was read from the APK, so nothing is sent to the
                                // device.
                                if (!string.IsNullOrEmpty(packageNameApk))
                                {
                                    // FileProgress reports percentages for the push to the device.
                                    // The handler is detached in the finally block so that it does
                                    // not stay attached to the manager.
                                    manager.FileProgress += Manager_FileProgress;

                                    this.Invoke(new Action(() =>
                                    {
                                        this.processForm.Text = TR.Translate("AQoJWw-160", "Install Android client");
                                        this.processForm.Label.Text = TR.Translate("AQoJYA-162", "Sending the app to the device...");

                                        processForm.ProgressBar.Maximum = 100;
                                        processForm.ProgressBar.Value = 0;
                                        processForm.ButtonCancel.Enabled = false;
                                    }));

                                    try
                                    {
                                        // An empty result means the push failed or was cancelled.
                                        // In that case installation is skipped and clientInstalled
                                        // stays false.
                                        string deviceTempApkFile = manager.CopyFileToRemoteTempDirectory(pathApk, packageNameApk, cancel.Token);

                                        if (!string.IsNullOrEmpty(deviceTempApkFile))
                                        {
                                            Thread.Sleep(1000);

                                            this.Invoke(new Action(() =>
                                            {
                                                this.processForm.ButtonCancel.Enabled = false;
                                                this.processForm.Label.Text = TR.Translate("AQoJYQ-163", "Installing the app on the device...");
                                                processForm.ProgressBar.Style = ProgressBarStyle.Marquee;
                                            }));

                                            // The kiosk check box is passed through to the install
                                            // call, and the whole block runs only when the install
                                            // reports success.
                                            if (manager.RemoteInstallApp(deviceTempApkFile, packageNameApk, checkBoxKiosk.Checked))
                                            {
                                                clientInstalled = true;

                                                // AskUser
                                                if (IsStartAppQuestion())
                                                {
                                                    manager.StartApp(packageNameApk, checkBoxAutoRun.Checked);
                                                }

                                                // Проверяем наличие папки MobileSMARTS
                                                bool createdMobileSMARTSFolder = false;

                                                // The loop runs from 30 down to 0 inclusive, so it
                                                // polls 31 times, one second apart, for about 31
                                                // seconds in all.
                                                for (int i = 30; i >= 0; i--)
                                                {
                                                    Thread.Sleep(1000);

                                                    if (AndroidDevice.DeviceWithMobileSMARTSConnected())
                                                    {
                                                        createdMobileSMARTSFolder = true;
                                                        break;
                                                    }
                                                }

                                                if (createdMobileSMARTSFolder)
                                                {
                                                    this.Invoke(new Action(() =>
                                                    {
                                                        this.processForm.ButtonCancel.Enabled = false;
                                                        this.processForm.Label.Text = TR.Translate("AQoJYQ-164", "Sending the database to the device...");
                                                        processForm.ProgressBar.Style = ProgressBarStyle.Marquee;
                                                    }));

                                                    // This runs only after the app's folder was seen on
                                                    // the device within the polling window.
                                                    InstallBaseIfMobileSMARTSFolderExists();
                                                }

                                                // The dialog is closed before the result message
                                                // appears, so the message box is not covered by the
                                                // progress window.
                                                if (this.processForm != null)
                                                    this.Invoke(new Action(() =>
                                                {
                                                    this.processForm.Close();
                                                    this.processForm = null;
                                                }));

                                                if (!createdMobileSMARTSFolder)
                                                    this.Invoke(new Action(() =>
                                                {
                                                    System.Windows.Forms.MessageBox.Show(MultiLang.TR.Translate("AQoJYw-165", "The database not sent to the device!\r\nMain app folder not yet created.\r\nTo create, run the app on the device."),
                                                    MultiLang.TR.Translate("AQoJZA-166", "Client app installation"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }));
                                                else
                                                    this.Invoke(new Action(() =>
                                                {
                                                    System.Windows.Forms.MessageBox.Show(MultiLang.TR.Translate("AQoJZw-167", "The database sent to the device!"),
                                                    MultiLang.TR.Translate("AQoJWw-160", "Install Android client"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                                }));
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        manager.FileProgress -= Manager_FileProgress;
                                        // The completed handler is reused here with empty
                                        // arguments. It sets the bar to 100 and releases eventM if
                                        // a waiter still holds it.
                                        downloadBaseClient_DownloadFileCompleted(null, new AsyncCompletedEventArgs(null, false, null));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // Any failure in copying, downloading or installing is only logged. The
                        // outer code then reports it as an uninstalled client.
                        Log.Write("Installing the Android client from " + findPathBaseClient, exc);
                    }
                    finally
                    {
                        // Releases the download client and the wait handle if an exception left
                        // them in use, so no waiter stays blocked.
                        if (webClient != null)
                        {
                            webClient.Dispose();
                            webClient = null;
                        }
                        if(eventM != null)
                        {
                            eventM.Set();
                            eventM.Dispose();
                            eventM = null;
                        }

                        if (processForm != null)
                            this.Invoke(new Action(() =>
                        {
                            this.processForm.Close();
                            this.processForm = null;
                        }));
                    }

                    // The temporary APK is deleted whether installation succeeded or not.
                    if (File.Exists(pathApk))
                        File.Delete(pathApk);
                }

                // This branch is reached only when no client source was found at all. The
                // site-client install then runs on the UI thread and the worker returns here.
                if (!clientInstalled && !clientExists)
                {
                    this.Invoke(new Action(() =>
                    {
                        TryInstallSiteClient();
                    }));
                    return;
                }

                this.Invoke(new Action(() =>
                {
                    buttonInstallAdb.Enabled = true;

                    if (!clientInstalled)
                    {
                        downloadBaseClient_DownloadFileCompleted(null, new AsyncCompletedEventArgs(null, false, null));

                        // Every failure before the package check leaves packageNameApk empty, so
                        // those cases get the message about APK information. A failure after a
                        // valid check gets the generic message.
                        if (string.IsNullOrEmpty(packageNameApk))
                            MessageBox.Show(this, TR.Translate("AQoJbA-168", "Android client not installed. Failed to retrieve information from the APK file. The file may be corrupt."),
                            TR.Translate("AQoJWw-160", "Install Android client"), MessageBoxButtons.OK);
                        else
                            MessageBox.Show(this, TR.Translate("AQoJhQ-172", "Android client not installed"), 
                                TR.Translate("AQoJWw-160", "Install Android client"), MessageBoxButtons.OK);
                    }
                }));

                this.stopCheckAndroidDevice = false;
            });

            loader.Start();
        }

        /// <summary>
        /// The cancel goes to whichever stage is active. While a download runs, webClient is
        /// non-null and the download is cancelled. Otherwise the token passed to the device copy is
        /// cancelled. In both cases, setting cancelled makes the worker skip installation.
        /// </summary>
        void ProcessForm_ProcessCancelled(object sender, EventArgs e)
        {
            if (webClient != null)
            {
                this.cancelled = true;
                webClient.CancelAsync();
            }
            else
                if(cancel != null)
            {
                this.cancelled = true;
                cancel.Cancel();
            }
        }

        /// <summary>
        /// The question runs on the UI thread and blocks the worker until the user answers. The
        /// answer reaches the worker through the captured ret, which is true only for Yes.
        /// </summary>
        bool IsStartAppQuestion()
        {
            bool ret = false;

            ManualResetEventSlim eventS = new ManualResetEventSlim(false);

            this.Invoke(new Action(() =>
            {

                if (MessageBox.Show(this,
                    TR.Translate("AQoJiw-173", "Android client installed. Run now?"),
                    TR.Translate("AQoJZA-166", "Client app installation"), 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    ret = true;
                }

                eventS.Set();
            }));

            eventS.Wait();

            return ret;
        }

        /// <summary>
        /// The manager passes the percentage as the boxed int sender. ProgressBar.Value accepts
        /// only values from 0 to Maximum, here 100, and throws on anything outside that range.
        /// </summary>
        void Manager_FileProgress(object sender, EventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                if(processForm != null)
                    processForm.ProgressBar.Value = (int)sender;
            }));
        }

        /// <summary>
        /// This runs both as the WebClient completion event and as a direct call from the worker.
        /// Setting eventM releases the worker waiting on the download. When eventM is null, only
        /// the bar is updated.
        /// </summary>
        void downloadBaseClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                if(processForm != null)
                    processForm.ProgressBar.Value = 100;
            }));

            if (eventM != null)
                eventM.Set();
        }

        /// <summary>
        /// ProgressPercentage is written straight into the bar, whose Maximum was set to 100 before
        /// the download began.
        /// </summary>
        void downloadBaseClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            this.Invoke(new Action(() =>
            {
                if(processForm != null)
                    processForm.ProgressBar.Value = e.ProgressPercentage;
            }));
        }
        private void linkLabelGotoHelpADB_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the help page address and the link label to openUrl.
            openUrl("https://help.example/support/49246/", linkLabelGotoHelpADB);
        }

        private void MainFormAdb_Load(object sender, EventArgs e)
        {
            // Sets mre when the form's Load event fires, releasing any code that waits on mre for
            // the form to load.
            mre.Set();
        }

        /// <summary>
        /// Disposes the designer's component container when called from Dispose, then lets the base
        /// Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            
            base.Dispose(disposing);
        }
    }
}
