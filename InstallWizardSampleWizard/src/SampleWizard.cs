/*
 * Registers a printer in the printers book that the storage connector reads and writes, using a
 * four-page Windows Forms wizard. The user picks a stationary or a mobile label printer, then an
 * installed Windows printer (stationary only), then a model, and finally reviews the printer's
 * settings in a property grid. The constructor reads the app instance's folders and connection
 * string. The wizard's BeforeSwitchPages and AfterSwitchPages events pass through two virtual
 * methods that skip pages, fill lists once, and show, hide, enable or disable the Next, Back,
 * Cancel and update-list buttons. Fields carry the choices between pages: _printer, _printerModel,
 * _models and the Properties object placed on propertyGrid1. For a stationary printer, Finish
 * appends the printer to the book, while the print button adds it only for the span of one test
 * print.
 */
using Alnotor;
using Alnotor.Infrastructure;
using Alnotor.Warehouse;
using InstallWizard.Controls;
using PrinterSetup.InstallWizard;
using PrinterSetup.InstallWizard.PropertiesGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace InstallWizard.SampleWizard
{
    public class SampleWizard : Form
    {
        /// <summary>
        /// Set once the finish page is reached; while false, closing the form asks for
        /// confirmation.
        /// </summary>
        protected bool endDialog = false;

        protected WizardPage pageWelcome;
        protected WizardPage pageSelectPrinter;
        protected WizardPage pageSelectPrinterModel;
        protected WizardPage pageFinish;
        protected Wizard wizardSample;
        private IContainer components;
        private Label label10;
        private Label label11;
        protected RadioButton radioMobileLabelPrinter;
        protected RadioButton radioStationaryLabelPrinter;
        private LinkLabel linkLabelHelp;
        private Panel groupBoxPtinterType;
        private ListBox printersList;
        private ListBox printerModelsListBox;
        private ColumnHeader columnHeader8;
        private Panel warningPanel;
        private Label label1;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private string _lblsTmplsPath;
        private string _confPath;
        private bool _isServer;
        private string _printerModel;
        private ListBox labelsListBox;
        private Panel panel1;
        private Panel panelMobPrinter;
        private LinkLabel linkLabel4;
        private LinkLabel linkLabel3;
        private LinkLabel finishLabel;

        /// <summary>
        /// Null until the model page has been prepared, because only PreparePrinterModelPage
        /// assigns _models.
        /// </summary>
        public List<string> Models => _models;
        /// <summary>
        /// Name of the installed Windows printer chosen on the select-printer page, stored as the
        /// new printer's connection string; empty after the list is refilled.
        /// </summary>
        private string _printer;
        private StorageConnector _connector;
        private MyGrid propertyGrid1;
        /// <summary>
        /// Counter shared by every GetPrinterName call and never reset, so suffixes keep growing
        /// within one wizard run.
        /// </summary>
        private int _suffix;
        /// <summary>
        /// Guid string created once when the finish page is first built; the same value goes to the
        /// grid object, the saved printer and the test print.
        /// </summary>
        private string _id;
        private Button printButton;
        private string _name;
        private List<string> _models;
        /// <summary>
        /// Each of these three flags guards one-time work so that going Back and Next does not
        /// rebuild lists or replace the user's grid edits.
        /// </summary>
        private bool printerModelsInited;
        private bool stationaryPrintersInited;
        private bool finishPageInited;

        /// <summary>
        /// With exactly one argument, that argument is lower-cased and used as the app instance id
        /// before the instance info is created, so it must be set first.
        /// </summary>
        public SampleWizard(string[] args)
        {
            InitializeComponent();
            if (args != null && args.Length == 1)
                Program.ArgumentsAppInstanceId = args[0].ToLower();
            var info = Program.Instance.CreateAppInstanceInfo(true, false);
            _confPath = info.AppInstance.Folder;
            _lblsTmplsPath = info.AppInstance.Folders.LabelTemplatesFolder;
            _isServer = info.AppMode == AppInstanceMode.Server;
            _connector = new StorageConnector(info.AppInstance.ConnectionString);
            // Outside server mode the stationary option is disabled, the help link moves 100
            // pixels up and the warning panel is shown in pink with red text; only the mobile path
            // is then left.
            if (!_isServer)
            {
                radioStationaryLabelPrinter.Enabled = false;
                var loc = linkLabelHelp.Location;
                linkLabelHelp.Location = new Point(loc.X, loc.Y - 100);
                warningPanel.Visible = true;
                warningPanel.BackColor = Color.FromArgb(244, 204, 204);
                label1.ForeColor = Color.Red;
            }
        }

        /// <summary>
        /// Appends an increasing suffix until no printer in the collection has that name, recursing
        /// on each clash. Example: with only "Printer" present, the loop matches it, _suffix
        /// becomes 1 and "Printer 1" is returned. The suffix is appended to the already suffixed
        /// name, so if "Printer 1" also exists, the next call tries "Printer 1 2".
        /// </summary>
        private string GetPrinterName(PrinterCollection printers, string name = null)
        {
            if (name == null)
                name = MultiLang.TR.Translate("AkUD1Q-62", "Printer");
            foreach (Printer p in printers)
            {
                if (p.PrinterName == name)
                {
                    _suffix++;
                    return GetPrinterName(printers, name + " " + _suffix);
                }
            }
            return name;
        }

        /// <summary>
        /// Reads the whole book, appends one Printer built from the grid's Properties, and writes
        /// the book back. The "not in the list" entry is stored as an empty model.
        /// </summary>
        private void AddPrinter()
        {
            var config = _connector.GetPrintersBook();
            var newPrinter = new Printer();
            newPrinter.Id = _id;
            newPrinter.ConnectionString = _printer;
            var props = (PrinterSetup.InstallWizard.PropertiesGrid.Properties)propertyGrid1.SelectedObject;
            newPrinter.PrinterModel = props.PrinterModel == LR.Get(MultiLang.TR.Translate("AkUDiw-47", @"My model is not in the list")) ? "" : props.PrinterModel;
            newPrinter.PrinterName = props.Name;
            newPrinter.DevModeData = props.PrinterParams;
            config.Printers.Add(newPrinter);
            _connector.SetPrintersBook(config);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the pages in the order Welcome, SelectPrinter, SelectPrinterModel, Finish. Page
        /// indexes in the switch handlers rely on that order. It also wires the wizard, list, link
        /// and button events.
        /// </summary>
        protected virtual void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(SampleWizard));
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.wizardSample = new InstallWizard.Controls.Wizard();
            this.pageFinish = new InstallWizard.Controls.WizardPage();
            this.panelMobPrinter = new System.Windows.Forms.Panel();
            this.printButton = new System.Windows.Forms.Button();
            this.propertyGrid1 = new PrinterSetup.InstallWizard.MyGrid();
            this.finishLabel = new System.Windows.Forms.LinkLabel();
            this.linkLabel4 = new System.Windows.Forms.LinkLabel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.pageSelectPrinterModel = new InstallWizard.Controls.WizardPage();
            this.labelsListBox = new System.Windows.Forms.ListBox();
            this.printerModelsListBox = new System.Windows.Forms.ListBox();
            this.pageSelectPrinter = new InstallWizard.Controls.WizardPage();
            this.printersList = new System.Windows.Forms.ListBox();
            this.pageWelcome = new InstallWizard.Controls.WizardPage();
            this.groupBoxPtinterType = new System.Windows.Forms.Panel();
            this.warningPanel = new System.Windows.Forms.Panel();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
            this.radioStationaryLabelPrinter = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.radioMobileLabelPrinter = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.wizardSample.SuspendLayout();
            this.pageFinish.SuspendLayout();
            this.panelMobPrinter.SuspendLayout();
            this.pageSelectPrinterModel.SuspendLayout();
            this.pageSelectPrinter.SuspendLayout();
            this.pageWelcome.SuspendLayout();
            this.groupBoxPtinterType.SuspendLayout();
            this.warningPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeader8
            // 
            resources.ApplyResources(this.columnHeader8, "columnHeader8");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // wizardSample
            // 
            this.wizardSample.Controls.Add(this.pageWelcome);
            this.wizardSample.Controls.Add(this.pageFinish);
            this.wizardSample.Controls.Add(this.pageSelectPrinterModel);
            this.wizardSample.Controls.Add(this.pageSelectPrinter);
            resources.ApplyResources(this.wizardSample, "wizardSample");
            this.wizardSample.HelpVisible = true;
            this.wizardSample.Name = "wizardSample";
            this.wizardSample.Pages.AddRange(new InstallWizard.Controls.WizardPage[] {
            this.pageWelcome,
            this.pageSelectPrinter,
            this.pageSelectPrinterModel,
            this.pageFinish});
            this.wizardSample.BeforeSwitchPages += new InstallWizard.Controls.Wizard.BeforeSwitchPagesEventHandler(this.wizardSample_BeforeSwitchPages);
            this.wizardSample.AfterSwitchPages += new InstallWizard.Controls.Wizard.AfterSwitchPagesEventHandler(this.wizardSample_AfterSwitchPages);
            this.wizardSample.Finish += new System.EventHandler(this.wizardSample_Finish);
            this.wizardSample.Help += new System.EventHandler(this.wizardSample_Help);
            // 
            // pageFinish
            // 
            this.pageFinish.Controls.Add(this.panelMobPrinter);
            this.pageFinish.Description = "Поздравляем, вы подключили и настроили принтер.  Проверьте еще раз, что всё верно" +
    ".  Заполните недостающие поля, если необходимо.";
            resources.ApplyResources(this.pageFinish, "pageFinish");
            this.pageFinish.Name = "pageFinish";
            this.pageFinish.Style = InstallWizard.Controls.WizardPageStyle.Finish;
            this.pageFinish.Title = "Подключение мобильного принтера";
            // 
            // panelMobPrinter
            // 
            this.panelMobPrinter.Controls.Add(this.printButton);
            this.panelMobPrinter.Controls.Add(this.propertyGrid1);
            this.panelMobPrinter.Controls.Add(this.finishLabel);
            this.panelMobPrinter.Controls.Add(this.linkLabel4);
            this.panelMobPrinter.Controls.Add(this.linkLabel3);
            resources.ApplyResources(this.panelMobPrinter, "panelMobPrinter");
            this.panelMobPrinter.Name = "panelMobPrinter";
            // 
            // printButton
            // 
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.printButton.Name = "printButton";
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // propertyGrid1
            // 
            resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
            this.propertyGrid1.Name = "propertyGrid1";
            this.propertyGrid1.ToolbarVisible = false;
            // 
            // finishLabel
            // 
            this.finishLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.finishLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.finishLabel.Location = new System.Drawing.Point(9, 79);
            resources.ApplyResources(this.finishLabel, "finishLabel");
            this.finishLabel.UseCompatibleTextRendering = true;
            this.finishLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.FinishLabel_LinkClicked);
            // 
            // linkLabel4
            // 
            this.linkLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabel4.LinkArea = new System.Windows.Forms.LinkArea(82, 15);
            this.linkLabel4.Location = new System.Drawing.Point(9, 38);
            resources.ApplyResources(this.linkLabel4, "linkLabel4");
            this.linkLabel4.TabStop = true;
            this.linkLabel4.UseCompatibleTextRendering = true;
            this.linkLabel4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel4_LinkClicked);
            // 
            // linkLabel3
            // 
            this.linkLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabel3.LinkArea = new System.Windows.Forms.LinkArea(56, 8);
            this.linkLabel3.Location = new System.Drawing.Point(9, 13);
            resources.ApplyResources(this.linkLabel3, "linkLabel3");
            this.linkLabel3.TabStop = true;
            this.linkLabel3.UseCompatibleTextRendering = true;
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel3_LinkClicked);
            // 
            // pageSelectPrinterModel
            // 
            this.pageSelectPrinterModel.Controls.Add(this.labelsListBox);
            this.pageSelectPrinterModel.Controls.Add(this.printerModelsListBox);
            this.pageSelectPrinterModel.Description = "Найдите модель вашего принтера в списке.";
            resources.ApplyResources(this.pageSelectPrinterModel, "pageSelectPrinterModel");
            this.pageSelectPrinterModel.Name = "pageSelectPrinterModel";
            this.pageSelectPrinterModel.Title = "Выбор модели принтера";
            // 
            // labelsListBox
            // 
            resources.ApplyResources(this.labelsListBox, "labelsListBox");
            this.labelsListBox.FormattingEnabled = true;
            this.labelsListBox.Name = "labelsListBox";
            this.labelsListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            // 
            // printerModelsListBox
            // 
            resources.ApplyResources(this.printerModelsListBox, "printerModelsListBox");
            this.printerModelsListBox.FormattingEnabled = true;
            this.printerModelsListBox.Name = "printerModelsListBox";
            // 
            // pageSelectPrinter
            // 
            this.pageSelectPrinter.Controls.Add(this.printersList);
            this.pageSelectPrinter.Description = "Выберите ваш принтер.  Если его нет в списке, то вы забыли его подключить или ва" +
    "м не хватает прав или у вас какая-то другая стандартная проблема с офисными прин" +
    "терами под Windows.";
            resources.ApplyResources(this.pageSelectPrinter, "pageSelectPrinter");
            this.pageSelectPrinter.Name = "pageSelectPrinter";
            this.pageSelectPrinter.Title = "Выберите принтер";
            // 
            // printersList
            // 
            this.printersList.FormattingEnabled = true;
            resources.ApplyResources(this.printersList, "printersList");
            this.printersList.Name = "printersList";
            // 
            // pageWelcome
            // 
            this.pageWelcome.Controls.Add(this.groupBoxPtinterType);
            this.pageWelcome.Description = "Выберите, какой принтер вы хотите подключить.  От типа принтера зависят дальнейши" +
    "е шаги, которые нужно предпринять для правильной настройки печати.";
            resources.ApplyResources(this.pageWelcome, "pageWelcome");
            this.pageWelcome.Name = "pageWelcome";
            this.pageWelcome.Title = "Выберите тип принтера";
            // 
            // groupBoxPtinterType
            // 
            this.groupBoxPtinterType.Controls.Add(this.warningPanel);
            this.groupBoxPtinterType.Controls.Add(this.linkLabelHelp);
            this.groupBoxPtinterType.Controls.Add(this.radioStationaryLabelPrinter);
            this.groupBoxPtinterType.Controls.Add(this.label10);
            this.groupBoxPtinterType.Controls.Add(this.radioMobileLabelPrinter);
            this.groupBoxPtinterType.Controls.Add(this.label11);
            resources.ApplyResources(this.groupBoxPtinterType, "groupBoxPtinterType");
            this.groupBoxPtinterType.Name = "groupBoxPtinterType";
            // 
            // warningPanel
            // 
            this.warningPanel.BackColor = System.Drawing.Color.LightPink;
            this.warningPanel.Controls.Add(this.linkLabel2);
            this.warningPanel.Controls.Add(this.linkLabel1);
            this.warningPanel.Controls.Add(this.label1);
            resources.ApplyResources(this.warningPanel, "warningPanel");
            this.warningPanel.Name = "warningPanel";
            // 
            // linkLabel2
            // 
            resources.ApplyResources(this.linkLabel2, "linkLabel2");
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.TabStop = true;
            this.linkLabel2.UseCompatibleTextRendering = true;
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.UseCompatibleTextRendering = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DarkRed;
            this.label1.Name = "label1";
            // 
            // linkLabelHelp
            // 
            resources.ApplyResources(this.linkLabelHelp, "linkLabelHelp");
            this.linkLabelHelp.Name = "linkLabelHelp";
            this.linkLabelHelp.TabStop = true;
            this.linkLabelHelp.UseCompatibleTextRendering = true;
            this.linkLabelHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelHelp_LinkClicked);
            // 
            // radioStationaryLabelPrinter
            // 
            this.radioStationaryLabelPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.radioStationaryLabelPrinter.Location = new System.Drawing.Point(38, 31);
            resources.ApplyResources(this.radioStationaryLabelPrinter, "radioStationaryLabelPrinter");
            this.radioStationaryLabelPrinter.Tag = "StationaryLabelPrinter";
            this.radioStationaryLabelPrinter.UseVisualStyleBackColor = true;
            this.radioStationaryLabelPrinter.CheckedChanged += new System.EventHandler(this.RadioPrinterType_CheckedChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Gray;
            this.label10.Name = "label10";
            // 
            // radioMobileLabelPrinter
            // 
            this.radioMobileLabelPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.radioMobileLabelPrinter.Location = new System.Drawing.Point(38, 134);
            resources.ApplyResources(this.radioMobileLabelPrinter, "radioMobileLabelPrinter");
            this.radioMobileLabelPrinter.Tag = "MobileLabelPrinter";
            this.radioMobileLabelPrinter.UseVisualStyleBackColor = true;
            this.radioMobileLabelPrinter.CheckedChanged += new System.EventHandler(this.RadioPrinterType_CheckedChanged);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.Gray;
            this.label11.Name = "label11";
            // 
            // SampleWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.wizardSample);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SampleWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SampleWizard_FormClosing);
            this.Load += new System.EventHandler(this.SampleWizard_Load);
            this.wizardSample.ResumeLayout(false);
            this.pageFinish.ResumeLayout(false);
            this.panelMobPrinter.ResumeLayout(false);
            this.pageSelectPrinterModel.ResumeLayout(false);
            this.pageSelectPrinter.ResumeLayout(false);
            this.pageWelcome.ResumeLayout(false);
            this.groupBoxPtinterType.ResumeLayout(false);
            this.groupBoxPtinterType.PerformLayout();
            this.warningPanel.ResumeLayout(false);
            this.warningPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Adds the printer to the book and saves it, prints the test label, then removes the same
        /// instance and saves again. PrintByServer shows its own errors and catches every
        /// Exception, so the removal still runs when printing fails.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            var newPrinter = new Printer();
            newPrinter.Id = _id;
            newPrinter.ConnectionString = _printer;
            var props = (PrinterSetup.InstallWizard.PropertiesGrid.Properties)propertyGrid1.SelectedObject;
            newPrinter.PrinterModel = props.PrinterModel == LR.Get(MultiLang.TR.Translate("AkUDiw-47", @"My model is not in the list")) ? "" : props.PrinterModel;
            newPrinter.PrinterName = props.Name;
            newPrinter.DevModeData = props.PrinterParams;
            var config = _connector.GetPrintersBook();
            config.Printers.Add(newPrinter);
            _connector.SetPrintersBook(config);
            PrintByServer(newPrinter);
            config.Printers.Remove(newPrinter);
            _connector.SetPrintersBook(config);
        }

        private void LinkLabelHelp_LinkClicked(object sender, EventArgs e)
        {
            try
            {
                RunProcess.OpenPage(LR.Get(@"https://help.example/support/category:262/"), "");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Next starts disabled on load and is enabled by checking either printer-type radio
        /// button.
        /// </summary>
        private void RadioPrinterType_CheckedChanged(object sender, EventArgs e)
        {
            wizardSample.NextEnabled = true;
        }

        /// <summary>
        /// Runs after a page switch. The select-printer page and the forward-entered model page
        /// keep Next disabled until something is selected; Back to the model page leaves Next as it
        /// was. The finish page sets endDialog, so closing no longer asks, and it hides Next.
        /// </summary>
        protected virtual void _onAfterSwitchPages(object sender, Wizard.AfterSwitchPagesEventArgs e)
        {
            var page = wizardSample.Pages[e.NewIndex];
            if (page == pageSelectPrinter)
            {
                if (printersList.SelectedItem == null)
                    wizardSample.NextEnabled = false;
            }
            else if (page == pageSelectPrinterModel)
            {
                if (e.NewIndex > e.OldIndex)
                    if (printerModelsListBox.SelectedItem == null)
                        wizardSample.NextEnabled = false;
            }
            else if (page == pageFinish)
            {
                endDialog = true;
                wizardSample.NextEnabled = false;
                wizardSample.buttonNext.Visible = false;
                wizardSample.BackEnabled = true;
            }
        }

        private void wizardSample_AfterSwitchPages(object sender, Wizard.AfterSwitchPagesEventArgs e)
        {
            _onAfterSwitchPages(sender, e);
        }

        protected virtual void _onBeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            // Back is detected by comparing the focused control's text with the translated Back
            // caption, so this depends on the Back button holding focus and on its caption
            // matching that translation.
            var isBack = ((Wizard)sender).ActiveControl.Text == MultiLang.TR.Translate("AkUDzA-61", "< &Back");

            // The switch is on the page being left, cast to the pages enum, and may change
            // e.NewIndex to skip a page.
            switch ((pages)e.OldIndex)
            {
                // For a mobile printer the select-printer page is skipped by adding one to the
                // target index. From Welcome, a proposed index of 1 becomes 2, the model page. The
                // model list is filled on first use.
                case pages.Welcome:
                    if (!radioStationaryLabelPrinter.Checked)
                    {
                        if (!printerModelsInited)
                        {
                            PreparePrinterModelPage();
                            printerModelsInited = true;
                        }
                        e.NewIndex += 1;
                        wizardSample.UpdateListButton.Visible = false;
                    }
                    else
                    {
                        // The remove-then-add pattern keeps exactly one subscription for each
                        // handler, even if this block runs again.
                        if (!stationaryPrintersInited)
                        {
                            wizardSample.UpdateListButton.Click -= UpdateListButton_Click;
                            wizardSample.UpdateListButton.Click += UpdateListButton_Click;
                            GetInstalledPrinters();
                            printersList.SelectedIndexChanged -= PrintersList_SelectedIndexChanged;
                            printersList.SelectedIndexChanged += PrintersList_SelectedIndexChanged;
                            stationaryPrintersInited = true;
                        }                        
                        wizardSample.UpdateListButton.Visible = true;
                    }
                    wizardSample.buttonNext.Visible = true;
                    break;
                case pages.SelectPrinter:
                    // Only on going forward is the model list prepared; going back to Welcome
                    // changes no buttons here.
                    if (!isBack)
                    {
                        if (!printerModelsInited)
                        {
                            PreparePrinterModelPage();
                            printerModelsInited = true;
                        }
                        wizardSample.buttonNext.Visible = true;
                        wizardSample.UpdateListButton.Visible = false;
                    }
                    break;
                case pages.SelectPrinterModel:
                    // Going Back from the model page for a mobile printer subtracts one, so a
                    // proposed index of 1 becomes 0 and the select-printer page is skipped again.
                    if (!radioStationaryLabelPrinter.Checked & isBack)                    
                        e.NewIndex -= 1;
                    wizardSample.buttonNext.Visible = true;
                    // Going forward builds or refreshes the finish page; going back shows the
                    // update-list button again for the select-printer page.
                    if (!isBack)
                    {
                        wizardSample.UpdateListButton.Visible = false;
                        PrepareFinishPage();
                    }
                    else
                        wizardSample.UpdateListButton.Visible = true;
                    break;
                case pages.MobilePrinterConnecting:
                    wizardSample.buttonNext.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Refills the list from the installed printers and clears the chosen printer, so Next
        /// stays disabled until a new selection is made.
        /// </summary>
        private void GetInstalledPrinters()
        {
            printersList.Items.Clear();
            foreach (string pname in PrinterSettings.InstalledPrinters)
            {
                printersList.Items.Add(pname);
            }
            _printer = string.Empty;
            wizardSample.NextEnabled = false;
        }

        private void UpdateListButton_Click(object sender, EventArgs e)
        {
            GetInstalledPrinters();
        }

        /// <summary>
        /// Climbs from the selected item to the root, then checks each top-level non-category item
        /// and the direct children of every top-level item, category or not. Items nested deeper
        /// are not searched. On failure, discover is null and false is returned.
        /// </summary>
        private bool TryFindGridItem(PropertyGrid grid, string propertyName, out GridItem discover)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentException("You need to provide a property name", "propertyName");
            }

            // default value
            discover = null;

            // each property of the grid is represented as a GridItem.
            GridItem root = grid.SelectedGridItem;

            // first find the root item
            while (root.Parent != null)
            {
                root = root.Parent;
            }

            foreach (GridItem item in root.GridItems)
            {
                // check root properties only
                if (item.GridItemType != GridItemType.Category && match(item, propertyName))
                {
                    discover = item;
                    return true;
                }

                // check child elements
                foreach (GridItem child in item.GridItems)
                {
                    if (match(child, propertyName))
                    {
                        discover = child;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A match on either the property name or the displayed label is enough; both comparisons
        /// are ordinal and case-sensitive.
        /// </summary>
        private static bool match(GridItem item, string name)
        {
            return item.PropertyDescriptor.Name.Equals(name, StringComparison.Ordinal) || item.Label.Equals(name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Подготовка страницы завершения
        /// </summary>
        private void PrepareFinishPage()
        {
            if (radioStationaryLabelPrinter.Checked)
            {
                // The grid object, Id and name are created only once, so going back and forward
                // keeps the user's edits and the same Id. A printer or model picked anew replaces
                // the grid's one.
                if (!finishPageInited)
                {
                    // The name is made unique against the printers already in the book, and the
                    // Helper statics are set before the Properties object is created.
                    _id = Guid.NewGuid().ToString();
                    _name = GetPrinterName(_connector.GetPrintersBook().Printers);

                    Helper.Models = _models;
                    Helper.Printer = new Printer {ConnectionString = _printer};
                    Helper.Form = this;
                    var props = new PrinterSetup.InstallWizard.PropertiesGrid.Properties(_models, new Printer());
                    props.Id = _id;
                    props.Name = _name;
                    props.ConnString = _printer;
                    props.PrinterModel = _printerModel;
                    propertyGrid1.SelectedObject = props;
                    // Subscribed inside the one-time block, so the handler is attached only once.
                    propertyGrid1.PropertyValueChanged += PropertyGrid1_PropertyValueChanged;
                    finishPageInited = true;                    
                }
                propertyGrid1.Visible = true;
                pageFinish.Title = MultiLang.TR.Translate("AkUDxw-59", "Checking printer setup");
                finishLabel.Visible = false;
                linkLabel3.Visible = false;
                linkLabel4.Visible = false;
                printButton.Visible = true;
                GridItem item = null;
             
                // After the "Printer Settings" row is selected, the grid takes focus before the
                // keystrokes are queued. SendKeys delivers them to the focused control, so this
                // order matters. When the settings value is still null, two more TABs and ENTER
                // follow.
                if (TryFindGridItem(propertyGrid1, MultiLang.TR.Translate("AkUDug-57", "Printer Settings"), out item))
                {
                    item.Select();
                    propertyGrid1.Select();

                    propertyGrid1.Focus();
                    SendKeys.Send("{TAB}");
                    if (item.Value == null)
                    {
                        SendKeys.Send("{TAB}");
                        SendKeys.Send("{TAB}");
                        SendKeys.Send("{ENTER}");                        
                    }
                }
                // Cancel is enabled only when the settings row was found and already has a value.
                // PropertyGrid1_PropertyValueChanged enables it later.
                if (item != null)
                {
                    if (item.Value != null)
                    {
                        wizardSample.buttonCancel.Enabled = true;
                    }
                    else
                    {
                        wizardSample.buttonCancel.Enabled = false;
                    }
                }
                else
                {
                    wizardSample.buttonCancel.Enabled = false;
                }

            }
            else
            {
                // The mobile path shows the help links and finishLabel, and hides the grid and the
                // print button.
                pageFinish.Title = MultiLang.TR.Translate("AkUDvA-58", "Mobile Printer Connection");
                finishLabel.Visible = true;
                linkLabel3.Visible = true;
                linkLabel4.Visible = true;
                pageFinish.Description = "";
                printButton.Visible = false;
                propertyGrid1.Visible = false;
                wizardSample.buttonCancel.Enabled = true;
            }
        }

        private void PropertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The label is compared with the same translated caption that TryFindGridItem searches
            // for, so the two must stay equal.
            if (e.ChangedItem.Label == MultiLang.TR.Translate("AkUDug-57", "Printer Settings"))
            {
                printButton.Enabled = true;
                wizardSample.buttonCancel.Enabled = true;
            }
        }

        /// <summary>
        /// Подготовка страницы выбора модели
        /// </summary>
        private void PreparePrinterModelPage()
        {
            // Rebuilds _models from disk; remove-then-add keeps a single selection handler.
            printerModelsListBox.Items.Clear();
            _models = GetPrinerModels();
            foreach (string pname in _models)
            {
                printerModelsListBox.Items.Add(pname);
            }
            printerModelsListBox.SelectedIndexChanged -= PrinterModelsListBox_SelectedIndexChanged;
            printerModelsListBox.SelectedIndexChanged += PrinterModelsListBox_SelectedIndexChanged;
        }

        private void PrinterModelsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _printerModel = printerModelsListBox.SelectedItem.ToString();
            // A model picked anew after the finish page was built replaces the grid's one.
            var props = propertyGrid1.SelectedObject as PrinterSetup.InstallWizard.PropertiesGrid.Properties;
            if (props != null)
                props.PrinterModel = _printerModel;
            labelsListBox.Items.Clear();
            // The "not in the list" entry and a model folder without usable templates both lead to
            // the same no-labels message.
            if (_printerModel == LR.Get(MultiLang.TR.Translate("AkUDiw-47", @"My model is not in the list")))
            {
                SetNoLabelParams();
            }
            else
            {
                List<string> lbls = GetLabels(_printerModel);
                if (lbls == null)
                {
                    SetNoLabelParams();
                }
                else
                {
                    foreach (string lb in lbls)
                    {
                        labelsListBox.Items.Add(lb);
                    }
                    // With templates found, finishLabel has no link: LinkArea(0, 0).
                    finishLabel.Text = MultiLang.TR.Translate("AkUDtg-56", "You have successfully selected your printer model, which means that printing on it is supported in this database. To print, simply select your printer while working on a mobile device; typically, you can do it in the app settings or right before printing.");
                    finishLabel.LinkArea = new LinkArea(0, 0);
                }
            }
            wizardSample.NextEnabled = true;
        }

        private void SetNoLabelParams()
        {
            string noneModel = LR.Get(MultiLang.TR.Translate("AkUDtQ-55", @"Ready-made labels for your printer"));
            string notis = LR.Get(MultiLang.TR.Translate("AkUDtA-54", @"not in the database."));
            labelsListBox.Items.Add(noneModel);
            labelsListBox.Items.Add(notis);
            finishLabel.Text = MultiLang.TR.Translate("AkUDsg-53", "You have selected \"My model is not in the list”, which means that there is no ready made label for your printer in the database. For more information on how to add your own label template in the printer language, see here.");
            // The link is the last "here" of the translated text.
            string here = LR.Get("here");
            // Places the link on the last occurrence of the translated "here" in the text.
            finishLabel.LinkArea = new LinkArea(finishLabel.Text.LastIndexOf(here), here.Length);
        }

        /// <summary>
        /// Looks in a subfolder of the templates folder named after the model. It keeps .raw and
        /// .lbl files, compared case-insensitively, and strips the folder prefix. It drops names
        /// containing "printer_setup" and duplicates, then sorts case-insensitively. Example:
        /// A.lbl, b.RAW, printer_setup.lbl and notes.txt give [A.lbl, b.RAW]. It returns null for a
        /// missing folder, an empty folder, or when no file is kept.
        /// </summary>
        private List<string> GetLabels(string printerModel)
        {
            string modelPath = Path.Combine(_lblsTmplsPath, printerModel);
            if (!Directory.Exists(modelPath))
                return null;
            string[] files = Directory.GetFiles(modelPath);
            if (files == null || files.Length == 0)
                return null;
            var list = new List<string>();
            foreach (var unit in files)
            {
                if (unit.ToLower().EndsWith(".raw") || unit.ToLower().EndsWith(".lbl"))
                {
                    string file = unit.Replace(modelPath + Path.DirectorySeparatorChar, "");
                    if (!list.Contains(file))
                    {
                        if (!file.ToLower().Contains("printer_setup"))
                            list.Add(file);
                    }
                }
            }
            if (list.Count == 0)
                return null;
            list.Sort(StringComparer.CurrentCultureIgnoreCase);
            return list;
        }

        private void PrintersList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (printersList.SelectedItem == null)
                return;
            _printer = printersList.SelectedItem.ToString();
            // A printer picked anew after the finish page was built replaces the grid's one, and
            // the settings made for the old printer are dropped.
            var props = propertyGrid1.SelectedObject as PrinterSetup.InstallWizard.PropertiesGrid.Properties;
            // Picking a different printer after the grid exists moves the grid and Helper.Printer
            // to it and clears PrinterParams. Print stays disabled until the settings are edited
            // again.
            if (props != null && props.ConnString != _printer)
            {
                props.ConnString = Helper.Printer.ConnectionString = _printer;
                props.PrinterParams = null;
                printButton.Enabled = false;
            }
            wizardSample.NextEnabled = true;
        }

        private void wizardSample_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            _onBeforeSwitchPages(sender, e);
        }

        /// <summary>
        /// Only a stationary printer is saved; the mobile path writes nothing to the book.
        /// </summary>
        private void wizardSample_Finish(object sender, EventArgs e)
        {
            if (radioStationaryLabelPrinter.Checked)
                AddPrinter();
        }

        /// <summary>
        /// Returns silently when there is no connector or when the storage member is null.
        /// </summary>
        private void PrintByServer(Printer printer)
        {
            if (_connector == null)
                return;
            try
            {
                // Reads the connector's member named "DataStorage" by reflection, as a field or a
                // property, public or not, and ignoring case.
                var storage = (DataStorage)_connector.GetType().InvokeMember("DataStorage", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy | BindingFlags.GetField | BindingFlags.GetProperty, null, _connector, null);
                if (storage == null)
                    return;
                // The test template is read from test.lbl at the top of the templates folder. A
                // missing file or a failed read shows an error box and stops before printing.
                string path = Path.Combine(_lblsTmplsPath, "test.lbl");
                string template = string.Empty;
                if (!File.Exists(path))
                {
                    MessageBox.Show(string.Format(MultiLang.TR.Translate("AkUDpg-52", "Error when printing via the server. Test label file not found - '{0}'"), path), MultiLang.TR.Translate("AkUDng-50", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                try
                {
                    using (var sr = new StreamReader(path))
                    {
                        template = sr.ReadToEnd();
                    }
                }
                catch (Exception) 
                {
                    MessageBox.Show(MultiLang.TR.Translate("AkUDng-51", "Error when printing via the server. For details, see the server_errors.log file in the server folder."), MultiLang.TR.Translate("AkUDng-50", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                var lablesTemplatesDirectory = new string[0];

                var lablesUserData = new object[lablesTemplatesDirectory.Length];

                for (int i = 0; i < lablesUserData.Length; i++)
                {
                    lablesUserData[i] = _connector.ToXml(new RowCollection());
                }

                // The printer is identified by its Id, which is why PrintButton_Click puts it in
                // the book first. A false result shows an error box.
                if (!storage.PrintLabelTemplate(printer.Id, template, lablesTemplatesDirectory, lablesUserData, 1))
                {
                    MessageBox.Show(MultiLang.TR.Translate("AkUDng-51", "Error when printing via the server. For details, see the server_errors.log file in the server folder."), MultiLang.TR.Translate("AkUDng-50", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Any other failure shows its message and stack trace instead of propagating.
                MessageBox.Show(this, MultiLang.TR.Translate("AkUDmA-49", "Error when printing via the server:") + ex.Message + " " + ex.StackTrace, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Opens the help page; any exception is swallowed so the handler never throws. The link
        /// handlers below work the same way.
        /// </summary>
        private void wizardSample_Help(object sender, EventArgs e)
        {
            try
            {
                RunProcess.OpenPage(LR.Get(@"https://help.example/support/category:262/"), "");
            }
            catch
            {
            }
        }

        public virtual void ProcessEnd(object Sender, EventArgs e)
        {
            this.Invoke(new ThreadStart(() =>
            {
            }));
        }

        /// <summary>
        /// Returns the subfolder names of the templates folder, de-duplicated and sorted
        /// case-insensitively, with the "not in the list" entry appended after sorting so it is
        /// always last. A missing or empty folder yields a list holding only that entry.
        /// </summary>
        private List<string> GetPrinerModels()
        {
            var list = new List<string>();
            if (!Directory.Exists(_lblsTmplsPath))
            {
                list.Sort(StringComparer.CurrentCultureIgnoreCase);
                list.Add(LR.Get(MultiLang.TR.Translate("AkUDiw-47", @"My model is not in the list")));
                return list;
            }
            string[] dirs = Directory.GetDirectories(_lblsTmplsPath);
            if (dirs == null || dirs.Length == 0)
            {
                list.Sort(StringComparer.CurrentCultureIgnoreCase);
                list.Add(LR.Get(MultiLang.TR.Translate("AkUDiw-47", @"My model is not in the list")));
                return list;
            }            
            foreach (var dir in dirs)
            {
                var di = new DirectoryInfo(dir);
                if (!list.Contains(di.Name))
                    list.Add(di.Name);
            }
            list.Sort(StringComparer.CurrentCultureIgnoreCase);
            list.Add(LR.Get(MultiLang.TR.Translate("AkUDiw-47", @"My model is not in the list")));
            return list;
        }

        private void SampleWizard_Load(object sender, EventArgs e)
        {
            this.Text = GlobalParameters.MAIN_WINDOW_TITLE;
            pageWelcome.Title = GlobalParameters.MAIN_WINDOW_WELCOME_TITLE;
            pageWelcome.Description = GlobalParameters.MAIN_WINDOW_WELCOME_DESCR;
            // Next stays disabled until a printer-type radio button is checked.
            wizardSample.NextEnabled = false;

        }

        private void SampleWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A No answer cancels the close. After the finish page has set endDialog, the form
            // closes without asking.
            if (!endDialog)
                if (MessageBox.Show(MultiLang.TR.Translate("AkUDkQ-48", @"Do you really want to exit?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    e.Cancel = true;
        }

        private void LinkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                RunProcess.OpenPage(@"https://help.example/support/category:850/", "");
            }
            catch
            {
            }
        }

        private void LinkLabel4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                RunProcess.OpenPage(@"https://help.example/support/category:851/", "");
            }
            catch
            {
            }
        }

        private void FinishLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                RunProcess.OpenPage(@"https://help.example/support/50638/", "");
            }
            catch
            {
            }
        }
    }
}
