using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.Utils;
using PelleLin.LPA_CalibMaster;

namespace PelleLin
{
	/// <summary>
	/// Калибровка датчиков ЛФ блока ЛПА (ctlSettingsAdvLPA, ButtonCalibLPA_Click).
	/// Коэффициенты датчиков хранятся в настройках блока (или в калибровках блока, по версии
	/// структуры, как в BlockHWRPShow_LPA). Новый коэффициент = старый * эталон / измерено;
	/// измеренные U и I берутся из состояния блока (LpaWorkManagerStates_t).
	/// </summary>
	public class fmCalibration : Form
	{
		protected readonly byte DevAddr;
		protected Device_t Device = Device_t.Instance;

		// Коэффициенты, которые показывает и записывает форма.
		protected static readonly Device_t.t_lpa_work_manager_settings_nt_enum[] CoeffIds = new Device_t.t_lpa_work_manager_settings_nt_enum[]
		{
			Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1,
			Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_2,
			Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff,
			Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff_0,
			Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff,
			Device_t.t_lpa_work_manager_settings_nt_enum.U_in_coeff_0,
		};
		// Те же коэффициенты в настройках блока (структуры настроек ЛПА помечены другим перечислением).
		protected static readonly Device_t.enum_lpa_work_manager_identity[] SettingsIds = new Device_t.enum_lpa_work_manager_identity[]
		{
			Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_1,
			Device_t.enum_lpa_work_manager_identity.U_LF_COEFF_2,
			Device_t.enum_lpa_work_manager_identity.I_LF_COEFF,
			Device_t.enum_lpa_work_manager_identity.I_LF_COEFF_0,
			Device_t.enum_lpa_work_manager_identity.U_IN_COEFF,
			Device_t.enum_lpa_work_manager_identity.U_IN_COEFF_0,
		};
		private static readonly string[] CoeffNames = { "Коэффициент Uлф1", "Коэффициент Uлф2", "Коэффициент Iлф", "Смещение Iлф", "Коэффициент Uвх", "Смещение Uвх" };

		protected Dictionary<Device_t.t_lpa_work_manager_settings_nt_enum, TextBox> tbCoeff = new Dictionary<Device_t.t_lpa_work_manager_settings_nt_enum, TextBox>();
		protected TextBox tbMeasU = new TextBox(), tbMeasI = new TextBox(), tbRefU = new TextBox(), tbRefI = new TextBox();
		protected Button btnRead = new Button(), btnCalc = new Button(), btnWrite = new Button(), btnClose = new Button();
		protected Label lblState = new Label();

		public fmCalibration(byte dev_addr)
		{
			DevAddr = dev_addr;
			InitializeComponent();
			FillCoefficients();
		}

		private void InitializeComponent()
		{
			this.Text = "Калибровка датчиков ЛФ";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ClientSize = new Size(420, 420);

			int y = 10;
			for (int i = 0; i < CoeffIds.Length; i++, y += 28)
			{
				this.Controls.Add(new Label { Text = CoeffNames[i], Location = new Point(10, y + 3), Size = new Size(250, 20) });
				TextBox tb = new TextBox { Location = new Point(270, y), Size = new Size(130, 20), TextAlign = HorizontalAlignment.Right };
				tbCoeff[CoeffIds[i]] = tb;
				this.Controls.Add(tb);
			}
			y += 10;
			AddRow("Измерено Uлф, В", tbMeasU, ref y);
			AddRow("Измерено Iлф, А", tbMeasI, ref y);
			AddRow("Эталонное Uлф, В", tbRefU, ref y);
			AddRow("Эталонное Iлф, А", tbRefI, ref y);
			tbMeasU.ReadOnly = tbMeasI.ReadOnly = true;

			lblState.Location = new Point(10, y + 5);
			lblState.Size = new Size(400, 20);
			this.Controls.Add(lblState);
			y += 35;

			btnRead.Text = "Измерить";
			btnCalc.Text = "Рассчитать";
			btnWrite.Text = "Записать";
			btnClose.Text = "Закрыть";
			Button[] buttons = { btnRead, btnCalc, btnWrite, btnClose };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Location = new Point(10 + i * 100, y);
				buttons[i].Size = new Size(95, 25);
				this.Controls.Add(buttons[i]);
			}
			btnRead.Click += btnRead_Click;
			btnCalc.Click += btnCalc_Click;
			btnWrite.Click += btnWrite_Click;
			btnClose.DialogResult = DialogResult.Cancel;
			this.CancelButton = btnClose;
		}

		private void AddRow(string text, TextBox tb, ref int y)
		{
			this.Controls.Add(new Label { Text = text, Location = new Point(10, y + 3), Size = new Size(250, 20) });
			tb.Location = new Point(270, y);
			tb.Size = new Size(130, 20);
			tb.TextAlign = HorizontalAlignment.Right;
			this.Controls.Add(tb);
			y += 28;
		}

		/// <summary>
		/// Структура блока, в которой лежат коэффициенты: калибровки, если они их содержат (версия N1),
		/// иначе настройки (N0, части настроек N1 до V4).
		/// </summary>
		protected BlockSettingsAbstract GetCoeffHolder(out bool isHwrp)
		{
			isHwrp = false;
			BlockSettingsAbstract settings;
			if (Device.BlockHWRParametersDict.TryGetValue(DevAddr, out settings) &&
				settings.ExistSettingsField(CoeffIds[0], -1, -1))
			{
				isHwrp = true;
				return settings;
			}
			if (Device.GetActualSettings().TryGetValue(DevAddr, out settings))
				return settings;
			return null;
		}

		/// <summary>
		/// Метка i-го коэффициента в структуре, где он лежит.
		/// </summary>
		protected static object HolderId(int i, bool isHwrp)
		{
			return isHwrp ? (object)CoeffIds[i] : SettingsIds[i];
		}

		public void FillCoefficients()
		{
			bool isHwrp;
			BlockSettingsAbstract holder = GetCoeffHolder(out isHwrp);
			bool any = false;
			for (int i = 0; i < CoeffIds.Length; i++)
			{
				float v = 0;
				bool ok = holder != null && holder.TryGetSettingsFloat(out v, HolderId(i, isHwrp), -1, -1);
				tbCoeff[CoeffIds[i]].Text = ok ? v.ToString() : "";
				tbCoeff[CoeffIds[i]].Enabled = ok;
				any |= ok;
			}
			btnWrite.Enabled = any;
			lblState.Text = holder == null ? "Настройки блока не получены" : any ? "" : "Блок не хранит коэффициенты датчиков ЛФ: записывать нечего";
		}

		/// <summary>
		/// Измеренные значения берутся из состояния блока.
		/// </summary>
		public bool ShowMeasured()
		{
			Device_t.CommonDevStates states;
			if (!Device.StatesDict.TryGetValue(DevAddr, out states) || states.BlockUtilityStatesLst == null)
				return false;
			var lpa = (Device_t.LpaWorkManagerStates_t)states.BlockUtilityStatesLst.Find(x => x is Device_t.LpaWorkManagerStates_t);
			if (lpa == null)
				return false;
			tbMeasU.Text = Math.Round(lpa.LPA_Work_Manager_state.U_LF, 3).ToString();
			tbMeasI.Text = Math.Round(lpa.LPA_Work_Manager_state.I_LF, 4).ToString();
			return true;
		}

		private void btnRead_Click(object sender, EventArgs e)
		{
			// состояние блока с записями служб (не слово состояния)
			Script script = CommScripts.ReadAdvState(DevAddr);
			script.Finished += (s, args) => this.BeginInvoke((MethodInvoker)(() =>
				lblState.Text = ShowMeasured() ? "" : "Состояние блока не получено"));
			ScriptMachine.Instance.Queue(script);
		}

		/// <summary>
		/// Новый коэффициент = старый * эталон / измерено.
		/// </summary>
		public static float Recalc(float coeff, string measured, string reference)
		{
			float meas, refv;
			if (!float.TryParse(measured, out meas) || !float.TryParse(reference, out refv))
				throw new LpaException("Введите измеренное и эталонное значения");
			if (meas == 0)
				throw new LpaException("Измеренное значение равно нулю");
			return coeff * refv / meas;
		}

		private void btnCalc_Click(object sender, EventArgs e)
		{
			try
			{
				CalcCoefficients();
			}
			catch (LpaException ex)
			{
				MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public void CalcCoefficients()
		{
			var u = Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1;
			var i = Device_t.t_lpa_work_manager_settings_nt_enum.I_LF_coeff;
			if (tbRefU.Text != "" && tbCoeff[u].Enabled)
				tbCoeff[u].Text = Recalc(float.Parse(tbCoeff[u].Text), tbMeasU.Text, tbRefU.Text).ToString();
			if (tbRefI.Text != "" && tbCoeff[i].Enabled)
				tbCoeff[i].Text = Recalc(float.Parse(tbCoeff[i].Text), tbMeasI.Text, tbRefI.Text).ToString();
		}

		/// <summary>
		/// Переносит коэффициенты в структуру блока; false, если какое-то значение не число
		/// (тогда структура не меняется).
		/// </summary>
		public bool StoreCoefficients(out bool isHwrp)
		{
			BlockSettingsAbstract holder = GetCoeffHolder(out isHwrp);
			if (holder == null)
				return false;
			float[] v = new float[CoeffIds.Length];
			for (int i = 0; i < CoeffIds.Length; i++)
			{
				if (tbCoeff[CoeffIds[i]].Enabled && !float.TryParse(tbCoeff[CoeffIds[i]].Text, out v[i]))
					return false;
			}
			for (int i = 0; i < CoeffIds.Length; i++)
			{
				if (tbCoeff[CoeffIds[i]].Enabled)
					holder.SetSettingsValueFromObject(v[i], HolderId(i, isHwrp), -1, -1);
			}
			// в отправляемые байты блока
			holder.UpdateDataObj();
			return true;
		}

		private void btnWrite_Click(object sender, EventArgs e)
		{
			bool isHwrp;
			if (!StoreCoefficients(out isHwrp))
			{
				MessageBox.Show("Неверное значение коэффициента", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			BlockSettingsAbstract holder = GetCoeffHolder(out isHwrp);
			if (!holder.IsDataObjChanged())
			{
				lblState.Text = "Коэффициенты не изменились: в блок ничего не записано";
				return;
			}
			byte[] sent = holder.GetSettingsArrayToSent();
			// после записи блок перечитывается: форма показывает то, что он хранит; записано то,
			// что блок вернул.
			Script script = isHwrp ? CommScripts.WriteHWRP() : CommScripts.WriteSettings(DevAddr, false);
			script.Finished += (s, args) => this.BeginInvoke((MethodInvoker)(() =>
			{
				FillCoefficients();
				lblState.Text = args.Success && CommonUtils.ByteArraysAreEqual(GetCoeffHolder(out isHwrp).GetSettingsArrayToSent(), sent) ? "Коэффициенты записаны в блок" : "Коэффициенты не записаны";
			}));
			ScriptMachine.Instance.Queue(script);
			lblState.Text = "Запись коэффициентов в блок...";
		}
	}
}
