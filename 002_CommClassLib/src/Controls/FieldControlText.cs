/*
 * Edits a string in a TextBox, whose text is the value both ways. Read-only mode uses the box's
 * own ReadOnly flag instead of disabling it, so the text can still be selected.
 */
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.Utils;

namespace CommClassLib.Controls
{
	public class FieldControlText : FieldControlValue<string>
	{
		public new TextBox Element
		{
			get
			{
				return (TextBox)base.Element;
			}
			protected set
			{
				base.Element = value;
			}
		}

		public FieldControlText()
			: base(new TextBox())
		{
			Element.Size = new Size(192, 64);
		}

		public override string GetValue()
		{
			return Element.Text;
		}

		public override void SetValue(string v)
		{
			Element.Text = v;
		}

		protected override void OnReadonlyChanged(bool o, bool n)
		{
			Element.ReadOnly = n;
			OnReadonlyChangedEvent(o, n);
		}
	}
}
