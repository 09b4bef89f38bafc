/*
 * Nested helper types of MainForm. Six filter classes each hold a device type and subtype and
 * report whether a BlocksGroup has both. A handler object calls the form's loop-test refill for a
 * matching signature. The rest are delegates and enums for test kinds and for the steps of writing
 * a schema to a device.
 */
using CommClassLib;
using CommClassLib.RequestManager;
using CommClassLib.Utils;
using System.IO.Ports;
using System.Windows.Forms;
using PelleLin.Properties;

namespace PelleLin
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private sealed class FirstBlockFilter
        {
            public t_cbnt_ntwrk_dev_type _type;
            public t_cbnt_ntwrk_dev_subtype _subtype;

            /// <summary>
            /// True only when both BlockType and BlockSubtype match. If the fields are never
            /// assigned, they hold the enums' default (zero) values, so only groups with those
            /// values match.
            /// </summary>
            internal bool Matches(BlocksGroup p)
            {
                return p.BlockType == _type && p.BlockSubtype == _subtype;
            }
        }

        private sealed class SecondBlockFilter
        {
            public t_cbnt_ntwrk_dev_type _type;
            public t_cbnt_ntwrk_dev_subtype _subtype;

            internal bool Matches(BlocksGroup p)
            {
                return p.BlockType == _type && p.BlockSubtype == _subtype;
            }
        }

        private sealed class ThirdBlockFilter
        {
            public t_cbnt_ntwrk_dev_type _type;
            public t_cbnt_ntwrk_dev_subtype _subtype;

            internal bool Matches(BlocksGroup p)
            {
                return p.BlockType == _type && p.BlockSubtype == _subtype;
            }
        }

        private sealed class FourthBlockFilter
        {
            public t_cbnt_ntwrk_dev_type _type;
            public t_cbnt_ntwrk_dev_subtype _subtype;

            internal bool Matches(BlocksGroup p)
            {
                return p.BlockType == _type && p.BlockSubtype == _subtype;
            }
        }

        private sealed class LoopTestRefillHandler
        {
            public CommSignature sign;
            public MainForm form;

            /// <summary>
            /// Refills only when sign is LOOPTEST_RUN. In that case form must already be set, or
            /// the call throws NullReferenceException.
            /// </summary>
            internal void Run()
            {
                if (sign == CommSignature.LOOPTEST_RUN || sign == CommSignature.LOOPTEST_RUN)
                {
                    form.cbLoopTest_Refill();
                }
            }
        }

        private sealed class FifthBlockFilter
        {
            public t_cbnt_ntwrk_dev_type _type;
            public t_cbnt_ntwrk_dev_subtype _subtype;

            internal bool Matches(BlocksGroup p)
            {
                return p.BlockType == _type && p.BlockSubtype == _subtype;
            }
        }

        private sealed class SixthBlockFilter
        {
            public t_cbnt_ntwrk_dev_type _type;
            public t_cbnt_ntwrk_dev_subtype _subtype;

            internal bool Matches(BlocksGroup p)
            {
                return p.BlockType == _type && p.BlockSubtype == _subtype;
            }
        }

        private delegate void SetBoolDelegate(bool parameter);

        /// <summary>
        /// Members take values 0 to 10 in declared order, from TRANSMIT_CF_PA = 0 to
        /// DOUBLE_FREQUENCY_CHECK = 10. Reordering them changes any value compared or stored as a
        /// number.
        /// </summary>
        private enum TestTypesEnum
        {
            TRANSMIT_CF_PA,
            SIGN_RELAY_CHECK,
            DISCREET_INPUTS_CHECK,
            TELEMECHANIC_CHECK,
            RECEIVE_CF_PA_RXTXHF,
            RECEIVE_CF_PA_RXTXDGTL,
            OUTPUT_RELAY_PA_CHECK,
            SCH_CHECK,
            CMD_START,
            RELAY_CHECK,
            DOUBLE_FREQUENCY_CHECK
        }

        public delegate void UpdateLinkStatusDelegate();

        private enum WriteSchOnDeviceProcess
        {
            no_compare,
            /// <summary>
            /// Both no_write and no_compare equal 0, so they test equal, and a switch cannot have a
            /// case label for both. The next member, get_schema_from_device, is 1, and get_spec is
            /// 7.
            /// </summary>
            no_write = no_compare, // compare if writing don`t need
            get_schema_from_device,
            save_dev_schema_backup,
            set_actual_schema_to_device,
            final_schema_go_to_device,
            get_final_schema_from_device,
            final_schema_recieved,
            get_spec,
        }

        /// <summary>
        /// As a struct this is copied on assignment, so changing totald or amount on a copy leaves
        /// the original unchanged.
        /// </summary>
        private struct delay_dat
        {
            public long totald;
            public long amount;
        }
    }
}
