using System.Collections.Generic;
using System.Linq;
using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using Xunit;

namespace PelleLin.Tests
{
    /// <summary>
    /// The settings views (simple blank and per-block panels) over a device model holding known
    /// block settings: what they show, what they write back and what they refuse.
    /// Device_t.Instance is shared with the other tests of this collection.
    /// </summary>
    [Collection("Device_t.Instance")]
    public class SettingsPanelsTests
    {
        private const byte HfAddr = 0x32;   // ВЧ приёмопередатчик
        private const byte CcmAddr = 0x51;  // КБНТ (мастер)
        private const string MarginWarn = "Уровень запаса по КС, включающий сигнализацию \"Предупреждение\"";

        private static BlockSettingsRxHf hf;

        private static void FillDevice()
        {
            hf = new BlockSettingsRxHf(HfAddr, new List<SavingSettingsClass> { new SavingSettingsClass(HfAddr, new[] {
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, (byte)10),
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_FAULT, -1, (byte)3),
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.TRANSMISSION_LEVEL, -1, (byte)75),
                new SavingSettingsFieldClass(Device_t.enum_rxtx_hf_settings_identity.RX_TX_MODE_KEY, -1, (byte)2) }) });
            var ccm = new BlockSettingsCCM(CcmAddr, new List<SavingSettingsClass> { new SavingSettingsClass(CcmAddr, new[] {
                new SavingSettingsFieldClass(Device_t.enum_eth_comm_identity.IP, -1, new byte[] { 192, 168, 0, 5 }),
                new SavingSettingsFieldClass(Device_t.enum_eth_comm_identity.GW, -1, new byte[] { 192, 168, 0, 1 }),
                new SavingSettingsFieldClass(Device_t.enum_eth_comm_identity.MASK, -1, new byte[] { 255, 255, 255, 0 }) }) });
            var dev = Device_t.Instance;
            // Without a network specification the views take the blocks of the settings (a read
            // from the stand-in in an earlier test leaves its cabinet's specification behind).
            dev.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification();
            foreach (var dict in new[] { dev.BlockSettingsDict, dev.BlockLoadedSettingsDict })
            {
                dict.Clear();
                dict[HfAddr] = hf;
                dict[CcmAddr] = ccm;
            }
        }

        private static IEnumerable<IFieldControl> Leaves(IEnumerable<IFieldControl> fields)
        {
            return fields.SelectMany(f => f is FieldControlGrp g ? Leaves(g.Fields) : new[] { f });
        }

        private static IFieldControl Field(FieldsPanel panel, string text)
        {
            return Leaves(panel.Fields).First(f => f.Text.Trim().StartsWith(text));
        }

        [Fact]
        public void Simple_and_per_block_views_show_the_values_the_block_holds()
        {
            FillDevice();
            var simple = new ctlSettingsSimple();
            simple.Read();
            Assert.Equal(new decimal[] { 10 }, (decimal[])Field(simple, MarginWarn).GetValue());
            Assert.Equal("255.255.255.0", Field(simple, "Маска подсети").GetValueStr());
            // a combo header read again keeps showing its item (under Mono its text was emptied)
            simple.Read();
            var tm = (FieldControlArrayCombo)Field(simple, "Передача ТМ");
            Assert.Equal("ТМ включена без инверсии входных данных", ((FieldControlCombo)tm.Header).Element.Text);

            var adv = new ctlSettingsAdv();
            adv.Refill();
            FieldsPanel panel = adv.Panels[HfAddr];
            Assert.IsType<ctlSettingsAdvRxTx>(panel);
            panel.Read();
            Assert.Equal("10", Field(panel, MarginWarn).GetValueStr());
            Assert.Equal("3", Field(panel, "Уровень запаса по КС, включающий сигнализацию \"Неисправность\"").GetValueStr());
        }

        [Fact]
        public void Simple_view_writes_the_edited_value_into_the_block_and_refuses_an_out_of_range_margin()
        {
            FillDevice();
            var simple = new ctlSettingsSimple();
            simple.Read();

            Field(simple, MarginWarn).SetValue(new decimal[] { 12 });
            simple.Write();
            Assert.Equal((byte)12, hf.GetSettingsByte(Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN, -1, -1));

            // 6..22 dB is the allowed range; the main window writes, then validates.
            IFieldControl warn = Field(simple, MarginWarn);
            Assert.Null(simple.GetInvalidField());
            warn.SetValue(new decimal[] { 30 });
            simple.Write();
            Assert.Same(warn, simple.GetInvalidField());
        }

        private class Calibration : fmCalibration
        {
            public Calibration(byte addr) : base(addr) { }
            public string Coeff(Device_t.t_lpa_work_manager_settings_nt_enum id) { return tbCoeff[id].Text; }
            public void Measure(string measU, string refU) { tbMeasU.Text = measU; tbRefU.Text = refU; }
        }

        [Fact]
        public void Lpa_calibration_scales_the_voltage_coefficient_and_stores_it_in_the_block()
        {
            const byte LpaAddr = 0x4A;
            var u = Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1;
            var lpa = new BlockSettingsCommon(LpaAddr, new List<SavingSettingsClass> { new SavingSettingsClass(LpaAddr, new[] {
                new SavingSettingsFieldClass(u, -1, 2.0f) }) });
            var dev = Device_t.Instance;
            dev.BlockHWRParametersDict.Clear();
            foreach (var dict in new[] { dev.BlockSettingsDict, dev.BlockLoadedSettingsDict })
            {
                dict.Clear();
                dict[LpaAddr] = lpa;
            }

            var form = new Calibration(LpaAddr);
            Assert.Equal("2", form.Coeff(u));
            form.Measure("8", "10");
            form.CalcCoefficients();
            Assert.True(form.StoreCoefficients(out bool isHwrp));
            Assert.False(isHwrp);
            Assert.Equal(2.5f, lpa.GetSettingsFloat(u, -1, -1));
        }
    }
}
