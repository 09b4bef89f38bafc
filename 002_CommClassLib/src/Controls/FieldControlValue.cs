/*
 * Pairs a caption Label on the left with an editor control on the right and derives its own height
 * from the measured caption. The editor writes its value when it loses focus, and a change of
 * caption text or editor size triggers a new layout. Highlights tint the editor for invalid values
 * and colour the text dark blue for changed ones.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.Utils;

namespace CommClassLib.Controls
{
	[System.ComponentModel.Browsable(false)]
	public class FieldControlValue<T> : FieldControl<T>, IFieldControlValue, IFieldControl
	{
		#region Text

		public override string Text
		{
			get
			{
				return Label.Text;
			}
			set
			{
				Label.Text = value;
			} 
		}

		public Label Label { get; protected set; }
		
		public Control Element { get; protected set; }

		#endregion
		#region *** FieldControlValue<T> ***

		protected override void OnRepos()
		{
			const int min = 32;

			// The label gets the width left beside the editor, less 6 for margins: 140 - 90 - 6 =
			// 44 for a default array child.
			int width = Width - Element.Width - 6;

			var sz = TextRenderer.MeasureText(Label.Text, Label.Font, new Size(width, 32), TextFormatFlags.Default);
			// The height is at least 32, and long captions wrap to more lines and make the row
			// taller.
			if (sz.Height < min) sz.Height = min;
			if (sz.Width > width) sz.Width = width;

			if (Label.Size != sz) Label.Size = sz;
			if (Height != sz.Height) Height = sz.Height;

			Label.Left = 3;
			Label.Top = (Height - Label.Height) / 2;

			Element.Left = Width - Element.Width - 3;
			Element.Top = (Height - Element.Height) / 2;

			int x = Label.Right;
			int y = Label.Top;

			// Extra controls line up left to right after the label's right edge, each centred
			// vertically on the label.
			foreach (var c in AdditionalControls)
			{
				c.Left = x;
				c.Top = y + (Label.Height - c.Height) / 2;
				x = c.Right;
			}
		}

		protected FieldControlValue(Control elm)
		{
			Source = new CommClassLib.Utils.ValueFacade<T>();

			//elements
			Label = new Label();
			Label.TextAlign = ContentAlignment.MiddleLeft;
			Controls.Add(Label);

			Element = elm;
			Element.LostFocus += Write;
			Controls.Add(Element);

			//events
			Label.TextChanged += Repos;

			Element.SizeChanged += Repos;

			Size = new Size(200, 32);
		}

		protected override void OnReadonlyChanged(bool o, bool n)
		{
			MarkEnabled(!n);
			OnReadonlyChangedEvent(o, n);
		}

		internal override void RefreshHighlights(bool isValid, bool isChanged)
		{
			//значение не прошло валидацию, отмечаем поле
			if (!isValid)
			{
				Element.BackColor = Color.MistyRose;
			}
			//значение в порядке
			else
			{
				var bc = SystemColors.Window;
				// A transparent back colour would hide the editor, so the system window colour is
				// used instead.
				if (BackColor != Color.Transparent) bc = BackColor;
				Element.BackColor = bc;
			}

			if (isChanged)
			{
				Label.ForeColor = Color.DarkBlue;
				Element.ForeColor = Color.DarkBlue;
			}
			else
			{
				Label.ForeColor = Color.Black;
				Element.ForeColor = Color.Black;
			} 
		}

		#endregion
		#region *** IFieldControl ***

		int IFieldControl.Width
		{
		  get
		  {
				return Width;
		  }
		  set
		  {
				Width = value;
		  }
		}

		int IFieldControl.Height
		{
		  get
		  {
				return Height;
		  }
		  set
		  {
				Height = value;
		  }
		}

		Point IFieldControl.Location
		{
		  get
		  {
				return Location;
		  }
		  set
		  {
				Location = value;
		  }
		}

		event EventHandler IFieldControl.SizeChanged
		{
			add
			{
				SizeChanged += value;
			}
			remove
			{
				SizeChanged -= value;
			}
		}

		bool IFieldControl.Visible
		{
			get
			{
				return Visible;
			}
		}

		event EventHandler IFieldControl.VisibleChanged
		{
			add
			{
				VisibleChanged += value;
			}
			remove
			{
				VisibleChanged -= value;
			}
		}
		#endregion
	}
}
