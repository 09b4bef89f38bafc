/*
 * Edits an int as the selected index of a drop-down list, so -1 means nothing is selected. A
 * committed user choice writes at once, and the wheel is blocked so scrolling over the box cannot
 * change the value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.Utils;

namespace CommClassLib.Controls
{
	public class FieldControlCombo : FieldControlValue<int>
	{
		#region *** Properties ***

		public new ComboBox Element
		{
			get
			{
				return (ComboBox)base.Element;
			}
			protected set
			{
				base.Element = value;
			}

		}

		public ComboBox.ObjectCollection Items { get { return Element.Items; } }

		#endregion
		#region *** Functions ***

		public FieldControlCombo()
			: base(new ComboBox())
		{
			Element.Size = new Size(192, 64);

			Element.MouseWheel += delegate(object sender, MouseEventArgs e)
			{
				((HandledMouseEventArgs)e).Handled = true;
			};

			Element.SelectionChangeCommitted += Write;
		}

		#endregion
		#region *** FieldControlValue<int> ***

		public override int GetValue()
		{
			return Element.SelectedIndex;
		}

		/// <summary>
		/// Returns the selected item's text, or "" when nothing is selected.
		/// </summary>
		public override string GetValueStr()
		{
			string res = "";

			int i = GetValue();
			if ((i > -1) && (i < Items.Count))
			{
				res = Items[i].ToString();
			}

			return res;
		}

		public override void SetValue(int v)
		{
			// Indexes past the last item are ignored and keep the current selection.
			if (v >= Element.Items.Count) return;
			Element.SelectedIndex = v;
		}

		#endregion
	}
}
