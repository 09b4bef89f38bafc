/*
 * String field backed by a Button: the value is the button text, and the control's own BackColor
 * is copied to the button whenever it changes.
 */
using System;
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class FieldControlButton : FieldControlValue<string>
    {
        public new System.Windows.Forms.Button Element
        {
            get { return (System.Windows.Forms.Button)base.Element; }
            protected set { base.Element = value; }
        }

        public FieldControlButton() : base(new System.Windows.Forms.Button())
        {
            this.Element.Size = new System.Drawing.Size(192, 64);
            this.BackColorChanged += Element_OnBackColorChanged;
        }

        /// <summary>
        /// Copies the new BackColor to the inner button, which does not follow it by itself here.
        /// </summary>
        private void Element_OnBackColorChanged(object? sender, EventArgs e)
        {
            this.Element.BackColor = this.BackColor;
        }

        public override string GetValue()
        {
            return this.Element.Text;
        }

        public override void SetValue(string v)
        {
            // For a string argument, ToString returns the same text.
            this.Element.Text = v.ToString();
        }
    }
}
