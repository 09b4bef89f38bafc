/*
 * A WinForms user control that shows and edits a device's commissioning form ("бланк ввода в
 * работу") and writes it to the master device. UpdateCbntInfo rebuilds the view. Worker and
 * company labels come from session or device info. The installation number and place come from the
 * device, or from a locally kept blank in blank.ini. The module table is built from the network
 * specification. The buttons queue scripts on the shared ScriptMachine to erase or write the form
 * and then re-read the specification and form, whose completion calls UpdateCbntInfo again. The
 * static BlankSettings is loaded from blank.ini when the control is built and written back when it
 * is disposed.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms.VisualStyles;

using CommClassLib;
using CommClassLib.Scripts;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.ReportManager;
using CommClassLib.Utils;
using CommClassLib.INI;

namespace PelleLin
{
	public class ctlBlankGoWork : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// InitializeComponent must run before InitializeBlankGoWork, because the latter attaches
		/// handlers to controls that only exist after the designer code has created them.
		/// </summary>
		public ctlBlankGoWork()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeBlankGoWork();
		}
		/// <summary>
		/// Attaches handlers both to this control's widgets and to events of the shared singletons,
		/// so each instance of the control adds its own set of handlers to RequestManager and
		/// ScriptMachine.
		/// </summary>
		protected void InitializeBlankGoWork()
		{
			btnClearBlank.Click += new System.EventHandler( btnClearBlank_Click );
			btnLoadAndLaunch.Click += new System.EventHandler( btnLoadAndLaunch_Click );
			// Ticking or unticking the confirmation box re-evaluates whether the write button may
			// be enabled, using the same rule as for user-level changes.
			cbTrueRemember.Click += new System.EventHandler( btnLoadAndLaunch_Enable );
			RequestManager.UserLevelChanged += btnLoadAndLaunch_Enable;
			// Both Refresh_Blank overloads end in UpdateCbntInfo; only the script-finished one
			// marshals to the UI thread.
			RequestManager.From2DeviceReqInfoSetDelegate += Refresh_Blank;
			ScriptMachine.ExecutableScriptFinished += Refresh_Blank;

			// Saving on Disposed means blank.ini holds whatever UpdateCbntInfo last copied into
			// BlankSettings.
			this.Disposed += new EventHandler(SaveBlankIni);

			// If blank.ini is absent, BlankSettings keeps the empty instance created by its field
			// initializer.
			LoadBlankIni();
		}
		/// <summary>
		/// Directory of the executing assembly; blank.ini is read from here, and SaveBlankIni
		/// computes the same directory again when writing.
		/// </summary>
		private string InitPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

		private const string BlankInitFileName = "blank.ini";

		/// <summary>
		/// Rebuilds the launcher queue from scratch. Stop and Clear come first so no actions from
		/// an earlier run remain. Then firmware and hardware version reads are queued per network
		/// address, followed by one block-properties read. For addresses {2, 3} the queue is FW(2),
		/// HW(2), FW(3), HW(3), properties.
		/// </summary>
		public void GetBlankGoWork()
		{
			Device.LostDevices.UnlostAll();

			List<byte> nwrk = RequestManager.GetAddrListFromNwrkSpec();

			RequestManager.Launcher.Stop();
			RequestManager.Launcher.Clear();
			foreach(byte addr in nwrk)
			{
				RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_FIRMWARE_VER_READ, new object[] { addr }, null, null);
				RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.DEV_HARDWARE_VERSION_READ, new object[] { addr }, null, null);
			}
			// One soft-variant read is queued after all per-address reads, with address 0 and the
			// default holder.
			RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.READ_BLOCK_PROPERTIES, new object[] { (byte)0, t_request_manager_req_holder_type.NONE}, null, null);
			
			RequestManager.Launcher.Start();

		}
		/// <summary>
		/// Refreshes every field and the module table from the shared Device state, and copies
		/// device-supplied values into BlankSettings. Called directly from request-manager events
		/// and through Invoke after scripts finish.
		/// </summary>
		public void UpdateCbntInfo()
		{
			// Блокирование записи бланка и последующей кнопки если КЕДР-2.0 находится в иерархии
			// (a block reached through the hierarchy holds no session of its own)
			if (Device.session_info.State == (byte)cntxt_session_state_t.t_LINK_SESSION_NONE)
			{
				// Without a link session neither erasing nor writing is offered, regardless of
				// user level or the confirmation box.
				btnLoadAndLaunch.Enabled = false;
				btnClearBlank.Enabled = false;
			}
			else
			{
				// When the box is checked, this branch applies the same user-level check as
				// btnLoadAndLaunch_Enable.
				if (cbTrueRemember.Checked)
				{
					// If the box is unchecked, this branch leaves btnLoadAndLaunch.Enabled as it
					// was.
					btnLoadAndLaunch_Enable(this, EventArgs.Empty);
				}
				btnClearBlank.Enabled = true;
			}

			// With a good connection the labels show the session's worker identity; otherwise they
			// show the identity last stored in cbnt_info. btnLoadAndLaunch_Click later copies
			// these label texts back into cbnt_info.
			if (RequestManager.Connection == t_ConnectionStat.Good)
			{
				lbPersonalName.Text = new String(Device.session_info.cbnt_worker_name);
				lbPersonalLastname.Text = new String(Device.session_info.cbnt_worker_surname);
				lbPersonalPatronym.Text = new String(Device.session_info.cbnt_worker_patronym);
				lbCompanyName.Text = new String(Device.session_info.cbnt_company_lbl);
			}
			else
			{
				lbPersonalName.Text = new String(Device.cbnt_info.cbnt_worker_name);
				lbPersonalLastname.Text = new String(Device.cbnt_info.cbnt_worker_surname);
				lbPersonalPatronym.Text = new String(Device.cbnt_info.cbnt_worker_patronym);
				lbCompanyName.Text = new String(Device.cbnt_info.cbnt_company_lbl);
			}

			// An empty result here means the device supplied no number or place, which selects the
			// fallback branches below.
			String CbntNum = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_num_lbl);
			String CbntPlace = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_place_lbl);

			#region Номер установки кедра
			// Если с устройства не пришел номер установки
			if (CbntNum.Length == 0)
			{
				// Проверка на совпадение устройств
				if (BlankSettings.MstUid == Device.MstrDevID.DevUID.ToString())
				{
					// Если бланк содержит действительный номер установки
					if (BlankSettings.blank.cbnt_num_lbl.Length != 0)
					{
						// То заполняем из бланка
						tb_cbnt_num.Text = CommonUtils.GetStringFromCharArray(BlankSettings.blank.cbnt_num_lbl);
					}
					else
					{
						tb_cbnt_num.Enabled = true;
						tb_cbnt_num.Text = "";
					}
				}
				// Если устройство изменилось и бланк недействителен
				else
				{
					tb_cbnt_num.Enabled = true;
					tb_cbnt_num.Text = "";
				}
			}
			// Если с устройства пришел действительный номер установки, то заполняем данными, полученными с устройства и сохраняем в бланк
			else
			{
				// The device value wins and is remembered together with the master UID. A later
				// refresh from the same master with an empty device value then reuses it from the
				// blank. A different master UID leaves an empty, editable box.
				tb_cbnt_num.Text = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_num_lbl);

				BlankSettings.MstUid = Device.MstrDevID.DevUID.ToString();
				BlankSettings.blank.cbnt_num_lbl = Device.cbnt_info.cbnt_num_lbl;
			}
			#endregion
			#region  Место установки
			// Если с устройства место установки не пришел
			if (CbntPlace.Length == 0)
			{
				// Проверка на совпадение устройств
				if (BlankSettings.MstUid == Device.MstrDevID.DevUID.ToString())
				{
					// Если бланк содержит действительное место установки
					if (BlankSettings.blank.cbnt_place_lbl != null && BlankSettings.blank.cbnt_place_lbl.Length != 0)
					{
						// То заполняем из бланка
						tb_cbnt_place.Text = CommonUtils.GetStringFromCharArray(BlankSettings.blank.cbnt_place_lbl);
					}
					else
					{
						tb_cbnt_place.Enabled = true;
						tb_cbnt_place.Text = "";
					}
				}
				// Если устройство изменилось и бланк недействителен
				else
				{
					tb_cbnt_place.Enabled = true;
					tb_cbnt_place.Text = "";
				}
			}
			// Если с устройства пришло действительное место установки, то заполняем данными, полученными с устройства и сохраняем в бланк
			else
			{
				// Same rule as the number: the device value is shown and stored in the blank,
				// keyed by the current master UID.
				tb_cbnt_place.Text = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_place_lbl);

				BlankSettings.MstUid = Device.MstrDevID.DevUID.ToString();
				BlankSettings.blank.cbnt_place_lbl = Device.cbnt_info.cbnt_place_lbl;
			}
			#endregion
			
			// Информация о текущем пользователе бланка
			BlankSettings.blank.cbnt_company_lbl = Device.session_info.cbnt_company_lbl;
			BlankSettings.blank.cbnt_worker_name = Device.session_info.cbnt_worker_name;
			BlankSettings.blank.cbnt_worker_patronym = Device.session_info.cbnt_worker_patronym;
			BlankSettings.blank.cbnt_worker_surname = Device.session_info.cbnt_worker_surname;

			DateTime tmp = new DateTime();
			// On a failed parse of the stored time, the label shows a "no data" text instead of a
			// date.
			if (CommonUtils.TryParseTimeFromCP56(Device.cbnt_info.time, ref tmp))
			{
				lbl_setup_time.Text = tmp.ToString();
			}
			else
			{
				// Время ввода в работу не прочитано
				lbl_setup_time.Text = "нет данных";
			}

			// Вывод информации об установке
			BGW_modul_Table.Items.Clear();

			// Сначала записывает Мастрер
			Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.CCM);
			RequestManager.GetAddrListFromNwrkSpec();

			// Запись мастер-блока в таблицу
			if( Device.MstrDevID.DevUID.Str != null )
			{
				ListViewItem MstrItem = new ListViewItem();
				MstrItem.Text = "1";

				ListViewItem.ListViewSubItem SubItem_Mstr = new ListViewItem.ListViewSubItem();
				SubItem_Mstr.Text = Device.MstrDevID.DevUID.ToString();

				ListViewItem.ListViewSubItem add = new ListViewItem.ListViewSubItem();
				add.Text = DevUtils.Addr2String(Device.MstrDevID.DevAddr);

				ListViewItem.ListViewSubItem SubItem_Mstr_ver = new ListViewItem.ListViewSubItem();
				ListViewItem.ListViewSubItem SubItem_Mstr_hw = new ListViewItem.ListViewSubItem();
				ListViewItem.ListViewSubItem SubItem_Mstr_rend = new ListViewItem.ListViewSubItem();
				
				// The version columns stay blank until firmware data for that address exists, for
				// example before the reads queued by GetBlankGoWork have completed.
				if (Device.BlocksFirmwareDict.ContainsKey(Device.MstrDevID.DevAddr))
				{
					SubItem_Mstr_ver.Text = Device.GetOffFirmwareVerString(Device.MstrDevID.DevAddr);
					SubItem_Mstr_hw.Text = Device.GetHardwareVerString(Device.MstrDevID.DevAddr);
					SubItem_Mstr_rend.Text = Device.GetHardwareRendString( Device.MstrDevID.DevAddr );
				}
				
				// Each row ends up with six cells: number, UID, address, firmware version, board
				// version and variant, matching the six designer columns.
				BGW_modul_Table.Items.Add(MstrItem);
				MstrItem.SubItems.Add(SubItem_Mstr);
				MstrItem.SubItems.Add(add);
				MstrItem.SubItems.Add(SubItem_Mstr_ver);
				MstrItem.SubItems.Add(SubItem_Mstr_hw);
				MstrItem.SubItems.Add(SubItem_Mstr_rend);
			}
			List<t_cbnt_ntwrk_dev_type> eDevTypes = Device.GetDeviceTypesList();

			// Numbering starts at 2 because 1 is reserved for the master row; it still starts at 2
			// when no master row was added.
			int Numb = 2;

			foreach ( t_cbnt_ntwrk_dev_type t in eDevTypes )
			{
				if(Device.CbntNtwrkSpec.ContainsDevType( t ))
				{
					Device_t.t_cbnt_ntwrk_unit_spec[] specs = Device.CbntNtwrkSpec.GetSpecUnits(t);
					if (specs != null)
					{
						foreach( Device_t.t_cbnt_ntwrk_unit_spec specUnit in specs )
						{
							// Записываем в таблицу только блоки с адресами от 0x2-0xE
							if( Device_t.CBNT_NTWRK_DEV_ADD_GET(specUnit.dev_add) >= 0x2 && Device_t.CBNT_NTWRK_DEV_ADD_GET(specUnit.dev_add) < 0xF )
							{	
								String DevUID = String.Empty;
								if(specUnit.id != null)
								{
									// The UID is the ToString of each id element joined with no
									// separator; a null id gives an empty UID cell.
									for(int n = 0; n < specUnit.id.Length; n++)
									{
										DevUID += specUnit.id[n].ToString();
									}
								}
								ListViewItem NewListItem = new ListViewItem();
								NewListItem.Text = Numb.ToString();
								Numb++;

								ListViewItem.ListViewSubItem SubItem_UID = new ListViewItem.ListViewSubItem();
								SubItem_UID.Text = DevUID;

								ListViewItem.ListViewSubItem ar = new ListViewItem.ListViewSubItem();
								ar.Text = DevUtils.Addr2String(specUnit.dev_add);

								ListViewItem.ListViewSubItem SubItem_ver = new ListViewItem.ListViewSubItem();
								ListViewItem.ListViewSubItem SubItem_hw = new ListViewItem.ListViewSubItem();
								ListViewItem.ListViewSubItem SubItem_rend = new ListViewItem.ListViewSubItem();

								// Version lookups key on the full dev_add, whereas the filter
								// above tested only the extracted address.
								if (Device.BlocksFirmwareDict.ContainsKey(specUnit.dev_add))
								{
									SubItem_ver.Text = Device.GetOffFirmwareVerString(specUnit.dev_add);
									SubItem_hw.Text = Device.GetHardwareVerString(specUnit.dev_add);
									SubItem_rend.Text = Device.GetHardwareRendString(specUnit.dev_add);
								}
								
								BGW_modul_Table.Items.Add(NewListItem);
								NewListItem.SubItems.Add(SubItem_UID);
								NewListItem.SubItems.Add(ar);
								NewListItem.SubItems.Add(SubItem_ver);
								NewListItem.SubItems.Add(SubItem_hw);
								NewListItem.SubItems.Add( SubItem_rend);
							}
						}						
					}
				}
			}
		}
		/// <summary>
		/// Runs UpdateCbntInfo on whichever thread raises the request-manager event, without
		/// marshalling.
		/// </summary>
		private void Refresh_Blank(t_request_manager_req_holder_type holder)
		{
			UpdateCbntInfo();
		}

		/// <summary>
		/// Only a finished script with Signature 2 triggers a refresh. Invoke runs UpdateCbntInfo
		/// on the UI thread and blocks the caller until it returns.
		/// </summary>
		private void Refresh_Blank(object sender, ValueEventArgs<Script> e)
		{
			// ReadSpec
			if (e.Value != null && e.Value.Signature == 2)
			{
				this.Invoke(new MethodInvoker(() => 
				{
					UpdateCbntInfo();
				}));
			}
		}

		/// <summary>
		/// Queues the erase first, with REMEMBER_SAVE false, and then the re-reads. Because the
		/// queue keeps this order, the refresh after ReadSpec shows the erased state.
		/// </summary>
		private void btnClearBlank_Click( object sender, EventArgs e )
		{
			if( RequestManager.Connection == t_ConnectionStat.Good )
			{
				const bool REMEMBER_SAVE = false;

				Device.LostDevices.UnlostAll();

				// При стирании обнуляем знаение времени ввода в работу
				ScriptMachine.Queue(CommScripts.EraseDevInfo(REMEMBER_SAVE));

				// И обновляем значения 
				ScriptMachine.Queue(CommScripts.ReadSpec(Device.MstrDevID.DevAddr));
				ScriptMachine.Queue(CommScripts.ReadBlank(0x51));
			}
			else
			{
				MessageBox.Show( "Недоступно без подключения к устройству." );
			}
		}

		/// <summary>
		/// The setup-time label is set to the current time before validation, so it changes even
		/// when the fields turn out empty.
		/// </summary>
		private void btnLoadAndLaunch_Click( object sender, EventArgs e )
		{
			if( RequestManager.Connection == t_ConnectionStat.Good )
			{
				lbl_setup_time.Text = DateTime.Now.ToString();
				
				if (CbntInfoTrimAndCheckForEmptyFields())
				{

					// Each field is cut to a fixed length: 16 characters for place and identity,
					// 10 for the number.
					Device.cbnt_info.cbnt_place_lbl = CommonUtils.GetFixedLengthSubstring(tb_cbnt_place.Text, 16);
					Device.cbnt_info.cbnt_num_lbl = CommonUtils.GetFixedLengthSubstring(tb_cbnt_num.Text, 10);
					Device.cbnt_info.cbnt_worker_name = CommonUtils.GetFixedLengthSubstring(lbPersonalName.Text, 16);
					Device.cbnt_info.cbnt_worker_surname = CommonUtils.GetFixedLengthSubstring(lbPersonalLastname.Text, 16);
					Device.cbnt_info.cbnt_worker_patronym = CommonUtils.GetFixedLengthSubstring(lbPersonalPatronym.Text, 16);
					Device.cbnt_info.cbnt_company_lbl = CommonUtils.GetFixedLengthSubstring(lbCompanyName.Text, 16);
					Device.cbnt_info.time = CommonUtils.GetCurrentTimeInCP56();

					// Записываем бланк и спецификацию в мастер устройство
					ScriptMachine.Queue(CommScripts.WriteBlank( chBxSpecificationBlock.Checked ));

					ScriptMachine.Queue(CommScripts.ReadSpec(Device.MstrDevID.DevAddr));
					ScriptMachine.Queue(CommScripts.ReadBlank(0x51));

					ScriptMachine.Queue(CommScripts.ReadSpec());

					// Сохранение бланка в PDF
					if (chBxBlankInPdf.Checked)
					{
						SaveBlankInPdf();
					}
				}
				else
				{
					MessageBox.Show("Поля бланка ввода в работу не должны быть пустыми!");
				}
			}
			else
			{
				MessageBox.Show( "Недоступно без подключения к устройству." );
			}
		}

		/// <summary>
		/// Only the two text boxes are trimmed, and their trimmed text is written back. The four
		/// labels are compared as they are. The method returns true only when all six are
		/// non-empty.
		/// </summary>
		private bool CbntInfoTrimAndCheckForEmptyFields()
		{
			tb_cbnt_place.Text = tb_cbnt_place.Text.Trim();
			tb_cbnt_num.Text = tb_cbnt_num.Text.Trim();

			if (tb_cbnt_place.Text != string.Empty &&
				tb_cbnt_num.Text != string.Empty &&
				lbPersonalName.Text != string.Empty &&
				lbPersonalLastname.Text != string.Empty &&
				lbPersonalPatronym.Text != string.Empty &&
				lbCompanyName.Text != string.Empty)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Сохранение бланка ввода в работу в pdf.
		/// </summary>
		private void SaveBlankInPdf()
		{

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			String CbntNum = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_num_lbl);
			String CbntPlace = CommonUtils.GetStringFromCharArray(Device.cbnt_info.cbnt_place_lbl);

			// The suggested file name combines the device's number and place strings.
			saveFileDialog.FileName = "Бланк ввода в работу КЕДР-2.0 №" + CbntNum + " " + CbntPlace;
			saveFileDialog.Filter = "PDF (*.pdf)|*.pdf";
			saveFileDialog.DefaultExt = "pdf";

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// ToLower makes the extension test case-insensitive; any other extension skips
					// the report silently.
					if (Path.GetExtension(saveFileDialog.FileName).ToLower() == ".pdf")
					{
						ReportManager.GenerateBlankGoWork(saveFileDialog.FileName, t_dev_type.t_dev_type_cedar2);
					}
				}
				catch (System.Exception)
				{
					MessageBox.Show("Попытка сохранения файла не удалась.");
					return;
				}
			}
		}

		private void btnShowBlank_Click(object sender, EventArgs e)
		{
			if (RequestManager.Connection == t_ConnectionStat.Good)
			{
				// The form is shown modally and disposed once it closes.
				fmActualBlank fmBlank = new fmActualBlank();
				fmBlank.ShowDialog();
				fmBlank.Dispose();
			}
			else
			{
				MessageBox.Show("Недоступно без подключения к устройству.");
			}
		}
		/// <summary>
		/// Matches the EventHandler signature so it can serve the checkbox click, the
		/// UserLevelChanged event and the direct call in UpdateCbntInfo. The button is enabled only
		/// for user level STAFF or higher with the box checked.
		/// </summary>
		private void btnLoadAndLaunch_Enable( object sender, EventArgs e)
		{
			bool Ena = RequestManager_t.Instance.UserLevel >= cntxt_session_state_t.t_LINK_SESSION_STAFF && cbTrueRemember.Checked;
			btnLoadAndLaunch.Enabled = Ena;
		}

		/// <summary>
		/// Считывание информации из бланка .ini
		/// </summary>
		private void LoadBlankIni()
		{

			if (File.Exists(Path.Combine(InitPath, BlankInitFileName)))
			{
				// Replaces the static BlankSettings and pushes its dc_info into the shared Device;
				// SaveBlankIni copies dc_info the other way.
				BlankSettings = InitialSettingsBase.Read(Path.Combine(InitPath, BlankInitFileName), typeof(BlankSettingsIni)) as BlankSettingsIni;
				Device.dc_info = BlankSettings.dc_info;
			}
		}

		/// <summary>
		/// Сохранение информации бланка ввода в .ini
		/// </summary>
		private void SaveBlankIni(object sender, EventArgs e)
		{
			// dc_info is taken back from Device before writing, so changes made elsewhere to
			// Device.dc_info are persisted.
			BlankSettings.dc_info = Device.dc_info;

			string curPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			BlankSettings.Write(Path.Combine(curPath, BlankInitFileName));
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			// The base Component disposal raises the Disposed event, which runs SaveBlankIni.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.BoxName = new System.Windows.Forms.GroupBox();
            this.lbCompanyName = new System.Windows.Forms.Label();
            this.lbPersonalPatronym = new System.Windows.Forms.Label();
            this.lbPersonalName = new System.Windows.Forms.Label();
            this.lbPersonalLastname = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.BoxCbnt = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tb_cbnt_place = new System.Windows.Forms.TextBox();
            this.tb_cbnt_num = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.lbl_setup_time = new System.Windows.Forms.Label();
            this.BoxModule = new System.Windows.Forms.GroupBox();
            this.chBxBlankInPdf = new System.Windows.Forms.CheckBox();
            this.BGW_modul_Table = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.clmnData = new System.Windows.Forms.ColumnHeader();
            this.Исполнение = new System.Windows.Forms.ColumnHeader();
            this.chBxSpecificationBlock = new System.Windows.Forms.CheckBox();
            this.cbTrueRemember = new System.Windows.Forms.CheckBox();
            this.BoxButtons = new System.Windows.Forms.GroupBox();
            this.btnShowBlank = new System.Windows.Forms.Button();
            this.btnClearBlank = new System.Windows.Forms.Button();
            this.btnLoadAndLaunch = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BoxName.SuspendLayout();
            this.BoxCbnt.SuspendLayout();
            this.BoxModule.SuspendLayout();
            this.BoxButtons.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BoxName
            // 
            this.BoxName.BackColor = System.Drawing.Color.White;
            this.BoxName.Controls.Add(this.lbCompanyName);
            this.BoxName.Controls.Add(this.lbPersonalPatronym);
            this.BoxName.Controls.Add(this.lbPersonalName);
            this.BoxName.Controls.Add(this.lbPersonalLastname);
            this.BoxName.Controls.Add(this.label5);
            this.BoxName.Controls.Add(this.label14);
            this.BoxName.Controls.Add(this.label15);
            this.BoxName.Controls.Add(this.label18);
            this.BoxName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.BoxName.Location = new System.Drawing.Point(15, 5);
            this.BoxName.Name = "BoxName";
            this.BoxName.Size = new System.Drawing.Size(395, 135);
            this.BoxName.TabIndex = 0;
            this.BoxName.TabStop = false;
            this.BoxName.Text = "Ввёл в работу";
            // 
            // lbCompanyName
            // 
            this.lbCompanyName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbCompanyName.Location = new System.Drawing.Point(120, 105);
            this.lbCompanyName.Name = "lbCompanyName";
            this.lbCompanyName.Size = new System.Drawing.Size(224, 20);
            this.lbCompanyName.TabIndex = 68;
            this.lbCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbPersonalPatronym
            // 
            this.lbPersonalPatronym.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbPersonalPatronym.Location = new System.Drawing.Point(120, 75);
            this.lbPersonalPatronym.Name = "lbPersonalPatronym";
            this.lbPersonalPatronym.Size = new System.Drawing.Size(224, 20);
            this.lbPersonalPatronym.TabIndex = 67;
            this.lbPersonalPatronym.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbPersonalName
            // 
            this.lbPersonalName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbPersonalName.Location = new System.Drawing.Point(120, 45);
            this.lbPersonalName.Name = "lbPersonalName";
            this.lbPersonalName.Size = new System.Drawing.Size(224, 20);
            this.lbPersonalName.TabIndex = 66;
            this.lbPersonalName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbPersonalLastname
            // 
            this.lbPersonalLastname.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbPersonalLastname.Location = new System.Drawing.Point(120, 15);
            this.lbPersonalLastname.Name = "lbPersonalLastname";
            this.lbPersonalLastname.Size = new System.Drawing.Size(224, 20);
            this.lbPersonalLastname.TabIndex = 65;
            this.lbPersonalLastname.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(22, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 13);
            this.label5.TabIndex = 61;
            this.label5.Text = "Фамилия:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(24, 46);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(32, 13);
            this.label14.TabIndex = 62;
            this.label14.Text = "Имя:";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(25, 79);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(57, 13);
            this.label15.TabIndex = 63;
            this.label15.Text = "Отчество:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(26, 108);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(77, 13);
            this.label18.TabIndex = 64;
            this.label18.Text = "Организация:";
            // 
            // BoxCbnt
            // 
            this.BoxCbnt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BoxCbnt.BackColor = System.Drawing.Color.White;
            this.BoxCbnt.Controls.Add(this.label13);
            this.BoxCbnt.Controls.Add(this.label6);
            this.BoxCbnt.Controls.Add(this.tb_cbnt_place);
            this.BoxCbnt.Controls.Add(this.tb_cbnt_num);
            this.BoxCbnt.Controls.Add(this.label19);
            this.BoxCbnt.Controls.Add(this.lbl_setup_time);
            this.BoxCbnt.Location = new System.Drawing.Point(415, 5);
            this.BoxCbnt.Name = "BoxCbnt";
            this.BoxCbnt.Size = new System.Drawing.Size(415, 135);
            this.BoxCbnt.TabIndex = 1;
            this.BoxCbnt.TabStop = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(30, 63);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(150, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "Заводской номер аппарата:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(30, 22);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(97, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Место установки:";
            // 
            // tb_cbnt_place
            // 
            this.tb_cbnt_place.Location = new System.Drawing.Point(215, 20);
            this.tb_cbnt_place.Name = "tb_cbnt_place";
            this.tb_cbnt_place.Size = new System.Drawing.Size(170, 20);
            this.tb_cbnt_place.TabIndex = 5;
            // 
            // tb_cbnt_num
            // 
            this.tb_cbnt_num.Location = new System.Drawing.Point(215, 60);
            this.tb_cbnt_num.Name = "tb_cbnt_num";
            this.tb_cbnt_num.Size = new System.Drawing.Size(170, 20);
            this.tb_cbnt_num.TabIndex = 6;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(30, 102);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(177, 13);
            this.label19.TabIndex = 4;
            this.label19.Text = "Дата последнего ввода в работу:";
            // 
            // lbl_setup_time
            // 
            this.lbl_setup_time.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_setup_time.Location = new System.Drawing.Point(215, 100);
            this.lbl_setup_time.Name = "lbl_setup_time";
            this.lbl_setup_time.Size = new System.Drawing.Size(170, 20);
            this.lbl_setup_time.TabIndex = 7;
            this.lbl_setup_time.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BoxModule
            // 
            this.BoxModule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BoxModule.BackColor = System.Drawing.Color.White;
            this.BoxModule.Controls.Add(this.chBxBlankInPdf);
            this.BoxModule.Controls.Add(this.BGW_modul_Table);
            this.BoxModule.Controls.Add(this.chBxSpecificationBlock);
            this.BoxModule.Controls.Add(this.cbTrueRemember);
            this.BoxModule.Location = new System.Drawing.Point(15, 145);
            this.BoxModule.Name = "BoxModule";
            this.BoxModule.Size = new System.Drawing.Size(815, 380);
            this.BoxModule.TabIndex = 2;
            this.BoxModule.TabStop = false;
            this.BoxModule.Text = "Модули присутствующие в системе:";
            // 
            // chBxBlankInPdf
            // 
            this.chBxBlankInPdf.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chBxBlankInPdf.BackColor = System.Drawing.Color.White;
            this.chBxBlankInPdf.Location = new System.Drawing.Point(6, 320);
            this.chBxBlankInPdf.Name = "chBxBlankInPdf";
            this.chBxBlankInPdf.Size = new System.Drawing.Size(691, 31);
            this.chBxBlankInPdf.TabIndex = 29;
            this.chBxBlankInPdf.Text = "При записи бланка ввода в работу в КЕДР-2.0, производить сохранение в pdf";
            this.chBxBlankInPdf.UseVisualStyleBackColor = false;
            // 
            // BGW_modul_Table
            // 
            this.BGW_modul_Table.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.BGW_modul_Table.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BGW_modul_Table.AutoArrange = false;
            this.BGW_modul_Table.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.clmnData,
            this.Исполнение});
            this.BGW_modul_Table.FullRowSelect = true;
            this.BGW_modul_Table.GridLines = true;
            this.BGW_modul_Table.HideSelection = false;
            this.BGW_modul_Table.LabelWrap = false;
            this.BGW_modul_Table.Location = new System.Drawing.Point(6, 16);
            this.BGW_modul_Table.Name = "BGW_modul_Table";
            this.BGW_modul_Table.Size = new System.Drawing.Size(803, 279);
            this.BGW_modul_Table.TabIndex = 28;
            this.BGW_modul_Table.UseCompatibleStateImageBehavior = false;
            this.BGW_modul_Table.View = System.Windows.Forms.View.Details;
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
            this.columnHeader3.Width = 121;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Версия ПО";
            this.columnHeader4.Width = 149;
            // 
            // clmnData
            // 
            this.clmnData.Text = "Версия платы";
            this.clmnData.Width = 122;
            // 
            // Исполнение
            // 
            this.Исполнение.Text = "Исполнение";
            this.Исполнение.Width = 105;
            // 
            // chBxSpecificationBlock
            // 
            this.chBxSpecificationBlock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chBxSpecificationBlock.BackColor = System.Drawing.Color.White;
            this.chBxSpecificationBlock.Checked = true;
            this.chBxSpecificationBlock.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBxSpecificationBlock.Location = new System.Drawing.Point(6, 342);
            this.chBxSpecificationBlock.Name = "chBxSpecificationBlock";
            this.chBxSpecificationBlock.Size = new System.Drawing.Size(691, 36);
            this.chBxSpecificationBlock.TabIndex = 27;
            this.chBxSpecificationBlock.Text = "Блокировка спецификации устройства при вводе в работу";
            this.chBxSpecificationBlock.UseVisualStyleBackColor = false;
            // 
            // cbTrueRemember
            // 
            this.cbTrueRemember.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbTrueRemember.BackColor = System.Drawing.Color.White;
            this.cbTrueRemember.Location = new System.Drawing.Point(6, 292);
            this.cbTrueRemember.Name = "cbTrueRemember";
            this.cbTrueRemember.Size = new System.Drawing.Size(691, 36);
            this.cbTrueRemember.TabIndex = 2;
            this.cbTrueRemember.Text = "Исполнительная схема соответствует проектной";
            this.cbTrueRemember.UseVisualStyleBackColor = false;
            // 
            // BoxButtons
            // 
            this.BoxButtons.BackColor = System.Drawing.Color.White;
            this.BoxButtons.Controls.Add(this.btnShowBlank);
            this.BoxButtons.Controls.Add(this.btnClearBlank);
            this.BoxButtons.Controls.Add(this.btnLoadAndLaunch);
            this.BoxButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.BoxButtons.Location = new System.Drawing.Point(836, 0);
            this.BoxButtons.Name = "BoxButtons";
            this.BoxButtons.Size = new System.Drawing.Size(190, 525);
            this.BoxButtons.TabIndex = 1;
            this.BoxButtons.TabStop = false;
            // 
            // btnShowBlank
            // 
            this.btnShowBlank.Location = new System.Drawing.Point(20, 159);
            this.btnShowBlank.Name = "btnShowBlank";
            this.btnShowBlank.Size = new System.Drawing.Size(150, 40);
            this.btnShowBlank.TabIndex = 2;
            this.btnShowBlank.Text = "Показать текущий бланк ввода в работу";
            this.btnShowBlank.UseVisualStyleBackColor = true;
            this.btnShowBlank.Click += new System.EventHandler(this.btnShowBlank_Click);
            // 
            // btnClearBlank
            // 
            this.btnClearBlank.Location = new System.Drawing.Point(20, 80);
            this.btnClearBlank.Name = "btnClearBlank";
            this.btnClearBlank.Size = new System.Drawing.Size(150, 40);
            this.btnClearBlank.TabIndex = 1;
            this.btnClearBlank.Text = "Очистить бланк в КЕДР-2.0";
            this.btnClearBlank.UseVisualStyleBackColor = true;
            // 
            // btnLoadAndLaunch
            // 
            this.btnLoadAndLaunch.Enabled = false;
            this.btnLoadAndLaunch.Location = new System.Drawing.Point(20, 20);
            this.btnLoadAndLaunch.Name = "btnLoadAndLaunch";
            this.btnLoadAndLaunch.Size = new System.Drawing.Size(150, 40);
            this.btnLoadAndLaunch.TabIndex = 0;
            this.btnLoadAndLaunch.Text = "Записать бланк в КЕДР-2.0";
            this.btnLoadAndLaunch.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.BoxButtons);
            this.panel1.Controls.Add(this.BoxName);
            this.panel1.Controls.Add(this.BoxCbnt);
            this.panel1.Controls.Add(this.BoxModule);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1026, 525);
            this.panel1.TabIndex = 2;
            // 
            // ctlBlankGoWork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ctlBlankGoWork";
            this.Size = new System.Drawing.Size(1026, 525);
            this.BoxName.ResumeLayout(false);
            this.BoxName.PerformLayout();
            this.BoxCbnt.ResumeLayout(false);
            this.BoxCbnt.PerformLayout();
            this.BoxModule.ResumeLayout(false);
            this.BoxButtons.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox BoxName;
		private System.Windows.Forms.GroupBox BoxCbnt;
		private System.Windows.Forms.GroupBox BoxModule;
		private System.Windows.Forms.GroupBox BoxButtons;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnShowBlank;
		private System.Windows.Forms.Button btnClearBlank;
		private System.Windows.Forms.Button btnLoadAndLaunch;
		private System.Windows.Forms.CheckBox cbTrueRemember;
		private System.Windows.Forms.CheckBox chBxSpecificationBlock;
		private System.Windows.Forms.Label lbCompanyName;
		private System.Windows.Forms.Label lbPersonalPatronym;
		private System.Windows.Forms.Label lbPersonalName;
		private System.Windows.Forms.Label lbPersonalLastname;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tb_cbnt_place;
		private System.Windows.Forms.TextBox tb_cbnt_num;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label lbl_setup_time;
		private System.Windows.Forms.ListView BGW_modul_Table;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader clmnData;
		private System.Windows.Forms.ColumnHeader Исполнение;
		private System.Windows.Forms.CheckBox chBxBlankInPdf;

		/// <summary>
		/// The static fields are shared by every instance of this control. BlankSettings starts as
		/// an empty instance and is replaced by LoadBlankIni when blank.ini exists.
		/// </summary>
		private static Device_t Device = Device_t.Instance;
		private static RequestManager_t RequestManager = RequestManager_t.Instance;
		private static ScriptMachine ScriptMachine = ScriptMachine.Instance;
		private static CommClassLib.ReportManager.ReportManager ReportManager = CommClassLib.ReportManager.ReportManager.Instance;
		private static BlankSettingsIni BlankSettings = new BlankSettingsIni();


	}
}
