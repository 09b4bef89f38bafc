using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommClassLib.Controls.LogicSch;
using CommClassLib.Device;
using CommClassLib.Scripts;

namespace CommClassLib.Controls.LogicSch
{
    partial class ctlLogicScheme
    {
        /// <summary> 
        /// Требуется переменная конструктора.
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
        /// Метод поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            LgBindings lgBindings1 = new LgBindings();
            this.scSch = new System.Windows.Forms.SplitContainer();
            this.ctlLgSchEditor = new CommClassLib.Controls.LogicSch.ctlLgSchEditor();
            this.ctlLgSchVisual = new CommClassLib.Controls.LogicSch.ctlLgSchVisual();
            this.ctlLgRouter = new CommClassLib.Controls.LogicSch.ctlLgBindings();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.btnRead = new System.Windows.Forms.ToolStripMenuItem();
            this.btnWrite = new System.Windows.Forms.ToolStripMenuItem();
            this.загрузитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.сохранитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scBody = new System.Windows.Forms.SplitContainer();
            this.scSch.Panel1.SuspendLayout();
            this.scSch.Panel2.SuspendLayout();
            this.scSch.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.scBody.Panel1.SuspendLayout();
            this.scBody.Panel2.SuspendLayout();
            this.scBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // scSch
            // 
            this.scSch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scSch.Location = new System.Drawing.Point(0, 0);
            this.scSch.Name = "scSch";
            // 
            // scSch.Panel1
            // 
            this.scSch.Panel1.Controls.Add(this.ctlLgSchEditor);
            // 
            // scSch.Panel2
            // 
            this.scSch.Panel2.Controls.Add(this.ctlLgSchVisual);
            this.scSch.Size = new System.Drawing.Size(1023, 237);
            this.scSch.SplitterDistance = 507;
            this.scSch.SplitterWidth = 3;
            this.scSch.TabIndex = 8;
            // 
            // ctlLgSchEditor
            // 
            this.ctlLgSchEditor.BackColor = System.Drawing.SystemColors.Window;
            this.ctlLgSchEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgSchEditor.Location = new System.Drawing.Point(0, 0);
            this.ctlLgSchEditor.Name = "ctlLgSchEditor";
            this.ctlLgSchEditor.Size = new System.Drawing.Size(507, 237);
            this.ctlLgSchEditor.Source = null;
            this.ctlLgSchEditor.TabIndex = 3;
            // 
            // ctlLgSchVisual
            // 
            this.ctlLgSchVisual.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLgSchVisual.AutoScroll = true;
            this.ctlLgSchVisual.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctlLgSchVisual.Location = new System.Drawing.Point(3, 3);
            this.ctlLgSchVisual.Name = "ctlLgSchVisual";
            this.ctlLgSchVisual.Size = new System.Drawing.Size(507, 231);
            this.ctlLgSchVisual.Source = null;
            this.ctlLgSchVisual.TabIndex = 7;
            // 
            // ctlLgRouter
            // 
            this.ctlLgRouter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlLgRouter.Location = new System.Drawing.Point(0, 0);
            this.ctlLgRouter.Name = "ctlLgRouter";
            this.ctlLgRouter.Size = new System.Drawing.Size(1023, 254);
            this.ctlLgRouter.Source = lgBindings1;
            this.ctlLgRouter.TabIndex = 5;
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRead,
            this.btnWrite,
            this.загрузитьToolStripMenuItem,
            this.сохранитьToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 501);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1026, 24);
            this.menuStrip.TabIndex = 9;
            // 
            // btnRead
            // 
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(78, 20);
            this.btnRead.Text = "Прочитать";
            // 
            // btnWrite
            // 
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(69, 20);
            this.btnWrite.Text = "Записать";
            // 
            // загрузитьToolStripMenuItem
            // 
            this.загрузитьToolStripMenuItem.Name = "загрузитьToolStripMenuItem";
            this.загрузитьToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
            this.загрузитьToolStripMenuItem.Text = "Загрузить";
            // 
            // сохранитьToolStripMenuItem
            // 
            this.сохранитьToolStripMenuItem.Name = "сохранитьToolStripMenuItem";
            this.сохранитьToolStripMenuItem.Size = new System.Drawing.Size(78, 20);
            this.сохранитьToolStripMenuItem.Text = "Сохранить";
            // 
            // scBody
            // 
            this.scBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scBody.Location = new System.Drawing.Point(3, 3);
            this.scBody.Name = "scBody";
            this.scBody.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // scBody.Panel1
            // 
            this.scBody.Panel1.Controls.Add(this.scSch);
            // 
            // scBody.Panel2
            // 
            this.scBody.Panel2.Controls.Add(this.ctlLgRouter);
            this.scBody.Size = new System.Drawing.Size(1023, 495);
            this.scBody.SplitterDistance = 237;
            this.scBody.TabIndex = 10;
            // 
            // ctlLogicScheme
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.scBody);
            this.Name = "ctlLogicScheme";
            this.Size = new System.Drawing.Size(1026, 525);
            this.scSch.Panel1.ResumeLayout(false);
            this.scSch.Panel2.ResumeLayout(false);
            this.scSch.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.scBody.Panel1.ResumeLayout(false);
            this.scBody.Panel2.ResumeLayout(false);
            this.scBody.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ctlLgBindings ctlLgRouter;
        private ctlLgSchEditor ctlLgSchEditor;
        private ctlLgSchVisual ctlLgSchVisual;
        private SplitContainer scSch;
        private MenuStrip menuStrip;
        private ToolStripMenuItem btnRead;
        private ToolStripMenuItem btnWrite;
        private ToolStripMenuItem загрузитьToolStripMenuItem;
        private ToolStripMenuItem сохранитьToolStripMenuItem;
        private SplitContainer scBody;
    }
}
