/*
 * Array of FieldControlDec text fields whose range and DecimalPlaces are kept the same across all
 * fields. Each property is read from the header field. Writing one sets the header and every
 * current field. The Added handler copies the header's values onto each field added later, so the
 * header is the single source for these settings.
 */
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls
{
    public class FieldControlArrayNum : FieldControlArray<decimal>
    {
        public FieldControlArrayNum() : base(typeof(FieldControlDec))
        {
            this.Fields.Added += Elements_Added;
        }

        /// <summary>
        /// The getter reads the header only; the setter writes the header, then every existing
        /// field, and each field is cast to FieldControlDec.
        /// </summary>
        public decimal ValueMax
        {
            get { return ((FieldControlDec)this.Header!).ValueMax; }
            set
            {
                ((FieldControlDec)this.Header!).ValueMax = value;

                foreach (FieldControlDec field in this.Fields)
                    field.ValueMax = value;
            }
        }

        public decimal ValueMin
        {
            get { return ((FieldControlDec)this.Header!).ValueMin; }
            set
            {
                ((FieldControlDec)this.Header!).ValueMin = value;

                foreach (FieldControlDec element in this.Fields)
                    element.ValueMin = value;
            }
        }

        public int DecimalPlaces
        {
            get { return ((FieldControlDec)this.Header!).DecimalPlaces; }
            set
            {
                ((FieldControlDec)this.Header!).DecimalPlaces = value;

                foreach (FieldControlDec element in this.Fields)
                    element.DecimalPlaces = value;
            }
        }

        /// <summary>
        /// Runs for each field added to Fields. It copies the header's limits and DecimalPlaces
        /// onto the new field, and ignores an entry whose New is null.
        /// </summary>
        private void Elements_Added(object? sender, ObservableArgs<int, FieldControlValue<decimal>> e)
        {
            FieldControlDec? field = (FieldControlDec?)e.New;
            if (field == null)
                return;

            field.ValueMax = this.ValueMax;
            field.ValueMin = this.ValueMin;
            field.DecimalPlaces = this.DecimalPlaces;
        }
    }
}
