internal sealed partial class OptionsForm
{
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.tabOptions = new System.Windows.Forms.TabControl();
        this.btnApplyOptions = new System.Windows.Forms.Button();
        this.btnCancelOptions = new System.Windows.Forms.Button();
        this.tpICC = new System.Windows.Forms.TabPage();
        this.tpAccounts = new System.Windows.Forms.TabPage();
        this.tpSMTP = new System.Windows.Forms.TabPage();
        this.tpEvents = new System.Windows.Forms.TabPage();
        this.lblServiceSettings = new System.Windows.Forms.Label();
        this.Label2 = new System.Windows.Forms.Label();
        this.HostTextBox = new System.Windows.Forms.TextBox();
        this.Label8 = new System.Windows.Forms.Label();
        this.PortTextBox = new System.Windows.Forms.TextBox();
        this.UseSslCheckBox = new System.Windows.Forms.CheckBox();
        this.AutoCheckBox = new System.Windows.Forms.CheckBox();
        this.Label9 = new System.Windows.Forms.Label();
        this.cbDNSUpdaterEnabled = new System.Windows.Forms.CheckBox();
        this.lblUpdateFreq = new System.Windows.Forms.Label();
        this.cbUpdateFreq = new System.Windows.Forms.ComboBox();
        this.cbAllowExpiredOffline = new System.Windows.Forms.CheckBox();
        this.Label12 = new System.Windows.Forms.Label();
        this.EnableLogCheckBox = new System.Windows.Forms.CheckBox();
        this.VerboseCheckBox = new System.Windows.Forms.CheckBox();
        this.NotifyCheckBox = new System.Windows.Forms.CheckBox();
        this.label15 = new System.Windows.Forms.Label();
        this.lbAccounts = new System.Windows.Forms.ListBox();
        this.btnEditEntry = new System.Windows.Forms.Button();
        this.btnRemoveEntry = new System.Windows.Forms.Button();
        this.label16 = new System.Windows.Forms.Label();
        this.label17 = new System.Windows.Forms.Label();
        this.label18 = new System.Windows.Forms.Label();
        this.lblSMTPServer = new System.Windows.Forms.Label();
        this.txtSMTPServer = new System.Windows.Forms.TextBox();
        this.lblSMTPPort = new System.Windows.Forms.Label();
        this.txtSMTPPort = new System.Windows.Forms.TextBox();
        this.lblSMTPFrom = new System.Windows.Forms.Label();
        this.txtSMTPFrom = new System.Windows.Forms.TextBox();
        this.cbSMTPAuth = new System.Windows.Forms.CheckBox();
        this.lblSMTPUser = new System.Windows.Forms.Label();
        this.txtSMTPUser = new System.Windows.Forms.TextBox();
        this.lblSMTPPassword = new System.Windows.Forms.Label();
        this.txtSMTPPassword = new System.Windows.Forms.TextBox();
        this.lblSMTPOptions = new System.Windows.Forms.Label();
        this.cbSMTPUseSSL = new System.Windows.Forms.CheckBox();
        this.btnTestSMTP = new System.Windows.Forms.Button();
        this.label14 = new System.Windows.Forms.Label();
        this.label11 = new System.Windows.Forms.Label();
        this.cbSubsystem = new System.Windows.Forms.ComboBox();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.cbEENotifyUpdateError = new System.Windows.Forms.CheckBox();
        this.cbEEEventTrace = new System.Windows.Forms.CheckBox();
        this.cbEECustomSMTP = new System.Windows.Forms.CheckBox();
        this.label13 = new System.Windows.Forms.Label();
        this.btnEditEA = new System.Windows.Forms.Button();
        this.tabOptions.SuspendLayout();
        this.tpICC.SuspendLayout();
        this.tpAccounts.SuspendLayout();
        this.tpSMTP.SuspendLayout();
        this.tpEvents.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // tabOptions
        // 
        this.tabOptions.Controls.Add(this.tpICC);
        this.tabOptions.Controls.Add(this.tpAccounts);
        this.tabOptions.Controls.Add(this.tpSMTP);
        this.tabOptions.Controls.Add(this.tpEvents);
        this.tabOptions.Location = new System.Drawing.Point(12, 12);
        this.tabOptions.Size = new System.Drawing.Size(476, 380);
        this.tabOptions.Name = "tabOptions";
        this.tabOptions.TabIndex = 0;
        // 
        // btnApplyOptions
        // 
        this.btnApplyOptions.Location = new System.Drawing.Point(332, 404);
        this.btnApplyOptions.Size = new System.Drawing.Size(75, 25);
        this.btnApplyOptions.Name = "btnApplyOptions";
        this.btnApplyOptions.TabIndex = 1;
        this.btnApplyOptions.Text = "OK";
        this.btnApplyOptions.UseVisualStyleBackColor = true;
        // 
        // btnCancelOptions
        // 
        this.btnCancelOptions.Location = new System.Drawing.Point(413, 404);
        this.btnCancelOptions.Size = new System.Drawing.Size(75, 25);
        this.btnCancelOptions.Name = "btnCancelOptions";
        this.btnCancelOptions.TabIndex = 2;
        this.btnCancelOptions.Text = "Cancel";
        this.btnCancelOptions.UseVisualStyleBackColor = true;
        // 
        // tpICC
        // 
        this.tpICC.Controls.Add(this.lblServiceSettings);
        this.tpICC.Controls.Add(this.Label2);
        this.tpICC.Controls.Add(this.HostTextBox);
        this.tpICC.Controls.Add(this.Label8);
        this.tpICC.Controls.Add(this.PortTextBox);
        this.tpICC.Controls.Add(this.UseSslCheckBox);
        this.tpICC.Controls.Add(this.AutoCheckBox);
        this.tpICC.Controls.Add(this.Label9);
        this.tpICC.Controls.Add(this.cbDNSUpdaterEnabled);
        this.tpICC.Controls.Add(this.lblUpdateFreq);
        this.tpICC.Controls.Add(this.cbUpdateFreq);
        this.tpICC.Controls.Add(this.cbAllowExpiredOffline);
        this.tpICC.Controls.Add(this.Label12);
        this.tpICC.Controls.Add(this.EnableLogCheckBox);
        this.tpICC.Controls.Add(this.VerboseCheckBox);
        this.tpICC.Controls.Add(this.NotifyCheckBox);
        this.tpICC.Padding = new System.Windows.Forms.Padding(3);
        this.tpICC.Name = "tpICC";
        this.tpICC.TabIndex = 0;
        this.tpICC.Text = "Service";
        this.tpICC.UseVisualStyleBackColor = true;
        // 
        // tpAccounts
        // 
        this.tpAccounts.Controls.Add(this.label15);
        this.tpAccounts.Controls.Add(this.lbAccounts);
        this.tpAccounts.Controls.Add(this.btnEditEntry);
        this.tpAccounts.Controls.Add(this.btnRemoveEntry);
        this.tpAccounts.Controls.Add(this.label16);
        this.tpAccounts.Controls.Add(this.label17);
        this.tpAccounts.Controls.Add(this.label18);
        this.tpAccounts.Padding = new System.Windows.Forms.Padding(3);
        this.tpAccounts.Name = "tpAccounts";
        this.tpAccounts.TabIndex = 1;
        this.tpAccounts.Text = "Accounts";
        this.tpAccounts.UseVisualStyleBackColor = true;
        // 
        // tpSMTP
        // 
        this.tpSMTP.Controls.Add(this.lblSMTPServer);
        this.tpSMTP.Controls.Add(this.txtSMTPServer);
        this.tpSMTP.Controls.Add(this.lblSMTPPort);
        this.tpSMTP.Controls.Add(this.txtSMTPPort);
        this.tpSMTP.Controls.Add(this.lblSMTPFrom);
        this.tpSMTP.Controls.Add(this.txtSMTPFrom);
        this.tpSMTP.Controls.Add(this.cbSMTPAuth);
        this.tpSMTP.Controls.Add(this.lblSMTPUser);
        this.tpSMTP.Controls.Add(this.txtSMTPUser);
        this.tpSMTP.Controls.Add(this.lblSMTPPassword);
        this.tpSMTP.Controls.Add(this.txtSMTPPassword);
        this.tpSMTP.Controls.Add(this.lblSMTPOptions);
        this.tpSMTP.Controls.Add(this.cbSMTPUseSSL);
        this.tpSMTP.Controls.Add(this.btnTestSMTP);
        this.tpSMTP.Padding = new System.Windows.Forms.Padding(3);
        this.tpSMTP.Name = "tpSMTP";
        this.tpSMTP.TabIndex = 2;
        this.tpSMTP.Text = "SMTP";
        this.tpSMTP.UseVisualStyleBackColor = true;
        // 
        // tpEvents
        // 
        this.tpEvents.Controls.Add(this.label14);
        this.tpEvents.Controls.Add(this.label11);
        this.tpEvents.Controls.Add(this.cbSubsystem);
        this.tpEvents.Controls.Add(this.groupBox1);
        this.tpEvents.Padding = new System.Windows.Forms.Padding(3);
        this.tpEvents.Name = "tpEvents";
        this.tpEvents.TabIndex = 3;
        this.tpEvents.Text = "Events";
        this.tpEvents.UseVisualStyleBackColor = true;
        // 
        // lblServiceSettings
        // 
        this.lblServiceSettings.Location = new System.Drawing.Point(12, 12);
        this.lblServiceSettings.Size = new System.Drawing.Size(440, 18);
        this.lblServiceSettings.Name = "lblServiceSettings";
        this.lblServiceSettings.TabIndex = 0;
        this.lblServiceSettings.Text = "Service connection";
        // 
        // Label2
        // 
        this.Label2.Location = new System.Drawing.Point(12, 40);
        this.Label2.Size = new System.Drawing.Size(100, 18);
        this.Label2.Name = "Label2";
        this.Label2.TabIndex = 1;
        this.Label2.Text = "Host:";
        // 
        // HostTextBox
        // 
        this.HostTextBox.Location = new System.Drawing.Point(120, 37);
        this.HostTextBox.Size = new System.Drawing.Size(332, 20);
        this.HostTextBox.Name = "HostTextBox";
        this.HostTextBox.TabIndex = 2;
        // 
        // Label8
        // 
        this.Label8.Location = new System.Drawing.Point(12, 68);
        this.Label8.Size = new System.Drawing.Size(100, 18);
        this.Label8.Name = "Label8";
        this.Label8.TabIndex = 3;
        this.Label8.Text = "Port:";
        // 
        // PortTextBox
        // 
        this.PortTextBox.Location = new System.Drawing.Point(120, 65);
        this.PortTextBox.Size = new System.Drawing.Size(80, 20);
        this.PortTextBox.Name = "PortTextBox";
        this.PortTextBox.TabIndex = 4;
        // 
        // UseSslCheckBox
        // 
        this.UseSslCheckBox.Location = new System.Drawing.Point(220, 65);
        this.UseSslCheckBox.Size = new System.Drawing.Size(232, 22);
        this.UseSslCheckBox.Name = "UseSslCheckBox";
        this.UseSslCheckBox.TabIndex = 5;
        this.UseSslCheckBox.Text = "Use SSL";
        this.UseSslCheckBox.UseVisualStyleBackColor = true;
        // 
        // AutoCheckBox
        // 
        this.AutoCheckBox.Location = new System.Drawing.Point(120, 93);
        this.AutoCheckBox.Size = new System.Drawing.Size(332, 22);
        this.AutoCheckBox.Name = "AutoCheckBox";
        this.AutoCheckBox.TabIndex = 6;
        this.AutoCheckBox.Text = "Connect automatically";
        this.AutoCheckBox.UseVisualStyleBackColor = true;
        // 
        // Label9
        // 
        this.Label9.Location = new System.Drawing.Point(12, 128);
        this.Label9.Size = new System.Drawing.Size(440, 18);
        this.Label9.Name = "Label9";
        this.Label9.TabIndex = 7;
        this.Label9.Text = "DNS updater";
        // 
        // cbDNSUpdaterEnabled
        // 
        this.cbDNSUpdaterEnabled.Location = new System.Drawing.Point(120, 150);
        this.cbDNSUpdaterEnabled.Size = new System.Drawing.Size(332, 22);
        this.cbDNSUpdaterEnabled.Name = "cbDNSUpdaterEnabled";
        this.cbDNSUpdaterEnabled.TabIndex = 8;
        this.cbDNSUpdaterEnabled.Text = "DNS updater enabled";
        this.cbDNSUpdaterEnabled.UseVisualStyleBackColor = true;
        // 
        // lblUpdateFreq
        // 
        this.lblUpdateFreq.Location = new System.Drawing.Point(12, 181);
        this.lblUpdateFreq.Size = new System.Drawing.Size(100, 18);
        this.lblUpdateFreq.Name = "lblUpdateFreq";
        this.lblUpdateFreq.TabIndex = 9;
        this.lblUpdateFreq.Text = "Update frequency:";
        // 
        // cbUpdateFreq
        // 
        this.cbUpdateFreq.Location = new System.Drawing.Point(120, 178);
        this.cbUpdateFreq.Size = new System.Drawing.Size(180, 21);
        this.cbUpdateFreq.Name = "cbUpdateFreq";
        this.cbUpdateFreq.TabIndex = 10;
        // 
        // cbAllowExpiredOffline
        // 
        this.cbAllowExpiredOffline.Location = new System.Drawing.Point(120, 206);
        this.cbAllowExpiredOffline.Size = new System.Drawing.Size(332, 22);
        this.cbAllowExpiredOffline.Name = "cbAllowExpiredOffline";
        this.cbAllowExpiredOffline.TabIndex = 11;
        this.cbAllowExpiredOffline.Text = "Allow an expired licence while offline";
        this.cbAllowExpiredOffline.UseVisualStyleBackColor = true;
        // 
        // Label12
        // 
        this.Label12.Location = new System.Drawing.Point(12, 240);
        this.Label12.Size = new System.Drawing.Size(440, 18);
        this.Label12.Name = "Label12";
        this.Label12.TabIndex = 12;
        this.Label12.Text = "Logging";
        // 
        // EnableLogCheckBox
        // 
        this.EnableLogCheckBox.Location = new System.Drawing.Point(120, 262);
        this.EnableLogCheckBox.Size = new System.Drawing.Size(332, 22);
        this.EnableLogCheckBox.Name = "EnableLogCheckBox";
        this.EnableLogCheckBox.TabIndex = 13;
        this.EnableLogCheckBox.Text = "Enable log";
        this.EnableLogCheckBox.UseVisualStyleBackColor = true;
        // 
        // VerboseCheckBox
        // 
        this.VerboseCheckBox.Location = new System.Drawing.Point(120, 288);
        this.VerboseCheckBox.Size = new System.Drawing.Size(332, 22);
        this.VerboseCheckBox.Name = "VerboseCheckBox";
        this.VerboseCheckBox.TabIndex = 14;
        this.VerboseCheckBox.Text = "Verbose log";
        this.VerboseCheckBox.UseVisualStyleBackColor = true;
        // 
        // NotifyCheckBox
        // 
        this.NotifyCheckBox.Location = new System.Drawing.Point(120, 314);
        this.NotifyCheckBox.Size = new System.Drawing.Size(332, 22);
        this.NotifyCheckBox.Name = "NotifyCheckBox";
        this.NotifyCheckBox.TabIndex = 15;
        this.NotifyCheckBox.Text = "Notify";
        this.NotifyCheckBox.UseVisualStyleBackColor = true;
        // 
        // label15
        // 
        this.label15.Location = new System.Drawing.Point(12, 12);
        this.label15.Size = new System.Drawing.Size(440, 18);
        this.label15.Name = "label15";
        this.label15.TabIndex = 0;
        this.label15.Text = "Provider accounts:";
        // 
        // lbAccounts
        // 
        this.lbAccounts.Location = new System.Drawing.Point(12, 34);
        this.lbAccounts.Size = new System.Drawing.Size(352, 212);
        this.lbAccounts.Name = "lbAccounts";
        this.lbAccounts.TabIndex = 1;
        // 
        // btnEditEntry
        // 
        this.btnEditEntry.Location = new System.Drawing.Point(377, 34);
        this.btnEditEntry.Size = new System.Drawing.Size(75, 25);
        this.btnEditEntry.Name = "btnEditEntry";
        this.btnEditEntry.TabIndex = 2;
        this.btnEditEntry.Text = "Edit...";
        this.btnEditEntry.UseVisualStyleBackColor = true;
        // 
        // btnRemoveEntry
        // 
        this.btnRemoveEntry.Location = new System.Drawing.Point(377, 65);
        this.btnRemoveEntry.Size = new System.Drawing.Size(75, 25);
        this.btnRemoveEntry.Name = "btnRemoveEntry";
        this.btnRemoveEntry.TabIndex = 3;
        this.btnRemoveEntry.Text = "Remove";
        this.btnRemoveEntry.UseVisualStyleBackColor = true;
        // 
        // label16
        // 
        this.label16.Location = new System.Drawing.Point(12, 256);
        this.label16.Size = new System.Drawing.Size(440, 18);
        this.label16.Name = "label16";
        this.label16.TabIndex = 4;
        this.label16.Text = "Select an account to edit or remove it.";
        // 
        // label17
        // 
        this.label17.Location = new System.Drawing.Point(12, 278);
        this.label17.Size = new System.Drawing.Size(440, 18);
        this.label17.Name = "label17";
        this.label17.TabIndex = 5;
        this.label17.Text = "Provider:";
        // 
        // label18
        // 
        this.label18.Location = new System.Drawing.Point(12, 300);
        this.label18.Size = new System.Drawing.Size(440, 18);
        this.label18.Name = "label18";
        this.label18.TabIndex = 6;
        this.label18.Text = "Host:";
        // 
        // lblSMTPServer
        // 
        this.lblSMTPServer.Location = new System.Drawing.Point(12, 15);
        this.lblSMTPServer.Size = new System.Drawing.Size(100, 18);
        this.lblSMTPServer.Name = "lblSMTPServer";
        this.lblSMTPServer.TabIndex = 0;
        this.lblSMTPServer.Text = "Server:";
        // 
        // txtSMTPServer
        // 
        this.txtSMTPServer.Location = new System.Drawing.Point(120, 12);
        this.txtSMTPServer.Size = new System.Drawing.Size(332, 20);
        this.txtSMTPServer.Name = "txtSMTPServer";
        this.txtSMTPServer.TabIndex = 1;
        // 
        // lblSMTPPort
        // 
        this.lblSMTPPort.Location = new System.Drawing.Point(12, 43);
        this.lblSMTPPort.Size = new System.Drawing.Size(100, 18);
        this.lblSMTPPort.Name = "lblSMTPPort";
        this.lblSMTPPort.TabIndex = 2;
        this.lblSMTPPort.Text = "Port:";
        // 
        // txtSMTPPort
        // 
        this.txtSMTPPort.Location = new System.Drawing.Point(120, 40);
        this.txtSMTPPort.Size = new System.Drawing.Size(80, 20);
        this.txtSMTPPort.Name = "txtSMTPPort";
        this.txtSMTPPort.TabIndex = 3;
        // 
        // lblSMTPFrom
        // 
        this.lblSMTPFrom.Location = new System.Drawing.Point(12, 71);
        this.lblSMTPFrom.Size = new System.Drawing.Size(100, 18);
        this.lblSMTPFrom.Name = "lblSMTPFrom";
        this.lblSMTPFrom.TabIndex = 4;
        this.lblSMTPFrom.Text = "From:";
        // 
        // txtSMTPFrom
        // 
        this.txtSMTPFrom.Location = new System.Drawing.Point(120, 68);
        this.txtSMTPFrom.Size = new System.Drawing.Size(332, 20);
        this.txtSMTPFrom.Name = "txtSMTPFrom";
        this.txtSMTPFrom.TabIndex = 5;
        // 
        // cbSMTPAuth
        // 
        this.cbSMTPAuth.Location = new System.Drawing.Point(120, 96);
        this.cbSMTPAuth.Size = new System.Drawing.Size(332, 22);
        this.cbSMTPAuth.Name = "cbSMTPAuth";
        this.cbSMTPAuth.TabIndex = 6;
        this.cbSMTPAuth.Text = "Server requires authentication";
        this.cbSMTPAuth.UseVisualStyleBackColor = true;
        // 
        // lblSMTPUser
        // 
        this.lblSMTPUser.Location = new System.Drawing.Point(12, 127);
        this.lblSMTPUser.Size = new System.Drawing.Size(100, 18);
        this.lblSMTPUser.Name = "lblSMTPUser";
        this.lblSMTPUser.TabIndex = 7;
        this.lblSMTPUser.Text = "User:";
        // 
        // txtSMTPUser
        // 
        this.txtSMTPUser.Location = new System.Drawing.Point(120, 124);
        this.txtSMTPUser.Size = new System.Drawing.Size(332, 20);
        this.txtSMTPUser.Name = "txtSMTPUser";
        this.txtSMTPUser.TabIndex = 8;
        // 
        // lblSMTPPassword
        // 
        this.lblSMTPPassword.Location = new System.Drawing.Point(12, 155);
        this.lblSMTPPassword.Size = new System.Drawing.Size(100, 18);
        this.lblSMTPPassword.Name = "lblSMTPPassword";
        this.lblSMTPPassword.TabIndex = 9;
        this.lblSMTPPassword.Text = "Password:";
        // 
        // txtSMTPPassword
        // 
        this.txtSMTPPassword.Location = new System.Drawing.Point(120, 152);
        this.txtSMTPPassword.Size = new System.Drawing.Size(332, 20);
        this.txtSMTPPassword.Name = "txtSMTPPassword";
        this.txtSMTPPassword.TabIndex = 10;
        this.txtSMTPPassword.UseSystemPasswordChar = true;
        // 
        // lblSMTPOptions
        // 
        this.lblSMTPOptions.Location = new System.Drawing.Point(12, 185);
        this.lblSMTPOptions.Size = new System.Drawing.Size(100, 18);
        this.lblSMTPOptions.Name = "lblSMTPOptions";
        this.lblSMTPOptions.TabIndex = 11;
        this.lblSMTPOptions.Text = "Options:";
        // 
        // cbSMTPUseSSL
        // 
        this.cbSMTPUseSSL.Location = new System.Drawing.Point(120, 182);
        this.cbSMTPUseSSL.Size = new System.Drawing.Size(332, 22);
        this.cbSMTPUseSSL.Name = "cbSMTPUseSSL";
        this.cbSMTPUseSSL.TabIndex = 12;
        this.cbSMTPUseSSL.Text = "Use SSL";
        this.cbSMTPUseSSL.UseVisualStyleBackColor = true;
        // 
        // btnTestSMTP
        // 
        this.btnTestSMTP.Location = new System.Drawing.Point(120, 214);
        this.btnTestSMTP.Size = new System.Drawing.Size(100, 25);
        this.btnTestSMTP.Name = "btnTestSMTP";
        this.btnTestSMTP.TabIndex = 13;
        this.btnTestSMTP.Text = "Test";
        this.btnTestSMTP.UseVisualStyleBackColor = true;
        // 
        // label14
        // 
        this.label14.Location = new System.Drawing.Point(12, 12);
        this.label14.Size = new System.Drawing.Size(440, 18);
        this.label14.Name = "label14";
        this.label14.TabIndex = 0;
        this.label14.Text = "Choose what happens when an event occurs.";
        // 
        // label11
        // 
        this.label11.Location = new System.Drawing.Point(12, 43);
        this.label11.Size = new System.Drawing.Size(100, 18);
        this.label11.Name = "label11";
        this.label11.TabIndex = 1;
        this.label11.Text = "Subsystem:";
        // 
        // cbSubsystem
        // 
        this.cbSubsystem.Location = new System.Drawing.Point(120, 40);
        this.cbSubsystem.Size = new System.Drawing.Size(200, 21);
        this.cbSubsystem.Name = "cbSubsystem";
        this.cbSubsystem.TabIndex = 2;
        this.cbSubsystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.cbEENotifyUpdateError);
        this.groupBox1.Controls.Add(this.cbEEEventTrace);
        this.groupBox1.Controls.Add(this.cbEECustomSMTP);
        this.groupBox1.Controls.Add(this.label13);
        this.groupBox1.Controls.Add(this.btnEditEA);
        this.groupBox1.Location = new System.Drawing.Point(12, 72);
        this.groupBox1.Size = new System.Drawing.Size(440, 200);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabIndex = 3;
        this.groupBox1.Text = "Event settings";
        this.groupBox1.TabStop = false;
        // 
        // cbEENotifyUpdateError
        // 
        this.cbEENotifyUpdateError.Location = new System.Drawing.Point(12, 22);
        this.cbEENotifyUpdateError.Size = new System.Drawing.Size(416, 22);
        this.cbEENotifyUpdateError.Name = "cbEENotifyUpdateError";
        this.cbEENotifyUpdateError.TabIndex = 0;
        this.cbEENotifyUpdateError.Text = "Notify on update errors";
        this.cbEENotifyUpdateError.UseVisualStyleBackColor = true;
        // 
        // cbEEEventTrace
        // 
        this.cbEEEventTrace.Location = new System.Drawing.Point(12, 48);
        this.cbEEEventTrace.Size = new System.Drawing.Size(416, 22);
        this.cbEEEventTrace.Name = "cbEEEventTrace";
        this.cbEEEventTrace.TabIndex = 1;
        this.cbEEEventTrace.Text = "Trace events";
        this.cbEEEventTrace.UseVisualStyleBackColor = true;
        // 
        // cbEECustomSMTP
        // 
        this.cbEECustomSMTP.Location = new System.Drawing.Point(12, 74);
        this.cbEECustomSMTP.Size = new System.Drawing.Size(416, 22);
        this.cbEECustomSMTP.Name = "cbEECustomSMTP";
        this.cbEECustomSMTP.TabIndex = 2;
        this.cbEECustomSMTP.Text = "Use custom SMTP settings";
        this.cbEECustomSMTP.UseVisualStyleBackColor = true;
        // 
        // label13
        // 
        this.label13.Location = new System.Drawing.Point(12, 108);
        this.label13.Size = new System.Drawing.Size(100, 18);
        this.label13.Name = "label13";
        this.label13.TabIndex = 3;
        this.label13.Text = "Action:";
        // 
        // btnEditEA
        // 
        this.btnEditEA.Location = new System.Drawing.Point(120, 104);
        this.btnEditEA.Size = new System.Drawing.Size(100, 25);
        this.btnEditEA.Name = "btnEditEA";
        this.btnEditEA.TabIndex = 4;
        this.btnEditEA.Text = "Edit action...";
        this.btnEditEA.UseVisualStyleBackColor = true;
        // 
        // OptionsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(500, 441);
        this.Controls.Add(this.tabOptions);
        this.Controls.Add(this.btnApplyOptions);
        this.Controls.Add(this.btnCancelOptions);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "OptionsForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Options";
        this.tabOptions.ResumeLayout(false);
        this.tpICC.ResumeLayout(false);
        this.tpICC.PerformLayout();
        this.tpAccounts.ResumeLayout(false);
        this.tpAccounts.PerformLayout();
        this.tpSMTP.ResumeLayout(false);
        this.tpSMTP.PerformLayout();
        this.tpEvents.ResumeLayout(false);
        this.tpEvents.PerformLayout();
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);
    }
}
