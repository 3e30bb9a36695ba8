namespace OBFCMReporter
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnPair = new System.Windows.Forms.Button();
            this.btnUnLink = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.txtOutput = new System.Windows.Forms.RichTextBox();
            this.dgwFoundDevices = new System.Windows.Forms.DataGridView();
            this.btnCreateSettingsDatabase = new System.Windows.Forms.Button();
            this.dgwSettings = new System.Windows.Forms.DataGridView();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnReadJWTData = new System.Windows.Forms.Button();
            this.dgwReports = new System.Windows.Forms.DataGridView();
            this.btnTest = new System.Windows.Forms.Button();
            this.nicOBFCM = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmsOBFCM = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmShowForm = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmReadData = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabOBFCMReports = new System.Windows.Forms.TabPage();
            this.chkSendAutomatically = new System.Windows.Forms.CheckBox();
            this.tabOBDHandling = new System.Windows.Forms.TabPage();
            this.tabConfiguration = new System.Windows.Forms.TabPage();
            this.btnReadEncrypted = new System.Windows.Forms.Button();
            this.btnWriteEncryptedJWTData = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssBluetooth = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssOBDPlusAddress = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssConnectionToCloud = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssSWVersion = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssDistance1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssDistance2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssUserSettings = new System.Windows.Forms.ToolStripSplitButton();
            this.minimizeToTrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.startMinimizedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cboLanguage = new System.Windows.Forms.ToolStripComboBox();
            this.tssCompanyLogo = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgwFoundDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwReports)).BeginInit();
            this.cmsOBFCM.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabOBFCMReports.SuspendLayout();
            this.tabOBDHandling.SuspendLayout();
            this.tabConfiguration.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSearch.Location = new System.Drawing.Point(8, 432);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(143, 23);
            this.btnSearch.TabIndex = 0;
            this.btnSearch.Text = "Search";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnPair
            // 
            this.btnPair.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPair.Enabled = false;
            this.btnPair.Location = new System.Drawing.Point(151, 432);
            this.btnPair.Name = "btnPair";
            this.btnPair.Size = new System.Drawing.Size(143, 23);
            this.btnPair.TabIndex = 1;
            this.btnPair.Text = "Pair";
            this.btnPair.UseVisualStyleBackColor = true;
            this.btnPair.Click += new System.EventHandler(this.btnPair_Click);
            // 
            // btnUnLink
            // 
            this.btnUnLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUnLink.Enabled = false;
            this.btnUnLink.Location = new System.Drawing.Point(294, 432);
            this.btnUnLink.Name = "btnUnLink";
            this.btnUnLink.Size = new System.Drawing.Size(143, 23);
            this.btnUnLink.TabIndex = 2;
            this.btnUnLink.Text = "Unlink";
            this.btnUnLink.UseVisualStyleBackColor = true;
            this.btnUnLink.Click += new System.EventHandler(this.btnUnLink_Click);
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSend.Location = new System.Drawing.Point(8, 432);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(110, 23);
            this.btnSend.TabIndex = 3;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // txtOutput
            // 
            this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutput.Location = new System.Drawing.Point(0, 489);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.Size = new System.Drawing.Size(1257, 110);
            this.txtOutput.TabIndex = 4;
            this.txtOutput.Text = "";
            // 
            // dgwFoundDevices
            // 
            this.dgwFoundDevices.AllowUserToAddRows = false;
            this.dgwFoundDevices.AllowUserToDeleteRows = false;
            this.dgwFoundDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgwFoundDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwFoundDevices.Location = new System.Drawing.Point(8, 6);
            this.dgwFoundDevices.MultiSelect = false;
            this.dgwFoundDevices.Name = "dgwFoundDevices";
            this.dgwFoundDevices.ReadOnly = true;
            this.dgwFoundDevices.RowHeadersVisible = false;
            this.dgwFoundDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgwFoundDevices.ShowEditingIcon = false;
            this.dgwFoundDevices.Size = new System.Drawing.Size(1239, 420);
            this.dgwFoundDevices.TabIndex = 5;
            this.dgwFoundDevices.SelectionChanged += new System.EventHandler(this.dgwFoundDevices_SelectionChanged);
            // 
            // btnCreateSettingsDatabase
            // 
            this.btnCreateSettingsDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCreateSettingsDatabase.Location = new System.Drawing.Point(8, 432);
            this.btnCreateSettingsDatabase.Name = "btnCreateSettingsDatabase";
            this.btnCreateSettingsDatabase.Size = new System.Drawing.Size(104, 23);
            this.btnCreateSettingsDatabase.TabIndex = 6;
            this.btnCreateSettingsDatabase.Text = "Create database";
            this.btnCreateSettingsDatabase.UseVisualStyleBackColor = true;
            this.btnCreateSettingsDatabase.Click += new System.EventHandler(this.btnCreateSettingsDatabase_Click);
            // 
            // dgwSettings
            // 
            this.dgwSettings.AllowUserToAddRows = false;
            this.dgwSettings.AllowUserToDeleteRows = false;
            this.dgwSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgwSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwSettings.Location = new System.Drawing.Point(3, 3);
            this.dgwSettings.Name = "dgwSettings";
            this.dgwSettings.ReadOnly = true;
            this.dgwSettings.RowHeadersVisible = false;
            this.dgwSettings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgwSettings.Size = new System.Drawing.Size(1242, 422);
            this.dgwSettings.TabIndex = 7;
            // 
            // btnConnect
            // 
            this.btnConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConnect.Enabled = false;
            this.btnConnect.Location = new System.Drawing.Point(437, 432);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(143, 23);
            this.btnConnect.TabIndex = 8;
            this.btnConnect.Text = "Connect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnReadJWTData
            // 
            this.btnReadJWTData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReadJWTData.Location = new System.Drawing.Point(118, 431);
            this.btnReadJWTData.Name = "btnReadJWTData";
            this.btnReadJWTData.Size = new System.Drawing.Size(75, 24);
            this.btnReadJWTData.TabIndex = 9;
            this.btnReadJWTData.Text = "Read JWT";
            this.btnReadJWTData.UseVisualStyleBackColor = true;
            this.btnReadJWTData.Click += new System.EventHandler(this.btnReadJWTData_Click);
            // 
            // dgwReports
            // 
            this.dgwReports.AllowUserToAddRows = false;
            this.dgwReports.AllowUserToDeleteRows = false;
            this.dgwReports.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgwReports.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgwReports.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwReports.Location = new System.Drawing.Point(8, 6);
            this.dgwReports.MultiSelect = false;
            this.dgwReports.Name = "dgwReports";
            this.dgwReports.ReadOnly = true;
            this.dgwReports.RowHeadersVisible = false;
            this.dgwReports.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgwReports.Size = new System.Drawing.Size(1239, 423);
            this.dgwReports.TabIndex = 10;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTest.Location = new System.Drawing.Point(199, 432);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 11;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // nicOBFCM
            // 
            this.nicOBFCM.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.nicOBFCM.BalloonTipText = "The reporter keeps running in the background";
            this.nicOBFCM.BalloonTipTitle = "OBFCM Reporter";
            this.nicOBFCM.ContextMenuStrip = this.cmsOBFCM;
            this.nicOBFCM.Icon = ((System.Drawing.Icon)(resources.GetObject("nicOBFCM.Icon")));
            this.nicOBFCM.Text = "OBFCM Reporter";
            this.nicOBFCM.Visible = true;
            // 
            // cmsOBFCM
            // 
            this.cmsOBFCM.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmsOBFCM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmShowForm,
            this.tsmReadData});
            this.cmsOBFCM.Name = "cmsOBFCM";
            this.cmsOBFCM.Size = new System.Drawing.Size(135, 48);
            // 
            // tsmShowForm
            // 
            this.tsmShowForm.Name = "tsmShowForm";
            this.tsmShowForm.Size = new System.Drawing.Size(134, 22);
            this.tsmShowForm.Text = "Show";
            this.tsmShowForm.Click += new System.EventHandler(this.tsmShowForm_Click);
            // 
            // tsmReadData
            // 
            this.tsmReadData.Name = "tsmReadData";
            this.tsmReadData.Size = new System.Drawing.Size(134, 22);
            this.tsmReadData.Text = "Read data";
            this.tsmReadData.Click += new System.EventHandler(this.tsmReadData_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabOBFCMReports);
            this.tabControl1.Controls.Add(this.tabOBDHandling);
            this.tabControl1.Controls.Add(this.tabConfiguration);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1261, 487);
            this.tabControl1.TabIndex = 12;
            // 
            // tabOBFCMReports
            // 
            this.tabOBFCMReports.Controls.Add(this.chkSendAutomatically);
            this.tabOBFCMReports.Controls.Add(this.dgwReports);
            this.tabOBFCMReports.Controls.Add(this.btnSend);
            this.tabOBFCMReports.Location = new System.Drawing.Point(4, 22);
            this.tabOBFCMReports.Name = "tabOBFCMReports";
            this.tabOBFCMReports.Padding = new System.Windows.Forms.Padding(3);
            this.tabOBFCMReports.Size = new System.Drawing.Size(1253, 461);
            this.tabOBFCMReports.TabIndex = 0;
            this.tabOBFCMReports.Text = "Reports";
            this.tabOBFCMReports.UseVisualStyleBackColor = true;
            // 
            // chkSendAutomatically
            // 
            this.chkSendAutomatically.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkSendAutomatically.AutoSize = true;
            this.chkSendAutomatically.Location = new System.Drawing.Point(124, 435);
            this.chkSendAutomatically.Name = "chkSendAutomatically";
            this.chkSendAutomatically.Size = new System.Drawing.Size(116, 17);
            this.chkSendAutomatically.TabIndex = 11;
            this.chkSendAutomatically.Text = "Send automatically";
            this.chkSendAutomatically.UseVisualStyleBackColor = true;
            this.chkSendAutomatically.CheckedChanged += new System.EventHandler(this.chkSendAutomatically_CheckedChanged);
            // 
            // tabOBDHandling
            // 
            this.tabOBDHandling.Controls.Add(this.dgwFoundDevices);
            this.tabOBDHandling.Controls.Add(this.btnSearch);
            this.tabOBDHandling.Controls.Add(this.btnPair);
            this.tabOBDHandling.Controls.Add(this.btnUnLink);
            this.tabOBDHandling.Controls.Add(this.btnConnect);
            this.tabOBDHandling.Location = new System.Drawing.Point(4, 22);
            this.tabOBDHandling.Name = "tabOBDHandling";
            this.tabOBDHandling.Padding = new System.Windows.Forms.Padding(3);
            this.tabOBDHandling.Size = new System.Drawing.Size(1253, 461);
            this.tabOBDHandling.TabIndex = 1;
            this.tabOBDHandling.Text = "OBD devices";
            this.tabOBDHandling.UseVisualStyleBackColor = true;
            // 
            // tabConfiguration
            // 
            this.tabConfiguration.Controls.Add(this.btnReadEncrypted);
            this.tabConfiguration.Controls.Add(this.btnWriteEncryptedJWTData);
            this.tabConfiguration.Controls.Add(this.btnReadJWTData);
            this.tabConfiguration.Controls.Add(this.btnCreateSettingsDatabase);
            this.tabConfiguration.Controls.Add(this.dgwSettings);
            this.tabConfiguration.Controls.Add(this.btnTest);
            this.tabConfiguration.Location = new System.Drawing.Point(4, 22);
            this.tabConfiguration.Name = "tabConfiguration";
            this.tabConfiguration.Size = new System.Drawing.Size(1253, 461);
            this.tabConfiguration.TabIndex = 2;
            this.tabConfiguration.Text = "Configuration";
            this.tabConfiguration.UseVisualStyleBackColor = true;
            // 
            // btnReadEncrypted
            // 
            this.btnReadEncrypted.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReadEncrypted.Location = new System.Drawing.Point(390, 431);
            this.btnReadEncrypted.Name = "btnReadEncrypted";
            this.btnReadEncrypted.Size = new System.Drawing.Size(104, 23);
            this.btnReadEncrypted.TabIndex = 13;
            this.btnReadEncrypted.Text = "Read encrypted";
            this.btnReadEncrypted.UseVisualStyleBackColor = true;
            this.btnReadEncrypted.Click += new System.EventHandler(this.btnReadEncrypted_Click);
            // 
            // btnWriteEncryptedJWTData
            // 
            this.btnWriteEncryptedJWTData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnWriteEncryptedJWTData.Location = new System.Drawing.Point(280, 431);
            this.btnWriteEncryptedJWTData.Name = "btnWriteEncryptedJWTData";
            this.btnWriteEncryptedJWTData.Size = new System.Drawing.Size(104, 23);
            this.btnWriteEncryptedJWTData.TabIndex = 12;
            this.btnWriteEncryptedJWTData.Text = "Write encrypted";
            this.btnWriteEncryptedJWTData.UseVisualStyleBackColor = true;
            this.btnWriteEncryptedJWTData.Click += new System.EventHandler(this.btnWriteEncryptedJWTData_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssBluetooth,
            this.tssOBDPlusAddress,
            this.tssConnectionToCloud,
            this.tssSWVersion,
            this.tssDistance1,
            this.tssDistance2,
            this.tssUserSettings,
            this.tssCompanyLogo});
            this.statusStrip1.Location = new System.Drawing.Point(0, 612);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1274, 25);
            this.statusStrip1.TabIndex = 13;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tssBluetooth
            // 
            this.tssBluetooth.BackColor = System.Drawing.Color.Red;
            this.tssBluetooth.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tssBluetooth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tssBluetooth.Image = global::OBFCMReporter.Properties.Resources.OBDDevice_bt;
            this.tssBluetooth.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.tssBluetooth.Name = "tssBluetooth";
            this.tssBluetooth.Padding = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.tssBluetooth.Size = new System.Drawing.Size(24, 25);
            // 
            // tssOBDPlusAddress
            // 
            this.tssOBDPlusAddress.Name = "tssOBDPlusAddress";
            this.tssOBDPlusAddress.Size = new System.Drawing.Size(0, 20);
            // 
            // tssConnectionToCloud
            // 
            this.tssConnectionToCloud.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tssConnectionToCloud.Image = global::OBFCMReporter.Properties.Resources._005_cloud_computing_75_error;
            this.tssConnectionToCloud.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.tssConnectionToCloud.Name = "tssConnectionToCloud";
            this.tssConnectionToCloud.Padding = new System.Windows.Forms.Padding(0, 3, 0, 2);
            this.tssConnectionToCloud.Size = new System.Drawing.Size(24, 25);
            this.tssConnectionToCloud.Text = "Connection to cloud";
            // 
            // tssSWVersion
            // 
            this.tssSWVersion.Name = "tssSWVersion";
            this.tssSWVersion.Size = new System.Drawing.Size(51, 20);
            this.tssSWVersion.Text = "Version";
            // 
            // tssDistance1
            // 
            this.tssDistance1.Enabled = false;
            this.tssDistance1.Name = "tssDistance1";
            this.tssDistance1.Size = new System.Drawing.Size(987, 20);
            this.tssDistance1.Spring = true;
            // 
            // tssDistance2
            // 
            this.tssDistance2.Enabled = false;
            this.tssDistance2.Margin = new System.Windows.Forms.Padding(0, 3, 20, 2);
            this.tssDistance2.Name = "tssDistance2";
            this.tssDistance2.Size = new System.Drawing.Size(0, 20);
            // 
            // tssUserSettings
            // 
            this.tssUserSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.minimizeToTrayToolStripMenuItem,
            this.startMinimizedToolStripMenuItem,
            this.cboLanguage});
            this.tssUserSettings.Image = ((System.Drawing.Image)(resources.GetObject("tssUserSettings.Image")));
            this.tssUserSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tssUserSettings.Name = "tssUserSettings";
            this.tssUserSettings.Size = new System.Drawing.Size(89, 23);
            this.tssUserSettings.Text = "Settings";
            // 
            // minimizeToTrayToolStripMenuItem
            // 
            this.minimizeToTrayToolStripMenuItem.Name = "minimizeToTrayToolStripMenuItem";
            this.minimizeToTrayToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.minimizeToTrayToolStripMenuItem.Text = "Minimize to tray";
            this.minimizeToTrayToolStripMenuItem.Click += new System.EventHandler(this.minimizeToTrayToolStripMenuItem_Click);
            // 
            // startMinimizedToolStripMenuItem
            // 
            this.startMinimizedToolStripMenuItem.Name = "startMinimizedToolStripMenuItem";
            this.startMinimizedToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.startMinimizedToolStripMenuItem.Text = "Start minimized";
            this.startMinimizedToolStripMenuItem.Click += new System.EventHandler(this.startMinimizedToolStripMenuItem_Click);
            // 
            // cboLanguage
            // 
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(121, 23);
            // 
            // tssCompanyLogo
            // 
            this.tssCompanyLogo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tssCompanyLogo.Image = global::OBFCMReporter.Properties.Resources.AREXLOGOw;
            this.tssCompanyLogo.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tssCompanyLogo.Name = "tssCompanyLogo";
            this.tssCompanyLogo.Size = new System.Drawing.Size(24, 20);
            this.tssCompanyLogo.Text = "Logo";
            this.tssCompanyLogo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tssCompanyLogo.Click += new System.EventHandler(this.tssCompanyLogo_Click);
            this.tssCompanyLogo.DoubleClick += new System.EventHandler(this.tssCompanyLogo_DoubleClick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1274, 637);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.txtOutput);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OBFCM Reporter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dgwFoundDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwReports)).EndInit();
            this.cmsOBFCM.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabOBFCMReports.ResumeLayout(false);
            this.tabOBFCMReports.PerformLayout();
            this.tabOBDHandling.ResumeLayout(false);
            this.tabConfiguration.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnPair;
        private System.Windows.Forms.Button btnUnLink;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.RichTextBox txtOutput;
        private System.Windows.Forms.DataGridView dgwFoundDevices;
        private System.Windows.Forms.Button btnCreateSettingsDatabase;
        private System.Windows.Forms.DataGridView dgwSettings;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnReadJWTData;
        private System.Windows.Forms.DataGridView dgwReports;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.NotifyIcon nicOBFCM;
        private System.Windows.Forms.ContextMenuStrip cmsOBFCM;
        private System.Windows.Forms.ToolStripMenuItem tsmShowForm;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabOBFCMReports;
        private System.Windows.Forms.TabPage tabOBDHandling;
        private System.Windows.Forms.TabPage tabConfiguration;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssBluetooth;
        private System.Windows.Forms.ToolStripStatusLabel tssConnectionToCloud;
        private System.Windows.Forms.ToolStripStatusLabel tssCompanyLogo;
        private System.Windows.Forms.Button btnReadEncrypted;
        private System.Windows.Forms.Button btnWriteEncryptedJWTData;
        private System.Windows.Forms.ToolStripMenuItem tsmReadData;
        private System.Windows.Forms.ToolStripSplitButton tssUserSettings;
        private System.Windows.Forms.ToolStripStatusLabel tssDistance1;
        private System.Windows.Forms.ToolStripMenuItem minimizeToTrayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startMinimizedToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel tssDistance2;
        private System.Windows.Forms.CheckBox chkSendAutomatically;
        private System.Windows.Forms.ToolStripStatusLabel tssOBDPlusAddress;
        private System.Windows.Forms.ToolStripStatusLabel tssSWVersion;
        private System.Windows.Forms.ToolStripComboBox cboLanguage;
    }
}
