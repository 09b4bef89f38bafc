/*
 * A WinForms user control that shows a list of LgGateElement objects as grid rows and lets the
 * user add, delete and edit them. Each row keeps its element in Tag. Cells are filled from that
 * element, and when an edit ends they are parsed back into it and then read again, so the grid
 * shows the stored values. Assigning a new Source list raises SourceChanged, which rebuilds every
 * row and updates the buttons. Grid selection feeds SelectedElement, which also updates the
 * buttons, and the create and delete buttons change the Source list in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using CommClassLib.Controls.Decorators;
using CommClassLib.Device;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch {
	public class ctlLgElementsTable : UserControl {
		List<LgGateElement> _Source;
		public List<LgGateElement> Source {
			get { return _Source; }
			set {
				List<LgGateElement> OldValue = _Source;
				List<LgGateElement> NewValue = value;
				// Only a different list instance raises SourceChanged; reassigning the same list
				// after changing its contents does not rebuild the grid, so call Refill for that.
				if (!ReferenceEquals(OldValue, NewValue)) {
					_Source = value;
					OnSourceChanged(OldValue, NewValue);
				}
			}
		}
		public event ChangedEventHandler<List<LgGateElement>> SourceChanged;
		protected void OnSourceChanged(List<LgGateElement> o, List<LgGateElement> n) {
			ChangedEventArgs<List<LgGateElement>> e = new ChangedEventArgs<List<LgGateElement>>(o, n);
			if (SourceChanged != null) SourceChanged(this, e);
		}

		LgGateElement _SelectedElement = null;
		public LgGateElement SelectedElement {
			get { return _SelectedElement; }
			set {
				LgGateElement OldValue = _SelectedElement;
				LgGateElement NewValue = value;
				if (!ReferenceEquals(OldValue, NewValue)) {
					_SelectedElement = value;
					OnSelectedElementChanged(OldValue, NewValue);
				}
			}
		}
		public event ChangedEventHandler<LgGateElement> SelectedElementChanged;
		protected void OnSelectedElementChanged(LgGateElement o, LgGateElement n) {
			ChangedEventArgs<LgGateElement> e = new ChangedEventArgs<LgGateElement>(o, n);
			if (SelectedElementChanged != null) SelectedElementChanged(this, e);
		}

		/// <summary>
		/// MultiSelect is off, so at most one row is selected; with none selected SelectedElement
		/// becomes null, which disables the delete button.
		/// </summary>
		void dgvTable_SelectionChanged(object sender, EventArgs e) {
			LgGateElement tmpE = null;
			if (dgvElements.SelectedRows.Count > 0) {
				tmpE = (LgGateElement)dgvElements.SelectedRows[0].Tag;
			}
			SelectedElement = tmpE;
		}

		/// <summary>
		/// Handlers are attached after InitializeComponent, and the closing btnElements_Enable call
		/// starts both buttons disabled because Source is still null.
		/// </summary>
		public ctlLgElementsTable() {
			InitializeComponent();
			dgvElements.SelectionChanged += dgvTable_SelectionChanged;
			SourceChanged += dgvTable_Rows_Refill;
			dgvElements.CellEndEdit += dgvTable_Cells_Write;
			this.btnElementsCreate.Click += btnElementsCreate_Click;
			this.btnElementsDelete.Click += btnElementsDelete_Click;
			SelectedElementChanged += btnElements_Enable;
			SourceChanged += btnElements_Enable;
			btnElements_Enable();
		}

		/// <summary>
		/// Hides Control.Text so the text is stored in the title label; OnTextChanged copies it
		/// back in case base code raises the event.
		/// </summary>
		[Browsable(true), Category("Appearance")]
		public new string Text {
			get { return lblTitle.Text; }
			set {
				lblTitle.Text = value;
				OnTextChanged(new EventArgs());
			}
		}
		protected override void OnTextChanged(EventArgs e) {
			lblTitle.Text = Text;
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Clearing and re-adding rows in list order keeps row order equal to Source order, which
		/// the index column relies on.
		/// </summary>
		public void Refill() {
			dgvElements.Rows.Clear();
			if (Source != null) {
				foreach (LgGateElement tmpE in Source) {
					dgvTable_Rows_Add(tmpE);
				}
			}
		}
		void dgvTable_Cells_Read() {
			foreach (DataGridViewRow tmpR in dgvElements.Rows) {
				dgvTable_Cells_Read(tmpR);
			}
		}
		/// <summary>
		/// The index column is the 1-based list position, so the element at index 0 shows 1 and an
		/// element missing from Source would show 0. The key column adds the "КЛЮЧ" prefix, so
		/// KeyNum 3 shows as "КЛЮЧ3".
		/// </summary>
		void dgvTable_Cells_Read(DataGridViewRow row) {
			LgGateElement tmpE = (LgGateElement)row.Tag;
			DataGridViewTextBoxCell tmpC0 = (DataGridViewTextBoxCell)row.Cells[0];
			tmpC0.Value = Source.IndexOf(tmpE) + 1;
			DataGridViewTextBoxCell tmpC1 = (DataGridViewTextBoxCell)row.Cells[1];
			tmpC1.Value = LgSourceTypesEx.ToString(tmpE.Source);
			DataGridViewTextBoxCell tmpC2 = (DataGridViewTextBoxCell)row.Cells[2];
			tmpC2.Value = tmpE.BitNum.ToString();
			DataGridViewTextBoxCell tmpC3 = (DataGridViewTextBoxCell)row.Cells[3];
			tmpC3.Value = "КЛЮЧ" + tmpE.KeyNum.ToString();
		}
		/// <summary>
		/// BitNum and KeyNum change only when the text parses as a byte (0–255), and a leading
		/// "КЛЮЧ" is stripped first, so both "КЛЮЧ7" and "7" give KeyNum 7. Text such as "300"
		/// leaves the old value, and the final read writes the stored values back over the cells.
		/// </summary>
		void dgvTable_Cells_Write(DataGridViewRow row) {
			LgGateElement tmpE = (LgGateElement)row.Tag;
			DataGridViewTextBoxCell tmpC1 = (DataGridViewTextBoxCell)row.Cells[1];
			tmpE.Source = LgSourceTypesEx.Parse((string)tmpC1.Value);
			DataGridViewTextBoxCell tmpC2 = (DataGridViewTextBoxCell)row.Cells[2];
			byte tbyC2;
			if (Byte.TryParse(tmpC2.Value as string, out tbyC2)) tmpE.BitNum = tbyC2;
			DataGridViewTextBoxCell tmpC3 = (DataGridViewTextBoxCell)row.Cells[3];
			string tmpS3 = tmpC3.Value as string ?? "";
			if (tmpS3.StartsWith("КЛЮЧ")) tmpS3 = tmpS3.Remove(0, "КЛЮЧ".Length);
			byte tbyC3;
			if (Byte.TryParse(tmpS3, out tbyC3)) tmpE.KeyNum = tbyC3;
			dgvTable_Cells_Read(row);
		}
		void dgvTable_Cells_Write(Object sender, DataGridViewCellEventArgs e) {
			DataGridViewRow row = dgvElements.Rows[e.RowIndex];
			dgvTable_Cells_Write(row);
		}
		/// <summary>
		/// Rows.Add(1) appends one blank row, found as the last row. Setting Selected off and then
		/// on selects it, which through SelectionChanged makes the new element SelectedElement.
		/// </summary>
		void dgvTable_Rows_Add(LgGateElement elm) {
			dgvElements.Rows.Add(1);
			DataGridViewRow tmpR;
			tmpR = dgvElements.Rows[dgvElements.Rows.Count - 1];
			tmpR.Tag = elm;
			tmpR.Selected = false;
			tmpR.Selected = true;
			dgvTable_Cells_Read(tmpR);
		}
		/// <summary>
		/// Rows are matched by reference on Tag, so only the row created for this exact element
		/// object is removed.
		/// </summary>
		void dgvTable_Rows_Remove(LgGateElement elm) {
			for (int tmpRi = 0; tmpRi < dgvElements.Rows.Count; tmpRi++) {
				DataGridViewRow tmpR = dgvElements.Rows[tmpRi];
				if (tmpR.Tag == elm) dgvElements.Rows.RemoveAt(tmpRi);
			}
		}
		void dgvTable_Rows_Refill(object sender, ChangedEventArgs<List<LgGateElement>> e) {
			this.Refill();
		}
		/// <summary>
		/// Adds a default element to the end of Source and a matching row; the button is enabled
		/// only while Source is non-null.
		/// </summary>
		void btnElementsCreate_Click(Object sender, EventArgs e) {
			LgGateElement tmpE = new LgGateElement();
			Source.Add(tmpE);
			dgvTable_Rows_Add(tmpE);
		}
		/// <summary>
		/// The button is enabled only when an element is selected, so tmpE is the element behind
		/// the selected row.
		/// </summary>
		void btnElementsDelete_Click(Object sender, EventArgs e) {
			LgGateElement tmpE = this.SelectedElement;
			Source.Remove(tmpE);
			dgvTable_Rows_Remove(tmpE);
		}
		void btnElements_Enable() {
			btnElementsCreate.Enabled = (Source != null);
			btnElementsDelete.Enabled = (Source != null) && (SelectedElement != null);
		}
		void btnElements_Enable(Object sender, EventArgs e) {
			btnElements_Enable();
		}

		private IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.lblTitle = new Label();
			this.btnElementsDelete = new CustomButton();
			this.btnElementsCreate = new CustomButton();
			this.dgvElements = new DataGridView();
			this.clmElementsInx = new DataGridViewTextBoxColumn();
			this.clmElementsSource = new DataGridViewTextBoxColumn();
			this.clmElementsNum = new DataGridViewTextBoxColumn();
			this.clmElementsKey = new DataGridViewTextBoxColumn();
			this.dcDgvClickEdit = new dcDgvClickEdit();
			((ISupportInitialize)(this.dgvElements)).BeginInit();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblTitle.Location = new Point(4, 4);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(414, 23);
			this.lblTitle.TabIndex = 10;
			this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// btnElementsDelete
			// 
			this.btnElementsDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnElementsDelete.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
			this.btnElementsDelete.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
			this.btnElementsDelete.Appearance.Rotation = 0F;
			this.btnElementsDelete.Appearance.Smoothing = 1F;
			this.btnElementsDelete.BackColor = Color.Transparent;
			this.btnElementsDelete.Location = new Point(452, 2);
			this.btnElementsDelete.Name = "btnElementsDelete";
			this.btnElementsDelete.Size = new Size(24, 24);
			this.btnElementsDelete.State = CustomButton.States.Idle;
			this.btnElementsDelete.TabIndex = 9;
			this.btnElementsDelete.Text = "-";
			this.btnElementsDelete.TextAlign = ContentAlignment.MiddleCenter;
			this.btnElementsDelete.UseVisualStyleBackColor = false;
			// 
			// btnElementsCreate
			// 
			this.btnElementsCreate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnElementsCreate.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
			this.btnElementsCreate.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
			this.btnElementsCreate.Appearance.Rotation = 0F;
			this.btnElementsCreate.Appearance.Smoothing = 1F;
			this.btnElementsCreate.BackColor = Color.Transparent;
			this.btnElementsCreate.Location = new Point(424, 2);
			this.btnElementsCreate.Name = "btnElementsCreate";
			this.btnElementsCreate.Size = new Size(24, 24);
			this.btnElementsCreate.State = CustomButton.States.Idle;
			this.btnElementsCreate.TabIndex = 7;
			this.btnElementsCreate.Text = "+";
			this.btnElementsCreate.TextAlign = ContentAlignment.MiddleCenter;
			this.btnElementsCreate.UseVisualStyleBackColor = false;
			// 
			// dgvElements
			// 
			this.dgvElements.AllowUserToAddRows = false;
			this.dgvElements.AllowUserToDeleteRows = false;
			this.dgvElements.AllowUserToResizeRows = false;
			this.dgvElements.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dgvElements.BackgroundColor = SystemColors.ControlLightLight;
			this.dgvElements.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvElements.Columns.AddRange(new DataGridViewColumn[] {
				this.clmElementsInx,
				this.clmElementsSource,
				this.clmElementsNum,
				this.clmElementsKey});
			this.dgvElements.Location = new Point(3, 31);
			this.dgvElements.MultiSelect = false;
			this.dgvElements.Name = "dgvElements";
			this.dgvElements.RowHeadersVisible = false;
			this.dgvElements.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dgvElements.Size = new Size(474, 184);
			this.dgvElements.TabIndex = 8;
			// 
			// clmElementsInx
			// 
			this.clmElementsInx.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.clmElementsInx.FillWeight = 15F;
			this.clmElementsInx.HeaderText = "Индекс";
			this.clmElementsInx.Name = "clmElementsInx";
			this.clmElementsInx.ReadOnly = true;
			// 
			// clmElementsSource
			// 
			this.clmElementsSource.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.clmElementsSource.FillWeight = 25F;
			this.clmElementsSource.HeaderText = "Источник";
			this.clmElementsSource.Name = "clmElementsSource";
			// 
			// clmElementsNum
			// 
			this.clmElementsNum.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.clmElementsNum.FillWeight = 15F;
			this.clmElementsNum.HeaderText = "Номер";
			this.clmElementsNum.Name = "clmElementsNum";
			// 
			// clmElementsKey
			// 
			this.clmElementsKey.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.clmElementsKey.FillWeight = 40F;
			this.clmElementsKey.HeaderText = "Ключ";
			this.clmElementsKey.Name = "clmElementsKey";
			// 
			// dcDgvClickEdit
			// 
			this.dcDgvClickEdit.Control = this.dgvElements;
			// 
			// ctlLgElementsTable
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.btnElementsDelete);
			this.Controls.Add(this.btnElementsCreate);
			this.Controls.Add(this.dgvElements);
			this.Name = "ctlLgElementsTable";
			this.Size = new Size(480, 218);
			((ISupportInitialize)(this.dgvElements)).EndInit();
			this.ResumeLayout(false);
		}

		private Label lblTitle;
		private CustomButton btnElementsDelete;
		private CustomButton btnElementsCreate;
		private DataGridView dgvElements;
		private DataGridViewTextBoxColumn clmElementsInx;
		private DataGridViewTextBoxColumn clmElementsSource;
		private DataGridViewTextBoxColumn clmElementsNum;
		private DataGridViewTextBoxColumn clmElementsKey;
		private dcDgvClickEdit dcDgvClickEdit;
	}
}
