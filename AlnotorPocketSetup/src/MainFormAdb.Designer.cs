using System;
using System.Windows.Forms;

namespace Alnotor.PocketSetup
{
    public partial class MainFormAdb : Form
    {

        #region auto generated

        /// <summary>
        /// Designer layout: four root panels share the form; visibility decides which shows.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormAdb));
            waitPanel = new System.Windows.Forms.Panel();
            linkLabel3 = new System.Windows.Forms.LinkLabel();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            linkLabel6 = new System.Windows.Forms.LinkLabel();
            linkLabel5 = new System.Windows.Forms.LinkLabel();
            pictureBox5 = new System.Windows.Forms.PictureBox();
            pictureBox4 = new System.Windows.Forms.PictureBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            linkLabel1 = new System.Windows.Forms.LinkLabel();
            label27 = new System.Windows.Forms.Label();
            linkLabel2 = new System.Windows.Forms.LinkLabel();
            label28 = new System.Windows.Forms.Label();
            label25 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
            waitLabel = new System.Windows.Forms.Label();
            mainPanel = new System.Windows.Forms.Panel();
            installPanel = new System.Windows.Forms.Panel();
            simplePropsPanel = new System.Windows.Forms.Panel();
            msIpLabel = new System.Windows.Forms.Label();
            msServerIpBox = new System.Windows.Forms.ComboBox();
            serverConfigBox = new System.Windows.Forms.GroupBox();
            gzipBox = new System.Windows.Forms.CheckBox();
            nomenuBox = new System.Windows.Forms.CheckBox();
            kioskBox = new System.Windows.Forms.CheckBox();
            groupBox7 = new System.Windows.Forms.GroupBox();
            modPathButton = new System.Windows.Forms.RadioButton();
            defaultPathButton = new System.Windows.Forms.RadioButton();
            whdocsBox = new System.Windows.Forms.ComboBox();
            addinsButton = new System.Windows.Forms.Button();
            advOpsButton = new System.Windows.Forms.Button();
            groupBox9 = new System.Windows.Forms.GroupBox();
            configPropsPanel = new System.Windows.Forms.Panel();
            configDescrLabel = new System.Windows.Forms.Label();
            configDateLabel = new System.Windows.Forms.Label();
            configAuthorLabel = new System.Windows.Forms.Label();
            label21 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            configSelectPanel = new System.Windows.Forms.Panel();
            chooseConfigComboBox = new System.Windows.Forms.ComboBox();
            loadConfigCircle = new MRG.Controls.UI.LoadingCircle();
            setupButton = new System.Windows.Forms.Button();
            exitButton = new System.Windows.Forms.Button();
            advPropsPanel = new System.Windows.Forms.Panel();
            panel1 = new System.Windows.Forms.Panel();
            butGroup = new System.Windows.Forms.GroupBox();
            changeUserBox = new System.Windows.Forms.ComboBox();
            label20 = new System.Windows.Forms.Label();
            enterComboBox = new System.Windows.Forms.ComboBox();
            label1 = new System.Windows.Forms.Label();
            blockWindowBox = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            escComboBox = new System.Windows.Forms.ComboBox();
            label15 = new System.Windows.Forms.Label();
            groupBox5 = new System.Windows.Forms.GroupBox();
            soundsBox = new System.Windows.Forms.CheckBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            vibrateDeviceBox = new System.Windows.Forms.NumericUpDown();
            label16 = new System.Windows.Forms.Label();
            vibrateBox = new System.Windows.Forms.CheckBox();
            groupBox6 = new System.Windows.Forms.GroupBox();
            processLogBox = new System.Windows.Forms.CheckBox();
            label14 = new System.Windows.Forms.Label();
            versionBox = new System.Windows.Forms.ComboBox();
            blockBox = new System.Windows.Forms.CheckBox();
            autorunBox = new System.Windows.Forms.CheckBox();
            advServerPropsPanel = new System.Windows.Forms.Panel();
            groupBox4 = new System.Windows.Forms.GroupBox();
            delayConnectionBox = new System.Windows.Forms.NumericUpDown();
            groupBox1 = new System.Windows.Forms.GroupBox();
            syncOnlineBox = new System.Windows.Forms.NumericUpDown();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            checkBox1 = new System.Windows.Forms.CheckBox();
            label9 = new System.Windows.Forms.Label();
            checkConnectionBox = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            syncTimeBox = new System.Windows.Forms.CheckBox();
            label17 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            networkNameBox = new System.Windows.Forms.TextBox();
            label19 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            domainTextBox = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            userTextBox = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            pswdTextBox = new System.Windows.Forms.TextBox();
            proxyTextBox = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            infoPanel = new System.Windows.Forms.Panel();
            groupBox10 = new System.Windows.Forms.GroupBox();
            notFoundDeviceLabel = new System.Windows.Forms.Label();
            tsdPictureBox = new System.Windows.Forms.PictureBox();
            presetsBox = new System.Windows.Forms.ComboBox();
            groupBox8 = new System.Windows.Forms.GroupBox();
            copyToBufferButton = new System.Windows.Forms.Button();
            deviceCodeTextBox = new System.Windows.Forms.TextBox();
            getDeviceCodeButton = new System.Windows.Forms.Button();
            webServiceUrlTextBox = new System.Windows.Forms.ComboBox();
            checkConnectionButton = new System.Windows.Forms.Button();
            timer1 = new System.Windows.Forms.Timer(components);
            toolTip = new System.Windows.Forms.ToolTip(components);
            noactiveSyncPanel = new System.Windows.Forms.Panel();
            label23 = new System.Windows.Forms.Label();
            deviceManager64LinkLabel = new System.Windows.Forms.LinkLabel();
            deviceManager32LinkLabel = new System.Windows.Forms.LinkLabel();
            activeSyncLinkLabel = new System.Windows.Forms.LinkLabel();
            label22 = new System.Windows.Forms.Label();
            androidPanel = new System.Windows.Forms.Panel();
            panelNoAdb = new System.Windows.Forms.Panel();
            linkLabelGotoHelpADB = new System.Windows.Forms.LinkLabel();
            buttonInstallAdb = new System.Windows.Forms.Button();
            loadingCircleAdbInstall = new MRG.Controls.UI.LoadingCircle();
            checkBoxAutoRun = new System.Windows.Forms.CheckBox();
            checkBoxKiosk = new System.Windows.Forms.CheckBox();
            pictureBox7 = new System.Windows.Forms.PictureBox();
            pictureBox6 = new System.Windows.Forms.PictureBox();
            label6 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label32 = new System.Windows.Forms.Label();
            label31 = new System.Windows.Forms.Label();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            label24 = new System.Windows.Forms.Label();
            waitPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            panel2.SuspendLayout();
            mainPanel.SuspendLayout();
            installPanel.SuspendLayout();
            simplePropsPanel.SuspendLayout();
            groupBox7.SuspendLayout();
            groupBox9.SuspendLayout();
            configPropsPanel.SuspendLayout();
            configSelectPanel.SuspendLayout();
            advPropsPanel.SuspendLayout();
            panel1.SuspendLayout();
            butGroup.SuspendLayout();
            groupBox5.SuspendLayout();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(vibrateDeviceBox)).BeginInit();
            groupBox6.SuspendLayout();
            advServerPropsPanel.SuspendLayout();
            groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(delayConnectionBox)).BeginInit();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(syncOnlineBox)).BeginInit();
            groupBox3.SuspendLayout();
            infoPanel.SuspendLayout();
            groupBox10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(tsdPictureBox)).BeginInit();
            groupBox8.SuspendLayout();
            noactiveSyncPanel.SuspendLayout();
            androidPanel.SuspendLayout();
            panelNoAdb.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).BeginInit();
            SuspendLayout();
            // 
            // waitPanel
            // 
            waitPanel.Controls.Add(linkLabel3);
            waitPanel.Controls.Add(pictureBox2);
            waitPanel.Controls.Add(linkLabel6);
            waitPanel.Controls.Add(linkLabel5);
            waitPanel.Controls.Add(pictureBox5);
            waitPanel.Controls.Add(pictureBox4);
            waitPanel.Controls.Add(pictureBox1);
            waitPanel.Controls.Add(linkLabel1);
            waitPanel.Controls.Add(label27);
            waitPanel.Controls.Add(linkLabel2);
            waitPanel.Controls.Add(label28);
            waitPanel.Controls.Add(label25);
            waitPanel.Controls.Add(panel2);
            waitPanel.Controls.Add(waitLabel);
            resources.ApplyResources(waitPanel, "waitPanel");
            waitPanel.Name = "waitPanel";
            // 
            // linkLabel3
            // 
            resources.ApplyResources(linkLabel3, "linkLabel3");
            linkLabel3.Name = "linkLabel3";
            linkLabel3.TabStop = true;
            linkLabel3.UseCompatibleTextRendering = true;
            linkLabel3.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel3_LinkClicked);
            // 
            // pictureBox2
            // 
            resources.ApplyResources(pictureBox2, "pictureBox2");
            pictureBox2.Name = "pictureBox2";
            pictureBox2.TabStop = false;
            // 
            // linkLabel6
            // 
            resources.ApplyResources(linkLabel6, "linkLabel6");
            linkLabel6.Name = "linkLabel6";
            linkLabel6.TabStop = true;
            linkLabel6.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel6_LinkClicked);
            // 
            // linkLabel5
            // 
            resources.ApplyResources(linkLabel5, "linkLabel5");
            linkLabel5.Name = "linkLabel5";
            linkLabel5.TabStop = true;
            linkLabel5.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel5_LinkClicked);
            // 
            // pictureBox5
            // 
            resources.ApplyResources(pictureBox5, "pictureBox5");
            pictureBox5.Name = "pictureBox5";
            pictureBox5.TabStop = false;
            pictureBox5.Click += new EventHandler(APKpicture_Click);
            pictureBox5.MouseHover += new EventHandler(APKpictureBox_MouseHover);
            // 
            // pictureBox4
            // 
            resources.ApplyResources(pictureBox4, "pictureBox4");
            pictureBox4.Name = "pictureBox4";
            pictureBox4.TabStop = false;
            pictureBox4.Click += new EventHandler(Marketpicture_Click);
            pictureBox4.MouseHover += new EventHandler(MarketpictureBox_MouseHover);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // linkLabel1
            // 
            resources.ApplyResources(linkLabel1, "linkLabel1");
            linkLabel1.Name = "linkLabel1";
            linkLabel1.TabStop = true;
            linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel6_LinkClicked);
            // 
            // label27
            // 
            resources.ApplyResources(label27, "label27");
            label27.Name = "label27";
            // 
            // linkLabel2
            // 
            resources.ApplyResources(linkLabel2, "linkLabel2");
            linkLabel2.Name = "linkLabel2";
            linkLabel2.TabStop = true;
            linkLabel2.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel5_LinkClicked);
            // 
            // label28
            // 
            resources.ApplyResources(label28, "label28");
            label28.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label28.ForeColor = System.Drawing.SystemColors.ControlText;
            label28.Name = "label28";
            // 
            // label25
            // 
            resources.ApplyResources(label25, "label25");
            label25.FlatStyle = System.Windows.Forms.FlatStyle.System;
            label25.ForeColor = System.Drawing.SystemColors.ControlText;
            label25.Name = "label25";
            // 
            // panel2
            // 
            panel2.Controls.Add(loadingCircle1);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // loadingCircle1
            // 
            loadingCircle1.Active = true;
            loadingCircle1.BackColor = System.Drawing.Color.Transparent;
            loadingCircle1.Color = System.Drawing.Color.Red;
            resources.ApplyResources(loadingCircle1, "loadingCircle1");
            loadingCircle1.InnerCircleRadius = 5;
            loadingCircle1.Name = "loadingCircle1";
            loadingCircle1.NumberSpoke = 12;
            loadingCircle1.OuterCircleRadius = 11;
            loadingCircle1.RotationSpeed = 100;
            loadingCircle1.SpokeThickness = 2;
            loadingCircle1.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
            // 
            // waitLabel
            // 
            resources.ApplyResources(waitLabel, "waitLabel");
            waitLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            waitLabel.ForeColor = System.Drawing.Color.SlateGray;
            waitLabel.Name = "waitLabel";
            // 
            // mainPanel
            // 
            resources.ApplyResources(mainPanel, "mainPanel");
            mainPanel.Controls.Add(installPanel);
            mainPanel.Controls.Add(infoPanel);
            mainPanel.Name = "mainPanel";
            // 
            // installPanel
            // 
            installPanel.Controls.Add(simplePropsPanel);
            installPanel.Controls.Add(addinsButton);
            installPanel.Controls.Add(advOpsButton);
            installPanel.Controls.Add(groupBox9);
            installPanel.Controls.Add(setupButton);
            installPanel.Controls.Add(exitButton);
            installPanel.Controls.Add(advPropsPanel);
            resources.ApplyResources(installPanel, "installPanel");
            installPanel.Name = "installPanel";
            // 
            // simplePropsPanel
            // 
            resources.ApplyResources(simplePropsPanel, "simplePropsPanel");
            simplePropsPanel.Controls.Add(msIpLabel);
            simplePropsPanel.Controls.Add(msServerIpBox);
            simplePropsPanel.Controls.Add(serverConfigBox);
            simplePropsPanel.Controls.Add(gzipBox);
            simplePropsPanel.Controls.Add(nomenuBox);
            simplePropsPanel.Controls.Add(kioskBox);
            simplePropsPanel.Controls.Add(groupBox7);
            simplePropsPanel.Name = "simplePropsPanel";
            // 
            // msIpLabel
            // 
            resources.ApplyResources(msIpLabel, "msIpLabel");
            msIpLabel.Name = "msIpLabel";
            // 
            // msServerIpBox
            // 
            resources.ApplyResources(msServerIpBox, "msServerIpBox");
            msServerIpBox.FormattingEnabled = true;
            msServerIpBox.Name = "msServerIpBox";
            // 
            // serverConfigBox
            // 
            resources.ApplyResources(serverConfigBox, "serverConfigBox");
            serverConfigBox.Name = "serverConfigBox";
            serverConfigBox.TabStop = false;
            // 
            // gzipBox
            // 
            gzipBox.Checked = true;
            gzipBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(gzipBox, "gzipBox");
            gzipBox.ForeColor = System.Drawing.SystemColors.ControlText;
            gzipBox.Name = "gzipBox";
            gzipBox.UseVisualStyleBackColor = true;
            // 
            // nomenuBox
            // 
            resources.ApplyResources(nomenuBox, "nomenuBox");
            nomenuBox.Name = "nomenuBox";
            // 
            // kioskBox
            // 
            resources.ApplyResources(kioskBox, "kioskBox");
            kioskBox.Name = "kioskBox";
            // 
            // groupBox7
            // 
            resources.ApplyResources(groupBox7, "groupBox7");
            groupBox7.Controls.Add(modPathButton);
            groupBox7.Controls.Add(defaultPathButton);
            groupBox7.Controls.Add(whdocsBox);
            groupBox7.ForeColor = System.Drawing.Color.Black;
            groupBox7.Name = "groupBox7";
            groupBox7.TabStop = false;
            // 
            // modPathButton
            // 
            resources.ApplyResources(modPathButton, "modPathButton");
            modPathButton.Name = "modPathButton";
            // 
            // defaultPathButton
            // 
            defaultPathButton.Checked = true;
            resources.ApplyResources(defaultPathButton, "defaultPathButton");
            defaultPathButton.Name = "defaultPathButton";
            defaultPathButton.TabStop = true;
            defaultPathButton.CheckedChanged += new EventHandler(defaultPathButton_CheckedChanged);
            // 
            // whdocsBox
            // 
            resources.ApplyResources(whdocsBox, "whdocsBox");
            whdocsBox.Items.AddRange(new object[] {
            resources.GetString("whdocsBox.Items"),
            resources.GetString("whdocsBox.Items1"),
            resources.GetString("whdocsBox.Items2"),
            resources.GetString("whdocsBox.Items3")});
            whdocsBox.Name = "whdocsBox";
            whdocsBox.TextChanged += new EventHandler(whdocsBox_TextChanged);
            // 
            // addinsButton
            // 
            resources.ApplyResources(addinsButton, "addinsButton");
            addinsButton.Name = "addinsButton";
            addinsButton.UseVisualStyleBackColor = true;
            addinsButton.Click += new EventHandler(addinsButton_Click);
            // 
            // advOpsButton
            // 
            resources.ApplyResources(advOpsButton, "advOpsButton");
            advOpsButton.Name = "advOpsButton";
            advOpsButton.Click += new EventHandler(advOpsButton_Click);
            // 
            // groupBox9
            // 
            resources.ApplyResources(groupBox9, "groupBox9");
            groupBox9.Controls.Add(configPropsPanel);
            groupBox9.Controls.Add(configSelectPanel);
            groupBox9.Controls.Add(loadConfigCircle);
            groupBox9.ForeColor = System.Drawing.Color.Black;
            groupBox9.Name = "groupBox9";
            groupBox9.TabStop = false;
            // 
            // configPropsPanel
            // 
            configPropsPanel.Controls.Add(configDescrLabel);
            configPropsPanel.Controls.Add(configDateLabel);
            configPropsPanel.Controls.Add(configAuthorLabel);
            configPropsPanel.Controls.Add(label21);
            configPropsPanel.Controls.Add(label13);
            resources.ApplyResources(configPropsPanel, "configPropsPanel");
            configPropsPanel.Name = "configPropsPanel";
            // 
            // configDescrLabel
            // 
            resources.ApplyResources(configDescrLabel, "configDescrLabel");
            configDescrLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            configDescrLabel.Name = "configDescrLabel";
            // 
            // configDateLabel
            // 
            resources.ApplyResources(configDateLabel, "configDateLabel");
            configDateLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            configDateLabel.Name = "configDateLabel";
            // 
            // configAuthorLabel
            // 
            resources.ApplyResources(configAuthorLabel, "configAuthorLabel");
            configAuthorLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            configAuthorLabel.Name = "configAuthorLabel";
            // 
            // label21
            // 
            resources.ApplyResources(label21, "label21");
            label21.ForeColor = System.Drawing.SystemColors.WindowText;
            label21.Name = "label21";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.ForeColor = System.Drawing.SystemColors.WindowText;
            label13.Name = "label13";
            // 
            // configSelectPanel
            // 
            configSelectPanel.Controls.Add(chooseConfigComboBox);
            resources.ApplyResources(configSelectPanel, "configSelectPanel");
            configSelectPanel.Name = "configSelectPanel";
            // 
            // chooseConfigComboBox
            // 
            resources.ApplyResources(chooseConfigComboBox, "chooseConfigComboBox");
            chooseConfigComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            chooseConfigComboBox.Name = "chooseConfigComboBox";
            chooseConfigComboBox.SelectedIndexChanged += new EventHandler(chooseConfigComboBox_SelectedIndexChanged);
            // 
            // loadConfigCircle
            // 
            loadConfigCircle.Active = true;
            resources.ApplyResources(loadConfigCircle, "loadConfigCircle");
            loadConfigCircle.BackColor = System.Drawing.Color.Transparent;
            loadConfigCircle.Color = System.Drawing.Color.Red;
            loadConfigCircle.InnerCircleRadius = 5;
            loadConfigCircle.Name = "loadConfigCircle";
            loadConfigCircle.NumberSpoke = 12;
            loadConfigCircle.OuterCircleRadius = 11;
            loadConfigCircle.RotationSpeed = 100;
            loadConfigCircle.SpokeThickness = 2;
            loadConfigCircle.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
            // 
            // setupButton
            // 
            resources.ApplyResources(setupButton, "setupButton");
            setupButton.BackColor = System.Drawing.Color.DodgerBlue;
            setupButton.ForeColor = System.Drawing.Color.White;
            setupButton.Name = "setupButton";
            setupButton.UseVisualStyleBackColor = false;
            setupButton.Click += new EventHandler(setupButton_Click);
            // 
            // exitButton
            // 
            resources.ApplyResources(exitButton, "exitButton");
            exitButton.BackColor = System.Drawing.Color.Tomato;
            exitButton.ForeColor = System.Drawing.Color.White;
            exitButton.Name = "exitButton";
            exitButton.UseVisualStyleBackColor = false;
            exitButton.Click += new EventHandler(exitButton_Click);
            // 
            // advPropsPanel
            // 
            resources.ApplyResources(advPropsPanel, "advPropsPanel");
            advPropsPanel.Controls.Add(panel1);
            advPropsPanel.Controls.Add(advServerPropsPanel);
            advPropsPanel.Name = "advPropsPanel";
            // 
            // panel1
            // 
            panel1.Controls.Add(butGroup);
            panel1.Controls.Add(groupBox5);
            panel1.Controls.Add(groupBox6);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // butGroup
            // 
            resources.ApplyResources(butGroup, "butGroup");
            butGroup.Controls.Add(changeUserBox);
            butGroup.Controls.Add(label20);
            butGroup.Controls.Add(enterComboBox);
            butGroup.Controls.Add(label1);
            butGroup.Controls.Add(blockWindowBox);
            butGroup.Controls.Add(label7);
            butGroup.Controls.Add(escComboBox);
            butGroup.Controls.Add(label15);
            butGroup.ForeColor = System.Drawing.Color.Black;
            butGroup.Name = "butGroup";
            butGroup.TabStop = false;
            // 
            // changeUserBox
            // 
            resources.ApplyResources(changeUserBox, "changeUserBox");
            changeUserBox.Name = "changeUserBox";
            toolTip.SetToolTip(changeUserBox, resources.GetString("changeUserBox.ToolTip"));
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.ForeColor = System.Drawing.SystemColors.ControlText;
            label20.Name = "label20";
            // 
            // enterComboBox
            // 
            resources.ApplyResources(enterComboBox, "enterComboBox");
            enterComboBox.Name = "enterComboBox";
            toolTip.SetToolTip(enterComboBox, resources.GetString("enterComboBox.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.SystemColors.ControlText;
            label1.Name = "label1";
            // 
            // blockWindowBox
            // 
            resources.ApplyResources(blockWindowBox, "blockWindowBox");
            blockWindowBox.Name = "blockWindowBox";
            toolTip.SetToolTip(blockWindowBox, resources.GetString("blockWindowBox.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.ForeColor = System.Drawing.SystemColors.ControlText;
            label7.Name = "label7";
            // 
            // escComboBox
            // 
            resources.ApplyResources(escComboBox, "escComboBox");
            escComboBox.Name = "escComboBox";
            toolTip.SetToolTip(escComboBox, resources.GetString("escComboBox.ToolTip"));
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.ForeColor = System.Drawing.SystemColors.ControlText;
            label15.Name = "label15";
            // 
            // groupBox5
            // 
            resources.ApplyResources(groupBox5, "groupBox5");
            groupBox5.Controls.Add(soundsBox);
            groupBox5.Controls.Add(groupBox2);
            groupBox5.ForeColor = System.Drawing.Color.Black;
            groupBox5.Name = "groupBox5";
            groupBox5.TabStop = false;
            // 
            // soundsBox
            // 
            soundsBox.Checked = true;
            soundsBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(soundsBox, "soundsBox");
            soundsBox.ForeColor = System.Drawing.SystemColors.ControlText;
            soundsBox.Name = "soundsBox";
            toolTip.SetToolTip(soundsBox, resources.GetString("soundsBox.ToolTip"));
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(vibrateDeviceBox);
            groupBox2.Controls.Add(label16);
            groupBox2.Controls.Add(vibrateBox);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // vibrateDeviceBox
            // 
            resources.ApplyResources(vibrateDeviceBox, "vibrateDeviceBox");
            vibrateDeviceBox.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            vibrateDeviceBox.Name = "vibrateDeviceBox";
            toolTip.SetToolTip(vibrateDeviceBox, resources.GetString("vibrateDeviceBox.ToolTip"));
            vibrateDeviceBox.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.ForeColor = System.Drawing.SystemColors.ControlText;
            label16.Name = "label16";
            // 
            // vibrateBox
            // 
            vibrateBox.Checked = true;
            vibrateBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(vibrateBox, "vibrateBox");
            vibrateBox.Name = "vibrateBox";
            toolTip.SetToolTip(vibrateBox, resources.GetString("vibrateBox.ToolTip"));
            // 
            // groupBox6
            // 
            resources.ApplyResources(groupBox6, "groupBox6");
            groupBox6.Controls.Add(processLogBox);
            groupBox6.Controls.Add(label14);
            groupBox6.Controls.Add(versionBox);
            groupBox6.Controls.Add(blockBox);
            groupBox6.Controls.Add(autorunBox);
            groupBox6.ForeColor = System.Drawing.Color.Black;
            groupBox6.Name = "groupBox6";
            groupBox6.TabStop = false;
            // 
            // processLogBox
            // 
            resources.ApplyResources(processLogBox, "processLogBox");
            processLogBox.ForeColor = System.Drawing.SystemColors.ControlText;
            processLogBox.Name = "processLogBox";
            toolTip.SetToolTip(processLogBox, resources.GetString("processLogBox.ToolTip"));
            // 
            // label14
            // 
            resources.ApplyResources(label14, "label14");
            label14.ForeColor = System.Drawing.SystemColors.ControlText;
            label14.Name = "label14";
            // 
            // versionBox
            // 
            versionBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(versionBox, "versionBox");
            versionBox.Items.AddRange(new object[] {
            resources.GetString("versionBox.Items"),
            resources.GetString("versionBox.Items1"),
            resources.GetString("versionBox.Items2")});
            versionBox.Name = "versionBox";
            toolTip.SetToolTip(versionBox, resources.GetString("versionBox.ToolTip"));
            // 
            // blockBox
            // 
            resources.ApplyResources(blockBox, "blockBox");
            blockBox.ForeColor = System.Drawing.SystemColors.ControlText;
            blockBox.Name = "blockBox";
            toolTip.SetToolTip(blockBox, resources.GetString("blockBox.ToolTip"));
            // 
            // autorunBox
            // 
            resources.ApplyResources(autorunBox, "autorunBox");
            autorunBox.ForeColor = System.Drawing.SystemColors.ControlText;
            autorunBox.Name = "autorunBox";
            toolTip.SetToolTip(autorunBox, resources.GetString("autorunBox.ToolTip"));
            // 
            // advServerPropsPanel
            // 
            advServerPropsPanel.Controls.Add(groupBox4);
            advServerPropsPanel.Controls.Add(groupBox3);
            resources.ApplyResources(advServerPropsPanel, "advServerPropsPanel");
            advServerPropsPanel.Name = "advServerPropsPanel";
            // 
            // groupBox4
            // 
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Controls.Add(delayConnectionBox);
            groupBox4.Controls.Add(groupBox1);
            groupBox4.Controls.Add(label9);
            groupBox4.Controls.Add(checkConnectionBox);
            groupBox4.Controls.Add(label10);
            groupBox4.Controls.Add(syncTimeBox);
            groupBox4.Controls.Add(label17);
            groupBox4.Controls.Add(label18);
            groupBox4.ForeColor = System.Drawing.Color.SlateGray;
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // delayConnectionBox
            // 
            resources.ApplyResources(delayConnectionBox, "delayConnectionBox");
            delayConnectionBox.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            delayConnectionBox.Name = "delayConnectionBox";
            toolTip.SetToolTip(delayConnectionBox, resources.GetString("delayConnectionBox.ToolTip"));
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(syncOnlineBox);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(label12);
            groupBox1.Controls.Add(checkBox1);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // syncOnlineBox
            // 
            resources.ApplyResources(syncOnlineBox, "syncOnlineBox");
            syncOnlineBox.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            syncOnlineBox.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            syncOnlineBox.Name = "syncOnlineBox";
            toolTip.SetToolTip(syncOnlineBox, resources.GetString("syncOnlineBox.ToolTip"));
            syncOnlineBox.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.ForeColor = System.Drawing.SystemColors.WindowText;
            label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.ForeColor = System.Drawing.SystemColors.ControlText;
            label12.Name = "label12";
            // 
            // checkBox1
            // 
            resources.ApplyResources(checkBox1, "checkBox1");
            checkBox1.Checked = true;
            checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBox1.Name = "checkBox1";
            toolTip.SetToolTip(checkBox1, resources.GetString("checkBox1.ToolTip"));
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.ForeColor = System.Drawing.SystemColors.ControlText;
            label9.Name = "label9";
            // 
            // checkConnectionBox
            // 
            resources.ApplyResources(checkConnectionBox, "checkConnectionBox");
            checkConnectionBox.Name = "checkConnectionBox";
            toolTip.SetToolTip(checkConnectionBox, resources.GetString("checkConnectionBox.ToolTip"));
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.ForeColor = System.Drawing.SystemColors.WindowText;
            label10.Name = "label10";
            // 
            // syncTimeBox
            // 
            resources.ApplyResources(syncTimeBox, "syncTimeBox");
            syncTimeBox.Checked = true;
            syncTimeBox.CheckState = System.Windows.Forms.CheckState.Checked;
            syncTimeBox.Name = "syncTimeBox";
            toolTip.SetToolTip(syncTimeBox, resources.GetString("syncTimeBox.ToolTip"));
            // 
            // label17
            // 
            resources.ApplyResources(label17, "label17");
            label17.ForeColor = System.Drawing.SystemColors.ControlText;
            label17.Name = "label17";
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.ForeColor = System.Drawing.SystemColors.WindowText;
            label18.Name = "label18";
            // 
            // groupBox3
            // 
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Controls.Add(networkNameBox);
            groupBox3.Controls.Add(label19);
            groupBox3.Controls.Add(label2);
            groupBox3.Controls.Add(domainTextBox);
            groupBox3.Controls.Add(label3);
            groupBox3.Controls.Add(userTextBox);
            groupBox3.Controls.Add(label4);
            groupBox3.Controls.Add(pswdTextBox);
            groupBox3.Controls.Add(proxyTextBox);
            groupBox3.Controls.Add(label5);
            groupBox3.ForeColor = System.Drawing.Color.Black;
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // networkNameBox
            // 
            resources.ApplyResources(networkNameBox, "networkNameBox");
            networkNameBox.Name = "networkNameBox";
            toolTip.SetToolTip(networkNameBox, resources.GetString("networkNameBox.ToolTip"));
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.ForeColor = System.Drawing.SystemColors.ControlText;
            label19.Name = "label19";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = System.Drawing.SystemColors.ControlText;
            label2.Name = "label2";
            // 
            // domainTextBox
            // 
            resources.ApplyResources(domainTextBox, "domainTextBox");
            domainTextBox.Name = "domainTextBox";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = System.Drawing.SystemColors.ControlText;
            label3.Name = "label3";
            // 
            // userTextBox
            // 
            resources.ApplyResources(userTextBox, "userTextBox");
            userTextBox.Name = "userTextBox";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.ForeColor = System.Drawing.SystemColors.ControlText;
            label4.Name = "label4";
            // 
            // pswdTextBox
            // 
            resources.ApplyResources(pswdTextBox, "pswdTextBox");
            pswdTextBox.Name = "pswdTextBox";
            // 
            // proxyTextBox
            // 
            resources.ApplyResources(proxyTextBox, "proxyTextBox");
            proxyTextBox.Name = "proxyTextBox";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.ForeColor = System.Drawing.SystemColors.ControlText;
            label5.Name = "label5";
            // 
            // infoPanel
            // 
            infoPanel.Controls.Add(groupBox10);
            infoPanel.Controls.Add(groupBox8);
            resources.ApplyResources(infoPanel, "infoPanel");
            infoPanel.Name = "infoPanel";
            // 
            // groupBox10
            // 
            resources.ApplyResources(groupBox10, "groupBox10");
            groupBox10.Controls.Add(notFoundDeviceLabel);
            groupBox10.Controls.Add(tsdPictureBox);
            groupBox10.Controls.Add(presetsBox);
            groupBox10.ForeColor = System.Drawing.Color.Black;
            groupBox10.Name = "groupBox10";
            groupBox10.TabStop = false;
            // 
            // notFoundDeviceLabel
            // 
            resources.ApplyResources(notFoundDeviceLabel, "notFoundDeviceLabel");
            notFoundDeviceLabel.ForeColor = System.Drawing.Color.SlateGray;
            notFoundDeviceLabel.Name = "notFoundDeviceLabel";
            // 
            // tsdPictureBox
            // 
            resources.ApplyResources(tsdPictureBox, "tsdPictureBox");
            tsdPictureBox.Name = "tsdPictureBox";
            tsdPictureBox.TabStop = false;
            // 
            // presetsBox
            // 
            resources.ApplyResources(presetsBox, "presetsBox");
            presetsBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            presetsBox.Name = "presetsBox";
            presetsBox.SelectedIndexChanged += new EventHandler(presetsBox_SelectedIndexChanged);
            // 
            // groupBox8
            // 
            resources.ApplyResources(groupBox8, "groupBox8");
            groupBox8.Controls.Add(copyToBufferButton);
            groupBox8.Controls.Add(deviceCodeTextBox);
            groupBox8.Controls.Add(getDeviceCodeButton);
            groupBox8.ForeColor = System.Drawing.Color.Black;
            groupBox8.Name = "groupBox8";
            groupBox8.TabStop = false;
            // 
            // copyToBufferButton
            // 
            resources.ApplyResources(copyToBufferButton, "copyToBufferButton");
            copyToBufferButton.BackColor = System.Drawing.SystemColors.Control;
            copyToBufferButton.ForeColor = System.Drawing.SystemColors.WindowText;
            copyToBufferButton.Name = "copyToBufferButton";
            copyToBufferButton.UseVisualStyleBackColor = false;
            copyToBufferButton.Click += new EventHandler(copyToBufferButton_Click);
            // 
            // deviceCodeTextBox
            // 
            resources.ApplyResources(deviceCodeTextBox, "deviceCodeTextBox");
            deviceCodeTextBox.BackColor = System.Drawing.SystemColors.Window;
            deviceCodeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            deviceCodeTextBox.Name = "deviceCodeTextBox";
            deviceCodeTextBox.ReadOnly = true;
            // 
            // getDeviceCodeButton
            // 
            resources.ApplyResources(getDeviceCodeButton, "getDeviceCodeButton");
            getDeviceCodeButton.BackColor = System.Drawing.SystemColors.Control;
            getDeviceCodeButton.ForeColor = System.Drawing.SystemColors.WindowText;
            getDeviceCodeButton.Name = "getDeviceCodeButton";
            getDeviceCodeButton.UseVisualStyleBackColor = false;
            getDeviceCodeButton.Click += new EventHandler(getDeviceCodeButton_Click);
            // 
            // webServiceUrlTextBox
            // 
            resources.ApplyResources(webServiceUrlTextBox, "webServiceUrlTextBox");
            webServiceUrlTextBox.Name = "webServiceUrlTextBox";
            // 
            // checkConnectionButton
            // 
            resources.ApplyResources(checkConnectionButton, "checkConnectionButton");
            checkConnectionButton.Name = "checkConnectionButton";
            // 
            // timer1
            // 
            timer1.Interval = 2000;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // toolTip
            // 
            toolTip.ShowAlways = true;
            // 
            // noactiveSyncPanel
            // 
            resources.ApplyResources(noactiveSyncPanel, "noactiveSyncPanel");
            noactiveSyncPanel.Controls.Add(label23);
            noactiveSyncPanel.Controls.Add(deviceManager64LinkLabel);
            noactiveSyncPanel.Controls.Add(deviceManager32LinkLabel);
            noactiveSyncPanel.Controls.Add(activeSyncLinkLabel);
            noactiveSyncPanel.Controls.Add(label22);
            noactiveSyncPanel.Name = "noactiveSyncPanel";
            // 
            // label23
            // 
            label23.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(label23, "label23");
            label23.ForeColor = System.Drawing.Color.DodgerBlue;
            label23.Name = "label23";
            // 
            // deviceManager64LinkLabel
            // 
            deviceManager64LinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
            resources.ApplyResources(deviceManager64LinkLabel, "deviceManager64LinkLabel");
            deviceManager64LinkLabel.LinkColor = System.Drawing.Color.Blue;
            deviceManager64LinkLabel.Name = "deviceManager64LinkLabel";
            deviceManager64LinkLabel.TabStop = true;
            deviceManager64LinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            deviceManager64LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(deviceManager64LinkLabel_LinkClicked);
            // 
            // deviceManager32LinkLabel
            // 
            deviceManager32LinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
            resources.ApplyResources(deviceManager32LinkLabel, "deviceManager32LinkLabel");
            deviceManager32LinkLabel.LinkColor = System.Drawing.Color.Blue;
            deviceManager32LinkLabel.Name = "deviceManager32LinkLabel";
            deviceManager32LinkLabel.TabStop = true;
            deviceManager32LinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            deviceManager32LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(deviceManager32LinkLabel_LinkClicked);
            // 
            // activeSyncLinkLabel
            // 
            activeSyncLinkLabel.ActiveLinkColor = System.Drawing.Color.Blue;
            resources.ApplyResources(activeSyncLinkLabel, "activeSyncLinkLabel");
            activeSyncLinkLabel.LinkColor = System.Drawing.Color.Blue;
            activeSyncLinkLabel.Name = "activeSyncLinkLabel";
            activeSyncLinkLabel.TabStop = true;
            activeSyncLinkLabel.VisitedLinkColor = System.Drawing.Color.Blue;
            activeSyncLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(activeSyncLinkLabel_LinkClicked);
            // 
            // label22
            // 
            resources.ApplyResources(label22, "label22");
            label22.ForeColor = System.Drawing.Color.Red;
            label22.Name = "label22";
            // 
            // androidPanel
            // 
            androidPanel.Controls.Add(panelNoAdb);
            androidPanel.Controls.Add(buttonInstallAdb);
            androidPanel.Controls.Add(loadingCircleAdbInstall);
            androidPanel.Controls.Add(checkBoxAutoRun);
            androidPanel.Controls.Add(checkBoxKiosk);
            androidPanel.Controls.Add(pictureBox7);
            androidPanel.Controls.Add(pictureBox6);
            androidPanel.Controls.Add(label6);
            androidPanel.Controls.Add(label8);
            androidPanel.Controls.Add(label32);
            androidPanel.Controls.Add(label31);
            androidPanel.Controls.Add(pictureBox3);
            androidPanel.Controls.Add(label24);
            resources.ApplyResources(androidPanel, "androidPanel");
            androidPanel.Name = "androidPanel";
            // 
            // panelNoAdb
            // 
            panelNoAdb.Controls.Add(linkLabelGotoHelpADB);
            resources.ApplyResources(panelNoAdb, "panelNoAdb");
            panelNoAdb.Name = "panelNoAdb";
            // 
            // linkLabelGotoHelpADB
            // 
            linkLabelGotoHelpADB.BackColor = System.Drawing.Color.MistyRose;
            resources.ApplyResources(linkLabelGotoHelpADB, "linkLabelGotoHelpADB");
            linkLabelGotoHelpADB.Name = "linkLabelGotoHelpADB";
            linkLabelGotoHelpADB.TabStop = true;
            linkLabelGotoHelpADB.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabelGotoHelpADB_LinkClicked);
            // 
            // buttonInstallAdb
            // 
            buttonInstallAdb.BackColor = System.Drawing.Color.FromArgb(128, 128, 255);
            buttonInstallAdb.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(buttonInstallAdb, "buttonInstallAdb");
            buttonInstallAdb.ForeColor = System.Drawing.Color.White;
            buttonInstallAdb.Name = "buttonInstallAdb";
            buttonInstallAdb.UseVisualStyleBackColor = false;
            buttonInstallAdb.Click += new EventHandler(adbInstall_Click);
            // 
            // loadingCircleAdbInstall
            // 
            loadingCircleAdbInstall.Active = true;
            loadingCircleAdbInstall.BackColor = System.Drawing.Color.Transparent;
            loadingCircleAdbInstall.Color = System.Drawing.Color.Red;
            loadingCircleAdbInstall.InnerCircleRadius = 5;
            resources.ApplyResources(loadingCircleAdbInstall, "loadingCircleAdbInstall");
            loadingCircleAdbInstall.Name = "loadingCircleAdbInstall";
            loadingCircleAdbInstall.NumberSpoke = 12;
            loadingCircleAdbInstall.OuterCircleRadius = 11;
            loadingCircleAdbInstall.RotationSpeed = 100;
            loadingCircleAdbInstall.SpokeThickness = 2;
            loadingCircleAdbInstall.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
            // 
            // checkBoxAutoRun
            // 
            resources.ApplyResources(checkBoxAutoRun, "checkBoxAutoRun");
            checkBoxAutoRun.Name = "checkBoxAutoRun";
            checkBoxAutoRun.UseVisualStyleBackColor = true;
            // 
            // checkBoxKiosk
            // 
            resources.ApplyResources(checkBoxKiosk, "checkBoxKiosk");
            checkBoxKiosk.Name = "checkBoxKiosk";
            checkBoxKiosk.UseVisualStyleBackColor = true;
            // 
            // pictureBox7
            // 
            resources.ApplyResources(pictureBox7, "pictureBox7");
            pictureBox7.Name = "pictureBox7";
            pictureBox7.TabStop = false;
            pictureBox7.Click += new EventHandler(APKpicture_Click);
            pictureBox7.MouseHover += new EventHandler(APKpictureBox_MouseHover);
            // 
            // pictureBox6
            // 
            resources.ApplyResources(pictureBox6, "pictureBox6");
            pictureBox6.Name = "pictureBox6";
            pictureBox6.TabStop = false;
            pictureBox6.Click += new EventHandler(Marketpicture_Click);
            pictureBox6.MouseHover += new EventHandler(MarketpictureBox_MouseHover);
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label32
            // 
            resources.ApplyResources(label32, "label32");
            label32.Name = "label32";
            // 
            // label31
            // 
            label31.BackColor = System.Drawing.Color.MistyRose;
            resources.ApplyResources(label31, "label31");
            label31.Name = "label31";
            // 
            // pictureBox3
            // 
            resources.ApplyResources(pictureBox3, "pictureBox3");
            pictureBox3.Name = "pictureBox3";
            pictureBox3.TabStop = false;
            // 
            // label24
            // 
            resources.ApplyResources(label24, "label24");
            label24.ForeColor = System.Drawing.SystemColors.ControlText;
            label24.Name = "label24";
            // 
            // MainFormAdb
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(waitPanel);
            Controls.Add(mainPanel);
            Controls.Add(androidPanel);
            Controls.Add(noactiveSyncPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainFormAdb";
            TopMost = true;
            Load += new EventHandler(MainFormAdb_Load);
            waitPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            panel2.ResumeLayout(false);
            mainPanel.ResumeLayout(false);
            installPanel.ResumeLayout(false);
            simplePropsPanel.ResumeLayout(false);
            simplePropsPanel.PerformLayout();
            groupBox7.ResumeLayout(false);
            groupBox9.ResumeLayout(false);
            configPropsPanel.ResumeLayout(false);
            configPropsPanel.PerformLayout();
            configSelectPanel.ResumeLayout(false);
            advPropsPanel.ResumeLayout(false);
            panel1.ResumeLayout(false);
            butGroup.ResumeLayout(false);
            groupBox5.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(vibrateDeviceBox)).EndInit();
            groupBox6.ResumeLayout(false);
            advServerPropsPanel.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(delayConnectionBox)).EndInit();
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(syncOnlineBox)).EndInit();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            infoPanel.ResumeLayout(false);
            groupBox10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(tsdPictureBox)).EndInit();
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            noactiveSyncPanel.ResumeLayout(false);
            noactiveSyncPanel.PerformLayout();
            androidPanel.ResumeLayout(false);
            androidPanel.PerformLayout();
            panelNoAdb.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pictureBox3)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
