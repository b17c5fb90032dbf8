/*
 * Builds a fixed-size progress dialog in code, with a label, a progress bar and a Cancel button
 * that are exposed as properties for the caller to update. Cancel only raises ProcessCanceled. The
 * window has no control box, so it cannot be closed from its title bar, and the owner closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alnotor.PocketSetup
{
    /// <summary>
    /// A small window that shows the progress of a long operation and lets the user cancel it.
    /// </summary>
    public class ProcessFormAdb : Form
    {
        public event EventHandler ProcessCanceled;

        public ProcessFormAdb()
        {
            Label = new Label { Location = new Point(12, 12), Size = new Size(360, 36) };
            ProgressBar = new ProgressBar { Location = new Point(12, 52), Size = new Size(360, 20) };
            ButtonCancel = new Button { Location = new Point(297, 82), Size = new Size(75, 25), Text = MultiLang.TR.Translate("Cancel", "Cancel") };
            // Cancel does nothing when no handler is attached.
            ButtonCancel.Click += (s, e) => ProcessCanceled?.Invoke(this, EventArgs.Empty);
            ClientSize = new Size(384, 117);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            Controls.AddRange(new Control[] { Label, ProgressBar, ButtonCancel });
        }

        public Label Label { get; private set; }
        public ProgressBar ProgressBar { get; private set; }
        public Button ButtonCancel { get; private set; }
    }
}
