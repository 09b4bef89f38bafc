/*
 * Array of FieldControlBool check boxes whose header check box acts on all of them: writing the
 * header sets every field, and reading it reports their common value.
 */
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    public class FieldControlArrayBool : FieldControlArray<bool>
    {
        public FieldControlArrayBool() : base(typeof(FieldControlBool)) { }

        /// <summary>
        /// Sets every field to v first, then calls Write once for the whole array.
        /// </summary>
        protected override void Header_Write(bool v, object[] args, ref object[] output)
        {
            foreach (FieldControlValue<bool> field in Fields)
                field.SetValue(v);
            this.Write();
        }

        /// <summary>
        /// When GetCommonValue reports the fields as indeterminate, the header check box is shown
        /// as Indeterminate; the returned value is whatever GetCommonValue gave.
        /// </summary>
        protected override bool Header_Read(object[] args, ref bool success, ref object[] output)
        {
            bool indeterminate;
            bool response = GetCommonValue(out indeterminate);
            if (indeterminate)
                ((FieldControlBool)Header!).Element.CheckState = CheckState.Indeterminate;
            return response;
        }
    }
}
