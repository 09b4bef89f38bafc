/*
 * Builds and refreshes the form rows for settings that are meant to be shared by every block, and
 * marks any row whose value is not the same in all blocks. FillOneForAllSettings picks a reference
 * block and reads three fields from it: the command-processing scenario byte, the global alarm
 * uint bit word and the profile DESC byte. It adds a label/editor pair for each to the
 * SettingsHolder, and each editor's Tag holds the IdentityStruct it came from.
 * UpdateAllOneForAllValues later walks the holder's controls, reads those Tags and reloads the
 * values from the master block. Both methods call IsReallyOneForAllParam to get the addresses of
 * blocks whose value differs or is missing. A non-empty result colours the control Tomato and
 * leads to a single warning box at the end of the call.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelleLin.Controls;

namespace PelleLin.BlockSettings.BlockSettingsShow
{
	/// <summary>
	/// A static class with no fields, so each call reads fresh settings from the device and depends
	/// only on its arguments and the Device_t singleton.
	/// </summary>
	public static class BlockSettingsShow_OneForAllSettings
	{
		/// <summary>
		/// Rows are added in a fixed order: scenario, then the alarm header and its ten bit rows,
		/// then DESC. A field that cannot be read adds no row, and an empty settings dictionary
		/// adds nothing.
		/// </summary>
		public static void FillOneForAllSettings(SettingsHolder _settingsHolder,CommClassLib.Device.Device_t device )
		{
			// Set by any row found to differ between blocks, so that the warning box at the end is
			// shown at most once per call.
			bool        eqParams = false;

			// The master address comes from the singleton, while the settings dictionary comes
			// from the device argument.
			Device_t device_t = Device_t.Instance;
			var devSett = device.GetActualSettings();
			BlockSettingsAbstract currSett = null;
			// The reference block is the master's own entry if there is one; otherwise it is the
			// last value in the dictionary's enumeration order.
			if( devSett.ContainsKey( device_t.MstrDevID.DevAddr ) == true )
			{
				currSett = devSett[ device_t.MstrDevID.DevAddr ];
			}
			else
			if( devSett.Count > 0)
			{
				BlockSettingsAbstract[] arr = new BlockSettingsAbstract[devSett.Count];
				devSett.Values.CopyTo( arr, 0 );
				//последний в списке будет кандидатом
				currSett = arr[ arr.Length-1 ];
			}
			if(  currSett  != null )
			{
				// This same identity becomes the ComboBox Tag, which lets UpdateAllOneForAllValues
				// find this control and reload it.
				IdentityStruct identity = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO, -1, -1);
				object val;
				if( currSett.GetSettingsField(identity, out val) == true)
				{
					// The unboxing cast needs the field to be a boxed byte; any other boxed type
					// throws InvalidCastException here.
					byte v = (byte) val;
					string vStr = "";
					var sc = Device_t.CmdsProcessScenarioEx.Parse(v);
					if( sc != null )
					{
						vStr = Device_t.CmdsProcessScenarioEx.ToString(sc.Value);
					}
					else
					{
						vStr = v.ToString();
					}

					Label lb = new Label();
					lb.Text = "Сценарий отработки команд";

					ComboBox cb = new ComboBox();
					// Marks every wheel event as handled, so scrolling the settings panel over
					// this box does not change its selection.
					cb.MouseWheel += ( sender, e) => { ( (HandledMouseEventArgs)e ).Handled = true; };
					cb.Items.AddRange( Device_t.CmdsProcessScenarioEx.ToStringsAll() );
					cb.Tag = identity;
					// IndexOf compares the whole string, so the text from
					// CmdsProcessScenarioEx.ToString must match one of the entries from
					// ToStringsAll exactly.
					int index = cb.Items.IndexOf(vStr);
					if( index >= 0)
					{
						cb.SelectedIndex = index;
					}
					else
					{
						cb.Text = vStr;
					}
					_settingsHolder.LineAdd(lb, cb);
					ToolTip tp = new ToolTip();
					tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
					tp.ShowAlways = false;

					// Any block whose value differs or is missing paints the box Tomato; otherwise
					// it is forced back to White.
					if( IsReallyOneForAllParam(identity).Count > 0 )
					{
						cb.BackColor = System.Drawing.Color.Tomato;
						eqParams = true;
					}
					else
					{
						cb.BackColor = System.Drawing.Color.White;
					}
				}


				// GLOBAL_ALRM_SETT is read as a single uint, and each of the ten combo boxes below
				// shows and edits one bit of it.
				identity = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1);
				if (currSett.GetSettingsField(identity, out val) == true )
				{
					uint v = (uint) val;
					// The check runs once on the whole word, so if any bit differs in any block,
					// all ten rows turn Tomato together, even rows whose own bit matches.
					var otherValues = IsReallyOneForAllParam( new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, -1, -1) );

					//группа настроек ВУ
					{
						Label lb = new Label();
						lb.Text = "Настройка квитирования предупреждений и неисправностей";
						System.Drawing.Font font = new System.Drawing.Font(lb.Font.FontFamily, lb.Font.Size + 1.0f, System.Drawing.FontStyle.Bold );
						lb.Font = font;
						// An empty Control fills the editor cell, so the bold header takes a full
						// row of its own.
						Control cnt = new Control();
						_settingsHolder.LineAdd(lb, cnt);

						lb = new Label();
						lb.Text = "Способ сброса сигнализации \"Неисправность устройства\"";
						ComboBox cb = new ComboBox();
						cb.MouseWheel += ( sender, e) => { ( (HandledMouseEventArgs)e ).Handled = true; };
						cb.Items.AddRange( new string[]{ "Ручной", "Автоматический"} );
						Device_t.enumBITS_GlobalAlarmSett t = Device_t.enumBITS_GlobalAlarmSett.ALL_DEV_FAULTS_WITHOUT_CHECK_BACK_BIT;
						// A set bit selects index 1 ("Автоматический") and a clear bit selects
						// index 0. For example, when v contains t's bit, v & t is nonzero and the
						// box shows index 1.
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						ToolTip tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}

						lb = new Label();
						lb.Text = "Способ сброса сигнализации \"Предупреждение\"";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Ручной", "Автоматический" });
						t = Device_t.enumBITS_GlobalAlarmSett.ALL_WARNINGS_WITHOUT_CHECK_BACK_BIT;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}

						lb = new Label();
						lb.Text = "Способ сброса сигнализации \"Неисправность канала\"";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Ручной", "Автоматический" });
						t = Device_t.enumBITS_GlobalAlarmSett.ALL_CH_FAULTS_WITHOUT_CHCK_BCK_BIT;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						// These rows use the same rule with other labels: a set bit selects
						// "Предупреждение" and a clear bit selects "Неисправность".
						lb = new Label();
						lb.Text = "Ошибка автоконтроля выхода МИР";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
						t = Device_t.enumBITS_GlobalAlarmSett.ERM_UNITED_FAULT_IS_WARNING;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						lb = new Label();
						lb.Text = "Ошибка автоконтроля выхода ВЫХ";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
						t = Device_t.enumBITS_GlobalAlarmSett.OUTPUTS_UNITED_FAULT_IS_WARNING;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						lb = new Label();
						lb.Text = "Ошибка автоконтроля входа ВХ";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
						t = Device_t.enumBITS_GlobalAlarmSett.INPUTS_UNITED_SELFCHECK_FAULT_IS_WARNING;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						lb = new Label();
						lb.Text = "Снижена изоляция в цепи ДВ";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
						t = Device_t.enumBITS_GlobalAlarmSett.INPUTS_UNITED_LEAKAGE_FAULT_IS_WARNING;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						lb = new Label();
						lb.Text = "Замыкание на землю в цепях ВХ";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Неисправность", "Предупреждение" });
						t = Device_t.enumBITS_GlobalAlarmSett.INPUTS_UNITED_SHORT_CIRCUIT_FAULT_IS_WARNING;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						lb = new Label();
						lb.Text = "Снятие блокировки приемника после исчезновения аппаратной неисправности";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Ручной", "Автоматический" });
						t = Device_t.enumBITS_GlobalAlarmSett.RX_LOCKING_WITHOUT_CHECK_BACK_BIT;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						lb = new Label();
						lb.Text = "Снятие блокировки передатчика после исчезновения аппаратной неисправности";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Ручной", "Автоматический" });
						t = Device_t.enumBITS_GlobalAlarmSett.TX_LOCKING_WITHOUT_CHECK_BACK_BIT;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}


						// The same bit rule applies here: a set bit shows "Включено" and a clear
						// bit shows "Выключено".
						lb = new Label();
						lb.Text = "Отложенное срабатывание сигнализации (5 сек)";
						cb = new ComboBox();
						cb.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };
						cb.Items.AddRange(new string[] { "Выключено", "Включено" });
						t = Device_t.enumBITS_GlobalAlarmSett.ADD_FIVE_SECONDS_GAP_BIT;
						cb.SelectedIndex = ((v & (uint)t) != 0) ? 1 : 0;
						cb.Width = 23;
						cb.Padding = new Padding(5,0,0,0);
						cb.Tag = new IdentityStruct(Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT, t, null);
						_settingsHolder.LineAdd(lb, cb);
						tp = new ToolTip();
						tp.SetToolTip( cb, "Это поле является общим для всех блоков" );
						tp.ShowAlways = false;
						if( otherValues.Count > 0)
						{
							cb.BackColor = System.Drawing.Color.Tomato;
							eqParams = true;
						}
						else
						{
							cb.BackColor = System.Drawing.Color.White;
						}

					}

				}
				//Profile_EXE_PA
				identity = new IdentityStruct(Device_t.enum_profile_exe_pa_identity.DESC, -1, -1);
				// The `is byte` test comes first, so a value of another type skips the row instead
				// of throwing on the cast below.
				if (currSett.GetSettingsField(identity, out val) == true && val is byte)
				{
					Label lb = new Label();
					lb.Text = "Максимально разрешено одновременных команд";
					TextBox tb = new TextBox();
					tb.Text = ((byte)val).ToString();
					tb.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
					tb.Tag = identity; 
					// Key presses in this box go to the shared TextUtils handler.
					tb.KeyPress += CommClassLib.Utils.TextUtils.textBoxUNumericFormat_TextChanged;
					_settingsHolder.LineAdd(lb, tb);
					ToolTip tp = new ToolTip();
					tp.SetToolTip( tb, "Это поле является общим для всех блоков" );
					tp.ShowAlways = false;

					var otherValues = IsReallyOneForAllParam( identity );
					// This comparison decides the colour for the DESC row.
					var otherValues1 = IsReallyOneForAllParam( new IdentityStruct(Device_t.enum_profile_exe_pa_identity.DESC, -1, -1));
					if( otherValues1.Count > 0)
					{
						tb.BackColor = System.Drawing.Color.Tomato;
						eqParams = true;
					}
					else
					{
						tb.BackColor = System.Drawing.Color.White;
					}
				}
				// The flag gathers the results of all three field groups, so the user gets at most
				// one warning box.
				if (eqParams == true)
				{
					MessageBox.Show("Некоторые из общих настроек отличаются для разных блоков.");
				}
			}
		}



		/// <summary>
		/// Unlike FillOneForAllSettings, this method needs the master's own entry; if it is absent,
		/// or the holder is null, nothing is updated or coloured.
		/// </summary>
		public static void UpdateAllOneForAllValues(SettingsHolder _settingsHolder, CommClassLib.Device.Device_t device)
		{
			BlockSettingsAbstract bs = null;
			var devSett = device.GetActualSettings();
			if (devSett.ContainsKey(device.MstrDevID.DevAddr) == true)
			{
				bs = devSett[device.MstrDevID.DevAddr];
				bool flgEq = false;
				if (bs != null && _settingsHolder != null)
				{
					int cntrlsNum = _settingsHolder.GetCntrlsNum();
					// Controls are visited by index through the holder, so this method only
					// touches controls that were added with LineAdd.
					for (int i = 0; i < cntrlsNum; ++i)
					{
						var cntrl = _settingsHolder.GetCntrl(i);
						// Only controls tagged with a shared-settings identity are handled here;
						// DESC controls are handled in the branch below, and all other controls
						// are skipped.
						if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_one_for_all_settings_identity)
						{
							IdentityStruct identity = (IdentityStruct)cntrl.Tag;
							Device_t.enum_one_for_all_settings_identity t = (Device_t.enum_one_for_all_settings_identity)identity.PoleIdentity;
							switch (t)
							{
								case Device_t.enum_one_for_all_settings_identity.CMDS_PROCESS_SCENARIO:
									{
										object val;
										if (bs.GetSettingsField(identity, out val) == true)
										{
											byte v = (byte)val;
											string vStr = "";
											var sc = Device_t.CmdsProcessScenarioEx.Parse(v);
											if (sc != null)
											{
												vStr = Device_t.CmdsProcessScenarioEx.ToString(sc.Value);
											}
											else
											{
												vStr = v.ToString();
											}

											// The cast assumes that a scenario-tagged control is
											// the ComboBox made in FillOneForAllSettings.
											ComboBox cb = (ComboBox)cntrl;
											int index = cb.Items.IndexOf(vStr);
											if (index >= 0)
											{
												cb.SelectedIndex = index;
											}
											else
											{
												cb.Text = vStr;
											}
										}
										cntrl.BackColor = System.Drawing.Color.White;
									}
									break;
								case Device_t.enum_one_for_all_settings_identity.GLOBAL_ALRM_SETT:
									{
										uint pIndetity = (uint)(Device_t.enumBITS_GlobalAlarmSett)identity.Param1;
										object val;
										// The Tag identity carries the bit in Param1, so a fresh
										// identity with -1 parameters is built to read the whole
										// word, as FillOneForAllSettings did.
										IdentityStruct identity1 = new IdentityStruct(identity.PoleIdentity, -1, -1);
										bool b = bs.GetSettingsField(identity1, out val);
										// A failed read leaves the control's value as it was.
										if (b == true)
										{
											uint v = (uint)val;
											// A CheckBox is checked when the bit is clear. A
											// TextBox shows the top byte times 100, so v =
											// 0x05000000 gives 5 and the text "500". A ComboBox
											// uses the same set-bit-means-index-1 rule as
											// FillOneForAllSettings.
											if (cntrl is CheckBox)
											{
												((CheckBox)cntrl).Checked = ((v & pIndetity) == 0) ? true : false;
											}
											else
											if (cntrl is TextBox)
											{
												((TextBox)cntrl).Text = ((byte)(v >> 24) * 100).ToString();
											}
											else
											if (cntrl is ComboBox)
											{
												((ComboBox)cntrl).SelectedIndex = ((v & pIndetity) != 0) ? 1 : 0;

											}
										}
										// Alarm rows reset to their parent's colour rather than
										// White, and only when they have a parent.
										if (cntrl.Parent != null)
										{
											cntrl.BackColor = cntrl.Parent.BackColor;
										}
									}
									break;

							}
							// The check is made on the whole field, not on the Tag's bit, so every
							// alarm row gets the same result.
							if (IsReallyOneForAllParam(new IdentityStruct((Device_t.enum_one_for_all_settings_identity)((IdentityStruct)cntrl.Tag).PoleIdentity, -1, -1)).Count > 0)
							{
								cntrl.BackColor = System.Drawing.Color.Tomato;
								flgEq = true;
							}

						}
						else
						if (cntrl.Tag is IdentityStruct && ((IdentityStruct)cntrl.Tag).PoleIdentity is Device_t.enum_profile_exe_pa_identity)
						{
							IdentityStruct identity = (IdentityStruct)cntrl.Tag;
							if ( (Device_t.enum_profile_exe_pa_identity)identity.PoleIdentity == Device_t.enum_profile_exe_pa_identity.DESC)
							{
								object val;
								IdentityStruct identity1 = new IdentityStruct(identity.PoleIdentity, -1, -1);
								bool b = bs.GetSettingsField(identity1, out val);
								TextBox tb = (TextBox)cntrl;
								if (b == true)
								{
									tb.Text = ((byte)val).ToString();
								}
							}
							// DESC rows are always given a colour here, Tomato or White, whether
							// or not the read succeeded.
							if ( IsReallyOneForAllParam(new IdentityStruct((Device_t.enum_profile_exe_pa_identity)((IdentityStruct)cntrl.Tag).PoleIdentity, -1, -1)).Count > 0)
							{
								cntrl.BackColor = System.Drawing.Color.Tomato;
								flgEq = true;
							}
							else
							{
								cntrl.BackColor = System.Drawing.Color.White;
							}
						
						}
					}

					// As in FillOneForAllSettings, a single box covers every differing control.
					if( flgEq == true)
					{
						MessageBox.Show("Некоторые из общих настроек отличаются для разных блоков.");
					}

				}
			}
		}


		/// <summary>
		/// Возвращает адреса блоков, в которых настройка отличается или отсутствует
		/// </summary>
		private static List<byte> IsReallyOneForAllParam( IdentityStruct identity)
		{
			// The reference block is the master's entry if there is one; otherwise it is the first
			// value in enumeration order.
			Device_t device_t = Device_t.Instance;
			var devSett = CommClassLib.Device.Device_t.Instance.GetActualSettings();
			BlockSettingsAbstract currSett = null;
			if( devSett.ContainsKey( device_t.MstrDevID.DevAddr ) == true )
			{
				currSett = devSett[ device_t.MstrDevID.DevAddr ];
			}
			else
			if( devSett.Count > 0)
			{
				BlockSettingsAbstract[] arr = new BlockSettingsAbstract[devSett.Count];
				devSett.Values.CopyTo( arr, 0 );
				//первый в списке будет кандидатом
				currSett = arr[ 0 ];
			}


			// The list starts empty and stays empty when there is no block or when the reference
			// block lacks the field, so in those cases nothing is flagged.
			List<byte> resByte = new List<byte>();
			if( currSett != null ) 
			{

				// The reference value is kept as a boxed ValueType, and each block's value is
				// compared with it below.
				if( currSett.GetSettingsValueToValueType( identity, out ValueType x ) == true)
				{
					ValueType y = x;
					// The reference block is also visited, but it equals itself, so it is never
					// added. For example, reference 3 and blocks {1:3, 2:5, 4:missing} give [2,
					// 4].
					foreach( var p in devSett )
					{
						ValueType v;
						if( p.Value.GetSettingsValueToValueType( identity, out v ) == true)
						{
							// The reference is unboxed as the same type as each block's value:
							// byte if the block's value is a byte, otherwise uint. If the two
							// boxed types differ, the unboxing throws InvalidCastException.
							if( v is byte)
							{
								if( (byte) v != (byte) y )
								{
									// The dictionary key is the block's address, and that address
									// is what the caller counts.
									resByte.Add( p.Key );
								}
							}
							else
							if( (uint) v != (uint) y )
							{
								resByte.Add( p.Key );
							}
						}
						else
						{
							//Означает, что данной настройки просто нет в этом блоке.
							resByte.Add( p.Key );
						}
					}
				}
				
			}
			// The caller only uses Count, so the order and contents of the list do not matter to
			// it.
			return resByte;
		}
	}
}
