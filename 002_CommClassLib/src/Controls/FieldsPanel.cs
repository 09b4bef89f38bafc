/*
 * Stacks field controls vertically inside an inner panel and scrolls that panel with its own
 * vertical scrollbar. Adding or removing a field wires or unwires its size and visibility events
 * to Repos, so any change restacks everything. Repos sums visible heights, sizes the scrollbar and
 * stretches each field to the width. Showing the panel reads every field; GetInvalidField searches
 * nested groups depth-first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using CommClassLib.Utils.Observable;
using CommClassLib.Controls.FieldControl;

using CommClassLib.Controls;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
	public class FieldsPanel : Panel
	{
		#region Fields

		public ObservableList<IFieldControl> Fields { get; protected set; }

		private void Fields_OnChanged(object sender, ObservableArgs<int, IFieldControl> e)
		{
			if (e.Old != null)
			{
				e.Old.SizeChanged -= Repos;
				e.Old.VisibleChanged -= Repos;
				InnerPanel.Controls.Remove((Control)e.Old);
			}

			if (e.New != null)
			{
				e.New.SizeChanged += Repos;
				e.New.VisibleChanged += Repos;
				InnerPanel.Controls.Add((Control)e.New);
			}
		}

		public IFieldControl GetInvalidField()
		{
			IFieldControl f = null;
			foreach (IFieldControl c in Fields)
			{
				f = GetInvalidField(c);
				if (f != null)
				{
					break;
				}
			}

			return f;
		}

		/// <summary>
		/// Groups are not checked themselves; the search descends into them, so the first invalid
		/// visible leaf in display order is returned. Hidden fields are skipped.
		/// </summary>
		private IFieldControl GetInvalidField(IFieldControl f)
		{
			IFieldControl efc = null;
			if (f is FieldControlGrp)
			{
				var efg = (FieldControlGrp)f;
				foreach (IFieldControl s in efg.Fields)
				{
					efc = GetInvalidField(s);
					if (efc != null)
					{
						break;
					}
				}
			}
			else if ((f.Hidden == false) && (f.Source.IsValid() == false))
			{
				efc = f;
			}


			return efc;
		}


		#endregion
		#region Autosize and scroll

		private Panel InnerPanel;
		protected VScrollBar VScrollBar;

		public bool AutoScroll { get; set; }

		private void VScrollBar_OnValueChanged(object sender, EventArgs e)
		{
			InnerPanel.Location = new Point(0, -VScrollBar.Value);
		}

		private void VScrollBar_OnMouseWheel(object sender, MouseEventArgs e)
		{
			if (AutoScroll)
			{
				// With a value of 50 and a wheel delta of 120, v is -70 and is clamped to Minimum,
				// which is 0.
				int v = VScrollBar.Value - e.Delta;
				if (v < VScrollBar.Minimum)
				{
					v = VScrollBar.Minimum;
				}
				if (v > VScrollBar.Maximum)
				{
					v = VScrollBar.Maximum;
				}
				VScrollBar.Value = v;
			}
		}


		public bool AutoSize { get; set; }

		#endregion
		#region Colorized

		private bool _Colorized;
		public bool Colorized
		{
			get
			{
				return _Colorized;
			}
			set
			{
				bool val = value, pr = _Colorized;
				if (pr != val)
				{
					_Colorized = val;
					Repos();
				}
			}
		}

		/// <summary>
		/// inx is shared by reference with nested groups, so the stripes alternate across group
		/// contents in order; even counts give White and odd counts GhostWhite.
		/// </summary>
		private void Colorize(ref int inx)
		{
			for (int i = 0; i < Fields.Count; i++)
			{
				var c = Fields[i];
				if (c.Visible)
				{
					c.BackColor = inx % 2 == 1 ? Color.GhostWhite : Color.White;
					inx++;
					if (c is FieldControlGrp)	((FieldControlGrp)c).Panel.Colorize(ref inx);
				}
			}
		}

		#endregion
		#region *** Functions ***

		public FieldsPanel()
		{
			Fields = new ObservableList<IFieldControl>();
			Fields.Changed += Fields_OnChanged;

			InnerPanel = new Panel();
			Controls.Add(InnerPanel);

			AutoScroll = true;
			VScrollBar = new VScrollBar();
			VScrollBar.ValueChanged += VScrollBar_OnValueChanged;
			VScrollBar.Visible = false;
			VScrollBar.Dock = DockStyle.Right;
			Controls.Add(VScrollBar);
			InnerPanel.MouseWheel += VScrollBar_OnMouseWheel;

			// Each time the panel becomes visible, all fields re-read their values.
			VisibleChanged += Read;
			ClientSizeChanged += Repos;
		}

		public void Repos(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(Repos));
			}
			else
			{
				Repos();
			}
		}

		public void Repos()
		{
			// Resizing fields below raises SizeChanged, which calls Repos again; this flag stops
			// that re-entry.
			if (ReposInProccess) return;

			SuspendLayout();

			ReposInProccess = true;

			//inner size calculation
			int iheight = 0;
			for (int i = 0; i < Fields.Count; i++)
			{
				var c = Fields[i];
				if (c.Visible)
				{
					iheight += c.Height;
				}
			}
			iheight = Math.Max(1, iheight);

			VScrollBar.Visible = ((AutoScroll) && (Height < iheight));
			//scroll configuration
			if (!VScrollBar.Visible)
			{
				VScrollBar.Minimum = 0;
				VScrollBar.Maximum = 0;
				VScrollBar.Value = 0;
			}
			else
			{
				VScrollBar.Minimum = 0;
				// The scroll range is the overflow: 500 pixels of content in a 300-pixel panel
				// gives 0 to 200.
				VScrollBar.Maximum = iheight - Height;
			}
			//autosize
			if (AutoSize)
			{
				if (Height != iheight) Height = iheight;
			}
			//sizes
			InnerPanel.Width = Width - (VScrollBar.Visible ? VScrollBar.Width : 0);
			InnerPanel.Height = iheight;

			//reposition
			int wid = InnerPanel.Width;
			int x = 0, y = 0;
			for (int i = 0; i < Fields.Count; i++)
			{
				var c = Fields[i];
				if (c.Visible)
				{
					if (c.Width != wid) c.Width = wid;
					c.Location = new Point(x, y);

					c.Repos();
					y += c.Height;
				}
			}

			if (Colorized)
			{
				int inx = 0;
				Colorize(ref inx);
			}

			ReposInProccess = false;

			ResumeLayout(true);
		}

		public void Read()
		{
			if (Visible)
			{
				bool success;
				Read(out success);
			}
		}

		/// <summary>
		/// Only fields that read successfully add a value, so positions in the result can differ
		/// from positions in Fields; result is true if any read succeeded.
		/// </summary>
		public object[] Read(out bool result)
		{
			result = false;
			var l = new List<object>();

			foreach (var c in Fields)
			{
				bool res;
				object[] output;
				var v = c.Read(out res, out output);
				if (res)
				{
					l.Add(v);
					result = true;
				}
			}
			return l.ToArray();
		}

		private void Read(object sender, EventArgs e)
		{
			if (Visible)
			{
				Read();
			}
		}

		public void Write()
		{
			foreach (var c in Fields)
			{
				c.Write();
			}
		}


		protected bool ReposInProccess;

		#endregion
	}
}
