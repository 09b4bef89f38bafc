namespace PelleLin {
    partial class ctlSchEditor {
        private System.ComponentModel.IContainer components = null;
      
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.pnlEditor = new System.Windows.Forms.Panel();
            this.scWorkspace = new System.Windows.Forms.SplitContainer();
            this.scCmd = new System.Windows.Forms.SplitContainer();
            this.dgvCommands = new System.Windows.Forms.DataGridView();
            this.btnCommandDelete = new System.Windows.Forms.Button();
            this.btnCommandCreate = new System.Windows.Forms.Button();
            this.lblCommand = new System.Windows.Forms.Label();
            this.btnAllowKeysLogic = new System.Windows.Forms.Button();
            this.dgvAllowKeys = new System.Windows.Forms.DataGridView();
            this.colAllowName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAllowInverted = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnAllowKeysEdit = new System.Windows.Forms.Button();
            this.lblAllowKeys = new System.Windows.Forms.Label();
            this.scRelay = new System.Windows.Forms.SplitContainer();
            this.dgvRelays = new System.Windows.Forms.DataGridView();
            this.clmRelayName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmRelayInverted = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnRelayDelete = new System.Windows.Forms.Button();
            this.btnRelayCreate = new System.Windows.Forms.Button();
            this.lblRelay = new System.Windows.Forms.Label();
            this.btnBaseKeysLogic = new System.Windows.Forms.Button();
            this.dgvBaseKeys = new System.Windows.Forms.DataGridView();
            this.clmBaseName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmBaseInverted = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnBaseKeysEdit = new System.Windows.Forms.Button();
            this.lblBaseKeys = new System.Windows.Forms.Label();
            this.pnlSource = new System.Windows.Forms.Panel();
            this.lblHint = new System.Windows.Forms.Label();
            this.scDevFile = new System.Windows.Forms.SplitContainer();
            this.btnDevRead = new System.Windows.Forms.Button();
            this.btnDevWrite = new System.Windows.Forms.Button();
            this.lblDevice = new System.Windows.Forms.Label();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblFile = new System.Windows.Forms.Label();
            this.scBody = new System.Windows.Forms.SplitContainer();
            this.lineSourceWorkspace = new CommClassLib.Controls.Line();
            this.ctlExSch = new CommClassLib.Controls.ExSch.ctlExSch();
            this.clmCommandName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmCommandInverted = new System.Windows.Forms.DataGridViewButtonColumn();
            this.pnlEditor.SuspendLayout();
            this.scWorkspace.Panel1.SuspendLayout();
            this.scWorkspace.Panel2.SuspendLayout();
            this.scWorkspace.SuspendLayout();
            this.scCmd.Panel1.SuspendLayout();
            this.scCmd.Panel2.SuspendLayout();
            this.scCmd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCommands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAllowKeys)).BeginInit();
            this.scRelay.Panel1.SuspendLayout();
            this.scRelay.Panel2.SuspendLayout();
            this.scRelay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRelays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBaseKeys)).BeginInit();
            this.pnlSource.SuspendLayout();
            this.scDevFile.Panel1.SuspendLayout();
            this.scDevFile.Panel2.SuspendLayout();
            this.scDevFile.SuspendLayout();
            this.scBody.Panel1.SuspendLayout();
            this.scBody.Panel2.SuspendLayout();
            this.scBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlEditor
            // 
            this.pnlEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlEditor.Controls.Add(this.scWorkspace);
            this.pnlEditor.Controls.Add(this.lineSourceWorkspace);
            this.pnlEditor.Controls.Add(this.pnlSource);
            this.pnlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlEditor.Location = new System.Drawing.Point(0, 0);
            this.pnlEditor.Name = "pnlEditor";
            this.pnlEditor.Size = new System.Drawing.Size(428, 720);
            this.pnlEditor.TabIndex = 0;
            // 
            // scWorkspace
            // 
            this.scWorkspace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scWorkspace.IsSplitterFixed = true;
            this.scWorkspace.Location = new System.Drawing.Point(-2, 177);
            this.scWorkspace.Name = "scWorkspace";
            this.scWorkspace.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scWorkspace.Panel1
            // 
            this.scWorkspace.Panel1.Controls.Add(this.scCmd);
            // 
            // scWorkspace.Panel2
            // 
            this.scWorkspace.Panel2.Controls.Add(this.scRelay);
            this.scWorkspace.Size = new System.Drawing.Size(429, 542);
            this.scWorkspace.SplitterDistance = 271;
            this.scWorkspace.SplitterWidth = 2;
            this.scWorkspace.TabIndex = 9;
            // 
            // scCmd
            // 
            this.scCmd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scCmd.IsSplitterFixed = true;
            this.scCmd.Location = new System.Drawing.Point(0, 0);
            this.scCmd.Name = "scCmd";
            // 
            // scCmd.Panel1
            // 
            this.scCmd.Panel1.Controls.Add(this.dgvCommands);
            this.scCmd.Panel1.Controls.Add(this.btnCommandDelete);
            this.scCmd.Panel1.Controls.Add(this.btnCommandCreate);
            this.scCmd.Panel1.Controls.Add(this.lblCommand);
            // 
            // scCmd.Panel2
            // 
            this.scCmd.Panel2.Controls.Add(this.btnAllowKeysLogic);
            this.scCmd.Panel2.Controls.Add(this.dgvAllowKeys);
            this.scCmd.Panel2.Controls.Add(this.btnAllowKeysEdit);
            this.scCmd.Panel2.Controls.Add(this.lblAllowKeys);
            this.scCmd.Size = new System.Drawing.Size(429, 271);
            this.scCmd.SplitterDistance = 208;
            this.scCmd.SplitterWidth = 2;
            this.scCmd.TabIndex = 8;
            // 
            // dgvCommands
            // 
            this.dgvCommands.AllowUserToAddRows = false;
            this.dgvCommands.AllowUserToDeleteRows = false;
            this.dgvCommands.AllowUserToResizeRows = false;
            this.dgvCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvCommands.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvCommands.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCommands.ColumnHeadersVisible = false;
            this.dgvCommands.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmCommandName,
            this.clmCommandInverted});
            this.dgvCommands.Location = new System.Drawing.Point(8, 49);
            this.dgvCommands.Margin = new System.Windows.Forms.Padding(9);
            this.dgvCommands.MultiSelect = false;
            this.dgvCommands.Name = "dgvCommands";
            this.dgvCommands.RowHeadersVisible = false;
            this.dgvCommands.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCommands.ShowCellToolTips = false;
            this.dgvCommands.ShowEditingIcon = false;
            this.dgvCommands.Size = new System.Drawing.Size(191, 213);
            this.dgvCommands.TabIndex = 8;
            // 
            // btnCommandDelete
            // 
            this.btnCommandDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCommandDelete.Location = new System.Drawing.Point(143, 12);
            this.btnCommandDelete.Name = "btnCommandDelete";
            this.btnCommandDelete.Size = new System.Drawing.Size(25, 25);
            this.btnCommandDelete.TabIndex = 7;
            this.btnCommandDelete.Text = "-";
            this.btnCommandDelete.UseVisualStyleBackColor = true;
            // 
            // btnCommandCreate
            // 
            this.btnCommandCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCommandCreate.Location = new System.Drawing.Point(174, 12);
            this.btnCommandCreate.Name = "btnCommandCreate";
            this.btnCommandCreate.Size = new System.Drawing.Size(25, 25);
            this.btnCommandCreate.TabIndex = 6;
            this.btnCommandCreate.Text = "+";
            this.btnCommandCreate.UseVisualStyleBackColor = true;
            // 
            // lblCommand
            // 
            this.lblCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCommand.Location = new System.Drawing.Point(8, 10);
            this.lblCommand.Name = "lblCommand";
            this.lblCommand.Size = new System.Drawing.Size(129, 30);
            this.lblCommand.TabIndex = 5;
            this.lblCommand.Text = "Команды";
            this.lblCommand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAllowKeysLogic
            // 
            this.btnAllowKeysLogic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAllowKeysLogic.Location = new System.Drawing.Point(136, 13);
            this.btnAllowKeysLogic.Name = "btnAllowKeysLogic";
            this.btnAllowKeysLogic.Size = new System.Drawing.Size(43, 25);
            this.btnAllowKeysLogic.TabIndex = 9;
            this.btnAllowKeysLogic.UseVisualStyleBackColor = true;
            // 
            // dgvAllowKeys
            // 
            this.dgvAllowKeys.AllowUserToAddRows = false;
            this.dgvAllowKeys.AllowUserToDeleteRows = false;
            this.dgvAllowKeys.AllowUserToResizeRows = false;
            this.dgvAllowKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvAllowKeys.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvAllowKeys.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAllowKeys.ColumnHeadersVisible = false;
            this.dgvAllowKeys.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colAllowName,
            this.colAllowInverted});
            this.dgvAllowKeys.Location = new System.Drawing.Point(9, 49);
            this.dgvAllowKeys.Margin = new System.Windows.Forms.Padding(9);
            this.dgvAllowKeys.MultiSelect = false;
            this.dgvAllowKeys.Name = "dgvAllowKeys";
            this.dgvAllowKeys.RowHeadersVisible = false;
            this.dgvAllowKeys.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAllowKeys.ShowCellToolTips = false;
            this.dgvAllowKeys.ShowEditingIcon = false;
            this.dgvAllowKeys.Size = new System.Drawing.Size(201, 213);
            this.dgvAllowKeys.TabIndex = 10;
            // 
            // colAllowName
            // 
            this.colAllowName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAllowName.FillWeight = 25F;
            this.colAllowName.HeaderText = "Имя";
            this.colAllowName.Name = "colAllowName";
            this.colAllowName.ReadOnly = true;
            // 
            // colAllowInverted
            // 
            this.colAllowInverted.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colAllowInverted.FillWeight = 75F;
            this.colAllowInverted.HeaderText = "Инвертирован";
            this.colAllowInverted.Name = "colAllowInverted";
            // 
            // btnAllowKeysEdit
            // 
            this.btnAllowKeysEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAllowKeysEdit.Location = new System.Drawing.Point(185, 13);
            this.btnAllowKeysEdit.Name = "btnAllowKeysEdit";
            this.btnAllowKeysEdit.Size = new System.Drawing.Size(25, 25);
            this.btnAllowKeysEdit.TabIndex = 8;
            this.btnAllowKeysEdit.Text = ">";
            this.btnAllowKeysEdit.UseVisualStyleBackColor = true;
            // 
            // lblAllowKeys
            // 
            this.lblAllowKeys.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAllowKeys.Location = new System.Drawing.Point(9, 10);
            this.lblAllowKeys.Name = "lblAllowKeys";
            this.lblAllowKeys.Size = new System.Drawing.Size(127, 30);
            this.lblAllowKeys.TabIndex = 6;
            this.lblAllowKeys.Text = "Разрешающие ключи";
            this.lblAllowKeys.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // scRelay
            // 
            this.scRelay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scRelay.IsSplitterFixed = true;
            this.scRelay.Location = new System.Drawing.Point(0, 0);
            this.scRelay.Name = "scRelay";
            // 
            // scRelay.Panel1
            // 
            this.scRelay.Panel1.Controls.Add(this.dgvRelays);
            this.scRelay.Panel1.Controls.Add(this.btnRelayDelete);
            this.scRelay.Panel1.Controls.Add(this.btnRelayCreate);
            this.scRelay.Panel1.Controls.Add(this.lblRelay);
            // 
            // scRelay.Panel2
            // 
            this.scRelay.Panel2.Controls.Add(this.btnBaseKeysLogic);
            this.scRelay.Panel2.Controls.Add(this.dgvBaseKeys);
            this.scRelay.Panel2.Controls.Add(this.btnBaseKeysEdit);
            this.scRelay.Panel2.Controls.Add(this.lblBaseKeys);
            this.scRelay.Size = new System.Drawing.Size(429, 269);
            this.scRelay.SplitterDistance = 208;
            this.scRelay.SplitterWidth = 2;
            this.scRelay.TabIndex = 9;
            // 
            // dgvRelays
            // 
            this.dgvRelays.AllowUserToAddRows = false;
            this.dgvRelays.AllowUserToDeleteRows = false;
            this.dgvRelays.AllowUserToResizeRows = false;
            this.dgvRelays.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvRelays.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvRelays.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRelays.ColumnHeadersVisible = false;
            this.dgvRelays.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmRelayName,
            this.clmRelayInverted});
            this.dgvRelays.Location = new System.Drawing.Point(8, 49);
            this.dgvRelays.Margin = new System.Windows.Forms.Padding(9);
            this.dgvRelays.MultiSelect = false;
            this.dgvRelays.Name = "dgvRelays";
            this.dgvRelays.RowHeadersVisible = false;
            this.dgvRelays.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRelays.ShowCellToolTips = false;
            this.dgvRelays.ShowEditingIcon = false;
            this.dgvRelays.Size = new System.Drawing.Size(191, 211);
            this.dgvRelays.TabIndex = 8;
            // 
            // clmRelayName
            // 
            this.clmRelayName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmRelayName.FillWeight = 65F;
            this.clmRelayName.HeaderText = "Имя";
            this.clmRelayName.Name = "clmRelayName";
            this.clmRelayName.ReadOnly = true;
            // 
            // clmRelayInverted
            // 
            this.clmRelayInverted.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmRelayInverted.FillWeight = 35F;
            this.clmRelayInverted.HeaderText = "Инвертирован";
            this.clmRelayInverted.Name = "clmRelayInverted";
            // 
            // btnRelayDelete
            // 
            this.btnRelayDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRelayDelete.Location = new System.Drawing.Point(143, 12);
            this.btnRelayDelete.Name = "btnRelayDelete";
            this.btnRelayDelete.Size = new System.Drawing.Size(25, 25);
            this.btnRelayDelete.TabIndex = 7;
            this.btnRelayDelete.Text = "-";
            this.btnRelayDelete.UseVisualStyleBackColor = true;
            // 
            // btnRelayCreate
            // 
            this.btnRelayCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRelayCreate.Location = new System.Drawing.Point(174, 12);
            this.btnRelayCreate.Name = "btnRelayCreate";
            this.btnRelayCreate.Size = new System.Drawing.Size(25, 25);
            this.btnRelayCreate.TabIndex = 6;
            this.btnRelayCreate.Text = "+";
            this.btnRelayCreate.UseVisualStyleBackColor = true;
            // 
            // lblRelay
            // 
            this.lblRelay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRelay.Location = new System.Drawing.Point(8, 10);
            this.lblRelay.Name = "lblRelay";
            this.lblRelay.Size = new System.Drawing.Size(129, 30);
            this.lblRelay.TabIndex = 5;
            this.lblRelay.Text = "Реле";
            this.lblRelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnBaseKeysLogic
            // 
            this.btnBaseKeysLogic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBaseKeysLogic.Location = new System.Drawing.Point(136, 13);
            this.btnBaseKeysLogic.Name = "btnBaseKeysLogic";
            this.btnBaseKeysLogic.Size = new System.Drawing.Size(43, 25);
            this.btnBaseKeysLogic.TabIndex = 9;
            this.btnBaseKeysLogic.UseVisualStyleBackColor = true;
            // 
            // dgvBaseKeys
            // 
            this.dgvBaseKeys.AllowUserToAddRows = false;
            this.dgvBaseKeys.AllowUserToDeleteRows = false;
            this.dgvBaseKeys.AllowUserToResizeRows = false;
            this.dgvBaseKeys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvBaseKeys.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvBaseKeys.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBaseKeys.ColumnHeadersVisible = false;
            this.dgvBaseKeys.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmBaseName,
            this.clmBaseInverted});
            this.dgvBaseKeys.Location = new System.Drawing.Point(9, 49);
            this.dgvBaseKeys.Margin = new System.Windows.Forms.Padding(9);
            this.dgvBaseKeys.MultiSelect = false;
            this.dgvBaseKeys.Name = "dgvBaseKeys";
            this.dgvBaseKeys.RowHeadersVisible = false;
            this.dgvBaseKeys.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvBaseKeys.ShowCellToolTips = false;
            this.dgvBaseKeys.ShowEditingIcon = false;
            this.dgvBaseKeys.Size = new System.Drawing.Size(201, 211);
            this.dgvBaseKeys.TabIndex = 10;
            // 
            // clmBaseName
            // 
            this.clmBaseName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmBaseName.FillWeight = 25F;
            this.clmBaseName.HeaderText = "Имя";
            this.clmBaseName.Name = "clmBaseName";
            this.clmBaseName.ReadOnly = true;
            // 
            // clmBaseInverted
            // 
            this.clmBaseInverted.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmBaseInverted.FillWeight = 75F;
            this.clmBaseInverted.HeaderText = "Инвертирован";
            this.clmBaseInverted.Name = "clmBaseInverted";
            // 
            // btnBaseKeysEdit
            // 
            this.btnBaseKeysEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBaseKeysEdit.Location = new System.Drawing.Point(185, 13);
            this.btnBaseKeysEdit.Name = "btnBaseKeysEdit";
            this.btnBaseKeysEdit.Size = new System.Drawing.Size(25, 25);
            this.btnBaseKeysEdit.TabIndex = 8;
            this.btnBaseKeysEdit.Text = ">";
            this.btnBaseKeysEdit.UseVisualStyleBackColor = true;
            // 
            // lblBaseKeys
            // 
            this.lblBaseKeys.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBaseKeys.Location = new System.Drawing.Point(9, 10);
            this.lblBaseKeys.Name = "lblBaseKeys";
            this.lblBaseKeys.Size = new System.Drawing.Size(127, 30);
            this.lblBaseKeys.TabIndex = 6;
            this.lblBaseKeys.Text = "Основные ключи";
            this.lblBaseKeys.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlSource
            // 
            this.pnlSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSource.Controls.Add(this.lblHint);
            this.pnlSource.Controls.Add(this.scDevFile);
            this.pnlSource.Location = new System.Drawing.Point(0, 0);
            this.pnlSource.Name = "pnlSource";
            this.pnlSource.Size = new System.Drawing.Size(426, 164);
            this.pnlSource.TabIndex = 1;
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.Location = new System.Drawing.Point(8, 115);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(409, 48);
            this.lblHint.TabIndex = 1;
            // 
            // scDevFile
            // 
            this.scDevFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scDevFile.IsSplitterFixed = true;
            this.scDevFile.Location = new System.Drawing.Point(0, 0);
            this.scDevFile.Name = "scDevFile";
            // 
            // scDevFile.Panel1
            // 
            this.scDevFile.Panel1.Controls.Add(this.btnDevRead);
            this.scDevFile.Panel1.Controls.Add(this.btnDevWrite);
            this.scDevFile.Panel1.Controls.Add(this.lblDevice);
            // 
            // scDevFile.Panel2
            // 
            this.scDevFile.Panel2.Controls.Add(this.btnLoad);
            this.scDevFile.Panel2.Controls.Add(this.btnSave);
            this.scDevFile.Panel2.Controls.Add(this.lblFile);
            this.scDevFile.Size = new System.Drawing.Size(426, 112);
            this.scDevFile.SplitterDistance = 208;
            this.scDevFile.SplitterWidth = 2;
            this.scDevFile.TabIndex = 0;
            // 
            // btnDevRead
            // 
            this.btnDevRead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDevRead.Enabled = false;
            this.btnDevRead.Location = new System.Drawing.Point(8, 46);
            this.btnDevRead.Margin = new System.Windows.Forms.Padding(9);
            this.btnDevRead.Name = "btnDevRead";
            this.btnDevRead.Size = new System.Drawing.Size(191, 25);
            this.btnDevRead.TabIndex = 0;
            this.btnDevRead.Text = "Считать";
            this.btnDevRead.UseVisualStyleBackColor = true;
            // 
            // btnDevWrite
            // 
            this.btnDevWrite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDevWrite.Enabled = false;
            this.btnDevWrite.Location = new System.Drawing.Point(8, 77);
            this.btnDevWrite.Margin = new System.Windows.Forms.Padding(9);
            this.btnDevWrite.Name = "btnDevWrite";
            this.btnDevWrite.Size = new System.Drawing.Size(191, 25);
            this.btnDevWrite.TabIndex = 1;
            this.btnDevWrite.Text = "Записать";
            this.btnDevWrite.UseVisualStyleBackColor = true;
            // 
            // lblDevice
            // 
            this.lblDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDevice.Location = new System.Drawing.Point(11, 10);
            this.lblDevice.Name = "lblDevice";
            this.lblDevice.Size = new System.Drawing.Size(186, 25);
            this.lblDevice.TabIndex = 6;
            this.lblDevice.Text = "Устройство";
            this.lblDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoad.Location = new System.Drawing.Point(9, 46);
            this.btnLoad.Margin = new System.Windows.Forms.Padding(9);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(198, 25);
            this.btnLoad.TabIndex = 3;
            this.btnLoad.Text = "Загрузить";
            this.btnLoad.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(9, 77);
            this.btnSave.Margin = new System.Windows.Forms.Padding(9);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(198, 25);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Сохранить";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // lblFile
            // 
            this.lblFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFile.Location = new System.Drawing.Point(9, 10);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(198, 25);
            this.lblFile.TabIndex = 5;
            this.lblFile.Text = "Файл";
            this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // scBody
            // 
            this.scBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scBody.Location = new System.Drawing.Point(0, 0);
            this.scBody.Name = "scBody";
            // 
            // scBody.Panel1
            // 
            this.scBody.Panel1.Controls.Add(this.pnlEditor);
            // 
            // scBody.Panel2
            // 
            this.scBody.Panel2.Controls.Add(this.ctlExSch);
            this.scBody.Size = new System.Drawing.Size(1280, 720);
            this.scBody.SplitterDistance = 428;
            this.scBody.SplitterWidth = 10;
            this.scBody.TabIndex = 1;
            // 
            // lineSourceWorkspace
            // 
            this.lineSourceWorkspace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineSourceWorkspace.ArcHeightPrc = 0F;
            this.lineSourceWorkspace.ArcWidthPrc = 0F;
            this.lineSourceWorkspace.BackColor = System.Drawing.Color.Transparent;
            this.lineSourceWorkspace.Location = new System.Drawing.Point(-2, 166);
            this.lineSourceWorkspace.Name = "lineSourceWorkspace";
            this.lineSourceWorkspace.Size = new System.Drawing.Size(429, 5);
            this.lineSourceWorkspace.TabIndex = 3;
            this.lineSourceWorkspace.Visible = false;
            // 
            // ctlExSch
            // 
            this.ctlExSch.AutoScroll = true;
            this.ctlExSch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctlExSch.Commands = null;
            this.ctlExSch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlExSch.Location = new System.Drawing.Point(0, 0);
            this.ctlExSch.Name = "ctlExSch";
            this.ctlExSch.Size = new System.Drawing.Size(842, 720);
            this.ctlExSch.TabIndex = 0;
            // 
            // clmCommandName
            // 
            this.clmCommandName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmCommandName.FillWeight = 40F;
            this.clmCommandName.HeaderText = "Имя";
            this.clmCommandName.Name = "clmCommandName";
            this.clmCommandName.ReadOnly = true;
            // 
            // clmCommandInverted
            // 
            this.clmCommandInverted.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmCommandInverted.FillWeight = 60F;
            this.clmCommandInverted.HeaderText = "Инвертирован";
            this.clmCommandInverted.Name = "clmCommandInverted";
            // 
            // ctlSchEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scBody);
            this.Name = "ctlSchEditor";
            this.Size = new System.Drawing.Size(1280, 720);
            this.pnlEditor.ResumeLayout(false);
            this.scWorkspace.Panel1.ResumeLayout(false);
            this.scWorkspace.Panel2.ResumeLayout(false);
            this.scWorkspace.ResumeLayout(false);
            this.scCmd.Panel1.ResumeLayout(false);
            this.scCmd.Panel2.ResumeLayout(false);
            this.scCmd.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCommands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAllowKeys)).EndInit();
            this.scRelay.Panel1.ResumeLayout(false);
            this.scRelay.Panel2.ResumeLayout(false);
            this.scRelay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRelays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvBaseKeys)).EndInit();
            this.pnlSource.ResumeLayout(false);
            this.scDevFile.Panel1.ResumeLayout(false);
            this.scDevFile.Panel2.ResumeLayout(false);
            this.scDevFile.ResumeLayout(false);
            this.scBody.Panel1.ResumeLayout(false);
            this.scBody.Panel2.ResumeLayout(false);
            this.scBody.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlEditor;
        private CommClassLib.Controls.ExSch.ctlExSch ctlExSch;
        private System.Windows.Forms.Button btnDevRead;
        private System.Windows.Forms.Button btnDevWrite;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Label lblDevice;
        private System.Windows.Forms.SplitContainer scBody;
        private System.Windows.Forms.Panel pnlSource;
        private System.Windows.Forms.SplitContainer scDevFile;
        private CommClassLib.Controls.Line lineSourceWorkspace;
        private System.Windows.Forms.SplitContainer scWorkspace;
        private System.Windows.Forms.SplitContainer scCmd;
        private System.Windows.Forms.DataGridView dgvCommands;
        private System.Windows.Forms.Button btnCommandDelete;
        private System.Windows.Forms.Button btnCommandCreate;
        private System.Windows.Forms.Label lblCommand;
        private System.Windows.Forms.DataGridView dgvAllowKeys;
        private System.Windows.Forms.Button btnAllowKeysLogic;
        private System.Windows.Forms.Button btnAllowKeysEdit;
        private System.Windows.Forms.Label lblAllowKeys;
        private System.Windows.Forms.SplitContainer scRelay;
        private System.Windows.Forms.DataGridView dgvRelays;
        private System.Windows.Forms.Button btnRelayDelete;
        private System.Windows.Forms.Button btnRelayCreate;
        private System.Windows.Forms.Label lblRelay;
        private System.Windows.Forms.Button btnBaseKeysLogic;
        private System.Windows.Forms.DataGridView dgvBaseKeys;
        private System.Windows.Forms.Button btnBaseKeysEdit;
        private System.Windows.Forms.Label lblBaseKeys;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAllowName;
        private System.Windows.Forms.DataGridViewButtonColumn colAllowInverted;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmBaseName;
        private System.Windows.Forms.DataGridViewButtonColumn clmBaseInverted;
        private System.Windows.Forms.Label lblHint;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmRelayName;
        private System.Windows.Forms.DataGridViewButtonColumn clmRelayInverted;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmCommandName;
        private System.Windows.Forms.DataGridViewButtonColumn clmCommandInverted;
    }
}
