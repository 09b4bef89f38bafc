#pragma warning disable 1591

namespace PelleLin
{
    partial class ctlEvents
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.scEvents = new System.Windows.Forms.SplitContainer();
            this.gbControl = new System.Windows.Forms.GroupBox();
            this.line3 = new CommClassLib.Controls.Line();
            this.line2 = new CommClassLib.Controls.Line();
            this.lblDateEndValue = new System.Windows.Forms.Label();
            this.lblDateEnd = new System.Windows.Forms.Label();
            this.cbJournal = new System.Windows.Forms.ComboBox();
            this.chbJournal = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.cbRead = new System.Windows.Forms.ComboBox();
            this.dtpRejectByDate = new System.Windows.Forms.DateTimePicker();
            this.chbRejectByDate = new System.Windows.Forms.CheckBox();
            this.btnFilter = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.line1 = new CommClassLib.Controls.Line();
            this.lblDateBegin = new System.Windows.Forms.Label();
            this.gbEventsLst = new System.Windows.Forms.GroupBox();
            this.lvEvents = new System.Windows.Forms.ListView();
            this.colNum = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colParam = new System.Windows.Forms.ColumnHeader();
            this.colAddr = new System.Windows.Forms.ColumnHeader();
            this.colJournal = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colIP = new System.Windows.Forms.ColumnHeader();
            this.colSource = new System.Windows.Forms.ColumnHeader();
            this.colPath = new System.Windows.Forms.ColumnHeader();
            this.pnlLogin = new System.Windows.Forms.Panel();
            this.btnUpdateLogin = new System.Windows.Forms.Button();
            this.cbReadLimited_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.scEvents.Panel1.SuspendLayout();
            this.scEvents.Panel2.SuspendLayout();
            this.scEvents.SuspendLayout();
            this.gbControl.SuspendLayout();
            this.gbEventsLst.SuspendLayout();
            this.SuspendLayout();
            // 
            // scEvents
            // 
            this.scEvents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scEvents.Location = new System.Drawing.Point(0, 0);
            this.scEvents.Name = "scEvents";
            this.scEvents.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scEvents.Panel1
            // 
            this.scEvents.Panel1.Controls.Add(this.gbControl);
            this.scEvents.Panel1.Controls.Add(this.gbEventsLst);
            // 
            // scEvents.Panel2
            // 
            this.scEvents.Panel2.BackColor = System.Drawing.Color.White;
            this.scEvents.Panel2.Controls.Add(this.pnlLogin);
            this.scEvents.Panel2.Controls.Add(this.btnUpdateLogin);
            this.scEvents.Size = new System.Drawing.Size(1023, 522);
            this.scEvents.SplitterDistance = 414;
            this.scEvents.TabIndex = 1;
            // 
            // gbControl
            // 
            this.gbControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbControl.BackColor = System.Drawing.Color.White;
            this.gbControl.Controls.Add(this.line3);
            this.gbControl.Controls.Add(this.line2);
            this.gbControl.Controls.Add(this.lblDateEndValue);
            this.gbControl.Controls.Add(this.lblDateEnd);
            this.gbControl.Controls.Add(this.cbJournal);
            this.gbControl.Controls.Add(this.chbJournal);
            this.gbControl.Controls.Add(this.btnSave);
            this.gbControl.Controls.Add(this.cbRead);
            this.gbControl.Controls.Add(this.dtpRejectByDate);
            this.gbControl.Controls.Add(this.chbRejectByDate);
            this.gbControl.Controls.Add(this.btnFilter);
            this.gbControl.Controls.Add(this.btnLoad);
            this.gbControl.Controls.Add(this.btnRead);
            this.gbControl.Controls.Add(this.btnClear);
            this.gbControl.Controls.Add(this.line1);
            this.gbControl.Controls.Add(this.lblDateBegin);
            this.gbControl.Location = new System.Drawing.Point(902, 3);
            this.gbControl.Name = "gbControl";
            this.gbControl.Size = new System.Drawing.Size(121, 408);
            this.gbControl.TabIndex = 51;
            this.gbControl.TabStop = false;
            // 
            // line3
            // 
            this.line3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line3.ArcHeightPrc = 0F;
            this.line3.ArcWidthPrc = 0F;
            this.line3.BackColor = System.Drawing.Color.Transparent;
            this.line3.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.line3.Location = new System.Drawing.Point(2, 68);
            this.line3.Name = "line3";
            this.line3.Size = new System.Drawing.Size(118, 15);
            this.line3.TabIndex = 65;
            this.line3.Text = "line3";
            this.line3.Visible = false;
            // 
            // line2
            // 
            this.line2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line2.ArcHeightPrc = 0F;
            this.line2.ArcWidthPrc = 0F;
            this.line2.BackColor = System.Drawing.Color.Transparent;
            this.line2.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.line2.Location = new System.Drawing.Point(1, 218);
            this.line2.Name = "line2";
            this.line2.Size = new System.Drawing.Size(118, 15);
            this.line2.TabIndex = 63;
            this.line2.Text = "line2";
            this.line2.Visible = false;
            // 
            // lblDateEndValue
            // 
            this.lblDateEndValue.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDateEndValue.Location = new System.Drawing.Point(38, 133);
            this.lblDateEndValue.Name = "lblDateEndValue";
            this.lblDateEndValue.Size = new System.Drawing.Size(74, 20);
            this.lblDateEndValue.TabIndex = 62;
            this.lblDateEndValue.Text = "...";
            this.lblDateEndValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDateEnd
            // 
            this.lblDateEnd.Location = new System.Drawing.Point(7, 134);
            this.lblDateEnd.Name = "lblDateEnd";
            this.lblDateEnd.Size = new System.Drawing.Size(31, 20);
            this.lblDateEnd.TabIndex = 61;
            this.lblDateEnd.Text = "До";
            this.lblDateEnd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbJournal
            // 
            this.cbJournal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbJournal.FormattingEnabled = true;
            this.cbJournal.Items.AddRange(new object[] {
            "Технологический",
            "Оперативный",
            "Срабатываний",
            "Информационный"});
            this.cbJournal.Location = new System.Drawing.Point(10, 191);
            this.cbJournal.Name = "cbJournal";
            this.cbJournal.Size = new System.Drawing.Size(102, 21);
            this.cbJournal.TabIndex = 58;
            // 
            // chbJournal
            // 
            this.chbJournal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chbJournal.Location = new System.Drawing.Point(10, 169);
            this.chbJournal.Name = "chbJournal";
            this.chbJournal.Size = new System.Drawing.Size(102, 17);
            this.chbJournal.TabIndex = 57;
            this.chbJournal.Text = "Журнал";
            this.chbJournal.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(10, 363);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(102, 23);
            this.btnSave.TabIndex = 56;
            this.btnSave.Text = "Сохранить";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // cbRead
            // 
            this.cbRead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbRead.FormattingEnabled = true;
            this.cbRead.Location = new System.Drawing.Point(10, 16);
            this.cbRead.Name = "cbRead";
            this.cbRead.Size = new System.Drawing.Size(102, 21);
            this.cbRead.TabIndex = 52;
            // 
            // dtpRejectByDate
            // 
            this.dtpRejectByDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpRejectByDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpRejectByDate.Location = new System.Drawing.Point(38, 110);
            this.dtpRejectByDate.Margin = new System.Windows.Forms.Padding(9, 3, 9, 3);
            this.dtpRejectByDate.Name = "dtpRejectByDate";
            this.dtpRejectByDate.Size = new System.Drawing.Size(74, 20);
            this.dtpRejectByDate.TabIndex = 51;
            this.dtpRejectByDate.Value = new System.DateTime(2018, 7, 22, 10, 35, 0, 0);
            // 
            // chbRejectByDate
            // 
            this.chbRejectByDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chbRejectByDate.Location = new System.Drawing.Point(10, 86);
            this.chbRejectByDate.Margin = new System.Windows.Forms.Padding(9, 3, 9, 3);
            this.chbRejectByDate.Name = "chbRejectByDate";
            this.chbRejectByDate.Size = new System.Drawing.Size(102, 17);
            this.chbRejectByDate.TabIndex = 50;
            this.chbRejectByDate.Text = "Дата";
            this.chbRejectByDate.UseVisualStyleBackColor = true;
            // 
            // btnFilter
            // 
            this.btnFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFilter.Location = new System.Drawing.Point(10, 274);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.Size = new System.Drawing.Size(102, 23);
            this.btnFilter.TabIndex = 49;
            this.btnFilter.Text = "Фильтрация...";
            this.btnFilter.UseVisualStyleBackColor = true;
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLoad.Location = new System.Drawing.Point(10, 334);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(102, 23);
            this.btnLoad.TabIndex = 46;
            this.btnLoad.Text = "Загрузить";
            this.btnLoad.UseVisualStyleBackColor = true;
            // 
            // btnRead
            // 
            this.btnRead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRead.Location = new System.Drawing.Point(10, 43);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(102, 23);
            this.btnRead.TabIndex = 41;
            this.btnRead.Text = "Получить ЖС";
            this.btnRead.UseVisualStyleBackColor = true;
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(10, 245);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 44;
            this.btnClear.Text = "Очистить";
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // line1
            // 
            this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line1.ArcHeightPrc = 0F;
            this.line1.ArcWidthPrc = 0F;
            this.line1.BackColor = System.Drawing.Color.Transparent;
            this.line1.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.line1.Location = new System.Drawing.Point(2, 310);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(118, 15);
            this.line1.TabIndex = 59;
            this.line1.Text = "line1";
            this.line1.Visible = false;
            // 
            // lblDateBegin
            // 
            this.lblDateBegin.Location = new System.Drawing.Point(7, 111);
            this.lblDateBegin.Name = "lblDateBegin";
            this.lblDateBegin.Size = new System.Drawing.Size(31, 20);
            this.lblDateBegin.TabIndex = 60;
            this.lblDateBegin.Text = "От";
            this.lblDateBegin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbEventsLst
            // 
            this.gbEventsLst.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbEventsLst.AutoSize = true;
            this.gbEventsLst.BackColor = System.Drawing.Color.White;
            this.gbEventsLst.Controls.Add(this.lvEvents);
            this.gbEventsLst.Location = new System.Drawing.Point(5, 3);
            this.gbEventsLst.Name = "gbEventsLst";
            this.gbEventsLst.Size = new System.Drawing.Size(895, 408);
            this.gbEventsLst.TabIndex = 50;
            this.gbEventsLst.TabStop = false;
            this.gbEventsLst.Text = "События устройства:";
            // 
            // lvEvents
            // 
            this.lvEvents.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.lvEvents.AllowDrop = true;
            this.lvEvents.AutoArrange = false;
            this.lvEvents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNum,
            this.colTime,
            this.colParam,
            this.colAddr,
            this.colJournal,
            this.colType,
            this.colIP,
            this.colSource,
            this.colPath});
            this.lvEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvEvents.FullRowSelect = true;
            this.lvEvents.GridLines = true;
            this.lvEvents.HideSelection = false;
            this.lvEvents.LabelWrap = false;
            this.lvEvents.Location = new System.Drawing.Point(3, 16);
            this.lvEvents.Name = "lvEvents";
            this.lvEvents.Size = new System.Drawing.Size(889, 389);
            this.lvEvents.TabIndex = 18;
            this.lvEvents.UseCompatibleStateImageBehavior = false;
            this.lvEvents.View = System.Windows.Forms.View.Details;
            // 
            // colNum
            // 
            this.colNum.Text = "№";
            this.colNum.Width = 35;
            // 
            // colTime
            // 
            this.colTime.Text = "Время:";
            this.colTime.Width = 158;
            // 
            // colParam
            // 
            this.colParam.Text = "Параметр:";
            this.colParam.Width = 75;
            // 
            // colAddr
            // 
            this.colAddr.Text = "Устройство:";
            this.colAddr.Width = 107;
            // 
            // colJournal
            // 
            this.colJournal.Text = "Журнал";
            this.colJournal.Width = 100;
            // 
            // colType
            // 
            this.colType.Text = "Тип события:";
            this.colType.Width = 529;
            // 
            // colIP
            // 
            this.colIP.Text = "IP аппарата";
            this.colIP.Width = 150;
            // 
            // colSource
            // 
            this.colSource.Text = "Откуда взяты события";
            this.colSource.Width = 150;
            // 
            // colPath
            // 
            this.colPath.Text = "Полный путь";
            // 
            // pnlLogin
            // 
            this.pnlLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLogin.AutoScroll = true;
            this.pnlLogin.BackColor = System.Drawing.Color.White;
            this.pnlLogin.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLogin.Location = new System.Drawing.Point(8, 3);
            this.pnlLogin.Name = "pnlLogin";
            this.pnlLogin.Size = new System.Drawing.Size(889, 98);
            this.pnlLogin.TabIndex = 2;
            // 
            // btnUpdateLogin
            // 
            this.btnUpdateLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdateLogin.Location = new System.Drawing.Point(909, 13);
            this.btnUpdateLogin.Name = "btnUpdateLogin";
            this.btnUpdateLogin.Size = new System.Drawing.Size(105, 23);
            this.btnUpdateLogin.TabIndex = 1;
            this.btnUpdateLogin.Text = "Обновить";
            this.btnUpdateLogin.UseVisualStyleBackColor = true;
            // 
            // ctlEvents
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scEvents);
            this.Name = "ctlEvents";
            this.Size = new System.Drawing.Size(1026, 525);
            this.scEvents.Panel1.ResumeLayout(false);
            this.scEvents.Panel1.PerformLayout();
            this.scEvents.Panel2.ResumeLayout(false);
            this.scEvents.ResumeLayout(false);
            this.gbControl.ResumeLayout(false);
            this.gbEventsLst.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer scEvents;
        private System.Windows.Forms.GroupBox gbControl;
        private System.Windows.Forms.ComboBox cbJournal;
        private System.Windows.Forms.CheckBox chbJournal;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ComboBox cbRead;
        private System.Windows.Forms.DateTimePicker dtpRejectByDate;
        private System.Windows.Forms.CheckBox chbRejectByDate;
        private System.Windows.Forms.Button btnFilter;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.GroupBox gbEventsLst;
        private System.Windows.Forms.ListView lvEvents;
        private System.Windows.Forms.ColumnHeader colNum;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colParam;
        private System.Windows.Forms.ColumnHeader colAddr;
        private System.Windows.Forms.ColumnHeader colJournal;
        private System.Windows.Forms.ColumnHeader colType;
        private System.Windows.Forms.ColumnHeader colIP;
        private System.Windows.Forms.ColumnHeader colSource;
        private System.Windows.Forms.ColumnHeader colPath;
        private System.Windows.Forms.Panel pnlLogin;
        private System.Windows.Forms.Button btnUpdateLogin;
        private CommClassLib.Controls.Line line1;
        private System.Windows.Forms.Label lblDateBegin;
        private System.Windows.Forms.Label lblDateEndValue;
        private System.Windows.Forms.Label lblDateEnd;
        private CommClassLib.Controls.Line line2;
        private CommClassLib.Controls.Line line3;
        private System.Windows.Forms.ToolTip cbReadLimited_ToolTip;
    }
}
#pragma warning restore 1591
