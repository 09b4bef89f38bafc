/*
 * Array field of integer combo boxes that share one list of choices: the header and every element
 * field are FieldControlCombo instances whose item lists mirror Items as strings. Changes to Items
 * are replayed onto the header and each existing field. A field added later gets the current items
 * copied in.
 */
using CommClassLib.Utils.Observable;
using System.Windows.Forms;

namespace CommClassLib.Controls
{
    public class FieldControlArrayCombo : FieldControlArray<int>
    {
        public ObservableList<object> Items
        {
            get;
            protected set;
        }
        /// <summary>
        /// Items are matched by their ToString text, so a removal takes out one entry with that
        /// text from the header and from every field.
        /// </summary>
        private void Items_Changed(object sender, ObservableArgs<int, object> e)
        {
            if (e.Old != null)
            {
                var s = e.Old.ToString();
                ((FieldControlCombo)Header).Items.Remove(s);
                foreach (var v in Fields)
                {
                    ((FieldControlCombo)v).Items.Remove(s);
                }
            }
            if (e.New != null)
            {
                var s = e.New.ToString();
                ((FieldControlCombo)Header).Items.Add(s);
                foreach (var v in Fields)
                {
                    ((FieldControlCombo)v).Items.Add(s);
                }
            }
        }

        /// <summary>
        /// Copies a snapshot of the current items into the newly added field, skipping null items.
        /// </summary>
        private void Elements_Added(object sender, ObservableArgs<int, FieldControlValue<int>> e)
        {
            if (e.New != null)
            {
                foreach (var item in Items.ToArray())
                {
                    if (item != null)
                    {
                        ((FieldControlCombo)e.New).Items.Add(item.ToString());
                    }
                }
            }
        }

        public FieldControlArrayCombo() : base(typeof(FieldControlCombo))
        {
            HeaderNullValue = -1;
            Items = new ObservableList<object>();
            Items.Changed += Items_Changed;
            Fields.Added += Elements_Added;
        }
    }
}
