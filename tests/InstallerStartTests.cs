using System.Windows.Forms;
using Alnotor.PocketSetup;
using Microsoft.Win32;
using Xunit;

namespace Alnotor.Tests
{
    public class InstallerStartTests
    {
        [Fact]
        public void StartsOnTheWaitPanelWithNoTerminal()
        {
            Ui.Start();
            System.Environment.SetEnvironmentVariable("RAPI_DEVICE_DIR", null);
            System.Environment.SetEnvironmentVariable("ADB_DEVICE_DIR", null);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAPPMGR.EXE"))
                key.SetValue("", "ceappmgr.exe");
            using (MainFormAdb form = new MainFormAdb("", Mode.Normal))
            {
                form.Show();
                Assert.True(Ui.WaitFor(() => Ui.Get<Timer>(form, "timer1").Enabled));
                Ui.WaitFor(() => false, 3);
                Assert.True(Ui.Get<Panel>(form, "waitPanel").Visible);
                Assert.False(Ui.Get<Panel>(form, "mainPanel").Visible);
                Assert.Empty(Ui.Messages);
            }
        }
    }
}
