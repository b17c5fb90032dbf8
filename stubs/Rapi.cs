// Stand-in for the RAPI library (namespace System.Devices) that reaches a Windows CE terminal
// through ActiveSync / Windows Mobile Device Center. The terminal is the folder named by the
// environment variable RAPI_DEVICE_DIR: its files are the terminal's files (\A\B is A/B there),
// device.txt holds its identity (Key=Value lines: DeviceId, Name, OemInfo, PlatformType,
// PlatformName), registry.txt its HKEY_LOCAL_MACHINE values (Key\Path\Name=Value lines), a file
// registry.denied makes registry writes fail with access denied (5), and processes.txt records
// the processes started on it. No folder: no terminal.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Devices
{
    public enum ProcessCreationFlags
    {
        None = 0
    }

    public class RapiException : Exception
    {
        public RapiException(string message, int nativeErrorCode) : base(message)
        {
            NativeErrorCode = nativeErrorCode;
        }

        public int NativeErrorCode { get; private set; }
    }

    public class RemoteDeviceManager : IDisposable
    {
        public RemoteDeviceCollection Devices { get; } = new RemoteDeviceCollection();

        public void Dispose()
        {
        }
    }

    public class RemoteDeviceCollection
    {
        public RemoteDevice FirstConnectedDevice
        {
            get
            {
                string dir = System.Environment.GetEnvironmentVariable("RAPI_DEVICE_DIR");
                return !string.IsNullOrEmpty(dir) && Directory.Exists(dir) ? new RemoteDevice(dir) : null;
            }
        }
    }

    public class RemoteDevice : IDisposable
    {
        private readonly string root;
        private readonly Dictionary<string, string> identity;

        internal RemoteDevice(string root)
        {
            this.root = root;
            string file = Path.Combine(root, "device.txt");
            identity = (File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                .Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
        }

        private string Identity(string key)
        {
            string value;
            return identity.TryGetValue(key, out value) ? value : "";
        }

        public Guid DeviceId
        {
            get { return string.IsNullOrEmpty(Identity("DeviceId")) ? Guid.Empty : new Guid(Identity("DeviceId")); }
        }

        public string Name => Identity("Name");
        public string OemInfo => Identity("OemInfo");
        public string PlatformType => Identity("PlatformType");
        public string PlatformName => Identity("PlatformName");

        public DeviceRegistryKey DeviceRegistryLocalMachine => new DeviceRegistryKey(root, "");

        internal static string LocalPath(string root, string remotePath)
        {
            return Path.Combine(root, remotePath.Replace('\\', '/').TrimStart('/'));
        }

        public bool FileExists(string remotePath) => File.Exists(LocalPath(root, remotePath));

        public void CopyFileToDevice(string localFile, string remoteFile, bool overwrite)
        {
            string target = LocalPath(root, remoteFile);
            if (!overwrite && File.Exists(target))
                throw new RapiException("The file exists: " + remoteFile, 80);
            if (!Directory.Exists(Path.GetDirectoryName(target)))
                throw new RapiException("The path was not found: " + remoteFile, 3);
            File.Copy(localFile, target, true);
        }

        public void CreateDirectory(string remoteDirectory)
        {
            Directory.CreateDirectory(LocalPath(root, remoteDirectory));
        }

        public void DeleteFile(string remoteFile)
        {
            string target = LocalPath(root, remoteFile);
            if (!File.Exists(target))
                throw new RapiException("The file was not found: " + remoteFile, 2);
            File.Delete(target);
        }

        public void CreateProcess(string applicationName, string commandLine, ProcessCreationFlags flags, bool waitForExit, string library)
        {
            if (!FileExists(applicationName))
                throw new RapiException("The file was not found: " + applicationName, 2);
            File.AppendAllText(Path.Combine(root, "processes.txt"), applicationName + " " + commandLine + " " + library + System.Environment.NewLine);
        }

        public void Dispose()
        {
        }

        public class DeviceRegistryKey
        {
            private readonly string root;
            private readonly string path;

            internal DeviceRegistryKey(string root, string path)
            {
                this.root = root;
                this.path = path;
            }

            private string File => Path.Combine(root, "registry.txt");

            private List<string> Lines => System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).ToList() : new List<string>();

            public DeviceRegistryKey OpenSubKey(string name)
            {
                string sub = path + name + "\\";
                return Lines.Any(l => l.StartsWith(sub, StringComparison.OrdinalIgnoreCase)) ? new DeviceRegistryKey(root, sub) : null;
            }

            public object GetValue(string name)
            {
                string line = Lines.FirstOrDefault(l => l.StartsWith(path + name + "=", StringComparison.OrdinalIgnoreCase));
                return line?.Substring(line.IndexOf('=') + 1);
            }

            public void SetValue(string name, object value)
            {
                if (System.IO.File.Exists(Path.Combine(root, "registry.denied")))
                    throw new RapiException("Access is denied.", 5);
                List<string> lines = Lines.Where(l => !l.StartsWith(path + name + "=", StringComparison.OrdinalIgnoreCase)).ToList();
                lines.Add(path + name + "=" + value);
                System.IO.File.WriteAllLines(File, lines);
            }

            public void Close()
            {
            }
        }
    }
}
