/*
 * Shows a read-only form with the commissioning record held by the shared Device_t singleton:
 * installation place, serial number, commissioning time, the person and organization, and a table
 * of modules found in the system. Everything is filled once in the constructor, so the form shows
 * the data as it stood when the form was created. The table gets a master row first, then one row
 * for each network unit whose address passes a range check. The button passes a chosen path to the
 * ReportManager singleton, which writes the record as a PDF.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using CommClassLib;
using CommClassLib.Utils;
using CommClassLib.RequestManager;
using CommClassLib.ReportManager;
using CommClassLib.ViewManager;
using CommClassLib.Device;

namespace PelleLin
{
    /// <summary>
    /// The form keeps no data of its own beyond control references; every value it shows is read
    /// from the singletons taken in the constructor.
    /// </summary>
    public class fmActualBlank : System.Windows.Forms.Form
    {

		# region приватные переменные
		/// <summary>
		/// These four come from singleton Instance properties, so this form shares them with the
		/// rest of the program and does not own them.
		/// </summary>
		private RequestManager_t req_manager;
        private CommClassLib.Device.Device_t Device;
        private ViewManager view_manager;
        private ReportManager report_manager;
		# endregion
		private System.ComponentModel.IContainer components;

		# region объявление элементов формы
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label lb_cbnt_place;
        private System.Windows.Forms.Label lb_cbnt_num;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lbl_setup_time;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbCompanyName;
        private System.Windows.Forms.Label lbPersonalPatronym;
        private System.Windows.Forms.Label lbPersonalName;
        private System.Windows.Forms.Label lbPersonalLastname;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ListView lvUIDs;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader clmnData;
        private System.Windows.Forms.ColumnHeader Исполнение;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btn_save_dev_info;
        #endregion

		# region конструктор
		public fmActualBlank()
        {
            this.req_manager = RequestManager_t.Instance;
            this.Device      = CommClassLib.Device.Device_t.Instance;
            this.view_manager = CommClassLib.ViewManager.ViewManager.Instance;
            this.report_manager = CommClassLib.ReportManager.ReportManager.Instance;

            //
            // Необходимый для конструктора вызов
            //
            InitializeComponent();

            // The labels exist only after InitializeComponent has run, so these assignments must
            // stay after that call; each stored char array is turned into display text by
            // CommonUtils.GetStringFromCharArray.
            lb_cbnt_place.Text = CommonUtils.GetStringFromCharArray(
                                                    this.Device.cbnt_info.cbnt_place_lbl);
            lb_cbnt_num.Text = CommonUtils.GetStringFromCharArray(
                                                    this.Device.cbnt_info.cbnt_num_lbl);
            lbPersonalName.Text = CommonUtils.GetStringFromCharArray(
                                                    this.Device.cbnt_info.cbnt_worker_name);
            lbPersonalLastname.Text = CommonUtils.GetStringFromCharArray(
                                                    this.Device.cbnt_info.cbnt_worker_surname);
            lbPersonalPatronym.Text = CommonUtils.GetStringFromCharArray(
                                                    this.Device.cbnt_info.cbnt_worker_patronym);
            lbCompanyName.Text = CommonUtils.GetStringFromCharArray(
                                                    this.Device.cbnt_info.cbnt_company_lbl);
            // распарсинг даты и времени
            System.DateTime dt = new DateTime();
            // TryParseTimeFromCP56 fills dt by reference and returns false when the stored time
            // cannot be parsed; in that case a fixed "no data" text is shown instead of a default
            // DateTime.
            if(CommonUtils.TryParseTimeFromCP56(this.Device.cbnt_info.time,ref dt))
            {
                // дата верна, инициализация полей
                lbl_setup_time.Text = dt.ToString();
            }
            else
            {
                // дата превратилась в песок, забиваем blank
                lbl_setup_time.Text = "нет данных";
            }

            // теперь вывод перечня блоков КЕДР
            lvUIDs.Items.Clear();
            // отправляем запрос на получение данных из фрейма ТС
			this.req_manager.GetAddrListFromNwrkSpec();
            // The address-list request and the CCM UID fetch are issued before any of the reads
            // below, which all take their values from the device's stored state.
            this.Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.CCM);

            

            // The master row is added only when its UID string is non-null, and it is always
            // numbered "1".
            if(this.Device.MstrDevID.DevUID.Str != null)
            {
                ListViewItem lvi = new ListViewItem();
				lvi.Text = "1";
                ListViewItem.ListViewSubItem lvi_uid = new ListViewItem.ListViewSubItem();
                lvi_uid.Text = this.Device.MstrDevID.DevUID.ToString();
                ListViewItem.ListViewSubItem lvi_addr = new ListViewItem.ListViewSubItem();
                lvi_addr.Text = DevUtils.Addr2String(this.Device.MstrDevID.DevAddr);
				ListViewItem.ListViewSubItem lvi_firm = new ListViewItem.ListViewSubItem();
				ListViewItem.ListViewSubItem lvi_hard = new ListViewItem.ListViewSubItem();
				ListViewItem.ListViewSubItem lvi_rend = new ListViewItem.ListViewSubItem();
				// Version columns are filled only when BlocksFirmwareDict has an entry for the
				// address; otherwise the three subitems stay empty but are still added, so each
				// row has six cells matching the six columns.
				if(this.Device.BlocksFirmwareDict.ContainsKey(this.Device.MstrDevID.DevAddr))
				{
					lvi_firm.Text =  this.Device.GetOffFirmwareVerString(this.Device.MstrDevID.DevAddr);
					lvi_hard.Text = this.Device.GetHardwareVerString(this.Device.MstrDevID.DevAddr);
					lvi_rend.Text = this.Device.GetHardwareRendString(this.Device.MstrDevID.DevAddr);

				}
				lvUIDs.Items.Add(lvi);
				lvi.SubItems.Add(lvi_uid);
				lvi.SubItems.Add(lvi_addr);
				lvi.SubItems.Add(lvi_firm);
				lvi.SubItems.Add(lvi_hard);
				lvi.SubItems.Add(lvi_rend);
			}

			// выведем имеющиеся мгновенники
			List<CommClassLib.Utils.t_cbnt_ntwrk_dev_type> list = this.Device.GetDeviceTypesList();

			// Numbering of unit rows starts at 2 whether or not the master row was added.
			int cnt = 2;
			foreach(t_cbnt_ntwrk_dev_type type in list)
			{
				// Types not present in the network spec, or whose GetSpecUnits result is null, add
				// no rows.
				if( this.Device.CbntNtwrkSpec.ContainsDevType( type ) )
				{
					Device_t.t_cbnt_ntwrk_unit_spec[] arr = this.Device.CbntNtwrkSpec.GetSpecUnits( type );
					if(arr != null)
					{
						// Units whose address from CBNT_NTWRK_DEV_ADD_GET is below 2 or at least
						// 15 are skipped, so only values 2 through 14 get a row; for example, a
						// unit giving 15 is left out.
						foreach(Device_t.t_cbnt_ntwrk_unit_spec unit_spec in arr)
						{
							// если адрес не туда, выходим
							if(Device_t.CBNT_NTWRK_DEV_ADD_GET( unit_spec.dev_add ) < 2 || 
                                Device_t.CBNT_NTWRK_DEV_ADD_GET(unit_spec.dev_add) >= 15) continue;

							// The UID text is each id element's ToString() joined with no
							// separator, so elements 1, 23 and 4 give "1234"; a null id leaves the
							// column empty.
							string str_add = System.String.Empty;
							if(unit_spec.id != null)
							{
								for(int i=0;i<unit_spec.id.Length;i++)
								{
									str_add += unit_spec.id[i].ToString();
								}
							}
						
							ListViewItem lvi = new ListViewItem();
                            lvi.Text = cnt.ToString();
                            // cnt rises only for rows actually added, so skipped units leave no
                            // gaps in the numbering.
                            cnt++;
							ListViewItem.ListViewSubItem lvi_uid = new ListViewItem.ListViewSubItem();
							lvi_uid.Text = str_add;
							ListViewItem.ListViewSubItem lvi_addr = new ListViewItem.ListViewSubItem();
							lvi_addr.Text = DevUtils.Addr2String(unit_spec.dev_add);
							ListViewItem.ListViewSubItem lvi_firm = new ListViewItem.ListViewSubItem();
							ListViewItem.ListViewSubItem lvi_hard = new ListViewItem.ListViewSubItem();
							ListViewItem.ListViewSubItem lvi_rend = new ListViewItem.ListViewSubItem();
							if(this.Device.BlocksFirmwareDict.ContainsKey(unit_spec.dev_add))
							{
								lvi_firm.Text =  this.Device.GetOffFirmwareVerString(unit_spec.dev_add);
								lvi_hard.Text = this.Device.GetHardwareVerString(unit_spec.dev_add);
								lvi_rend.Text = this.Device.GetHardwareRendString(unit_spec.dev_add);

							}
							lvUIDs.Items.Add(lvi);
							lvi.SubItems.Add(lvi_uid);
							lvi.SubItems.Add(lvi_addr);
							lvi.SubItems.Add(lvi_firm);
							lvi.SubItems.Add(lvi_hard);
							lvi.SubItems.Add(lvi_rend);
						}
					}
				}
			}

        }
		# endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The component container is disposed only on an explicit Dispose (disposing true);
			// the base form then releases its own resources in either case.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the layout. The column order set here (number, UID, type and number, firmware
		/// version, board version, execution) is the order in which the constructor appends
		/// subitems to each row.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.lb_cbnt_place = new System.Windows.Forms.Label();
			this.lb_cbnt_num = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.lbl_setup_time = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lbCompanyName = new System.Windows.Forms.Label();
			this.lbPersonalPatronym = new System.Windows.Forms.Label();
			this.lbPersonalName = new System.Windows.Forms.Label();
			this.lbPersonalLastname = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.lvUIDs = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.clmnData = new System.Windows.Forms.ColumnHeader();
			this.Исполнение = new System.Windows.Forms.ColumnHeader();
			this.label7 = new System.Windows.Forms.Label();
			this.btn_save_dev_info = new System.Windows.Forms.Button();
			this.groupBox8.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.lb_cbnt_place);
			this.groupBox8.Controls.Add(this.lb_cbnt_num);
			this.groupBox8.Controls.Add(this.label13);
			this.groupBox8.Controls.Add(this.label6);
			this.groupBox8.Controls.Add(this.label19);
			this.groupBox8.Controls.Add(this.lbl_setup_time);
			this.groupBox8.Location = new System.Drawing.Point(369, 12);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size(353, 135);
			this.groupBox8.TabIndex = 22;
			this.groupBox8.TabStop = false;
			// 
			// lb_cbnt_place
			// 
			this.lb_cbnt_place.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lb_cbnt_place.Location = new System.Drawing.Point(169, 18);
			this.lb_cbnt_place.Name = "lb_cbnt_place";
			this.lb_cbnt_place.Size = new System.Drawing.Size(166, 20);
			this.lb_cbnt_place.TabIndex = 23;
			this.lb_cbnt_place.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lb_cbnt_num
			// 
			this.lb_cbnt_num.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lb_cbnt_num.Location = new System.Drawing.Point(169, 56);
			this.lb_cbnt_num.Name = "lb_cbnt_num";
			this.lb_cbnt_num.Size = new System.Drawing.Size(166, 20);
			this.lb_cbnt_num.TabIndex = 2;
			this.lb_cbnt_num.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(13, 60);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(150, 13);
			this.label13.TabIndex = 0;
			this.label13.Text = "Заводской номер аппарата:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(13, 21);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(97, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Место установки:";
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(13, 99);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(115, 13);
			this.label19.TabIndex = 0;
			this.label19.Text = "Дата ввода в работу:";
			// 
			// lbl_setup_time
			// 
			this.lbl_setup_time.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbl_setup_time.Location = new System.Drawing.Point(169, 97);
			this.lbl_setup_time.Name = "lbl_setup_time";
			this.lbl_setup_time.Size = new System.Drawing.Size(166, 20);
			this.lbl_setup_time.TabIndex = 1;
			this.lbl_setup_time.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lbCompanyName);
			this.groupBox1.Controls.Add(this.lbPersonalPatronym);
			this.groupBox1.Controls.Add(this.lbPersonalName);
			this.groupBox1.Controls.Add(this.lbPersonalLastname);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label14);
			this.groupBox1.Controls.Add(this.label15);
			this.groupBox1.Controls.Add(this.label18);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(351, 135);
			this.groupBox1.TabIndex = 21;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Ввел в работу";
			// 
			// lbCompanyName
			// 
			this.lbCompanyName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbCompanyName.Location = new System.Drawing.Point(101, 102);
			this.lbCompanyName.Name = "lbCompanyName";
			this.lbCompanyName.Size = new System.Drawing.Size(224, 20);
			this.lbCompanyName.TabIndex = 60;
			this.lbCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbPersonalPatronym
			// 
			this.lbPersonalPatronym.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbPersonalPatronym.Location = new System.Drawing.Point(101, 73);
			this.lbPersonalPatronym.Name = "lbPersonalPatronym";
			this.lbPersonalPatronym.Size = new System.Drawing.Size(224, 20);
			this.lbPersonalPatronym.TabIndex = 59;
			this.lbPersonalPatronym.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbPersonalName
			// 
			this.lbPersonalName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbPersonalName.Location = new System.Drawing.Point(101, 45);
			this.lbPersonalName.Name = "lbPersonalName";
			this.lbPersonalName.Size = new System.Drawing.Size(224, 20);
			this.lbPersonalName.TabIndex = 58;
			this.lbPersonalName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbPersonalLastname
			// 
			this.lbPersonalLastname.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbPersonalLastname.Location = new System.Drawing.Point(101, 17);
			this.lbPersonalLastname.Name = "lbPersonalLastname";
			this.lbPersonalLastname.Size = new System.Drawing.Size(224, 20);
			this.lbPersonalLastname.TabIndex = 57;
			this.lbPersonalLastname.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(18, 22);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(59, 13);
			this.label5.TabIndex = 0;
			this.label5.Text = "Фамилия:";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(18, 48);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(32, 13);
			this.label14.TabIndex = 0;
			this.label14.Text = "Имя:";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(18, 74);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(57, 13);
			this.label15.TabIndex = 0;
			this.label15.Text = "Отчество:";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(18, 103);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(77, 13);
			this.label18.TabIndex = 0;
			this.label18.Text = "Организация:";
			// 
			// lvUIDs
			// 
			this.lvUIDs.Alignment = System.Windows.Forms.ListViewAlignment.Default;
			this.lvUIDs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lvUIDs.AutoArrange = false;
			this.lvUIDs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3,
				this.columnHeader4,
				this.clmnData,
				this.Исполнение});
			this.lvUIDs.FullRowSelect = true;
			this.lvUIDs.GridLines = true;
			this.lvUIDs.HideSelection = false;
			this.lvUIDs.LabelWrap = false;
			this.lvUIDs.Location = new System.Drawing.Point(14, 169);
			this.lvUIDs.Name = "lvUIDs";
			this.lvUIDs.Size = new System.Drawing.Size(709, 256);
			this.lvUIDs.TabIndex = 24;
			this.lvUIDs.UseCompatibleStateImageBehavior = false;
			this.lvUIDs.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "№";
			this.columnHeader1.Width = 51;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "UID";
			this.columnHeader2.Width = 211;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Тип и номер";
			this.columnHeader3.Width = 123;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Версия ПО";
			this.columnHeader4.Width = 98;
			// 
			// clmnData
			// 
			this.clmnData.Text = "Версия платы";
			this.clmnData.Width = 122;
			// 
			// Исполнение
			// 
			this.Исполнение.Text = "Исполнение";
			this.Исполнение.Width = 77;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(21, 150);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(194, 13);
			this.label7.TabIndex = 23;
			this.label7.Text = "Модули, присутствующие в системе:";
			// 
			// btn_save_dev_info
			// 
			this.btn_save_dev_info.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btn_save_dev_info.Location = new System.Drawing.Point(527, 437);
			this.btn_save_dev_info.Name = "btn_save_dev_info";
			this.btn_save_dev_info.Size = new System.Drawing.Size(196, 40);
			this.btn_save_dev_info.TabIndex = 25;
			this.btn_save_dev_info.Text = "Сохранить текущий бланк в PDF";
			this.btn_save_dev_info.UseVisualStyleBackColor = true;
			this.btn_save_dev_info.Click += new System.EventHandler(this.btn_save_dev_info_Click);
			// 
			// fmActualBlank
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(751, 489);
			this.Controls.Add(this.btn_save_dev_info);
			this.Controls.Add(this.lvUIDs);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.groupBox8);
			this.Controls.Add(this.groupBox1);
			this.Name = "fmActualBlank";
			this.Text = "Текущий бланк ввода в работу";
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        /// <summary>
        /// Opens a save dialog with a default file name built from the serial number and
        /// installation place and a PDF-only filter.
        /// </summary>
        private void btn_save_dev_info_Click(object sender, EventArgs e)
        {
            SaveFileDialog file_dlg = new SaveFileDialog();

            string str_cbnt_num = CommonUtils.GetStringFromCharArray(this.Device.cbnt_info.cbnt_num_lbl);
            string str_cbnt_place = CommonUtils.GetStringFromCharArray(this.Device.cbnt_info.cbnt_place_lbl);
				
            file_dlg.FileName = "Бланк ввода в работу КЕДР-2.0 №" + str_cbnt_num + " " + str_cbnt_place;
            file_dlg.Filter = "PDF (*.pdf)|*.pdf";
            file_dlg.DefaultExt = "pdf";

			if (file_dlg.ShowDialog() == DialogResult.OK) 
			{
				try
				{
                    // The report is generated only when the chosen path ends in ".pdf" in any
                    // letter case; any other extension makes the click do nothing, with no
                    // message.
                    if (System.IO.Path.GetExtension(file_dlg.FileName).ToLower() == ".pdf")
                    {
                        List<string> f_names = new List<string>();

                        // Any exception thrown while generating is caught and reported with a
                        // single message box, and the form stays open.
                        this.report_manager.GenerateBlankGoWork(file_dlg.FileName, t_dev_type.t_dev_type_cedar2);
                    }
				}
				catch(Exception)
				{
					MessageBox.Show("Попытка сохранения файла не удалась.");
				}
			}
        }

    }
}
