/*
 * Shows a string as read-only label text, and its background follows this control's BackColor.
 * GetValue always returns null, so values only flow into the label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.Utils;

namespace CommClassLib.Controls
{
	public class FieldControlLabel : FieldControlValue<string>
	{
		public new Label Element
		{
			get
			{
				return (Label)base.Element;
			}
			protected set
			{
				base.Element = value;
			}
		}

		public FieldControlLabel()
			: base(new Label())
		{
			Element.Size = new Size(192, 64);
			BackColorChanged += Element_OnBackColorChanged;
		}

		private void Element_OnBackColorChanged(object sender, EventArgs e)
		{
			Element.BackColor = BackColor;
		}

		public override string GetValue()
		{
			return null;
		}

		public override void SetValue(string v)
		{
			Element.Text = v;
		}
	}
}
