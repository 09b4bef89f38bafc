/*
 * Float field backed by a TextBox. The value is parsed from the text and accepted only inside the
 * inclusive range set by ValueMin and ValueMax, which starts as the full float range.
 */
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class FieldControlFloat : FieldControlValue<float>
    {
        public new System.Windows.Forms.TextBox Element
        {
            get { return (System.Windows.Forms.TextBox)base.Element; }
            protected set { base.Element = value; }
        }

        public FieldControlFloat() : base(new System.Windows.Forms.TextBox())
        {
            this.Element.Size = new System.Drawing.Size(192, 64);
            // Marking the wheel event as handled stops its default processing, so scrolling over
            // the box does nothing.
            this.Element.MouseWheel += (sender, e) => { ((HandledMouseEventArgs)e).Handled = true; };

            this.ValueMax = float.MaxValue;
            this.ValueMin = float.MinValue;
            this.ValidationFunc = Source_OnValidation;
        }

        /// <summary>
        /// float.TryParse uses the current culture and sets the result to 0 when the text cannot be
        /// parsed, so invalid text reads as 0.
        /// </summary>
        public override float GetValue()
        {
            float result = 0;
            float.TryParse(this.Element.Text, out result);

            return result;
        }

        public override void SetValue(float v)
        {
            this.Element.Text = v.ToString();
        }

        /// <summary>
        /// These hide the inherited ValueMax and ValueMin; Source_OnValidation reads these copies.
        /// </summary>
        public new float ValueMax { get; set; }

        public new float ValueMin { get; set; }

        /// <summary>
        /// Only stored; nothing here uses it.
        /// </summary>
        public int floatPlaces { get; set; }

        /// <summary>
        /// Inclusive range check; with the default full float range, every value except NaN passes.
        /// </summary>
        protected bool Source_OnValidation(float v, object?[]? args)
        {
            return v >= this.ValueMin && v <= this.ValueMax;
        }
    }
}
