using System;
using System.IO;
using System.Windows.Forms;
using Alnotor.PocketSetup;
using Alnotor.Infrastructure;
using Microsoft.Win32;
using Xunit;

namespace Alnotor.Tests
{
    /// <summary>
    /// The installer's form as Program starts it, on the given terminals and databases.
    /// </summary>
    public sealed class Installer : IDisposable
    {
        public readonly MainFormAdb Form;

        /// <summary>
        /// A null device clears its variable, so an earlier test's terminal does not carry over.
        /// </summary>
        public Installer(string databaseFolder = "", string ceDevice = null, string androidDevice = null, bool start = true)
        {
            Ui.Start();
            Assert.NotNull(PresetsDir);
            System.Environment.SetEnvironmentVariable("RAPI_DEVICE_DIR", ceDevice);
            System.Environment.SetEnvironmentVariable("ADB_DEVICE_DIR", androidDevice);
            // The App Paths key marks the CE application manager as present. One test deletes it,
            // and every construction writes it again. Writing under HKLM needs administrator
            // rights.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE"))
                key.SetValue("", "ceappmgr.exe");
            Form = new MainFormAdb(databaseFolder, Mode.Normal);
            // With start the form is shown and taken as started once timer1 runs. Without start
            // the caller drives the private methods itself.
            if (start)
            {
                Form.Show();
                Assert.True(Ui.WaitFor(() => Get<Timer>("timer1").Enabled));
            }
        }

        public T Get<T>(string name) => Ui.Get<T>(Form, name);

        public object Call(string name, params object[] args) => Ui.Call(Form, name, args);

        /// <summary>
        /// The program's folder as the form sees it: the test host's. The shipped presets and
        /// ItsUtils.dll are put there.
        /// </summary>
        public static string ProgramDir => Application.StartupPath;

        /// <summary>
        /// Static initialisation copies the presets once per test process, before any form is
        /// built.
        /// </summary>
        public static readonly string PresetsDir = CopyPresets();

        private static string CopyPresets()
        {
            string build = Path.GetDirectoryName(typeof(Installer).Assembly.Location), target = Path.Combine(ProgramDir, "Presets");
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(Path.Combine(build, "Presets")))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            File.Copy(Path.Combine(build, "ItsUtils.dll"), Path.Combine(ProgramDir, "ItsUtils.dll"), true);
            return target;
        }

        /// <summary>
        /// Empty when nothing has been logged yet.
        /// </summary>
        public static string ReadLog() => File.Exists(Log.FileName) ? File.ReadAllText(Log.FileName) : "";

        /// <summary>
        /// Writes AppInstances.xml with these databases: { id, name, folder, mode, connection, appId }.
        /// </summary>
        public static void Register(params string[][] databases)
        {
            // Values go in unescaped, so they must not hold quotes, < or &. A call with no
            // databases writes an empty list.
            string xml = "<AppInstances>";
            foreach (string[] d in databases)
                xml += string.Format("<AppInstance Id=\"{0}\" Name=\"{1}\" Folder=\"{2}\" Mode=\"{3}\" ConnectionString=\"{4}\" AppId=\"{5}\"/>", d[0], d[1], d[2], d[3], d[4], d[5]);
            File.WriteAllText(Warehouse.AppInstance.RegistryFile, xml + "</AppInstances>");
        }

        /// <summary>
        /// A null configuration leaves out Configuration.xml. Documents is always created.
        /// </summary>
        public static string Database(string configuration = "<Environment Description=\"North store\" Date=\"2024-05-01\" Author=\"J. Smith\"/>")
        {
            string dir = Ui.TempDir();
            if (configuration != null)
                File.WriteAllText(Path.Combine(dir, "Configuration.xml"), configuration);
            Directory.CreateDirectory(Path.Combine(dir, "Documents"));
            return dir;
        }

        public static string CeTerminal(string oemInfo = "Datalogic Memor X3")
        {
            string dir = Ui.TempDir();
            // device.txt and registry.txt hold the terminal's properties and registry values as
            // key=value lines.
            File.WriteAllText(Path.Combine(dir, "device.txt"), "DeviceId=6f9619ff-8b86-d011-b42d-00c04fc964ff\nOemInfo=" + oemInfo + "\nPlatformType=PocketPC\nPlatformName=Windows CE 6.0\n");
            File.WriteAllText(Path.Combine(dir, "registry.txt"), "Security\\Policies\\Policies\\00001000=0\n");
            return dir;
        }

        /// <summary>
        /// Dispose waits until the timer runs again or the form has closed. It then stops the timer
        /// before disposing, so no tick reaches a disposed form. The wait's result is ignored.
        /// </summary>
        public void Dispose()
        {
            Timer timer = Get<Timer>("timer1");
            Ui.WaitFor(() => timer.Enabled || !Form.Visible, 10);
            timer.Enabled = false;
            Form.Dispose();
        }
    }
}
