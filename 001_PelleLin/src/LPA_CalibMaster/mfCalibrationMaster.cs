using System;
using System.Windows.Forms;

namespace PelleLin.LPA_CalibMaster
{
	/// <summary>
	/// Мастер калибровки датчиков ЛФ для блоков ЛПА с прежним ПО (ctlSettingsAdvLPA,
	/// ButtonCalibLPA_Click). Ведёт по шагам: измерение напряжения, затем тока; расчёт и запись
	/// коэффициентов те же, что у fmCalibration.
	/// </summary>
	public class mfCalibrationMaster : fmCalibration
	{
		private int step;
		private static readonly string[] StepText =
		{
			"Шаг 1: подключите эталонный вольтметр к ЛФ, нажмите \"Измерить\" и введите эталонное Uлф",
			"Шаг 2: подключите эталонный амперметр к ЛФ, нажмите \"Измерить\" и введите эталонное Iлф",
			"Шаг 3: нажмите \"Записать\" для записи коэффициентов в блок",
		};
		private Button btnNext = new Button();

		public mfCalibrationMaster(byte dev_addr) : base(dev_addr)
		{
			this.Text = "Мастер калибровки датчиков ЛФ";
			this.ClientSize = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height + 35);
			btnNext.Text = "Далее";
			btnNext.Location = new System.Drawing.Point(10, this.ClientSize.Height - 30);
			btnNext.Size = new System.Drawing.Size(95, 25);
			btnNext.Click += btnNext_Click;
			this.Controls.Add(btnNext);
			ShowStep();
		}

		public int Step { get { return step; } }

		private void ShowStep()
		{
			lblState.Text = StepText[step];
			tbRefU.Enabled = step == 0;
			tbRefI.Enabled = step == 1;
			btnWrite.Enabled = step == 2;
			btnNext.Enabled = step < 2;
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			try
			{
				CalcCoefficients();
			}
			catch (LpaException ex)
			{
				MessageBox.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Эталон уже учтён в коэффициенте: второй расчёт на следующем шаге его не повторяет.
			if (step == 0) tbRefU.Text = "";
			if (step == 1) tbRefI.Text = "";
			step++;
			ShowStep();
		}
	}
}
