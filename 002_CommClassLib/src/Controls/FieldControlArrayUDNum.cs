/*
 * Array of FieldControlUDNum fields that keeps their range and DecimalPlaces in step with the
 * header. The getters read the header alone. The setters write the header and every current field.
 * The Added handler copies the header's values onto each field added later, so fields added after
 * a setting changes still match it.
 */
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Controls
{
    public class FieldControlArrayUDNum : FieldControlArray<decimal>
    {
        public FieldControlArrayUDNum() : base(typeof(FieldControlUDNum))
        {
            this.Fields.Added += Elements_Added;
        }

        /// <summary>
        /// The getter reads the header only; the setter writes the header, then every existing
        /// field, and each field is cast to FieldControlUDNum.
        /// </summary>
        public decimal ValueMax
        {
            get { return ((FieldControlUDNum)this.Header!).ValueMax; }
            set
            {
                ((FieldControlUDNum)this.Header!).ValueMax = value;

                foreach (FieldControlUDNum field in this.Fields)
                    field.ValueMax = value;
            }
        }

        public decimal ValueMin
        {
            get { return ((FieldControlUDNum)this.Header!).ValueMin; }
            set
            {
                ((FieldControlUDNum)this.Header!).ValueMin = value;

                foreach (FieldControlUDNum element in this.Fields)
                    element.ValueMin = value;
            }
        }

        public int DecimalPlaces
        {
            get { return ((FieldControlUDNum)this.Header!).DecimalPlaces; }
            set
            {
                ((FieldControlUDNum)this.Header!).DecimalPlaces = value;

                foreach (FieldControlUDNum element in this.Fields)
                    element.DecimalPlaces = value;
            }
        }

        /// <summary>
        /// Runs for each field added to Fields. It copies the header's limits and DecimalPlaces
        /// onto the new field through the getters above, and returns early when New is null.
        /// </summary>
        private void Elements_Added(object? sender, ObservableArgs<int, FieldControlValue<decimal>> e)
        {
            FieldControlUDNum? field = (FieldControlUDNum?)e.New;
            if (field == null)
                return;

            field.ValueMax = this.ValueMax;
            field.ValueMin = this.ValueMin;
            field.DecimalPlaces = this.DecimalPlaces;
        }
    }
}
