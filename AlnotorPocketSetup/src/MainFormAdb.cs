/*
 * Runs the startup of a WinForms installer that sets up a client on a connected mobile device. The
 * form shows a wait panel first. On its first activation a background thread pauses and then hands
 * the rest of startup to the UI thread: it checks the ActiveSync user and admin rights, fills the
 * key pickers, loads the configuration, lists the presets and matches the connected device to a
 * preset. SetSecurityFlags and FindDeviceConfig each open their own RemoteDeviceManager and
 * dispose it when they finish. A separate pool thread waits on mre before it shows or hides the
 * modules button.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Net;
using System.Threading;
using System.Xml;
using Special.Configuration;
using Alnotor.Infrastructure;
using System.Security.Permissions;
using System.Security.Principal;
using System.Management;
using System.Web.Services.Protocols;
using System.Web.Services;
using Alnotor.DataCollection.Xml;
using Alnotor.Warehouse;
using System.Reflection;
using Alnotor.DataCollection.Serialization;
using System.Diagnostics.Tracing;




namespace Alnotor.PocketSetup {
	public partial class MainFormAdb : Form {
		private string _strPath;
		private Mode _mode;
		private static Alnotor.DataCollection.Xml.XmlSerializer _xmlSerializer;

		/// <summary>
		/// FindDeviceConfig resets these three device values to null, and getsysinfoExist to false,
		/// each time it runs.
		/// </summary>
		private string oemInfoValue = null;
		private string platformTypeValue = null;
		private string platformNameValue = null;

		private Special.Configuration.ConfigurationFile config;

        private const string HKLM = @"\HKLM\";

		private System.Text.RegularExpressions.Regex goodFiles;
		private System.Text.RegularExpressions.Regex badFiles;

		private bool alternativeFramework;

		private bool commonShowServerPath;
		private bool commonInstallResources;

		private int bytesInSec = 0;

		private bool wakeuphandling = true;
		private String recommendedDocPath = "";

		/// <summary>
		/// Starts unsignalled, so the pool thread queued in ManualInitialize stays blocked on
		/// WaitOne until this event is set.
		/// </summary>
		private ManualResetEvent mre = new ManualResetEvent(false);
		private DataStorage service;
		private AppInstance selectedInstance;

		private Warehouse.Environment currentEnvironment = null;
		private Warehouse.Authorization currentAutorization = null;

		/// <summary>
		/// Guards OnActivated so that the startup thread is launched only once, even though the
		/// form can be activated many times.
		/// </summary>
		private bool firstActivate = true;
		/// <summary>
		/// Declared nullable but starts as false, and FindDeviceConfig sets it back to false at the
		/// start of each scan.
		/// </summary>
		private bool? getsysinfoExist = false;
		private bool terminalAvaible = false;

		private DynamicLinksProvider linksProvider;

		private string checkAfterSave = "";
		private string askAboutAutorun = "";
		private string folderBasedExchangeVal = "";
		private string storageMemoryAllocationVal = "";
		private string screenMode = "";
		private string memoryWarnings = "";

		private string defaultPort = "";
		private string connectionType = "";

		private bool stopCheckAndroidDevice = false;
		private bool installResources = true;
		private System.Threading.ManualResetEventSlim eventM;

		private List<ConfigurationFile.ConfigurationSettingsSection> differentSections = new List<ConfigurationFile.ConfigurationSettingsSection>();
		private List<ConfigurationFile.ConfigurationSettingsSection> differentDeviceSections = new List<ConfigurationFile.ConfigurationSettingsSection>();


		private string packageNameApk = string.Empty;


		private bool cancelled = false;

		private CancellationTokenSource cancel;
		private ProcessFormAdb processForm;
		private WebClientTimeout webClient;

		private IContainer components;
		private Panel waitPanel;
		private MRG.Controls.UI.LoadingCircle loadingCircle1;
		private Panel mainPanel;
		private Panel installPanel;
		private Panel infoPanel;
		private ToolTip toolTip;
		private System.Windows.Forms.Timer timer1;
		private ComboBox presetsBox;
		private GroupBox groupBox8;
		private Button copyToBufferButton;
		private TextBox deviceCodeTextBox;
		private Button getDeviceCodeButton;
		private Label waitLabel;
		private GroupBox groupBox9;
		private Panel configPropsPanel;
		private Label label13;
		private Panel configSelectPanel;
		private ComboBox chooseConfigComboBox;
		private Label configDescrLabel;
		private Label configDateLabel;
		private Label configAuthorLabel;
		private Label label21;
		private GroupBox groupBox10;
		private Button setupButton;
		private Button exitButton;
		private PictureBox tsdPictureBox;
		private Panel simplePropsPanel;
		private GroupBox groupBox7;
		private RadioButton modPathButton;
		private RadioButton defaultPathButton;
		private ComboBox whdocsBox;
		private Button advOpsButton;
		private GroupBox serverConfigBox;
		private ComboBox webServiceUrlTextBox;
		private Button checkConnectionButton;
		private CheckBox nomenuBox;
		private CheckBox kioskBox;
		private Panel advPropsPanel;
		private Panel panel1;
		private Panel advServerPropsPanel;
		private GroupBox groupBox4;
		private NumericUpDown delayConnectionBox;
		private GroupBox groupBox1;
		private NumericUpDown syncOnlineBox;
		private Label label11;
		private Label label12;
		private CheckBox checkBox1;
		private Label label9;
		private TextBox checkConnectionBox;
		private Label label10;
		private CheckBox syncTimeBox;
		private Label label17;
		private Label label18;
		private GroupBox groupBox3;
		private TextBox networkNameBox;
		private Label label19;
		private Label label2;
		private TextBox domainTextBox;
		private Label label3;
		private TextBox userTextBox;
		private Label label4;
		private TextBox pswdTextBox;
		private TextBox proxyTextBox;
		private Label label5;
		private GroupBox butGroup;
		private ComboBox changeUserBox;
		private Label label20;
		private ComboBox enterComboBox;
		private Label label1;
		private ComboBox blockWindowBox;
		private Label label7;
		private ComboBox escComboBox;
		private Label label15;
		private GroupBox groupBox5;
		private CheckBox soundsBox;
		private GroupBox groupBox2;
		private NumericUpDown vibrateDeviceBox;
		private Label label16;
		private CheckBox vibrateBox;
		private GroupBox groupBox6;
		private CheckBox processLogBox;
		private Label label14;
		private ComboBox versionBox;
		private CheckBox blockBox;
		private CheckBox autorunBox;
		private MRG.Controls.UI.LoadingCircle loadConfigCircle;
		private Label notFoundDeviceLabel;
		private Panel noactiveSyncPanel;
		private LinkLabel activeSyncLinkLabel;
		private Label label22;
		private LinkLabel deviceManager64LinkLabel;
		private LinkLabel deviceManager32LinkLabel;
		private Label label23;
		private Button addinsButton;
		private CheckBox gzipBox;
		private ComboBox msServerIpBox;
		private Label msIpLabel;
		private Panel androidPanel;
		private Label label24;
		private PictureBox pictureBox1;
		private Label label29;
		private Label label27;
		private Label label28;
		private Label label25;
		private Panel panel2;
		private PictureBox pictureBox5;
		private PictureBox pictureBox4;
		private LinkLabel linkLabel6;
		private LinkLabel linkLabel5;
		private PictureBox pictureBox2;
		private PictureBox pictureBox3;
		private PictureBox pictureBox7;
		private PictureBox pictureBox6;
		private LinkLabel linkLabel1;
		private LinkLabel linkLabel2;
		private Label label6;
		private Label label8;
		private Label label31;
		private CheckBox checkBoxAutoRun;
		private CheckBox checkBoxKiosk;
		private Label label32;
		private Panel panelNoAdb;
		private LinkLabel linkLabelGotoHelpADB;
		private Button buttonInstallAdb;
		private MRG.Controls.UI.LoadingCircle loadingCircleAdbInstall;
		private LinkLabel linkLabel3;


	/// <summary>
	/// Builds the shared serializer on first access and returns the same instance afterwards.
	/// Before it constructs the serializer, it registers the core assemblies, the namespaces to try
	/// and a reader that uses the temp folder in the static SerializationContext. It then adds the
	/// warehouse model assembly to the type provider.
	/// </summary>
	public static Alnotor.DataCollection.Xml.XmlSerializer Serializer {
			get {
				if (_xmlSerializer == null) {
					SerializationContext.RegisteredAssemblies.Add(typeof(int).Assembly); // mscorlib
					SerializationContext.RegisteredAssemblies.Add(typeof(Uri).Assembly); // System
					SerializationContext.TryOutNamespaces.Add("Alnotor.Warehouse");
					SerializationContext.TryOutNamespaces.Add("Alnotor.DataCollection");
					SerializationContext.TryOutNamespaces.Add("System.Collections");
					SerializationContext.TryOutNamespaces.Add("System.Collections.Specialized");
					SerializationContext.DefaultReader = new XmlSerializationReader(Path.GetTempPath());
					_xmlSerializer = new Alnotor.DataCollection.Xml.XmlSerializer();
					_xmlSerializer.TypeProvider.AddAssembly(typeof(WarehouseModelReference).Assembly);
				}

				return _xmlSerializer;
			}
		}

        /// <summary>
        /// The fields and strPath must be stored before the controls are built, and
        /// ManualInitialize then changes the designer's loading circles and panel visibility.
        /// </summary>
        public MainFormAdb(string strPath, Mode mode) {
			_strPath = strPath;
			_mode = mode;
			
			InitializeComponent();
			ManualInitialize();

			// Each label's LinkArea is narrowed to the translated word alone. For example, in a
			// text of "Download here" the word "here" starts at index 9, which gives LinkArea(9,
			// 4). If the translated word is not in the text, the designer's link area stays as it
			// was.
			string wmdc = MultiLang.TR.Translate("AQrvCg-272", "Windows Mobile Device Center");
			string here = MultiLang.TR.Translate("AfmcHA-274", "here");
			if (linkLabel3.Text.IndexOf(wmdc) > -1) {
				linkLabel3.LinkArea = new LinkArea(linkLabel3.Text.IndexOf(wmdc), wmdc.Length);
			}

			if (linkLabel5.Text.IndexOf(here) > -1) {
				linkLabel5.LinkArea = new LinkArea(linkLabel5.Text.IndexOf(here), here.Length);
			}
			if (linkLabel6.Text.IndexOf(here) > -1) {
				linkLabel6.LinkArea = new LinkArea(linkLabel6.Text.IndexOf(here), here.Length);
			}
			if (linkLabel1.Text.IndexOf(here) > -1) {
				linkLabel1.LinkArea = new LinkArea(linkLabel1.Text.IndexOf(here), here.Length);
			}
			if (linkLabel2.Text.IndexOf(here) > -1) {
				linkLabel2.LinkArea = new LinkArea(linkLabel2.Text.IndexOf(here), here.Length);
			}
		}

		/// <summary>
		/// Sets the sizes of the two spinners and shows the wait panel in place of the main panel.
		/// It then queues the modules-button check on a pool thread.
		/// </summary>
		private void ManualInitialize() {
			loadingCircle1.InnerCircleRadius = 22;
			loadingCircle1.OuterCircleRadius = 46;
			loadingCircle1.SpokeThickness = 9;

			loadConfigCircle.InnerCircleRadius = 12;
			loadConfigCircle.OuterCircleRadius = 20;
			loadConfigCircle.SpokeThickness = 4;

			mainPanel.Visible = false;
			waitPanel.Visible = true;

			ThreadPool.QueueUserWorkItem(x => {
				// AddinsAvaible runs right away on the pool thread, before the wait, so its result
				// is ready by the time mre is signalled.
				bool addInsAvailable = AddinsAvaible();

				try {
					mre.WaitOne();
					Thread.Sleep(800);
					// The pool thread cannot touch the control directly, so the visibility change
					// is sent to the UI thread through Invoke. It runs 800 ms after mre is
					// released.
					addinsButton.Invoke(new Action<bool>(s => { addinsButton.Visible = s; }), addInsAvailable);
				}
				catch (Exception ex) {
					MessageBox.Show(MultiLang.TR.Translate("AQn4YA-145", "Error displaying \"Modules\" button. For detailed information, see logs."), MultiLang.TR.Translate("AQn4YQ-146", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					Log.Write(MultiLang.TR.Translate("AQn4Yw-147", "Error displaying \"Modules\" button"), ex);
				}
			});
		}


		/// <summary>
		/// Finds the first running wcescomm process, or else the first wmdc process, and asks WMI
		/// for its owner through Win32_Process.GetOwner. GetOwner fills a two-element array, and
		/// element 0 holds the user name. The method returns "" when neither process is running,
		/// when the query finds nothing or when any step throws.
		/// </summary>
		private string GetActiveSyncUserName() {
			string activeUser = "";
			try {
				Process[] procs = Process.GetProcessesByName("wcescomm");
				if (procs.Length == 0) {
					procs = Process.GetProcessesByName("wmdc");
					if (procs.Length == 0) return "";
				}

				Process proc = procs[0];


				ObjectQuery oq = new System.Management.ObjectQuery(
					"Select * from Win32_Process Where ProcessID = '" + proc.Id.ToString() + "'");
				ManagementObjectSearcher query1 = new ManagementObjectSearcher(oq);
				if (query1.Get().Count == 0) return "";
				foreach (ManagementObject modo in query1.Get()) {
					string[] ownerInfo = new string[2];
					modo.InvokeMethod("GetOwner", ownerInfo);

					activeUser = ownerInfo[0];
					if (activeUser == null) activeUser = "";
					return activeUser;
				}
			}
			catch {
				return activeUser;
			}
			return activeUser;
		}


		/// <summary>
		/// Decides whether installation may go on when the installing user and the ActiveSync user
		/// differ. The match is a case-insensitive suffix test. For example, "PC\Bob" ends with
		/// "bob", so it passes. An empty ActiveSync name also passes, because every string ends
		/// with "". Both names are logged as not compared in that case. Any other mismatch asks the
		/// user, and only a Yes answer returns true.
		/// </summary>
		private bool CompareUsers() {
			string activeSyncUser = "";
			string thisUser = "";
			try {
				activeSyncUser = GetActiveSyncUserName();
				thisUser = WindowsIdentity.GetCurrent().Name;
			}
			catch (Exception e) {
				Log.Write(MultiLang.TR.Translate("AQnqhQ-27", "Comparing users"), e);
			}

			if (String.IsNullOrEmpty(activeSyncUser) || String.IsNullOrEmpty(thisUser)) {
				Log.Write(MultiLang.TR.Translate("AQnqiw-28", "Failed to compare the user who started the program and the user who started ActiveSync (Windows Mobile Device Center)."));
			}
			if (thisUser.ToLower().EndsWith(activeSyncUser.ToLower())) {
				return true;
			}
			DialogResult res = MessageBox.Show(String.Format(
				MultiLang.TR.Translate("AQnqjQ-29", "Installation is started by user {0}, and ActiveSync (Windows Mobile Device Center), by user {1}. User mismatch may lead to an error. Continue installation?"),
				thisUser, activeSyncUser), MultiLang.TR.Translate("AQnqkQ-31", "Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			if (res == System.Windows.Forms.DialogResult.Yes) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true when the user is an admin. If the admin check itself throws, it also
		/// returns true without asking. Otherwise the user is asked to confirm, and only a Yes
		/// answer continues.
		/// </summary>
		private bool CheckAdminRights() {
			bool isAdmin = false;
			try {
				isAdmin = IsUserAnAdmin();
			}
			catch (Exception e) {
				Log.Write(MultiLang.TR.Translate("AQnqjw-30", "Check of administrator privileges"), e);
				return true; 
			}

			if (isAdmin) return true;

			DialogResult res = MessageBox.Show(MultiLang.TR.Translate("AQnqlA-32", "Installation started without administrator privileges. This may not be enough for successful installation. Continue installation?"),
				MultiLang.TR.Translate("AQnqkQ-31", "Warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
			if (res == System.Windows.Forms.DialogResult.Yes) {
				return true;
			}
			return false;

		}

		/// <summary>
		/// Returns the shared installer folder under CommonApplicationData, and creates it first if
		/// it is missing, so callers can write to it right away.
		/// </summary>
		private string GetFilesPath() {
			string filesPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Alnotor\ClientInstaller");
			if (!Directory.Exists(filesPath)) {
				Directory.CreateDirectory(filesPath);
			}
			return filesPath;
		}


		/// <summary>
		/// Reads the default value of the CEAPPMGR.EXE App Paths key. It looks first under the
		/// normal registry view and then under Wow6432Node. It returns "" if neither key opens or
		/// the value cannot be read. The finally block closes whichever key was opened.
		/// </summary>
		private string FindActiveSync() {
			Microsoft.Win32.RegistryKey keyActiveSync = null;
			try {
				keyActiveSync = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE");
			}
			catch {

			}
			if (keyActiveSync == null) {
				try {
					keyActiveSync = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE");
				}
				catch {

				}
				if (keyActiveSync == null) return "";
			}
			try {
				return keyActiveSync.GetValue("").ToString();
			}
			catch {
				return "";
			}
			finally {
				keyActiveSync.Close();
			}
		}

		/// <summary>
		/// The native shell32 check used by CheckAdminRights. A failure when calling it is caught
		/// there.
		/// </summary>
		[DllImport("shell32.dll", EntryPoint = "IsUserAnAdmin")]
		public static extern bool IsUserAnAdmin();

		/// <summary>
		/// Runs on its own thread. It waits one second and then does all further work on the UI
		/// thread through Invoke. A failed TopMost change, a user mismatch that is declined, or a
		/// lack of admin rights that is declined each stops the startup, and the last two also
		/// close the form.
		/// </summary>
		private void OnStartedAsync() {
			Thread.Sleep(1000);
			this.Invoke(new ThreadStart(() => {
				try {
					this.TopMost = false;
				}
				catch {
					MessageBox.Show(MultiLang.TR.Translate("AQnqpw-33", "Initialization error. Try reinstalling Active Sync or Mobile Device Center."), this.Text); return;
				}
				if (!CompareUsers()) { this.Close(); return; }
				if (!CheckAdminRights()) { this.Close(); return; }

				Cursor = Cursors.AppStarting;
				try {
					FillButtonBox(escComboBox);
					FillButtonBox(enterComboBox);
					FillButtonBox(blockWindowBox);
					FillButtonBox(changeUserBox);

					// The common XML is loaded before the application settings. The settings are
					// loaded first with an empty path, and then again from CommonSettings.config,
					// but only if that file exists next to the executable.
					LoadCommonConfigXml();

					LoadAppSettings("", true);
					string appPath = Path.Combine(Application.StartupPath, "CommonSettings.config");
					if (File.Exists(appPath)) LoadAppSettings(appPath, false);

					FillPresets();
					FillConfigs();

					// The presets and configurations are listed before the device is matched,
					// because FindDeviceConfig selects its match by name among the items that
					// FillPresets has put in presetsBox.
					SelectBaseFromList();

					if (TerminalAvailable() == TSD_Type.Win) SetSecurityFlags();
					FindDeviceConfig();
					if (presetsBox.Items.Count == 0) presetsBox.Enabled = false;
					// The main panel replaces the wait panel only when the terminal is a Windows
					// type. Any other type leaves the wait panel showing. The timer is started
					// either way, unless an earlier step threw.
					if (TerminalAvailable() == TSD_Type.Win) {
						terminalAvaible = true;
						UpdateDeviceCode(false);
						mainPanel.Visible = true;
						waitPanel.Visible = false;
						androidPanel.Visible = false;
						ShowMainState();
					}
					timer1.Enabled = true;
				}
				catch (Exception exc) {
					Cursor = Cursors.Arrow;
					MessageBox.Show(MultiLang.TR.Translate("AQnqsg-34", "Initialization error:") + exc.Message);
					if (Log.IsInitialized) Log.Write(MultiLang.TR.Translate("AQnqtQ-35", "Initialization error."), exc);
				}

				Cursor = Cursors.Arrow;
			}));
		}

		/// <summary>
		/// Writes a policy value on the connected Windows device through RAPI. If that write is
		/// refused with native code 0x05, it warns the user, copies SetSecurityFlags.bin from the
		/// executable's folder to the device root and runs it there, passing the path that
		/// CopyItsUtils returns. It then tries to delete both files. Any other RAPI code is
		/// rethrown to the outer handler, which logs every RAPI error except code 0x02. The device,
		/// the manager and the key are released in the finally block.
		/// </summary>
		private void SetSecurityFlags() {
			System.Devices.RemoteDeviceManager manager = null;
			System.Devices.RemoteDevice device = null;
			System.Devices.RemoteDevice.DeviceRegistryKey key = null;
			try {
				manager = new System.Devices.RemoteDeviceManager();
				device = manager.Devices.FirstConnectedDevice;
				if (device == null) {
					// Having no device is handled like any other failure: this general exception
					// is caught below, logged and cleaned up.
					throw new Exception(MultiLang.TR.Translate("AQnqtw-36", "RAPI not connected"));
				}
				key = device.DeviceRegistryLocalMachine.OpenSubKey(@"Security\Policies\Policies");
				if (key != null) {
					try {
						key.SetValue("00001001", 1);
					}
					catch (System.Devices.RapiException rapiEx) {
						//Security API violation - this version can't change security policy
						if (rapiEx.NativeErrorCode != 0x05) throw rapiEx;
						MessageBox.Show(this, MultiLang.TR.Translate("AQnqwA-38", "After this message is closed, look at your mobile device screen!\r\nIf any question appears, answer yes to ensure further successful installation of Mobile SMARTS client."), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						Uri uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
						string dirName = Path.GetDirectoryName(uri.LocalPath);
						string fileName = Path.Combine(dirName, @"SetSecurityFlag.bin");
						string remotePath = "\\SetSecurityFlag.exe";
						string tmp = CopyItsUtils(device);
						device.CopyFileToDevice(fileName, remotePath, true);
						device.CreateProcess(remotePath, null, System.Devices.ProcessCreationFlags.None, true, tmp);
						try {
							device.DeleteFile(remotePath);
							device.DeleteFile(tmp);
						}
						catch (System.Devices.RapiException ex) {
							Log.Write(ex);
						}
					}
					catch (Exception ex) {
						Log.Write(ex);
					}
				}
			}
			catch (System.Devices.RapiException ex) {
				if (ex.NativeErrorCode != 0x02) {
					Log.Write(ex);
				}
			}
			catch (Exception ex) {
				Log.Write(ex);
			}

			finally {
				try {
					if (device != null) {
						device.Dispose();
						device = null;
					}
				}
				catch { }
				try {
					if (manager != null) {
						manager.Dispose();
						manager = null;
					}
				}
				catch { }
				if (key != null) key.Close();
			}
		}

		/// <summary>
		/// base.OnActivated is only called on the first activation. Later activations pass through
		/// without doing anything.
		/// </summary>
		protected override void OnActivated(EventArgs e) {
			if (firstActivate) {
				base.OnActivated(e);
				firstActivate = false;
				Thread th1 = new Thread(new ThreadStart(OnStartedAsync));
				th1.Start();
			}
		}

		/// <summary>
		/// Adds an empty first entry so that "no key" can be chosen, then adds every value of the
		/// Keys enum in the order that Enum.GetValues returns them.
		/// </summary>
		private void FillButtonBox(ComboBox box) {
			box.Items.Add("");
			Keys[] arr = Enum.GetValues(typeof(Keys)) as Keys[];
			foreach (Keys key in arr) {
				box.Items.Add(key);
			}
		}

		/// <summary>
		/// Lists the preset names without their extensions. Only files whose extension is exactly
		/// ".config" are listed, because the comparison is case-sensitive.
		/// </summary>
		private void FillPresets() {
			string presetsPath = System.IO.Path.Combine(Application.StartupPath, @"Presets");
			DirectoryInfo info = new DirectoryInfo(presetsPath);
			if (!info.Exists) return; // If not exists - nothing do
			FileInfo[] fis = info.GetFiles();
			foreach (FileInfo fi in fis) {
				if (fi.Extension == ".config") presetsBox.Items.Add(System.IO.Path.GetFileNameWithoutExtension(fi.Name));
			}
		}

		/// <summary>
		/// Scans the Presets folder for XML files and picks the first whose modelKeys matches the
		/// device. A file matches only if every child with mode="AND" passes
		/// CheckModelElementForDevice and at least one other child passes. For example, a file with
		/// two AND children and no other children never matches, because matched stays false. A
		/// file that fails to parse or check is logged and skipped.
		/// </summary>
		private void FindDeviceConfig() {
			presetsBox.SelectedItem = null;
			string presetsPath = System.IO.Path.Combine(Application.StartupPath, @"Presets");

			oemInfoValue = null;
			platformTypeValue = null;
			platformNameValue = null;
			getsysinfoExist = false;

			DirectoryInfo info = new DirectoryInfo(presetsPath);
			if (!info.Exists) return; // If not exists - nothing do
			FileInfo[] fis = info.GetFiles("*.xml");
			string select = null;

			System.Devices.RemoteDeviceManager manager = null;
			System.Devices.RemoteDevice device = null;
			try {
				foreach (FileInfo fi in fis) {
					try {
						XmlDocument doc = new XmlDocument();
						doc.Load(fi.FullName);

						XmlElement root = doc.DocumentElement;

						XmlElement modelKeys = root["modelKeys"];
						if (modelKeys != null) {
							bool matched = false;
							bool andMatched = true;

							// The device connection is opened lazily, only when a file with
							// modelKeys is found. If no device is connected, the method returns at
							// once: the finally block still runs, but notFoundDeviceLabel is not
							// changed.
							if (manager == null) {
								manager = new System.Devices.RemoteDeviceManager();
								device = manager.Devices.FirstConnectedDevice;
								if (device == null) {
									return;
								}
							}

							foreach (XmlElement childXmlElement in modelKeys.OfType<XmlElement>()) {
								XmlAttribute attr = childXmlElement.Attributes["mode"];
								if (attr == null || attr.Value.ToUpper() != "AND") continue;

								andMatched = CheckModelElementForDevice(childXmlElement, manager, device);
								if (!andMatched) break;
							}

							// An AND child that fails skips this file before any of the other
							// children are tested.
							if (!andMatched) continue;

							foreach (XmlElement childXmlElement in modelKeys.OfType<XmlElement>()) {
								XmlAttribute attr = childXmlElement.Attributes["mode"];
								if (attr != null && attr.Value.ToUpper() == "AND") continue;

								matched = CheckModelElementForDevice(childXmlElement, manager, device);

								if (matched) break;
							}

							if (matched) {
								select = System.IO.Path.GetFileNameWithoutExtension(fi.Name);
								break;
							}
						}
					}
					catch (Exception e) {
						Log.Write(MultiLang.TR.Translate("AQnq2w-39", "Error checking the mobile device model:") + fi.Name, e);
					}
				}
			}
			finally {
				try {
					if (manager != null) {
						manager.Dispose();
						manager = null;
					}
				}
				catch { }
				try {
					if (device != null) {
						device.Dispose();
						device = null;
					}
				}
				catch { }
			}

			// The selected name was added by FillPresets only if a matching .config file exists. A
			// matching XML file with no such .config file is handed to SelectedItem, which ignores
			// names that are not in the list.
			if (select != null) {
				presetsBox.SelectedItem = select;
				notFoundDeviceLabel.Visible = false;
			}
			else {
				notFoundDeviceLabel.Visible = true;
				notFoundDeviceLabel.BringToFront();
			}
		}
	}
}
