/*
 * A wizard control with a header showing the current page's title and description, the pages in
 * the middle, and a footer of buttons. Back and Next go through SwitchTo, which lets a
 * BeforeSwitchPages handler change the target before ShowPage shows it; AfterSwitchPages then
 * reports the page actually reached. ShowPage keeps selectedIndex, page visibility, the header and
 * the button states in step. OnLoad shows the first page, and OnLayout places the buttons and
 * sizes every page. On a Finish page the Cancel button reads Finish and raises Finish before it
 * closes the form.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace InstallWizard.Controls
{
    public enum WizardPageStyle
    {
        Standard,
        Finish
    }

    /// <summary>
    /// A page of the wizard, with the title and description shown above it.
    /// </summary>
    public class WizardPage : Panel
    {
        private string title;
        private string description;

        public string Title
        {
            get { return title; }
            // A page placed in a Wizard refreshes the header at once, so a title changed on the
            // shown page appears without switching pages.
            set { title = value; (Parent as Wizard)?.RefreshHeader(); }
        }

        public string Description
        {
            get { return description; }
            set { description = value; (Parent as Wizard)?.RefreshHeader(); }
        }

        public WizardPageStyle Style { get; set; }
    }

    public class WizardPageCollection : Collection<WizardPage>
    {
        public void AddRange(WizardPage[] pages)
        {
            foreach (WizardPage page in pages)
                Add(page);
        }
    }

    /// <summary>
    /// Shows one page at a time under its title and description, with Back, Next, Cancel (Finish
    /// on a finish page) and Help below.
    /// </summary>
    public class Wizard : UserControl
    {
        public class BeforeSwitchPagesEventArgs : EventArgs
        {
            public BeforeSwitchPagesEventArgs(int oldIndex, int newIndex)
            {
                OldIndex = oldIndex;
                NewIndex = newIndex;
            }

            public int OldIndex { get; private set; }
            /// <summary>
            /// Only NewIndex can be set, so a BeforeSwitchPages handler can send the wizard to
            /// another page, for example to skip one.
            /// </summary>
            public int NewIndex { get; set; }
        }

        public class AfterSwitchPagesEventArgs : EventArgs
        {
            public AfterSwitchPagesEventArgs(int oldIndex, int newIndex)
            {
                OldIndex = oldIndex;
                NewIndex = newIndex;
            }

            public int OldIndex { get; private set; }
            public int NewIndex { get; private set; }
        }

        public delegate void BeforeSwitchPagesEventHandler(object sender, BeforeSwitchPagesEventArgs e);
        public delegate void AfterSwitchPagesEventHandler(object sender, AfterSwitchPagesEventArgs e);

        public event BeforeSwitchPagesEventHandler BeforeSwitchPages;
        public event AfterSwitchPagesEventHandler AfterSwitchPages;
        public event EventHandler Finish;
        public event EventHandler Help;

        private const int HeaderHeight = 64;
        private const int FooterHeight = 48;

        private readonly Panel header = new Panel { Dock = DockStyle.Top, Height = HeaderHeight, BackColor = SystemColors.Window };
        private readonly Label titleLabel = new Label { Location = new Point(12, 8), AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label descriptionLabel = new Label { Location = new Point(24, 28), Height = 34 };
        private readonly Panel footer = new Panel { Dock = DockStyle.Bottom, Height = FooterHeight };
        public readonly Button buttonBack = new Button { Text = MultiLang.TR.Translate("AkUDzA-61", "< &Back"), Size = new Size(80, 26) };
        public readonly Button buttonNext = new Button { Text = MultiLang.TR.Translate("WizardNext", "&Next >"), Size = new Size(80, 26) };
        public readonly Button buttonCancel = new Button { Size = new Size(80, 26) };
        public readonly Button buttonHelp = new Button { Text = MultiLang.TR.Translate("WizardHelp", "&Help"), Size = new Size(80, 26), Visible = false };
        /// <summary>
        /// Hidden at first, this button sits at the footer's left edge, outside the right-to-left
        /// row.
        /// </summary>
        public readonly Button UpdateListButton = new Button { Text = MultiLang.TR.Translate("WizardUpdateList", "Update list"), Size = new Size(100, 26), Visible = false };
        private int selectedIndex;

        public Wizard()
        {
            header.Controls.AddRange(new Control[] { titleLabel, descriptionLabel });
            footer.Controls.AddRange(new Control[] { UpdateListButton, buttonHelp, buttonBack, buttonNext, buttonCancel });
            Controls.Add(header);
            Controls.Add(footer);
            buttonBack.Click += (s, e) => SwitchTo(buttonBack, selectedIndex - 1);
            buttonNext.Click += (s, e) => SwitchTo(buttonNext, selectedIndex + 1);
            buttonCancel.Click += (s, e) =>
            {
                // On a Finish page the button raises Finish before closing the form; on any other
                // page it only closes it.
                if (Pages[selectedIndex].Style == WizardPageStyle.Finish)
                    Finish?.Invoke(this, EventArgs.Empty);
                FindForm()?.Close();
            };
            buttonHelp.Click += (s, e) => Help?.Invoke(this, EventArgs.Empty);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public WizardPageCollection Pages { get; } = new WizardPageCollection();

        public bool HelpVisible
        {
            get { return buttonHelp.Visible; }
            set { buttonHelp.Visible = value; }
        }

        public bool NextEnabled
        {
            get { return buttonNext.Enabled; }
            set { buttonNext.Enabled = value; }
        }

        public bool BackEnabled
        {
            get { return buttonBack.Enabled; }
            set { buttonBack.Enabled = value; }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        private void SwitchTo(Button button, int index)
        {
            // Focus moves to the clicked button before the switch.
            ActiveControl = button;
            BeforeSwitchPagesEventArgs before = new BeforeSwitchPagesEventArgs(selectedIndex, index);
            BeforeSwitchPages?.Invoke(this, before);
            int old = selectedIndex;
            // The handler may have changed the index; AfterSwitchPages gets the old index and the
            // one actually shown.
            ShowPage(before.NewIndex);
            AfterSwitchPages?.Invoke(this, new AfterSwitchPagesEventArgs(old, selectedIndex));
        }

        private void ShowPage(int index)
        {
            selectedIndex = index;
            WizardPage page = Pages[index];
            foreach (WizardPage other in Pages)
                other.Visible = other == page;
            page.BringToFront();
            RefreshHeader();
            // Back is turned off on the first page and Next on the last, which keeps button clicks
            // inside Pages unless the properties turn them back on.
            BackEnabled = index > 0;
            NextEnabled = index < Pages.Count - 1;
            buttonCancel.Text = page.Style == WizardPageStyle.Finish ? MultiLang.TR.Translate("WizardFinish", "&Finish") : MultiLang.TR.Translate("WizardCancel", "Cancel");
        }

        internal void RefreshHeader()
        {
            // Skipped when selectedIndex has no page, for example when a page's title is set
            // before enough pages are added.
            if (selectedIndex < Pages.Count)
            {
                titleLabel.Text = Pages[selectedIndex].Title;
                descriptionLabel.Text = Pages[selectedIndex].Description;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Shows the first page on load, since selectedIndex starts at 0, so Pages must hold at
            // least one page by then.
            ShowPage(selectedIndex);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            descriptionLabel.Width = Width - 36;
            // Buttons are placed right to left, 6 pixels apart: with Width 500, Cancel sits at
            // 402, Next at 316, Back at 230 and Help at 144, whether Help is visible or not.
            int x = Width - 12;
            foreach (Button button in new[] { buttonCancel, buttonNext, buttonBack, buttonHelp })
            {
                x -= button.Width + 6;
                button.Location = new Point(x, 11);
            }
            UpdateListButton.Location = new Point(12, 11);
            foreach (WizardPage page in Pages)
                page.SetBounds(0, HeaderHeight, Width, Height - HeaderHeight - FooterHeight);
        }
    }
}
