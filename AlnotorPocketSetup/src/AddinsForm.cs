using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Alnotor.Warehouse.Addins
{
    /// <summary>
    /// Lists the modules found in the program's Addins folder, one line each.
    /// </summary>
    public class AddinsForm : Form
    {
        public static string AddinsFolder
        {
            get { return Path.Combine(Application.StartupPath, "Addins"); }
        }

        public AddinsForm()
        {
            ListBox list = new ListBox { Location = new Point(12, 12), Size = new Size(300, 160) };
            if (Directory.Exists(AddinsFolder))
                foreach (string dir in Directory.GetDirectories(AddinsFolder))
                    list.Items.Add(Path.GetFileName(dir));
            Button close = new Button { Text = MultiLang.TR.Translate("Close", "Close"), Location = new Point(237, 180), DialogResult = DialogResult.OK };
            Text = MultiLang.TR.Translate("Modules", "Modules");
            ClientSize = new Size(324, 215);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            AcceptButton = close;
            Controls.AddRange(new Control[] { list, close });
        }
    }
}
