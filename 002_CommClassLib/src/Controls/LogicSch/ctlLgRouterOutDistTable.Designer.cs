using Svg;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using CommClassLib.Controls.Decorators;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch
{
    partial class ctlLgRouterOutDistTable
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
            this.btnDelete = new CommClassLib.Controls.CustomButton();
            this.btnCreate = new CommClassLib.Controls.CustomButton();
            this.dgvTable = new System.Windows.Forms.DataGridView();
            this.clmShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.line1 = new CommClassLib.Controls.Line();
            this.line2 = new CommClassLib.Controls.Line();
            this.line3 = new CommClassLib.Controls.Line();
            this.lblDist = new System.Windows.Forms.Label();
            this.line4 = new CommClassLib.Controls.Line();
            this.dcDgvClickEdit = new CommClassLib.Controls.Decorators.dcDgvClickEdit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnDelete.Appearance.Rotation = 0F;
            this.btnDelete.Appearance.Smoothing = 0F;
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.Location = new System.Drawing.Point(190, 2);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 18);
            this.btnDelete.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnDelete.TabIndex = 32;
            this.btnDelete.Text = "-";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnDelete.UseVisualStyleBackColor = false;
            // 
            // btnCreate
            // 
            this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreate.Appearance.BorderColorBlocked = System.Drawing.SystemColors.ActiveBorder;
            this.btnCreate.Appearance.BorderColorIdle = System.Drawing.SystemColors.ActiveBorder;
            this.btnCreate.Appearance.Rotation = 0F;
            this.btnCreate.Appearance.Smoothing = 0F;
            this.btnCreate.BackColor = System.Drawing.Color.Transparent;
            this.btnCreate.Location = new System.Drawing.Point(162, 2);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(24, 18);
            this.btnCreate.State = CommClassLib.Controls.CustomButton.States.Idle;
            this.btnCreate.TabIndex = 31;
            this.btnCreate.Text = "+";
            this.btnCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCreate.UseVisualStyleBackColor = false;
            // 
            // dgvTable
            // 
            this.dgvTable.AllowUserToAddRows = false;
            this.dgvTable.AllowUserToDeleteRows = false;
            this.dgvTable.AllowUserToResizeRows = false;
            this.dgvTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTable.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmShift,
            this.clmType});
            this.dgvTable.Location = new System.Drawing.Point(1, 22);
            this.dgvTable.MultiSelect = false;
            this.dgvTable.Name = "dgvTable";
            this.dgvTable.RowHeadersVisible = false;
            this.dgvTable.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTable.Size = new System.Drawing.Size(214, 160);
            this.dgvTable.TabIndex = 28;
            // 
            // clmShift
            // 
            this.clmShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmShift.FillWeight = 50F;
            this.clmShift.HeaderText = "Сдвиг";
            this.clmShift.Name = "clmShift";
            // 
            // clmType
            // 
            this.clmType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmType.FillWeight = 50F;
            this.clmType.HeaderText = "Тип";
            this.clmType.Name = "clmType";
            this.clmType.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.clmType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // line1
            // 
            this.line1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line1.Location = new System.Drawing.Point(-1, -3);
            this.line1.Name = "line1";
            this.line1.Size = new System.Drawing.Size(217, 5);
            this.line1.TabIndex = 26;
            // 
            // line2
            // 
            this.line2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line2.LineAngle = 90;
            this.line2.Location = new System.Drawing.Point(214, -3);
            this.line2.Name = "line2";
            this.line2.Size = new System.Drawing.Size(5, 186);
            this.line2.TabIndex = 27;
            // 
            // line3
            // 
            this.line3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.line3.Location = new System.Drawing.Point(1, 180);
            this.line3.Name = "line3";
            this.line3.Size = new System.Drawing.Size(215, 5);
            this.line3.TabIndex = 29;
            // 
            // lblDist
            // 
            this.lblDist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDist.BackColor = System.Drawing.SystemColors.Window;
            this.lblDist.Location = new System.Drawing.Point(2, 1);
            this.lblDist.Name = "lblDist";
            this.lblDist.Size = new System.Drawing.Size(212, 20);
            this.lblDist.TabIndex = 30;
            this.lblDist.Text = "Точки назначения";
            this.lblDist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // line4
            // 
            this.line4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.line4.LineAngle = 90;
            this.line4.Location = new System.Drawing.Point(-1, -2);
            this.line4.Name = "line4";
            this.line4.Size = new System.Drawing.Size(5, 186);
            this.line4.TabIndex = 33;
            // 
            // dcDgvClickEdit
            // 
            this.dcDgvClickEdit.Control = this.dgvTable;
            // 
            // ctlLgRouterOutDistTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnCreate);
            this.Controls.Add(this.dgvTable);
            this.Controls.Add(this.line1);
            this.Controls.Add(this.line2);
            this.Controls.Add(this.line3);
            this.Controls.Add(this.lblDist);
            this.Controls.Add(this.line4);
            this.Name = "ctlLgRouterOutDistTable";
            this.Size = new System.Drawing.Size(216, 184);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Label lblDist;
        private Line line3;
        private Line line2;
        private Line line1;
        private DataGridView dgvTable;
        private DataGridViewTextBoxColumn clmShift;
        private DataGridViewComboBoxColumn clmType;
        private CustomButton btnCreate;
        private CustomButton btnDelete;
        private Line line4;
        private dcDgvClickEdit dcDgvClickEdit;
    }
}
