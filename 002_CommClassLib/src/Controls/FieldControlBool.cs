/*
 * Boolean field backed by a CheckBox: the value is its Checked state, and each click is passed to
 * the inherited Write.
 */
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class FieldControlBool : FieldControlValue<bool>
    {
        /// <summary>
        /// Redeclares Element with the CheckBox type so callers such as FieldControlArrayBool can
        /// set CheckState without casting.
        /// </summary>
        public new System.Windows.Forms.CheckBox Element
        {
            get { return (System.Windows.Forms.CheckBox)base.Element; }
            protected set { base.Element = value; }
        }

        public FieldControlBool() : base(new System.Windows.Forms.CheckBox())
        {
            // AutoSize is turned off so the fixed 192x64 size set next is kept.
            this.Element.AutoSize = false;
            this.Element.Size = new System.Drawing.Size(192, 64);
            // Every user click goes straight to the inherited Write.
            this.Element.Click += Write;
        }

        public override bool GetValue()
        {
            return this.Element.Checked;
        }

        public override void SetValue(bool v)
        {
            this.Element.Checked = v;
        }
    }
}
