using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommClassLib.Controls.LogicSch;
using CommClassLib.Controls.LogicSch.Routing;
using CommClassLib.SchEditor;
using CommClassLib.Device;
using Xunit;

namespace PelleLin.Tests
{
    public class ControlsLogicSchemeTests
    {
        static T Find<T>(Control c) where T : Control
        {
            foreach (Control x in c.Controls)
            {
                if (x is T t) return t;
                var r = Find<T>(x);
                if (r != null) return r;
            }
            return null;
        }

        [Fact]
        public void Logic_scheme_editor_shows_device_scheme_cycles_gate_logic_and_writes_it()
        {
            var src = new LgSch();
            var gate = new LgGate { Logic = 1 };
            gate.Input.Add(new LgGateElement { Source = 0xFE, BitNum = 3, KeyNum = 0 });
            src.Gates.Add(gate);

            // What ReadLg does with the device's answer, then the host and the Read button's refill.
            var scheme = Device_t.Instance.LogicScheme;
            scheme.Sch.Parse(src.ToBytes());
            var ctl = new ctlLogicScheme();
            ctl.Source = scheme;
            var editor = Find<ctlLgSchEditor>(ctl);
            editor.Refill();

            var dgv = Find<DataGridView>(Find<ctlLgGateTable>(editor));
            Assert.Equal(1, dgv.Rows.Count);
            Assert.Equal("ИЛИ", dgv.Rows[0].Cells[1].Value);

            // A click on the logic cell: ИЛИ -> И.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dgv, new object[] { new DataGridViewCellEventArgs(1, 0) });
            Assert.Equal("И", dgv.Rows[0].Cells[1].Value);

            // The bytes Write sends decode to the edited scheme.
            var written = new LgSch();
            written.Parse(Device_t.Instance.LogicScheme.Sch.ToBytes());
            Assert.Single(written.Gates);
            Assert.Equal(2, written.Gates[0].Logic);
            Assert.Equal(3, written.Gates[0].Input.Single().BitNum);
        }

        [Fact]
        public void Elements_table_keeps_the_key_when_its_cell_is_cleared()
        {
            var elm = new LgGateElement { Source = 0xFE, BitNum = 3, KeyNum = 5 };
            var table = new ctlLgElementsTable();
            table.Source = new System.Collections.Generic.List<LgGateElement> { elm };
            var dgv = Find<DataGridView>(table);

            // A cleared text cell holds the grid's null value; ending the edit writes the row back.
            dgv.Rows[0].Cells[3].Value = DBNull.Value;
            typeof(DataGridView).GetMethod("OnCellEndEdit", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dgv, new object[] { new DataGridViewCellEventArgs(3, 0) });
            Assert.Equal(5, elm.KeyNum);
            Assert.Equal("КЛЮЧ5", dgv.Rows[0].Cells[3].Value);
        }

        [Fact]
        public void Routing_key_grouped_box_follows_the_keys_grouped_flag()
        {
            var key = new LgRoutingKey();
            var ctl = new ctlLgRoutingKey(key);
            var grouped = (CheckBox)ctl.Controls.Find("cbGrouped", true).Single();

            key.Grouped = true;
            Assert.True(grouped.Checked);
            key.Inverse = true;
            key.Grouped = false;
            Assert.False(grouped.Checked);
        }

        /// <summary>
        /// The scheme editor's relay keys box: the path holds the key group, all 24 relay headers and
        /// the end byte in 66 bytes, so relay 0 takes at most 40 keys; more are refused and rolled back.
        /// </summary>
        [Fact]
        public void Scheme_describer_refuses_keys_that_do_not_fit_the_path()
        {
            var parser = new DescriberParser();
            int refused = 0;
            parser.ToMuchElementsDelegate = () => refused++;
            var keys = Enumerable.Range(1, 40).Select(i => (byte)i).ToList();
            parser.RewriteKeys(keys, 0, CommClassLib.ValbelorComponents.LogicTypes.AND);
            Assert.Equal(0, refused);
            Assert.Equal(0xFF, parser.GeneratePath()[65]);

            keys.Add(41);
            parser.RewriteKeys(keys, 0, CommClassLib.ValbelorComponents.LogicTypes.AND);
            Assert.Equal(1, refused);
            Assert.Equal(40, new DescriberParser(parser.GeneratePath()).GetNumKeysFromNumRelay(0).Count);
        }
    }
}
