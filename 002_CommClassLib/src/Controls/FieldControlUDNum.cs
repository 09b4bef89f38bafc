/*
 * Numeric up-down editor for a decimal field. The value is written to the source each time the
 * NumericUpDown value changes from user input, and validation accepts only values between ValueMin
 * and ValueMax inclusive.
 */
using CommClassLib.Utils;
using System;
using System.Windows.Forms;

namespace CommClassLib.Controls
{
    public class FieldControlUDNum : FieldControlValue<decimal>
    {
        new public NumericUpDown Element
        {
            get
            {
                return (NumericUpDown)base.Element;
            }
            protected set
            {
                base.Element = value;
            }
        }
        public decimal ValueMax
        {
            get;
            set;
        }
        public decimal ValueMin
        {
            get;
            set;
        }

        public int DecimalPlaces
        {
            get
            {
                return Element.DecimalPlaces;
            }
            set
            {
                Element.DecimalPlaces = value;
            }
        }
        public decimal Increment
        {
            get
            {
                return Element.Increment;
            }
            set
            {
                Element.Increment = value;
            }
        }

        public override decimal GetValue()
        {
            var v = Element.Value;
            return v;
        }
        /// <summary>
        /// Set while SetValue assigns Element.Value, so the ValueChanged event this raises is not
        /// treated as user input. Without it, the read-back at the end of Write would call SetValue
        /// and start another Write.
        /// </summary>
        protected bool SetValueInPrc = false;
        public override void SetValue(decimal v)
        {
            SetValueInPrc = true;
            Element.Value = v;
            SetValueInPrc = false;
        }
        private void Write_OnElementValueChanged(object sender, EventArgs e)
        {
            if (!SetValueInPrc)
            {
                Write(sender, e);
            }
        }
        /// <summary>
        /// Inclusive range check; with the default bounds, every value except decimal.MinValue and
        /// decimal.MaxValue passes.
        /// </summary>
        protected bool Source_OnValidation(decimal v, object[] args)
        {
            return v >= ValueMin && v <= ValueMax;
        }
        public FieldControlUDNum() : base(new NumericUpDown())
        {
            Element.Size = new System.Drawing.Size(192, 64);
            // Marking the wheel event handled stops the NumericUpDown from stepping its value when
            // the wheel turns over it.
            Element.MouseWheel += (object sender, MouseEventArgs e) => { ((HandledMouseEventArgs)e).Handled = true; };
            // The bounds are copied into the NumericUpDown only here; later changes to ValueMax or
            // ValueMin affect only validation.
            ValueMax = decimal.MaxValue - 1;
            ValueMin = decimal.MinValue + 1;
            Element.Maximum = ValueMax;
            Element.Minimum = ValueMin;
            // Writes are driven by ValueChanged below rather than by loss of focus.
            Element.LostFocus -= Write;
            Element.ValueChanged += Write_OnElementValueChanged;
            ValidationFunc = Source_OnValidation;
        }
    }
}
