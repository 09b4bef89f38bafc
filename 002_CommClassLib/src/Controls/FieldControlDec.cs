/*
 * Decimal field backed by a TextBox. The value is parsed from the text and accepted only inside
 * the inclusive range set by ValueMin and ValueMax, which is checked by the validation function
 * given to the base class.
 */
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class FieldControlDec : FieldControlValue<decimal>
    {
        public new System.Windows.Forms.TextBox Element
        {
            get { return (System.Windows.Forms.TextBox)base.Element; }
            protected set { base.Element = value; }
        }

        public FieldControlDec() : base(new System.Windows.Forms.TextBox())
        {
            this.Element.Size = new System.Drawing.Size(192, 64);
            // Marking the wheel event as handled stops its default processing, so scrolling over
            // the box does nothing.
            this.Element.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };

            this.ValueMax = decimal.MaxValue - 1;
            this.ValueMin = decimal.MinValue + 1;
            this.ValidationFunc = Source_OnValidation;
        }

        /// <summary>
        /// decimal.TryParse uses the current culture and leaves the result at 0 when the text
        /// cannot be parsed, so text such as "abc" reads as 0.
        /// </summary>
        public override decimal GetValue()
        {
            decimal result;
            decimal.TryParse(this.Element.Text, out result);

            return result;
        }

        public override void SetValue(decimal v)
        {
            this.Element.Text = v.ToString();
        }

        /// <summary>
        /// These hide the inherited ValueMax and ValueMin; Source_OnValidation reads these copies.
        /// </summary>
        public new decimal ValueMax { get; set; }

        public new decimal ValueMin { get; set; }

        /// <summary>
        /// Only stored here; FieldControlArrayNum copies it between fields.
        /// </summary>
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// Inclusive check: a value equal to ValueMin or ValueMax passes.
        /// </summary>
        protected bool Source_OnValidation(decimal v, object?[]? args)
        {
            return v >= this.ValueMin && v <= this.ValueMax;
        }
    }
}
