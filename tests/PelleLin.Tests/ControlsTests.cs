using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommClassLib.Controls;
using CommClassLib.Controls.Decorators;
using CommClassLib.Controls.ExSch;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes.BlockSettings;
using CommClassLib.UserControls;
using CommClassLib.Utils.Observable;
using Xunit;

namespace PelleLin.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// As a per-block settings page builds it: a group holding a decimal field whose read and
        /// write functions go to one value of the block's settings.
        /// </summary>
        [Fact]
        public void Fields_panel_reads_block_settings_writes_the_edit_back_and_reports_out_of_range()
        {
            const byte addr = 0x32;
            var id = Device_t.enum_rxtx_hf_settings_identity.GUARD_MARGIN_WARN;
            var block = new BlockSettingsRxHf(addr, new List<SavingSettingsClass> { new SavingSettingsClass(addr, new[] {
                new SavingSettingsFieldClass(id, -1, (byte)10) }) });
            var panel = new FieldsPanel();
            var grp = new FieldControlGrp();
            grp.Text = "Параметры канала";
            panel.Fields.Add(grp);
            var f = new FieldControlDec();
            f.Text = "Запас по КС, дБ";
            f.ValueMin = 6;
            f.ValueMax = 22;
            f.ReadFunc = (object[] args, ref bool ok, ref object[] output) => { byte v = 0; ok = block.TryGetSettingsByte(out v, id, -1, -1); return v; };
            f.WriteFunc = (decimal v, object[] args, ref object[] output) => block.SetSettingsValueFromObject((byte)v, id, -1, -1);
            grp.Fields.Add(f);

            panel.Read();
            Assert.Equal("10", f.Element.Text);
            Assert.Null(panel.GetInvalidField());

            f.Element.Text = "15";
            panel.Write();
            Assert.Equal((byte)15, block.GetSettingsByte(id, -1, -1));
            Assert.Null(panel.GetInvalidField());

            f.Element.Text = "30";
            panel.Write();
            Assert.Same(f, panel.GetInvalidField());
        }

        /// <summary>
        /// A field's read and write events carry the previous value as Old and the new one as New,
        /// as the relaying direction's BeforeWrite reads them.
        /// </summary>
        [Fact]
        public void Field_read_and_write_events_carry_the_previous_and_the_new_value()
        {
            decimal stored = 10;
            var f = new FieldControlDec();
            f.ValueMin = 6;
            f.ValueMax = 22;
            f.ReadFunc = (object[] args, ref bool ok, ref object[] output) => { ok = true; return stored; };
            f.WriteFunc = (decimal v, object[] args, ref object[] output) => stored = v;
            CommClassLib.Utils.ChangedResultEventArgs<decimal> read = null, before = null;
            f.Readed += (s, e) => read = e;
            f.BeforeWrite += (s, e) => before = e;

            f.Read();
            stored = 12;
            f.Read();
            Assert.Equal(10m, read.Old);
            Assert.Equal(12m, read.New);

            f.Element.Text = "15";
            f.Write();
            f.Element.Text = "16";
            f.Write();
            Assert.Equal(15m, before.Old);
            Assert.Equal(16m, before.New);
        }

        /// <summary>
        /// Apply-to-all of the decimal viewer (the ПРД priorities row): the shared box is the first
        /// control of the header, as the settings pages reach it.
        /// </summary>
        [Fact]
        public void Array_viewer_apply_to_all_sets_every_element()
        {
            var v = new ArrayNudViewer(1, 1, 64, ArrayViewerAbstract.ArrayViewerViewType.CanHideWithOneForAll,
                ArrayViewerAbstract.ArrayViewerEditType.EditEnable, 4, ArrayViewerAbstract.location_types.horizontal_numeration);
            v.Array_to_view = new decimal[] { 1, 2, 3, 4, 5 };
            Assert.False(v.OneForAll);

            v.OneForAll = true;
            var all = (TextBox)v.Controls[0].Controls[0].Controls[0];
            Assert.Equal("1", all.Text);
            all.Text = "7";
            Assert.Equal(new decimal[] { 7, 7, 7, 7, 7 }, v.Array_to_view);

            // Leaving one-for-all keeps the spread value in each element editor.
            v.OneForAll = false;
            Assert.Equal(new decimal[] { 7, 7, 7, 7, 7 }, v.Array_to_view);
        }

        /// <summary>
        /// A scaler set to scale across only widens the controls it holds; their height stays.
        /// </summary>
        [Fact]
        public void Scaler_set_to_horizontal_scales_only_the_width()
        {
            var pnl = new Panel { Size = new Size(100, 100) };
            var child = new Panel { Location = new Point(10, 10), Size = new Size(20, 20) };
            pnl.Controls.Add(child);
            var scaler = new AutoScaler { Direction = CommClassLib.Utils.DirectionHV.Horizon, Control = pnl };

            pnl.Size = new Size(200, 200);
            scaler.Refresh();
            Assert.Equal(new Size(40, 20), child.Size);
        }

        /// <summary>
        /// The scheme control stacks a row per command of its list, one under another; a command taken out of
        /// the list leaves no gap, and a command added later goes under the others.
        /// </summary>
        [Fact]
        public void Scheme_rows_close_up_when_a_command_is_removed()
        {
            var sch = new ctlExSch();
            var handle = sch.Handle;
            sch.Commands = new ObservableList<ExCommand>();
            var middle = new ExCommand { Num = 2 };
            sch.Commands.AddRange(new[] { new ExCommand { Num = 1 }, middle, new ExCommand { Num = 3 } });

            sch.Commands.Remove(middle);
            var rows = sch.Controls[1].Controls;
            Assert.Equal(2, rows.Count);
            Assert.Equal(0, rows[0].Top);
            Assert.Equal(rows[0].Bottom, rows[1].Top);

            // a command added after the removal gets its row under the rows of the commands before it
            sch.Commands.Add(new ExCommand { Num = 4 });
            Assert.Equal(new[] { 1, 3, 4 }, RowNums(sch));
        }

        /// <summary>
        /// The scheme given another list of commands shows that list's commands, and only them.
        /// </summary>
        [Fact]
        public void Scheme_shows_the_commands_of_a_list_given_in_place_of_another()
        {
            var sch = new ctlExSch();
            var handle = sch.Handle;
            sch.Commands = new ObservableList<ExCommand>();
            sch.Commands.Add(new ExCommand { Num = 1 });
            var other = new ObservableList<ExCommand>();
            other.AddRange(new[] { new ExCommand { Num = 5 }, new ExCommand { Num = 6 } });

            sch.Commands = other;
            sch.Refill();
            Assert.Equal(new[] { 5, 6 }, RowNums(sch));
        }

        /// <summary>
        /// Commands added before the scheme is shown get their rows all the same.
        /// </summary>
        [Fact]
        public void Scheme_rows_are_made_for_commands_added_before_it_is_shown()
        {
            var sch = new ctlExSch();
            sch.Commands = new ObservableList<ExCommand>();
            sch.Commands.AddRange(new[] { new ExCommand { Num = 1 }, new ExCommand { Num = 2 } });
            Assert.Equal(new[] { 1, 2 }, RowNums(sch));
        }

        /// <summary>
        /// The command panel set to more than 32 commands a panel draws its second panel before any device state came.
        /// </summary>
        [Fact]
        public void Command_panel_of_more_than_32_commands_draws_before_the_first_poll()
        {
            using (var c = new PelleLin.Controls.Kedr2.Components.K2ControlCommands())
            using (var bmp = new Bitmap(2065, 1681))
            using (var g = Graphics.FromImage(bmp))
            {
                c.Count = 40;
                c.Draw_Panel(g, CommClassLib.Utils.Kedr2Direction.Tx);
            }
        }

        private static int[] RowNums(ctlExSch sch)
        {
            return sch.Controls[1].Controls.Cast<ctlExCommand>().OrderBy(r => r.Top).Select(r => r.Command.Num).ToArray();
        }
    }
}
